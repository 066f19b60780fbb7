using System.Collections.Generic;
using UnityEngine;

// Two first-aid kits (super bomb + bomb, bombEffectPools kind 8): every fruit on the board shakes,
// flies into this effect and vanishes (GIElement.ShakeProcessIndDoubbleFAKBomb); the last one ends it.
public class DoubleFAKBombCtrl : MonoBehaviour
{
    [HideInInspector]
    public GIElement lastElement;

    public void InitCtrl(GBombs bombs)
    {
        lastElement = null;
        bombs.DoubleRainbowBombProcess();
        List<GIElement> list = bombs.vanishList;
        float cell = GUtils.GetCellSize();
        float maxDelay = -1f;
        for (int i = 0; i < list.Count; i++)
        {
            GIElement e = list[i];
            if (e == null || e.gElement == null || e.isBomb)
            {
                continue;
            }
            // nearer fruit first
            float delay = Vector3.Distance(e.transform.position, transform.position) / cell * 0.06f;
            e.ShakeProcessIndDoubbleFAKBomb(delay);
            if (delay > maxDelay)
            {
                maxDelay = delay;
                lastElement = e;
            }
        }
        if (lastElement == null)
        {
            Invoke("EndWithoutElement", 0.5f);
        }
    }

    // nothing to take: the board goes on
    private void EndWithoutElement()
    {
        MgrGame.Instance.magicBreakTrans = false;
        MgrGame.Instance.bombEffectPools.PutObject(gameObject, 8);
    }
}
