using UnityEngine;

// The cross bomb's effect (bombEffectPools kind 1): when its lines have crossed the board,
// the bomb's row and column (GBombs.vanishList) vanish and the bomb leaves.
public class CrossBombAniCtrl : MonoBehaviour
{
    private const float lineTime = 0.3f;
    private GBombs bomb;

    public void InitCtrl(GBombs bombs)
    {
        bomb = bombs;
        CancelInvoke("LinesDone");
        Invoke("LinesDone", lineTime);
    }

    private void LinesDone()
    {
        if (bomb == null)
        {
            return;
        }
        GBombs b = bomb;
        bomb = null;
        GUtils.VanishChainProcess(b.vanishList);
        b.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
        b.BrokeCheckProcessDeep();
        b.DeleteElement();
    }
}
