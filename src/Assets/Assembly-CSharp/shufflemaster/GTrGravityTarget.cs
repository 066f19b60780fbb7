using UnityEngine;
using System.Collections.Generic;

public partial class GTrGravity
{
    // From an empty cell, looks up its column: the nearest cell whose elements can fall into it (canGetTarget);
    // else the highest empty cell reached, for a diagonal fill; (-1, -1) when a spawn cell, a portal
    // or a falling element will fill the column anyway.
    public static void GetMaxDisPoint(ref int nRow, ref int nColumn, out Vector2 vTarget, out bool canGetTarget)
    {
        MgrGame mgr = MgrGame.Instance;
        canGetTarget = false;
        vTarget = new Vector2(-1, -1);
        int row = nRow;
        int column = nColumn;
        while (row > 0 && mgr.seats[row - 1][column] != null)
        {
            int up = row - 1;
            GSeatPass passUp = mgr.GetSeatProperty(up, column).SeatPass;
            GSeatPass pass = mgr.GetSeatProperty(row, column).SeatPass;
            if (!GUtils.canBlankThrough(passUp, pass, GSeatPass.Down))
            {
                break;
            }
            List<GIElement> eList = GUtils.getTransedElements(up, column);
            if (eList.Count > 0)
            {
                if (eList[0].isLogicLock)
                {
                    return;     // already falling down this column
                }
                if (eList[0].transed)
                {
                    vTarget = new Vector2(up, column);
                    canGetTarget = true;
                    return;
                }
                break;          // a blocker (box, chain...)
            }
            if (!GUtils.IsOpenCell(up, column))
            {
                break;
            }
            Transform door;
            if (GUtils.IsHaveToDoorInPos(ref up, ref column, out door))
            {
                return;     // the portal fills it
            }
            row = up;
        }
        if (!GUtils.IsCanFillInPos(row, column))
        {
            vTarget = new Vector2(row, column);
        }
    }
}
