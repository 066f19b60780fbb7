using UnityEngine;

// Dirty water the boss throws (BossSpineControl.filthWaterP): it lands on a random board cell and stays
// until GUtils.CleaFilthyWater clears it when the level is won.
public class GFilthyWater : MonoBehaviour
{
    void Start()
    {
        MgrGame mgr = MgrGame.Instance;
        for (int i = 0; i < 20; i++)
        {
            int row = Random.Range(0, GData.rows);
            int column = Random.Range(0, GData.columns);
            if (mgr.seats[row][column] != null)
            {
                Vector3 pos = mgr.seats[row][column].position;
                transform.SetParent(mgr.elementLayer.transform, true);
                transform.position = new Vector3(pos.x, pos.y, transform.position.z);
                break;
            }
        }
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.4f, "easeType", "easeOutCubic", "loopType", "none"));
    }
}
