// GUtils.cs: board helpers shared by MgrGame, the elements and the rules.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Static helpers with one cached field. Board state is read through MgrGame.Instance, and many
/// helpers use it without a null check, so those helpers need a loaded level.
/// </summary>
public static class GUtils
{
    /// <summary>
    /// Filled lazily by GetStage. A stage destroyed by a scene change compares equal to null under
    /// Unity's overloaded ==, so the next call searches again.
    /// </summary>
    private static Transform stageTrans;

    #region grid
    // The level root (tag "Stage"); cells are laid out in its local space as in MgrGame.InitBasePos.
    private static Transform GetStage()
    {
        if (stageTrans == null)
        {
            // FindGameObjectWithTag only finds active objects. With no stage, stageTrans stays
            // null and the search runs again on every call.
            GameObject stage = GameObject.FindGameObjectWithTag("Stage");
            if (stage != null)
            {
                stageTrans = stage.transform;
            }
        }
        return stageTrans;
    }

    // World centre of cell (row, column), also outside the board.
    private static Vector3 CellToWorld(int row, int column)
    {
        // Row 0, column 0 sits at (-2.56, 3.2) in stage space; columns add eleLength to x and rows
        // subtract it from y. With eleLength e, cell (2, 3) is (-2.56 + 3e, 3.2 - 2e).
        Vector3 local = new Vector3(-2.56f + GData.eleLength * column, 3.2f - GData.eleLength * row, 0);
        Transform stage = GetStage();
        if (stage != null)
        {
            // TransformPoint applies the stage's position, rotation and scale, so a moved or
            // scaled stage still lines the cells up.
            return stage.TransformPoint(local);
        }
        // Without a stage, only the vertical offset sceneY is applied: no scale, and x is left as
        // is.
        float y = MgrGame.Instance != null ? MgrGame.Instance.sceneY : 0f;
        return new Vector3(local.x, local.y + y, 0);
    }

    // Nearest cell of a world position (may be outside the board).
    private static void WorldToCell(Vector3 pos, out int row, out int column)
    {
        // The reverse of CellToWorld: the world point is brought back into stage space, or has
        // sceneY removed in the fallback.
        Vector3 local = pos;
        Transform stage = GetStage();
        if (stage != null)
        {
            local = stage.InverseTransformPoint(pos);
        }
        else if (MgrGame.Instance != null)
        {
            local.y -= MgrGame.Instance.sceneY;
        }
        // RoundToInt snaps to the nearest centre, so a point up to half a cell away maps to that
        // cell. With eleLength e, local.x = -2.56 + 1.4e gives column 1. Unity rounds an exact .5
        // to the even number.
        column = Mathf.RoundToInt((local.x + 2.56f) / GData.eleLength);
        row = Mathf.RoundToInt((3.2f - local.y) / GData.eleLength);
    }

    // World size of one cell.
    public static float GetCellSize()
    {
        // Measured between two vertically adjacent cells in world space, so the stage's scale is
        // included. With no stage the result equals eleLength.
        return Vector3.Distance(CellToWorld(0, 0), CellToWorld(1, 0));
    }

    // Cell under a world position; -1, -1 off the board.
    public static void CalcIndex(ref Vector3 pos, out int row, out int column)
    {
        WorldToCell(pos, out row, out column);
        // Only the grid bounds are checked, so a cell inside the grid with no seat still returns
        // its own indices.
        if (row < 0 || row >= GData.rows || column < 0 || column >= GData.columns)
        {
            row = -1;
            column = -1;
        }
    }

    // Cell under a world position even outside the board, and that cell's centre.
    public static void CalcIndexOutFeild(ref Vector3 pos, out int row, out int column, out Vector3 outPos)
    {
        // No bounds check here: row and column may be negative or past the grid, and outPos is
        // still a centre extrapolated from the same formula.
        WorldToCell(pos, out row, out column);
        outPos = CellToWorld(row, column);
        // The caller's z is kept instead of CellToWorld's 0.
        outPos.z = pos.z;
    }

