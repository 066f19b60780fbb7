using UnityEngine;

// A booster slot of the GameTaskPanel ("Bg/ItemBack/<i>"). Its icon is the child
// "Panel/<potion name>"; the slot's button calls OnClick, which tells cellClicked the id.
public class Potion : MonoBehaviour
{
    public delegate void CellClicked(int id);
    public CellClicked cellClicked;

    public int id;
    public GameObject itemIcon;

    public void SetData(PotionModel potion)
    {
        id = potion.id;
        Transform icon = transform.Find("Panel/" + potion.name);
        // When no child matches the potion name, itemIcon keeps its previous object.
        if (icon != null)
        {
            itemIcon = icon.gameObject;
        }
    }

    public void OnClick()
    {
        // Clicks before a handler is set do nothing.
        if (cellClicked != null)
        {
            cellClicked(id);
        }
    }
}
