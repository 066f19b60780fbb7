using UnityEngine;

// One row of a UITableView; the table sets its index
public class UITableViewCell : MonoBehaviour
{
    public int index;
}
