/*
 * Links two board cells given by the from and to transforms, and registers itself with the game
 * manager in Awake. On each transfer pass after an element vanished, it checks three things: the
 * entry cell has transferable elements, the exit cell has none, and the entry cell's first raw
 * element is flagged transed. If all hold, the transferable elements move to the exit cell, are
 * locked and masked, and play an enter animation along a two-cell path.
 */
using System.Collections.Generic;
using UnityEngine;

public class GTrDoor : GITransfer
{
    /// <summary>
    /// Scene markers for the entry and exit cells; their world positions are converted to grid row
    /// and column with GUtils.CalcIndex.
    /// </summary>
    public Transform from;
    public Transform to;

    [HideInInspector]
    public int fRow;
    [HideInInspector]
    public int fColumn;
    [HideInInspector]
    public int tRow;
    [HideInInspector]
    public int tColumn;

    void Awake()
    {
        MgrGame.Instance.doorTransers.Add(this);

        Vector3 fPos = from.position;
        GUtils.CalcIndex(ref fPos, out fRow, out fColumn);

        Vector3 tPos = to.position;
        GUtils.CalcIndex(ref tPos, out tRow, out tColumn);
    }

    public override bool Transfer()
    {
        bool hasChange = false;

        if (!MgrGame.Instance.isElementVanished)
            return false;

        if (from != null && to != null)
        {
            // Indices are recomputed here from the live transforms rather than taken from the
            // fRow, fColumn, tRow and tColumn fields cached in Awake.
            Vector3 start = from.transform.position;
            int row;
            int column;
            GUtils.CalcIndex(ref start, out row, out column);

            Vector3 end = to.transform.position;
            int targetRow;
            int targetColumn;
            GUtils.CalcIndex(ref end, out targetRow, out targetColumn);

            List<GIElement> eleTargets = MgrGame.Instance.elements[row][column];
            List<GIElement> eleTontTargets = GUtils.getTransedElements(targetRow, targetColumn);
            List<GIElement> tmpEles = GUtils.getTransedElements(row, column);

            if (tmpEles.Count > 0 && eleTontTargets.Count <= 0 && eleTargets.Count > 0 && eleTargets[0].transed)
            {
                // Only the first element's lock is checked. When it is locked nothing moves, but
                // hasChange is still set below.
                if (!tmpEles[0].isLogicLock)
                {
                    for (int i = 0; i < tmpEles.Count; ++i)
                    {
                        GIElement ele = tmpEles[i];
                        // Each element leaves the entry cell's list, joins the exit cell and is
                        // marked isLogicLock, so a later pass on this door moves nothing while it
                        // stays locked.
                        ele.DeleteElement();
                        MgrGame.Instance.AddGElement(targetRow, targetColumn, ele);
                        ele.isLogicLock = true;

                        // The path holds (row, column) grid pairs, not world positions: the entry
                        // cell first, then the exit cell.
                        List<Vector2> path = new List<Vector2>();
                        path.Add(new Vector2(row, column));
                        path.Add(new Vector2(targetRow, targetColumn));

                        GUtils.SetCandyMask(ele.gameObject, "Mask");
                        ele.EnterSpineAddToScene(ele, 0, path, true);
                    }
                }

                hasChange = true;
            }
        }

        return hasChange;
    }
}