    public static void InitBasePos(out Vector3[,] pos)
    {
        // A new array is made on each call, indexed [row, column], with world centres taken at
        // call time.
        pos = new Vector3[GData.rows, GData.columns];
        for (int i = 0; i < GData.rows; i++)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                pos[i, j] = CellToWorld(i, j);
            }
        }
    }

    private static List<GIElement> GetList(int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        // The checks short-circuit, so mgr.elements[row] is only read with an in-range row. A
        // missing row array gives null, the same as an off-board cell.
        if (mgr == null || row < 0 || row >= GData.rows || column < 0 || column >= GData.columns || mgr.elements[row] == null)
        {
            return null;
        }
        // The board's own list object is returned, so callers that change it change the board.
        return mgr.elements[row][column];
    }

    private static Vector3 DirVector(GSeatPass dir)
    {
        // Up is +y while row numbers grow downward, so callers subtract y from the row and add x
        // to the column.
        if (dir == GSeatPass.Up) return new Vector3(0, 1, 0);
        if (dir == GSeatPass.Down) return new Vector3(0, -1, 0);
        if (dir == GSeatPass.Left) return new Vector3(-1, 0, 0);
        if (dir == GSeatPass.Right) return new Vector3(1, 0, 0);
        // Diagonal or combined flags fall through to the zero vector.
        return Vector3.zero;
    }

    private static GSeatPass Opposite(GSeatPass dir)
    {
        if (dir == GSeatPass.Up) return GSeatPass.Down;
        if (dir == GSeatPass.Down) return GSeatPass.Up;
        if (dir == GSeatPass.Left) return GSeatPass.Right;
        if (dir == GSeatPass.Right) return GSeatPass.Left;
        // Only the four straight directions have opposites. Anything else gives None, which makes
        // canBlankThrough return false.
        return GSeatPass.None;
    }
    #endregion

    #region cells and passes
    // A move in dir out of a cell with open sides from, into the next cell with open sides to.
    public static bool canBlankThrough(GSeatPass from, GSeatPass to, GSeatPass dir)
    {
        GSeatPass back = Opposite(dir);
        // GSeatPass is used as bit flags: from must be open towards dir and to open on the side
        // facing back. Moving Right from Left|Right into Up|Left gives true, because both Right
        // and Left bits are present.
        return back != GSeatPass.None && (from & dir) != 0 && (to & back) != 0;
    }

    // A diagonal fall between a cell (from) and the cell in dir from it (to), round either corner.
    public static bool canBlankThroughXieXiang(GSeatPass from, GSeatPass to, GSeatPass dir)
    {
        GSeatPass side = GSeatPass.None;
        // Only the four diagonals set a side; straight directions leave None and are rejected
        // below.
        if (dir == GSeatPass.UpLeft || dir == GSeatPass.DownLeft) side = GSeatPass.Left;
        if (dir == GSeatPass.UpRight || dir == GSeatPass.DownRight) side = GSeatPass.Right;
        // Any dir other than UpLeft or UpRight counts as going down here.
        GSeatPass vertical = (dir == GSeatPass.UpLeft || dir == GSeatPass.UpRight) ? GSeatPass.Up : GSeatPass.Down;
        if (side == GSeatPass.None)
        {
            return false;
        }
        // For DownLeft: viaSide needs from open Left and to open Up, while viaVertical needs from
        // open Down and to open Right. Either route is enough. Only the two end cells' sides are
        // read.
        bool viaSide = (from & side) != 0 && (to & Opposite(vertical)) != 0;
        bool viaVertical = (from & vertical) != 0 && (to & Opposite(side)) != 0;
        return viaSide || viaVertical;
    }

    // Moves that bring the same-colour element lying in dir of a pair next to it (i: 0 or 1).
    public static GSeatPass GetMoveDir(GSeatPass dir, int i)
    {
        // For a diagonal, i 0 gives the vertical step and i 1 the horizontal step, e.g. UpLeft
        // gives Down or Right. For a straight dir, only i 0 yields a move (its opposite) and i 1
        // gives None.
        if (dir == GSeatPass.UpLeft) return i == 0 ? GSeatPass.Down : GSeatPass.Right;
        if (dir == GSeatPass.UpRight) return i == 0 ? GSeatPass.Down : GSeatPass.Left;
        if (dir == GSeatPass.DownLeft) return i == 0 ? GSeatPass.Up : GSeatPass.Right;
        if (dir == GSeatPass.DownRight) return i == 0 ? GSeatPass.Up : GSeatPass.Left;
        return i == 0 ? Opposite(dir) : GSeatPass.None;
    }

    // Layers that lie under the fruit and do not stop it falling.
    private static bool IsGroundElement(GIElement e)
    {
        // True if any of the six ground components is on the element.
        return e.GetComponent<GMeadow>() != null || e.GetComponent<GWater>() != null || e.GetComponent<GLeaf>() != null
            || e.GetComponent<GDwarf>() != null || e.GetComponent<GHoney>() != null || e.GetComponent<GGrassCutter>() != null;
    }

    private static bool IsIce(GIElement e)
    {
        GWoodIceSoil wis = e.GetComponent<GWoodIceSoil>();
        // Only type 1 of GWoodIceSoil counts here.
        return wis != null && wis.type == 1;
    }

    // What holds a cell for gravity (top first): its elements but walls and the layers under the fruit.
    // Empty: elements may fall in. Callers move them only when the first one is transed.
    public static List<GIElement> getTransedElements(int row, int column)
    {
        // A new list is always returned and never null, so callers can test Count directly.
        List<GIElement> result = new List<GIElement>();
        List<GIElement> list = GetList(row, column);
        if (list == null)
        {
            return result;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GIElement e = list[i];
            // Walls and ground layers are dropped and list order is kept, so index 0 is the
            // topmost of what remains.
            if (e != null && e.GetComponent<GWall>() == null && !IsGroundElement(e))
            {
                result.Add(e);
            }
        }
        return result;
    }

    // A seat that can take a falling element: deposit and nothing holding it.
    public static bool IsOpenCell(int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        // GetList already returns null when MgrGame.Instance is null, so the short-circuit keeps
        // mgr.seats from being read on a missing manager.
        return GetList(row, column) != null && mgr.seats[row][column] != null && mgr.GetSeatProperty(row, column).deposit
            && getTransedElements(row, column).Count == 0;
    }

    // Spawn cells (GIFill.fillFrom): new elements come in there.
    public static bool IsCanFillInPos(int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        if (mgr == null || mgr.fillRule == null || mgr.fillRule.fillPosInfo == null)
        {
            return false;
        }
        Vector2[] info = mgr.fillRule.fillPosInfo;
        for (int i = 0; i < info.Length; i++)
        {
            // x holds the row and y the column. The cast truncates towards zero, so only whole
            // values match as written.
            if ((int)info[i].x == row && (int)info[i].y == column)
            {
                return true;
            }
        }
        return false;
    }

    // Exit cell of a portal (GTrDoor.to): it is fed by the portal, not from above.
    public static bool IsHaveToDoorInPos(ref int row, ref int column, out Transform door)
    {
        // Assigned before any return so the out parameter is always set. The first matching door
        // in doorTransers wins.
        door = null;
        MgrGame mgr = MgrGame.Instance;
        if (mgr == null)
        {
            return false;
        }
        for (int i = 0; i < mgr.doorTransers.Count; i++)
        {
            // Entries that are not GTrDoor become null under 'as' and are skipped.
            GTrDoor d = mgr.doorTransers[i] as GTrDoor;
            if (d != null && d.to != null && d.tRow == row && d.tColumn == column)
            {
                door = d.to;
                return true;
            }
        }
        return false;
    }

    public static GIElement GetHoneyInPos(int row, int column)
    {
        List<GIElement> list = GetList(row, column);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // The first honey in list order is returned.
                if (list[i] != null && list[i].GetComponent<GHoney>() != null)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    // After a move (MgrGame.isChangeMove) that broke no honey (MgrGame.isHoneyDis), the honey spreads under a
    // fruit next to it (a copy of MgrGame.fengmiP); a move that broke some only clears the flag.
    public static void HoneySpread()
    {
        MgrGame mgr = MgrGame.Instance;
        // The flag is read and cleared before the early returns, so every call consumes it.
        bool broken = mgr.isHoneyDis;
        mgr.isHoneyDis = false;
        // Spreads only in game state 1, after a move was used and no honey broke. At most one
        // honey is added per call.
        if (broken || !mgr.isChangeMove || mgr.fengmiP == null || mgr.GameState != 1)
        {
            return;
        }
        List<GIElement> from = new List<GIElement>();
        List<Vector2> cells = new List<Vector2>();
        for (int i = 0; i < GData.rows; i++)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                GIElement honey = GetHoneyInPos(i, j);
                // The honey != null test in the loop condition skips all four directions for cells
                // without honey.
                for (int d = 0; d < 4 && honey != null; d++)
                {
                    GSeatPass dir = d == 0 ? GSeatPass.Up : (d == 1 ? GSeatPass.Down : (d == 2 ? GSeatPass.Left : GSeatPass.Right));
                    // Row minus dir.y: Up (+1) points to the previous row.
                    int r = i - (int)DirVector(dir).y;
                    int c = j + (int)DirVector(dir).x;
                    List<GIElement> list = GetList(r, c);
                    // The target must be seated, have a coloured non-bomb element on top, hold no
                    // honey, and be reachable through open sides. A cell next to two honeys is
                    // listed twice, so it is twice as likely to be picked.
                    if (list != null && mgr.seats[r][c] != null && list.Count > 0 && list[0].gElement != null && !list[0].isBomb
                        && GetHoneyInPos(r, c) == null && canBlankThrough(mgr.GetSeatProperty(i, j).SeatPass, mgr.GetSeatProperty(r, c).SeatPass, dir))
                    {
                        from.Add(honey);
                        cells.Add(new Vector2(r, c));
                    }
                }
            }
        }
        if (cells.Count == 0)
        {
            return;
        }
        // The int Range excludes its maximum, so k is a valid index of both parallel lists.
        int k = UnityEngine.Random.Range(0, cells.Count);
        int row = (int)cells[k].x;
        int column = (int)cells[k].y;
        GameObject obj = UnityEngine.Object.Instantiate(mgr.fengmiP);
        obj.transform.position = mgr.seats[row][column].position;
        // The new honey is parented like the honey it spread from.
        obj.transform.parent = from[k].transform.parent;
        // Registering the honey on the board lets the next GetHoneyInPos find it there.
        mgr.AddGElement(row, column, obj.GetComponent<GIElement>());
    }

    public static bool CanUseSpadeInPos(int row, int column)
    {
        List<GIElement> list = GetList(row, column);
        // Only the top element of the cell decides.
        return list != null && list.Count > 0 && list[0] != null && list[0].canDisBySpade;
    }

    public static bool CanUseMagicInPos(int row, int column)
    {
        List<GIElement> list = GetList(row, column);
        return list != null && list.Count > 0 && list[0] != null && list[0].canChangeByMabic && !list[0].isBomb;
    }

    public static float GetmoveTime(Vector3 from, Vector3 to)
    {
        float cells = Vector3.Distance(from, to) / GetCellSize();
        // With downTime 0.1, a 3-cell drop takes 0.3 s. Short or zero distances are clamped to 0.1
        // s.
        return Mathf.Max(cells * GData.downTime, 0.1f);
    }

    // UI position (under the task bar's parent) of a world position.
    public static Vector2 GetUiPos(Vector3 pos)
    {
        if (MrgGameTask.Instance == null)
        {
            // Without a task bar the world x and y are returned unchanged, and z is dropped.
            return pos;
        }
        // The same parent is used for the collected icon in CollectTaskElement, so this point can
        // be given straight to its anchoredPosition.
        Vector3 local = MrgGameTask.Instance.taskbg.rectTransform.parent.InverseTransformPoint(pos);
        return new Vector2(local.x, local.y);
    }

    public static void SetActiveSafe(GameObject obj, bool active)
    {
        // Skips the call when the object is already in the wanted state.
        if (obj != null && obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }

    // "Mask": hidden by the mask blocks over spawn points and portals; "Default": drawn normally.
    public static void SetCandyMask(GameObject obj, string mask)
    {
        MgrGame mgr = MgrGame.Instance;
        if (obj == null || mgr == null)
        {
            return;
        }
        // Any string other than "Mask" picks the normal material. A missing material leaves the
        // renderers unchanged.
        Material m = mask == "Mask" ? mgr.candyM : mgr.candyNorM;
        if (m == null)
        {
            return;
        }
        // Includes obj itself, and by default only active children.
        SpriteRenderer[] rs = obj.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].material = m;
        }
    }
    #endregion

    #region match
    // What a match takes at a cell: the chain or ice over the fruit, else the fruit.
    public static GIElement getAddElement(int row, int column)
    {
        List<GIElement> list = GetList(row, column);
        if (list == null || list.Count == 0)
        {
            return null;
        }
        // A wall on top is stepped over only when something lies under it; a lone wall is checked
        // at index 0.
        int index = (list[0].GetComponent<GWall>() != null && list.Count > 1) ? 1 : 0;
        GIElement top = list[index];
        // A chain or ice cover is what the match hits, so the fruit under it stays.
        if (top.GetComponent<GChain>() != null || IsIce(top))
        {
            return top;
        }
        GIElement move = list[0].GetMoveElement();
        // Otherwise the bottom element's move element is used, or its vanish element when there is
        // none.
        return move != null ? move : list[0].GetVanishElement();
    }

    // The element at (row, column) that joins a match of like's colour, or null.
    public static GIElement chenckElemCanAddVanisList(GElement like, int row, int column)
    {
        List<GIElement> list = GetList(row, column);
        if (like == null || list == null || list.Count == 0)
        {
            return null;
        }
        GIElement move = list[0].GetMoveElement();
        // Locked, bomb and already vanishing elements never join a match.
        if (move == null || move.gElement == null || move.isBomb || move.isLock || move.vanishing)
        {
            return null;
        }
        // Colours are compared by typeIndex only.
        if (move.gElement.typeIndex != like.typeIndex)
        {
            return null;
        }
        return getAddElement(row, column);
    }

    // The swapped element, when it is in the group: the match bomb is made where the player moved.
    public static GIElement GetCreateBombElement(GIElement swapped, List<GIElement> group)
    {
        if (swapped == null || group == null)
        {
            return null;
        }
        for (int i = 0; i < group.Count; i++)
        {
            // Compared by reference: the swapped element is returned only if it is itself in the
            // group.
            if (group[i] == swapped)
            {
                return group[i];
            }
        }
        return null;
    }

    // Hint lists: the best move found from the same-colour pairs goes to MgrGame.remindList/remindDir.
    public static void GetRemindList(List<List<GIElement>> pairs)
    {
        MgrGame mgr = MgrGame.Instance;
        List<GIElement> best = new List<GIElement>();
        GSeatPass bestDir = GSeatPass.None;
        for (int i = 0; i < pairs.Count; i++)
        {
            GSeatPass dir;
            List<GIElement> found = GMapRemind.Instance.DoAnalysisRemind(pairs[i], out dir);
            // Only a strictly longer result replaces the best, so on ties the earlier pair wins.
            if (found != null && found.Count > best.Count)
            {
                best = found;
                bestDir = dir;
            }
        }
        // The list is refilled even when nothing was found, leaving it empty. remindDir then keeps
        // its previous value.
        mgr.remindList.Clear();
        mgr.remindList.AddRange(best);
        if (best.Count > 0)
        {
            mgr.remindDir = bestDir;
        }
    }

    // Settled: no element is moving or about to explode, so the cascade may end.
    public static bool canEndTrans()
    {
        for (int i = 0; i < GData.rows; i++)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                List<GIElement> list = GetList(i, j);
                if (list == null)
                {
                    continue;
                }
                for (int k = 0; k < list.Count; k++)
                {
                    GIElement e = list[k];
                    if (e == null)
                    {
                        continue;
                    }
                    // The first element still locked by logic or breaking out of frost stops the
                    // scan with false.
                    if (e.isLogicLock || e.isBrokenFrozen)
                    {
                        return false;
                    }
                    // GetComponent is only paid for elements flagged as bombs.
                    GBombs bomb = e.isBomb ? e.GetComponent<GBombs>() : null;
                    if (bomb != null && bomb.isbombing)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    // Uses up the move of this turn (once per turn; time levels count seconds instead).
    public static void LevelCountUpdate()
    {
        MgrGame mgr = MgrGame.Instance;
        // isChangeMove acts as a once-per-turn latch, and HoneySpread reads it later. A second
        // call in the same turn returns here.
        if (mgr == null || MrgGameTask.Instance == null || mgr.isChangeMove)
        {
            return;
        }
        // Counts only in game states 1, -2 and 1000.
        if (mgr.GameState != 1 && mgr.GameState != -2 && mgr.GameState != 1000)
        {
            return;
        }
        mgr.isChangeMove = true;
        if (!MrgGameTask.Instance.isTimeCounter)
        {
            // Time levels skip CountUpdate but still set the latch above.
            MrgGameTask.Instance.CountUpdate();
        }
    }

    // Breaks a vanishing group: each element, then the obstacles next to it; then the bomb a 4+ match earned.
    public static void VanishChainProcess(List<GIElement> eList)
    {
        MgrGame mgr = MgrGame.Instance;
        if (mgr == null || eList == null || eList.Count == 0)
        {
            return;
        }
        List<GIElement> group = new List<GIElement>();
        GIElement bombFrom = null;
        for (int i = 0; i < eList.Count; i++)
        {
            GIElement e = eList[i];
            // Duplicates and nulls are dropped.
            if (e == null || group.Contains(e))
            {
                continue;
            }
            group.Add(e);
            // Only the first member with a bomb index is kept, so one call places at most one
            // bomb.
            if (bombFrom == null && e.gElement != null && e.gElement.cBombIndex > 0)
            {
                bombFrom = e;
            }
        }
        // neighbours across open sides, taken before the group leaves the board
        List<GIElement> near = new List<GIElement>();
        // Neighbours are gathered before any chain processing, while the group's cells and rows
        // are still as they were.
        for (int i = 0; i < group.Count; i++)
        {
            GIElement e = group[i];
            // Members on off-board or seatless cells add no neighbours.
            if (GetList(e.row, e.column) == null || mgr.seats[e.row][e.column] == null)
            {
                continue;
            }
            for (int d = 0; d < 4; d++)
            {
                GSeatPass dir = d == 0 ? GSeatPass.Up : (d == 1 ? GSeatPass.Down : (d == 2 ? GSeatPass.Left : GSeatPass.Right));
                int r = e.row - (int)DirVector(dir).y;
                int c = e.column + (int)DirVector(dir).x;
                List<GIElement> list = GetList(r, c);
                if (list == null || mgr.seats[r][c] == null)
                {
                    continue;
                }
                if (!canBlankThrough(mgr.GetSeatProperty(e.row, e.column).SeatPass, mgr.GetSeatProperty(r, c).SeatPass, dir))
                {
                    continue;
                }
                // Every element of the neighbour cell is taken, walls and ground layers too, each
                // only once.
                for (int k = 0; k < list.Count; k++)
                {
                    if (list[k] != null && !group.Contains(list[k]) && !near.Contains(list[k]))
                    {
                        near.Add(list[k]);
                    }
                }
            }
        }
        // Group first, then neighbours, then the bomb. CreateBombAfterVanish only places on a cell
        // that nothing holds, so it comes after the group is processed.
        for (int i = 0; i < group.Count; i++)
        {
            if (group[i] != null)
            {
                group[i].DoChainProcessByVanish(group);
            }
        }
        for (int i = 0; i < near.Count; i++)
        {
            // still on the board (a layer under the group may have gone with it)
            if (near[i] != null && GetList(near[i].row, near[i].column) != null && GetList(near[i].row, near[i].column).Contains(near[i]))
            {
                near[i].DoChainProcessByVanish(group);
            }
        }
        if (bombFrom != null)
        {
            CreateBombAfterVanish(bombFrom);
        }
        // Every member is reset, including the one whose bomb could not be placed, so its bomb
        // index is gone either way.
        for (int i = 0; i < group.Count; i++)
        {
            GIElement e = group[i];
            if (e == null)
            {
                continue;
            }
            e.vanishing = false;
            if (e.gElement != null)
            {
                e.gElement.cBombIndex = 0;
                e.gElement.bombElem = null;
            }
        }
        // Marks on MgrGame that elements vanished in this step, then lets dwarves check whether
        // they are exposed.
        mgr.isElementVanished = true;
        CheckDwarfs();
    }

    // Breaks what is at a cell after delay (the mower, the spade); off-board cells are skipped.
    public static void RemovePosElement(int row, int column, float delay)
    {
        if (delay > 0f)
        {
            // The delayed call reads the board when it fires, so it breaks whatever is on the cell
            // then. With no MgrGame, Delay does nothing.
            Delay(delay, () => RemovePosElementNow(row, column));
        }
        else
        {
            RemovePosElementNow(row, column);
        }
    }

    private static void RemovePosElementNow(int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        List<GIElement> list = GetList(row, column);
        if (list == null || list.Count == 0)
        {
            return;
        }
        // Follows getAddElement, so a chain or ice cover is hit before the fruit.
        GIElement target = getAddElement(row, column);
        if (target == null)
        {
            return;
        }
        if (target.isBomb)
        {
            GBombs bomb = target.GetComponent<GBombs>();
            // Bombs with typeIndex above 1 need a changeEle. When none is set, the first fruit on
            // the board is used.
            if (bomb.typeIndex > 1 && bomb.changeEle == null)
            {
                bomb.changeEle = FindAnyFruit();
            }
            // The bomb is not removed here: it is marked as exploding and the board asked to
            // re-analyse. If no fruit was found for it, it is broken below like a plain element.
            if (bomb.typeIndex < 2 || bomb.changeEle != null)
            {
                bomb.isbombing = true;
                mgr.needToAnalysis = true;
                return;
            }
        }
        List<GIElement> one = new List<GIElement>();
        one.Add(target);
        target.DoChainProcessByVanish(one);
        mgr.isElementVanished = true;
        CheckDwarfs();
    }

    /// <summary>
    /// Scans row by row from the top left and returns the first top element that is a non-bomb
    /// fruit.
    /// </summary>
    private static GIElement FindAnyFruit()
    {
        for (int i = 0; i < GData.rows; i++)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                List<GIElement> list = GetList(i, j);
                if (list != null && list.Count > 0 && list[0] != null && list[0].gElement != null && !list[0].isBomb)
                {
                    return list[0];
                }
            }
        }
        return null;
    }

    // A dwarf with no meadow left over it comes out.
    private static void CheckDwarfs()
    {
        List<GDwarf> dwarfs = MgrGame.Instance.dwarfList;
        // Runs backwards and re-checks i against Count, so a dwarf dropping out of the list during
        // CheckDwarfExpose does not break the loop.
        for (int i = dwarfs.Count - 1; i >= 0; i--)
        {
            if (i < dwarfs.Count && dwarfs[i] != null)
            {
                dwarfs[i].CheckDwarfExpose();
            }
        }
    }
    #endregion

    #region vanish and collect
    // A vanished element: its score, its task icon, the vanish effect; then the object goes away.
    public static void ElementDestoryByVanish(GIElement elem)
    {
        MgrGame mgr = MgrGame.Instance;
        if (elem == null || mgr == null)
        {
            return;
        }
        GElement ge = elem.gElement;
        // CreateNormalScoreEffect zeroes normalScore, so the same element is not scored twice.
        if (ge != null && ge.normalScore > 0)
        {
            CreateNormalScoreEffect(elem, ge.normalScore, 3);
        }
        // Bombs report through CollectBomb and everything else through its task; both never happen
        // for one element.
        GBombs bomb = elem.isBomb ? elem.GetComponent<GBombs>() : null;
        if (bomb != null)
        {
            bomb.CollectBomb();
        }
        else
        {
            CollectTaskElement(elem);
        }
        if (ge != null && bomb == null)
        {
            if (ge.isShowClearParticle)
            {
                AddCandyEffect(elem, ge.typeIndex);
            }
            // Set back to true after each vanish, so turning the burst off lasts for one vanish
            // only.
            ge.isShowClearParticle = true;
        }
        if (elem.GetComponent<GZhenzi>() != null)
        {
            // the refill waits while the hazelnut breaks
            Delay(0.5f, () => mgr.elementBreakTrans = false);
        }
        if (bomb != null && bomb.isbombing)
        {
            return;     // an exploding bomb plays its own vanish
        }
        // Elements with an animator play their vanish animation; the rest scale down and are
        // destroyed.
        if (elem.animatorCtrl != null)
        {
            elem.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
        }
        else
        {
            DismissObject(elem.gameObject);
        }
    }

    // Honey, cap, colour box: scales away (and counts for its task).
    public static void ElementDoScaleToDismiss(GIElement elem)
    {
        if (elem == null)
        {
            return;
        }
        // Counts for its task before it goes. The score is shown only when singleScore is
        // positive.
        CollectTaskElement(elem);
        if (elem.singleScore > 0)
        {
            CreateLifeChangeScoreEffect(elem);
        }
        DismissObject(elem.gameObject);
    }

    // The clear animation of an obstacle that is gone (GetSpineName/GetClearAnimateName); the obstacle leaves.
    public static void AddClearSpine(GIElement elem)
    {
        if (elem == null)
        {
            return;
        }
        // When the clear prefab is missing, only the obstacle is destroyed, with no effect.
        UnityEngine.Object prefab = Resources.Load(elem.GetSpineName(true), typeof(GameObject));
        if (prefab != null)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
            obj.transform.position = elem.transform.position;
            obj.transform.parent = elem.transform.parent;
            SkeletonAnimation spine = obj.GetComponent<SkeletonAnimation>();
            if (spine != null)
            {
                spine.state.SetAnimation(0, elem.GetClearAnimateName(true), false);
            }
            // The effect is destroyed after 1 s, whatever the animation's length.
            UnityEngine.Object.Destroy(obj, 1f);
        }
        // The obstacle is destroyed at once, not after the effect.
        UnityEngine.Object.Destroy(elem.gameObject);
    }

    private static void DismissObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // The 0.3 s shrink finishes before the 0.35 s destroy, so the object is gone only once it
        // is small.
        iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easeType", "easeInCubic", "loopType", "none"));
        UnityEngine.Object.Destroy(obj, 0.35f);
    }

    // Index of the level task (0/1) an element counts for, or -1.
    private static int GetTaskIndex(int taskId)
    {
        // Ids of 0 or below never count, and neither do ids when the task data or task bar are
        // missing.
        if (taskId <= 0 || SaUIMgr.Current == null || SaUIMgr.Current.lBaseData == null || MrgGameTask.Instance == null)
        {
            return -1;
        }
        int index = -1;
        if (taskId == SaUIMgr.Current.lBaseData.taskId1)
        {
            index = 0;
        }
        else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
        {
            index = 1;
        }
        // If taskId matches taskId2 but needNum holds one entry, index 1 is not below 1 and -1
        // comes back. An unmatched id stays -1 anyway.
        return index < MrgGameTask.Instance.needNum.Count ? index : -1;
    }

    // Flies the element's icon to its task on the task bar (as GBombs.CollectBomb does).
    private static void CollectTaskElement(GIElement elem)
    {
        MgrGame mgr = MgrGame.Instance;
        int index = GetTaskIndex(elem.GetTaskId());
        // Elements that count for no task fly no icon and shoot no germ.
        if (index < 0 || mgr.collectPool == null)
        {
            return;
        }
        Vector2 uiPos = GetUiPos(elem.transform.position);
        GameObject obj = mgr.collectPool.GetObject();
        RectTransform rt = obj.GetComponent<RectTransform>();
        // worldPositionStays is false, so the anchoredPosition set next is in the parent's space,
        // as GetUiPos computed it.
        rt.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, false);
        rt.anchoredPosition = uiPos;
        ElememtUi ui = obj.GetComponent<ElememtUi>();
        ui.InitUiElementPic(elem.GetTaskUiIconId(), elem.collectIndex);
        ui.UiElementDoAnimate(index, (int)GameDefine.AnimateAction.MoveTo);
        // Each collected element shoots one germ bullet.
        CreateHitGermBullet(elem, index, 1);
    }

    // The burst of a vanished fruit (candyEffectPool, ParticleControl), tinted with MgrGame.materialD.
    private static void AddCandyEffect(GIElement elem, int typeIndex)
    {
        MgrGame mgr = MgrGame.Instance;
        if (mgr.candyEffectPool == null)
        {
            return;
        }
        GameObject obj = mgr.candyEffectPool.GetObject();
        obj.transform.position = elem.transform.position;
        // worldPositionStays is true, so the position just set is kept when parenting.
        obj.transform.SetParent(mgr.elementLayer.transform, true);
        TintEffect(obj, typeIndex, "E_bomb_candy_D");
        ParticleControl pc = obj.GetComponent<ParticleControl>();
        if (pc != null)
        {
            pc.isPaly = true;
            pc.PlayParticle();
        }
        else
        {
            // Only this branch hands the object back to the pool here, after 1 s.
            Delay(1f, () => mgr.candyEffectPool.PutObject(obj));
        }
    }

    // Gives the renderers (named childName, or all) the texture of colour index.
    private static void TintEffect(GameObject obj, int index, string childName)
    {
        Texture[] textures = MgrGame.Instance.materialD;
        // A bad colour index or missing texture leaves the effect untinted.
        if (textures == null || index < 0 || index >= textures.Length || textures[index] == null)
        {
            return;
        }
        Renderer[] rs = obj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            if (childName == null || rs[i].gameObject.name == childName)
            {
                // Reading renderer.material gives each renderer its own material copy in Unity, so
                // the tint does not spread to other objects using the same material.
                rs[i].material.mainTexture = textures[index];
            }
        }
    }

    // A collected element shoots the germs of its task's colour.
    public static void CreateHitGermBullet(GIElement elem, int taskIndex, int num)
    {
        MgrGame mgr = MgrGame.Instance;
        if (elem == null || taskIndex < 0 || taskIndex >= mgr.germIndex.Count)
        {
            return;
        }
        int skin = mgr.germIndex[taskIndex];
        // Walks the germs and marks up to num unhit ones of the task's skin. isHit is set at once,
        // so another call before impact skips them.
        for (int i = 0; i < mgr.germListInGame.Count && num > 0; i++)
        {
            GermSpineControl germ = mgr.germListInGame[i];
            if (germ == null || germ.isHit || germ.skinIndex != skin)
            {
                continue;
            }
            germ.isHit = true;
            num--;
            GameObject bullet = null;
            // With no pool the bullet stays null; Fly still waits the time and then hits the germ.
            if (mgr.particlePool != null)
            {
                bullet = mgr.particlePool.GetObject();
                bullet.transform.position = elem.transform.position;
                bullet.transform.SetParent(mgr.elementLayer.transform, true);
            }
            Fly(bullet, germ.transform, 0.4f, () =>
            {
                // Both are checked because either may have been destroyed during the 0.4 s flight.
                if (bullet != null)
                {
                    mgr.particlePool.PutObject(bullet);
                }
                if (germ != null)
                {
                    germ.GermBombProcess();
                }
            });
        }
    }

    // The drink bottle's missile hits the boss.
    public static void AddMissileProcess(GIElement elem)
    {
        MgrGame mgr = MgrGame.Instance;
        MrgGameTask task = MrgGameTask.Instance;
        if (elem == null || mgr.missileObj == null || task == null || task.BossObj == null)
        {
            return;
        }
        BossSpineControl boss = task.BossObj.GetComponent<BossSpineControl>();
        if (boss == null)
        {
            return;
        }
        GameObject missile = UnityEngine.Object.Instantiate(mgr.missileObj);
        missile.transform.position = elem.transform.position;
        missile.transform.SetParent(mgr.elementLayer.transform, true);
        // The collect animation is counted before the flight. If the boss is gone on arrival, it
        // is taken off here instead.
        mgr.AddCollectAnimate();
        PlaySound(GData.SoundMissileFly);
        Fly(missile, boss.transform, 0.6f, () =>
        {
            UnityEngine.Object.Destroy(missile);
            if (boss != null)
            {
                PlaySound(GData.SoundMissileHitBoss);
                boss.IsHitByMissle();
            }
            else
            {
                mgr.RemoveCollectAnimate();
            }
        });
    }

    // The drink bottle standing on the exit cell of outPoint (or the cell above it).
    public static bool CanDrinkBottleAtOut(ref Transform outPoint, out GIElement bottle)
    {
        bottle = null;
        // Works on a copy of the position; outPoint itself is not changed.
        Vector3 pos = outPoint.position;
        int row, column;
        Vector3 snapped;
        CalcIndexOutFeild(ref pos, out row, out column, out snapped);
        if (GetList(row, column) == null)
        {
            // An exit point half a cell below the last row snaps to row = rows, which is off the
            // board, so the cell above is used.
            row--;
        }
        List<GIElement> list = GetList(row, column);
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GIElement e = list[i];
            // The first element with milk that is not locked is taken.
            if (e != null && e.milk != null && !e.isLock && !e.isLogicLock)
            {
                bottle = e;
                return true;
            }
        }
        return false;
    }

    public static void ClearGermFilth()
    {
        List<GermFilthControl> list = MgrGame.Instance.germFilthListInGame;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                DismissObject(list[i].gameObject);
            }
        }
        // The list is emptied after the objects start shrinking, nulls included.
        list.Clear();
    }

    public static void CleaFilthyWater()
    {
        List<GFilthyWater> list = MgrGame.Instance.germFilthWaterListInGame;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                DismissObject(list[i].gameObject);
            }
        }
        list.Clear();
    }
    #endregion

    #region score
    private static void AddScore(int score)
    {
        MgrGame mgr = MgrGame.Instance;
        // Every score is added to gameScore.
        mgr.gameScore += score;
        // The score bar process starts only while startChangeScore is false, and then sets it, so
        // later scores only add to gameScore.
        if (!mgr.startChangeScore && MrgGameTask.Instance != null && MrgGameTask.Instance.scoreProcess != null)
        {
            mgr.startChangeScore = true;
            MrgGameTask.Instance.scoreProcess.GameScoreProcess();
        }
    }

    // Score pop-up object of a kind (numPools: 0-5 fruit colours, 6 other, 7 bomb, 8 combo) at an element.
    public static GameObject CreateSocreOrComboEffect(int kind, GIElement elem)
    {
        MgrGame mgr = MgrGame.Instance;
        GameObject obj = mgr.numPools.GetObject(kind);
        // With no element the pop-up appears at the centre of cell (4, 4).
        obj.transform.position = elem != null ? elem.transform.position : CellToWorld(4, 4);
        obj.transform.SetParent(mgr.elementLayer.transform, true);
        // Scale is reset because pooled objects may come back shrunk, as CreateNormalScoreEffect
        // does to them.
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    private static void ShowScore(int kind, GIElement elem, ScoreEffectType type, int score)
    {
        GameObject obj = CreateSocreOrComboEffect(kind, elem);
        ScoreEffectCtrl ctrl = obj.GetComponentInChildren<ScoreEffectCtrl>();
        if (ctrl != null)
        {
            ctrl.InitEffect(type, score);
        }
    }

    // Score of an element or a group (count: how many go at once; big groups show smaller numbers).
    public static void CreateNormalScoreEffect(GIElement elem, int score, int count)
    {
        if (elem == null || score <= 0)
        {
            return;
        }
        AddScore(score);
        // A fruit of typeIndex 2 uses pool 2; bombs, non-fruit and typeIndex 6 or above use pool
        // 6.
        int kind = (elem.gElement != null && !elem.isBomb && elem.gElement.typeIndex < 6) ? elem.gElement.typeIndex : 6;
        GameObject obj = CreateSocreOrComboEffect(kind, elem);
        // More than five at once shows the number at 0.8 scale.
        if (count > 5)
        {
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
        ScoreEffectCtrl ctrl = obj.GetComponentInChildren<ScoreEffectCtrl>();
        if (ctrl != null)
        {
            ctrl.InitEffect(ScoreEffectType.normal, score);
        }
        if (elem.gElement != null)
        {
            // Zeroed so ElementDestoryByVanish cannot score the element again.
            elem.gElement.normalScore = 0;
        }
    }

    // An obstacle hit: its singleScore.
    public static void CreateLifeChangeScoreEffect(GIElement elem)
    {
        if (elem == null || elem.singleScore <= 0)
        {
            return;
        }
        AddScore(elem.singleScore);
        ShowScore(6, elem, ScoreEffectType.normal, elem.singleScore);
    }

    // Score that flies to the score bar as a particle (kind: colour index).
    public static void CreateScoreParticle(GIElement elem, int kind, int score)
    {
        MgrGame mgr = MgrGame.Instance;
        // The score is added even when no particle can be shown.
        AddScore(score);
        if (elem == null || mgr.particlePool == null || MrgGameTask.Instance == null)
        {
            return;
        }
        GameObject obj = mgr.particlePool.GetObject();
        obj.transform.position = elem.transform.position;
        obj.transform.SetParent(mgr.elementLayer.transform, true);
        TintEffect(obj, kind, null);
        // Fly follows the score text while it moves, and returns the particle to the pool on
        // arrival.
        Fly(obj, MrgGameTask.Instance.scoreTextObj.transform, 0.5f, () => mgr.particlePool.PutObject(obj));
    }

    // Combo word for the turn (MgrGame.comboTimes) with its sound.
    public static void CreateComboScoreEffect()
    {
        int combo = MgrGame.Instance.comboTimes;
        int sound = GData.SoundComboGood;
        // Combo 3 or less plays Good, 4 or 5 Great, 6 or 7 Outstanding, and 8 or more
        // Unbelievable.
        if (combo >= 8)
        {
            sound = GData.SoundComboUnbelievable;
        }
        else if (combo >= 6)
        {
            sound = GData.SoundComboOutstanding;
        }
        else if (combo >= 4)
        {
            sound = GData.SoundComboGreat;
        }
        PlaySound(sound);
        // With no element, the combo number appears at cell (4, 4).
        ShowScore(8, null, ScoreEffectType.combo, combo);
    }
    #endregion

    #region bombs
    private static GBombs CreateBombAt(int type, int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        // Type 2 loads "BombSpine/bomb2".
        UnityEngine.Object prefab = Resources.Load("BombSpine/bomb" + type, typeof(GameObject));
        // Returns null for a missing prefab or an off-board or seatless cell, so callers must
        // check.
        if (prefab == null || GetList(row, column) == null || mgr.seats[row][column] == null)
        {
            return null;
        }
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
        obj.transform.position = mgr.seats[row][column].position;
        obj.transform.parent = mgr.elementLayer.transform;
        GBombs bomb = obj.GetComponent<GBombs>();
        mgr.AddGElement(row, column, bomb);
        // Marked new and listed in newBombList.
        bomb.isNewBomb = true;
        mgr.newBombList.Add(bomb);
        if (bomb.animatorCtrl != null)
        {
            bomb.animatorCtrl.PlayAnimation("Idle", "animation/Idle");
        }
        // Starts at zero scale and grows to full size with an elastic ease over 0.4 s.
        obj.transform.localScale = Vector3.zero;
        iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one, "time", 0.4f, "easeType", "easeOutElastic", "loopType", "none"));
        PlaySound(GData.SoundCreateBomb);
        return bomb;
    }

    // The cell's element becomes a bomb of that level (bomb merge, first-aid line, wand); returns the bomb.
    public static GIElement AddBombAnimation(GIElement elem, int level, bool isChange)
    {
        if (elem == null)
        {
            return null;
        }
        // Levels are clamped to 0..3; null comes back when the bomb cannot be placed.
        GBombs bomb = CreateBombAt(Mathf.Clamp(level, 0, 3), elem.row, elem.column);
        if (bomb == null)
        {
            return null;
        }
        if (isChange)
        {
            // a first-aid line waits on its new bomb (ElementAniCtrl.lastLine)
            Delay(0.5f, () =>
            {
                if (bomb != null && bomb.animatorCtrl != null && bomb.animatorCtrl.lastLine != null)
                {
                    LineControl line = bomb.animatorCtrl.lastLine;
                    bomb.animatorCtrl.lastLine = null;
                    line.FirstAidPacketProcessBeforeBomb();
                }
            });
        }
        else
        {
            // merged bombs: the board waits (MgrGame.bombBreakTrans) until the new bomb is in
            Delay(0.5f, () => MgrGame.Instance.bombBreakTrans = false);
        }
        return bomb;
    }

    // The bomb a 4+ match earned (gElement.cBombIndex) at its bomb cell, or at the element's own cell.
    public static void CreateBombAfterVanish(GIElement element)
    {
        // Does nothing unless the match earned a bomb.
        if (element == null || element.gElement == null || element.gElement.cBombIndex <= 0)
        {
            return;
        }
        GElement ge = element.gElement;
        GIElement site = ge.bombElem != null ? ge.bombElem : element;
        int row = site.row;
        int column = site.column;
        // Prefers the bomb cell and falls back to the element's own cell. If neither is open,
        // nothing is placed and cBombIndex stays as it was.
        if (!IsOpenCell(row, column))
        {
            row = element.row;
            column = element.column;
            if (!IsOpenCell(row, column))
            {
                return;
            }
        }
        // cBombIndex 1 gives bomb0, and 5 gives min(4, 3), which is bomb3.
        CreateBombAt(Mathf.Min(ge.cBombIndex - 1, 3), row, column);
        ge.cBombIndex = 0;
    }
    #endregion

    #region fill
    // The element kind index (MgrGame.elementP) at a cell; isFill: it comes in from above the spawn cell.
    public static GameObject CreateElement(GameObject parent, int index, int row, int column, bool isFill, bool isBombFruit)
    {
        MgrGame mgr = MgrGame.Instance;
        GameObject obj = null;
        // A bomb fruit ignores index and is always bomb0.
        if (isBombFruit)
        {
            GBombs bomb = CreateBombAt(0, row, column);
            obj = bomb != null ? bomb.gameObject : null;
        }
        else if (index >= 0 && index < mgr.elementP.Length && mgr.elementP[index] != null)
        {
            obj = UnityEngine.Object.Instantiate(mgr.elementP[index]);
            obj.transform.position = mgr.seats[row][column].position;
            obj.transform.parent = parent.transform;
            GIElement gi = obj.GetComponent<GIElement>();
            // Only kinds below 6 on non-bomb elements get their colour initialised.
            if (gi.gElement != null && !gi.isBomb && index < 6)
            {
                gi.gElement.InitElement(index);
            }
            mgr.AddGElement(row, column, gi);
        }
        if (obj == null)
        {
            return null;
        }
        if (isFill)
        {
            // A fill element starts one cell above its seat, hidden and masked. Moving it down
            // into place is left to the caller.
            obj.transform.position += new Vector3(0, GetCellSize(), 0);
            Renderer r = obj.GetComponent<Renderer>();
            if (r != null)
            {
                r.enabled = false;
            }
            SetCandyMask(obj, "Mask");
        }
        else
        {
            SetCandyMask(obj, "Default");
        }
        return obj;
    }

    // A copy of prefab (a ladybird of colour index) at a cell.
    public static GameObject CreateElememtBasePerFabs(GameObject parent, GameObject prefab, int index, int row, int column)
    {
        MgrGame mgr = MgrGame.Instance;
        GameObject obj = UnityEngine.Object.Instantiate(prefab);
        obj.transform.position = mgr.seats[row][column].position;
        obj.transform.parent = parent.transform;
        GIElement gi = obj.GetComponent<GIElement>();
        if (gi.gElement != null)
        {
            // The colour index is set directly, without InitElement.
            gi.gElement.typeIndex = index;
        }
        mgr.AddGElement(row, column, gi);
        SetCandyMask(obj, "Default");
        return obj;
    }

    // Ladybirds the level needs (its ladybird task).
    public static int GetLevelLadyBirdNum()
    {
        LevelBaseData data = SaUIMgr.Current.lBaseData;
        // When both tasks are ladybird tasks, task 1's count is used.
        if (data.taskId1 == GData.ButterflyTaskID)
        {
            return data.taskNeedNum1;
        }
        if (data.taskId2 == GData.ButterflyTaskID)
        {
            return data.taskNeedNum2;
        }
        return 0;
    }

    // The ladybird start point at (row, column) while the level still wants ladybirds, else null.
    public static Transform CanBornButterFly(Transform[] from, int row, int column)
    {
        // The limit is 0 for a level with no ladybird task, so no ladybird is ever born.
        if (from == null || MgrGame.Instance.butterflyList.Count >= GetLevelLadyBirdNum())
        {
            return null;
        }
        for (int i = 0; i < from.Length; i++)
        {
            Vector3 pos = from[i].position;
            int r, c;
            // Start points off the board give -1, -1 and never match.
            CalcIndex(ref pos, out r, out c);
            if (r == row && c == column)
            {
                return from[i];
            }
        }
        return null;
    }
    #endregion

    #region hints and effects
    // Hint: the element to move (index 0) nudges towards dir, the others pulse.
    public static void AddRemindSpine(GIElement elem, int index, GSeatPass dir, bool isTutorial)
    {
        MgrGame mgr = MgrGame.Instance;
        if (elem == null || elem.isLock || elem.isLogicLock)
        {
            return;
        }
        // Listed so MoveBreakOffRemindAnimate can stop and reset the element later.
        if (!mgr.remindSpineList.Contains(elem))
        {
            mgr.remindSpineList.Add(elem);
        }
        if (index == 0 && dir != GSeatPass.None)
        {
            // The tutorial nudges 0.2 world units instead of 0.12, along the direction vector.
            Vector3 amount = DirVector(dir) * (isTutorial ? 0.2f : 0.12f);
            new GAniRemindMoveBy(amount, elem.gameObject, 0.25f).execute(elem.gameObject, "RemindBreathDone");
        }
        else
        {
            new GAniRemindBreath(elem.gameObject).execute(elem.gameObject, "RemindBreathDone");
        }
    }

    // A blocked move: the element bumps towards dir and back.
    public static void AddBalkSpine(GIElement elem, GSeatPass dir)
    {
        if (elem == null || elem.isLock || elem.isLogicLock)
        {
            return;
        }
        if (!MgrGame.Instance.remindSpineList.Contains(elem))
        {
            MgrGame.Instance.remindSpineList.Add(elem);
        }
        // The bump is a 0.1-unit move over 0.08 s.
        new GAniRemindMoveBy(DirVector(dir) * 0.1f, elem.gameObject, 0.08f).execute(elem.gameObject, "RemindBreathDone");
    }

    // The player moves: hint animations stop and the elements go back to their cells.
    public static void MoveBreakOffRemindAnimate()
    {
        MgrGame mgr = MgrGame.Instance;
        for (int i = 0; i < mgr.remindSpineList.Count; i++)
        {
            GIElement e = mgr.remindSpineList[i];
            if (e == null)
            {
                continue;
            }
            // Disabling and destroying every iTween component stops all running tweens on the
            // element, scale ones included.
            iTween[] tweens = e.GetComponents<iTween>();
            for (int k = 0; k < tweens.Length; k++)
            {
                tweens[k].enabled = false;
                UnityEngine.Object.Destroy(tweens[k]);
            }
            e.transform.localScale = Vector3.one;
            // Only free elements on a seated cell are put back on their seat, keeping their z.
            if (!e.isLock && !e.isLogicLock && GetList(e.row, e.column) != null && mgr.seats[e.row][e.column] != null)
            {
                Vector3 seat = mgr.seats[e.row][e.column].position;
                e.transform.position = new Vector3(seat.x, seat.y, e.transform.position.z);
            }
        }
        mgr.remindSpineList.Clear();
        // Restarts the idle timer for the next hint.
        mgr.remindTime = Time.time;
    }

    // Swapped elements pop as they move.
    public static void AddMoveEffect(GIElement elem, GSeatPass dir)
    {
        if (elem == null || dir == GSeatPass.None)
        {
            return;
        }
        iTween.ScaleTo(elem.gameObject, iTween.Hash("scale", new Vector3(1.15f, 1.15f, 1f), "time", 0.12f, "easeType", "easeOutCubic", "loopType", "none"));
        // The shrink back is delayed 0.12 s so it starts when the pop ends. dir only decides
        // whether the pop happens.
        iTween.ScaleTo(elem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.12f, "delay", 0.12f, "easeType", "easeInCubic", "loopType", "none"));
    }

    // Spine effects every level uses (the clear spine of GIElement.GetSpineName); obstacles add theirs in MgrGame.Awake.
    public static void AllUsedSpineIntoList()
    {
        List<string> list = MgrGame.Instance.levelElementSpines;
        list.Clear();
        // The list is cleared first, so each level starts from this one entry.
        list.Add("BaseElementSpine/carrot");
    }

    public static void PreLoadSpineResource()
    {
        List<string> list = MgrGame.Instance.levelElementSpines;
        for (int i = 0; i < list.Count; i++)
        {
            // The loaded assets are not kept here; only the load itself happens up front.
            Resources.Load(list[i], typeof(GameObject));
        }
    }
    #endregion

    #region tutorial
    public static int GetTutorialLevel()
    {
        return GGlobeVarible.Instance.levelIndex;
    }

    public static bool IsInMoveTutorialLevel()
    {
        // IndexOf of 0 or more means the level is listed.
        return Array.IndexOf(GData.moveTutorialLevel, GGlobeVarible.Instance.levelIndex) >= 0;
    }

    // A tutorial level whose tutorial was not finished yet (PlayerPrefs "tutorial"+level, set by GameTutorial).
    public static bool IsLevelNeedTutorial()
    {
        int level = GGlobeVarible.Instance.levelIndex;
        MgrGame mgr = MgrGame.Instance;
        if (Array.IndexOf(GData.tutorialLeve, level) < 0 || mgr.lData == null || mgr.lData.tutorialCount <= 0)
        {
            return false;
        }
        // A key such as tutorialKey + 12 defaults to 0, so a level whose tutorial was never
        // finished needs it.
        return PlayerPrefs.GetInt(GData.tutorialKey + level, 0) == 0;
    }

    // A move tutorial still shows its hint every 3 s.
    public static bool TutorialLevelNeedRemind()
    {
        MgrGame mgr = MgrGame.Instance;
        // True only while the tutorial is at status 1 and a hint move exists.
        return mgr.tutorialStatus == 1 && mgr.remindList.Count > 0 && IsInMoveTutorialLevel();
    }

    // Cells marked for this step (GSeatInfo.tutorialId): the board step; none: a banner only.
    public static TutorialStyle GetTutorialStyle()
    {
        MgrGame mgr = MgrGame.Instance;
        for (int i = 0; i < GData.rows; i++)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                Transform seat = mgr.seats[i] != null ? mgr.seats[i][j] : null;
                GSeatInfo info = seat != null ? seat.GetComponent<GSeatInfo>() : null;
                // Any seat tagged for the current step (tutorialTimes) makes it a board step.
                if (info != null && info.isTutorial && info.tutorialId != null && Array.IndexOf(info.tutorialId, mgr.tutorialTimes) >= 0)
                {
                    return TutorialStyle.tutorialFowrad;
                }
            }
        }
        return TutorialStyle.TutorialStyleClone;
    }

    // Banner steps show a picture, except the step/time counter steps of levels 1 and 26.
    public static bool IsUseBigTutorialBanner()
    {
        int level = GGlobeVarible.Instance.levelIndex;
        // All four conditions must hold; levels 1 and 26 never use the picture.
        return level != 1 && level != 26 && TutorialImgIndex() >= 0 && GetTutorialStyle() == TutorialStyle.TutorialStyleClone;
    }

    // GameTutorial.tutorialSprite index: the level's place in GData.tutorialLeve.
    public static int TutorialImgIndex()
    {
        // Gives -1 for a level that has no tutorial.
        return Array.IndexOf(GData.tutorialLeve, GGlobeVarible.Instance.levelIndex);
    }

    // The tutorial dialog (Resources "JIaoCheng/GameTutorial") under the "Canvas".
    public static GameObject CreateTutorialObj()
    {
        UnityEngine.Object prefab = Resources.Load("JIaoCheng/GameTutorial", typeof(GameObject));
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
        GameObject canvas = MgrGame.Instance.CanvasObj != null ? MgrGame.Instance.CanvasObj : GameObject.Find("Canvas");
        if (canvas != null)
        {
            // worldPositionStays is false, so the dialog keeps its own local layout under the
            // canvas.
            obj.transform.SetParent(canvas.transform, false);
        }
        return obj;
    }

    public static GDwarf DwarfTutorial(int row, int column)
    {
        List<GDwarf> dwarfs = MgrGame.Instance.dwarfList;
        for (int i = 0; i < dwarfs.Count; i++)
        {
            // The first dwarf whose tutorial area holds the cell is returned.
            if (dwarfs[i] != null && dwarfs[i].IsInTutorialArea(row, column))
            {
                return dwarfs[i];
            }
        }
        return null;
    }
    #endregion

    #region timing
    private static void PlaySound(int index)
    {
        SaUIMgr ui = SaUIMgr.Current;
        // Indices past the end of gameSound are ignored.
        if (ui != null && ui.gameSound != null && index < ui.gameSound.Length)
        {
            ui.PlaySound(ui.gameSound[index]);
        }
    }

    // Runs action after time (scaled) on MgrGame.
    private static void Delay(float time, Action action)
    {
        if (MgrGame.Instance != null)
        {
            // The coroutine runs on MgrGame and stops if its object is destroyed or deactivated,
            // so the action may never run.
            MgrGame.Instance.StartCoroutine(DelayRoutine(time, action));
        }
    }

    private static IEnumerator DelayRoutine(float time, Action action)
    {
        // WaitForSeconds uses scaled time, so a paused time scale also pauses the delay.
        yield return new WaitForSeconds(time);
        action();
    }

    // Moves obj (may be null) to target over time, then calls done.
    private static void Fly(GameObject obj, Transform target, float time, Action done)
    {
        if (MgrGame.Instance != null)
        {
            MgrGame.Instance.StartCoroutine(FlyRoutine(obj, target, time, done));
        }
    }

    private static IEnumerator FlyRoutine(GameObject obj, Transform target, float time, Action done)
    {
        Vector3 from = obj != null ? obj.transform.position : Vector3.zero;
        // A missing target makes the object stay where it started.
        Vector3 to = target != null ? target.position : from;
        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            if (target != null)
            {
                // The target is followed every frame, so a moving target is still reached.
                to = target.position;
            }
            if (obj != null)
            {
                // The start z is kept. At 60 fps a 0.4 s flight takes about 24 steps.
                obj.transform.position = Vector3.Lerp(from, new Vector3(to.x, to.y, from.z), Mathf.Clamp01(t / time));
            }
            yield return null;
        }
        // done runs after the flight even when obj was destroyed on the way. With time 0 or less
        // it runs on the first step, without moving.
        done();
    }
    #endregion
}
