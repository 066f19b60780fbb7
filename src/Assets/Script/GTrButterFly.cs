/*
 * Once an element has vanished, each transfer pass raises butterflies one at a time, always
 * picking the eligible one with the smallest row. A butterfly is eligible when it is not newly
 * placed and not already rising. After that, the new-fly flag is cleared on every butterfly so
 * they can qualify in later passes. The result reports whether any butterfly was raised.
 */
using UnityEngine;

public class GTrButterFly : GITransfer
{
    /// <summary>
    /// True when at least one live butterfly in the shared list is neither new nor rising. This is
    /// the same filter GetHighestLaydBird applies.
    /// </summary>
    bool CanLadyBirdRise()
    {
        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; ++i)
        {
            GButterfly bird = MgrGame.Instance.butterflyList[i];
            if (bird && !bird.isNewFly && !bird.isRise)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the eligible butterfly with the lowest row index, with ties going to the earliest in
    /// list order. Because minRow starts at 10, only rows below 10 can be picked, and null is
    /// returned otherwise.
    /// </summary>
    GButterfly GetHighestLaydBird()
    {
        int minRow = 10;
        int seat = -1;
        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; ++i)
        {
            GButterfly bird = MgrGame.Instance.butterflyList[i];
            if (bird && !bird.isNewFly && !bird.isRise)
            {
                int row = bird.gameObject.GetComponent<GIElement>().row;
                if (minRow > row)
                {
                    seat = i;
                    minRow = row;
                }
            }
        }

        if (seat != -1)
        {
            return MgrGame.Instance.butterflyList[seat];
        }
        return null;
    }

    public override bool Transfer()
    {
        bool hasChange = false;

        if (MgrGame.Instance.isElementVanished && MgrGame.Instance.butterflyList.Count > 0)
        {
            // The loop only ends once no butterfly passes the filter, so each raised bird has to
            // stop qualifying after RiseUp.
            while (CanLadyBirdRise())
            {
                GButterfly bird = GetHighestLaydBird();
                if (bird)
                {
                    bird.RiseUp();
                    hasChange = true;
                }
            }
        }

        // This runs after the rise step, so a butterfly added this round is skipped now but can
        // rise in a later pass.
        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; ++i)
        {
            GButterfly bird = MgrGame.Instance.butterflyList[i];
            if (bird && bird.isNewFly)
            {
                bird.isNewFly = false;
            }
        }

        return hasChange;
    }
}
