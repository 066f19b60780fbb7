/*
 * Analyses and rearranges the match grid held in MgrGame.Instance.elements.
 * GMapAnalysis.DoAnalysis extends horizontal and vertical runs from each movable element, pairs
 * each run with its longest crossing run and stores the pairs in vanishList. GetVanishElementByNum
 * then merges those pairs and filters them by size. GMapReset shuffles and recolours the board,
 * undoing any change after which that analysis finds a match. Each GVanish class either passes a
 * group size to CheckVanishByNum or fires the board's armed bombs of one kind and drops the
 * pending swap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reshuffling helpers reached through the static Instance; they read and rewrite
/// MgrGame.Instance.elements directly.
/// </summary>
public class GMapReset
{
    public static GMapReset Instance = new GMapReset();

    public GMapReset() { }

    /// <summary>
    /// Matches by grid position rather than by reference, unlike the GMapAnalysis version.
    /// </summary>
    bool isInList(GIElement elem,List<GIElement> eList)
    {
        for (int a = 0; a < eList.Count; a++) {

            if(eList[a].row== elem.row&& eList[a].column == elem.column) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests whether an element of elem's type at (row, column) would sit in a line of three,
    /// scanning outward from that position rather than from elem's own cell. Each direction stops
    /// at the board edge or at the first cell chenckElemCanAddVanisList rejects. elem seeds both
    /// lists, so two equal neighbours in one row or column give a count of 3 and a true result.
    /// </summary>
    public bool CheckElementCanVanish(GIElement elem,int row,int column)
    {
        GElement element =elem.transform.GetComponent<GElement>();

        List<GIElement> hList = new List<GIElement>();
        List<GIElement> vList= new List<GIElement>();

        bool loop = true;
        int w = 0;
        bool bUp = true;
        bool bDown = true;
        bool bLeft = true;
        bool bRight = true;

        vList.Add(elem);
        hList.Add(elem);

        while (loop)
        {
            w++;
            int r = 0;
            if (bUp)
            {
                r = row - w;
                if (r >= 0)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element, r, column);
                    if (el1 == null)
                    {
                        bUp = false;
                    }
                    else
                    {
                        vList.Add(el1);
                    }
                }
                else
                {
                    bUp = false;
                }
            }
            r = 0;
            if (bDown)
            {
                r = row + w;
                if (r < GData.rows)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element, r, column);
                    if (el1 == null)
                    {
                        bDown = false;
                    }
                    else
                    {
                        vList.Add(el1);
                    }
                }
                else
                {
                    bDown = false;
                }
            }
            int c = 0;
            if (bLeft)
            {
                c = column - w;
                if (c >= 0)
                {
                    GIElement el = GUtils.chenckElemCanAddVanisList(element, row, c);
                    if (el == null)
                    {
                        bLeft = false;
                    }
                    else
                    {
                        hList.Add(el);
                    }
                }
                else
                {
                    bLeft = false;
                }
            }
            c = 0;
            if (bRight)
            {
                c = column + w;
                if (c < GData.columns)
                {
                    GIElement el = GUtils.chenckElemCanAddVanisList(element, row, c);
                    if (el == null)
                    {
                        bRight = false;
                    }
                    else
                    {
                        hList.Add(el);
                    }
                }
                else
                {
                    bRight = false;
                }
            }

            // The loop ends only when all four directions have stopped.
            if ((!bUp && !bDown) && (!bLeft && !bRight)) {
                loop = false;
            }
        }

        if (hList.Count > 2 || vList.Count > 2) {
            return true;
        }
            return false;
    }

    /// <summary>
    /// Returns the cell's movable element when it can be swapped, otherwise null. The cell must lie
    /// within rows 0–9 and columns 0–8, and its top item must not be a GWoodIceSoil of type 1. The
    /// movable element must be neither a bomb nor locked, and must have exchanged set.
    /// </summary>
    public GIElement ConfirmPosCanChanged(int row,int column)
    {
        if(row <0 ||row>9 || column <0 || column >8) {
            return null;
        }
        List<GIElement> eList = MgrGame.Instance.elements[row][column];
        if(eList!= null && eList.Count > 0) {
            GWoodIceSoil woodSoil = eList[0].GetComponent<GWoodIceSoil>();
            if(woodSoil!= null && woodSoil.type == 1) {
                return null;
            }
            GIElement eMove = eList[0].GetMoveElement();
            if(eMove != null && !eMove.isBomb && !eMove.isLock && eMove.exchanged) {
                return eMove;
            }
        }
        return null;
    }

    /// <summary>
    /// Like ConfirmPosCanChanged, but it checks the top element itself. That element needs a
    /// gElement, must be neither a bomb nor broken-frozen, and must have exchanged set.
    /// </summary>
    private GIElement GetChangeElement(int row,int column)
    {
        if (row < 0 || row > 9 || column < 0 || column > 8) {
            return null;
        }
        List<GIElement> eList = MgrGame.Instance.elements[row][column];
        if(eList != null && eList.Count > 0 && eList[0].gElement != null) {
            GIElement element = eList[0];
            if(element!= null && !element.isBomb && !element.isBrokenFrozen && element.exchanged) {
                return element;
            }
        }
        return null;
    }

    /// <summary>
    /// Swaps every swappable element with a random partner and keeps a swap only if a fresh
    /// DoAnalysis(3) then finds no group. A rejected swap is undone in the board data, and nothing
    /// moves on screen. Returns true if at least one swap was kept, but returns false as soon as an
    /// element finds no partner within 500 draws, even if earlier swaps were kept.
    /// </summary>
    public bool ResetMapAllRandom()
    {
        bool isReset = false;

        for (int a=0;a<GData.rows;a++) {
            for(int b=0;b<GData.columns;b++) {
                GIElement element1 = GetChangeElement(a, b);
                if(element1 != null && !element1.isBrokenFrozen) {

                    GIElement element2 = null;
                    int randomRow = 0;
                    int randomColumn = 0;
                    int times = 0;
                    while(element2 == null) {
                        randomRow = Random.Range(0, GData.rows);
                        randomColumn = Random.Range(0, GData.columns);

                        // The partner must differ from the current cell in both row and column, so
                        // cells in the same row or column are never drawn.
                        if(randomRow != a && randomColumn != b) {
                            element2 = GetChangeElement(randomRow, randomColumn);
                        }
                        times++;
                        if (times >= 500) {
                            return false;
                        }
                    }
                    if(!element2|| element2.isBrokenFrozen) {
                        continue;
                    }
                    float speed = 1f;

                    // Both elements are removed from their cells before being re-added crosswise,
                    // so the board lists never hold one element twice.
                    element2.DeleteElement();
                    element1.DeleteElement();
                    MgrGame.Instance.AddGElement(a, b, element2);
                    MgrGame.Instance.AddGElement(randomRow, randomColumn, element1);

                    // Rerunning the analysis on the swapped data is how a swap that would create a
                    // match is detected.
                    GMapAnalysis.Instance.DoAnalysis(3);
                    List<List<GIElement>> vanishElement= GMapAnalysis.Instance.GetVanishElementByNum(3);
                    if(vanishElement.Count > 0) {
                        element2.DeleteElement();
                        element1.DeleteElement();
                        MgrGame.Instance.AddGElement(a, b, element1);
                        MgrGame.Instance.AddGElement(randomRow, randomColumn, element2);
                    }
                    else {
                        // Only a kept swap is animated, with each element moving to its new cell
                        // at speed 1.
                        element2.BrokenFrozenMove(a, b, speed);
                        element1.BrokenFrozenMove(randomRow, randomColumn, speed);
                        isReset = true;
                    }
                }
            }
        }
        return isReset;
    }

    /// <summary>
    /// Before a shuffle, grows the most common element type on the board up to a target of 8, or to
    /// the number of counted elements if that is fewer. Example: with 40 unlocked swappable
    /// elements and the top type at 5, three random elements of other types are recoloured to it.
    /// If the top type already has 8 or more, nothing changes.
    /// </summary>
    public void CountAndSetElementNumBeforeRandom()
    {
        // One slot per typeIndex, so typeIndex is expected to lie in 0 to 7.
        int[] indexNum = new int[8];
        for (int a = 0; a < GData.rows; a++) {
            for (int b = 0; b < GData.columns; b++) {
                GIElement element1 = GetChangeElement(a, b);
                if (element1 != null && !element1.isLock && element1.gElement != null) {
                    indexNum[element1.gElement.typeIndex]++;
                }
            }
        }
        int mostNum = 0;
        int mostIndex = -1;
        int validNum = 0;
        for (int a = 0; a < indexNum.Length; a++) {
            validNum += indexNum[a];
            if (indexNum[a] > mostNum) {
                mostNum = indexNum[a];
                mostIndex = a;
            }
        }

        int enough = 8;
        if (enough > validNum) {
            enough = validNum;
        }
        if (mostNum > enough - 1) {
            return;
        }

        // With no counted elements there is no type to grow.
        if(mostNum== 0) {
            return;
        }
            int needNum = enough - mostNum;
        int tries = 0;
        // Each draw that lands on another type recolours that element, and the change is reverted
        // if DoAnalysis(3) then finds a match. After 1000 draws the loop stops, even if fewer
        // elements were recoloured than needed.
        while (needNum > 0 && tries++ < 1000) {
            int randomRow = Random.Range(0, GData.rows);
            int randomColumn = Random.Range(0, GData.columns);
            GIElement element1 = GetChangeElement(randomRow, randomColumn);
            if (element1 != null && !element1.isLock && element1.gElement != null) {
                int oldIndex = element1.gElement.typeIndex;
                if (oldIndex != mostIndex) {
                    element1.gElement.InitElement(mostIndex);
                    GMapAnalysis.Instance.DoAnalysis(3);
                    List<List<GIElement>> vanishElement= GMapAnalysis.Instance.GetVanishElementByNum(3);
                    if(vanishElement.Count > 0) {
                        element1.gElement.InitElement(oldIndex);
                    }else {
                        needNum--;
                        if(needNum <= 0) {
                            return;
                        }
                    }
                }
            }
        }
    }

    public void ResetAllElementChangeStatus()
    {
        for(int a=0;a<GData.rows;a++) {
            for(int b=0;b<GData.columns;b++) {
                GIElement element1 = GetChangeElement(a,b);
                if (element1 != null ) {
                    if (element1.gElement != null && element1.isBrokenFrozen) {
                        iTween twe = element1.gameObject.GetComponent<iTween>();
                        if (twe != null) {
                            GameObject.Destroy(twe);
                        }

                        element1.isBrokenFrozen = false;
                        element1.isLock = false;
                        element1.isLogicLock= false;
                        element1.ResetObjPos();
                    }
                    
                }
            }
        }
    }
}
/// <summary>
/// Finds groups of equal elements; the static Instance keeps results in vanishList between
/// DoAnalysis and GetVanishElementByNum.
/// </summary>
public class GMapAnalysis
{
    public static GMapAnalysis Instance = new GMapAnalysis();
    /// <summary>
    /// Each entry is a two-slot array: index 0 holds a horizontal run and index 1 a vertical run. A
    /// slot whose run did not reach the minimum stays empty.
    /// </summary>
    public List<List<GIElement>[]> vanishList = new List<List<GIElement>[]>();

    public GMapAnalysis() { }

    /// <summary>
    /// Returns the element shared by a horizontal and a vertical run when both have at least three
    /// members; DoAnalysis stores it as each member's bombElem.
    /// </summary>
    private GIElement GetSameElement(List<GIElement> hList, List<GIElement> vList)
    {
        if (hList.Count > 2 && vList.Count > 2) {
            for (int a = 0; a < hList.Count; a++) {
                GIElement e1 = hList[a];
                for (int b = 0; b < vList.Count; b++) {
                    GIElement e2 = vList[b];
                    if (e1 == e2) {
                        return e2;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Fills a grid with the board's cell list references so DoAnalysis can null out cells as they
    /// are claimed without touching MgrGame.
    /// </summary>
    private void CopyData(out List<GIElement>[,] mapElement)
    {
        mapElement = new List<GIElement>[GData.rows, GData.columns];
        for (int a = 0; a < GData.rows; a++) {
            for (int b = 0; b < GData.columns; b++) {
                mapElement[a,b] = new List<GIElement>();
                mapElement[a, b]=MgrGame.Instance.elements[a][b];
            }
        }
    }

    /// <summary>
    /// Rebuilds vanishList from scratch. minNum is the shortest run that counts; changeNum is one
    /// less, so "Count &gt; changeNum" means at least minNum. Cells claimed by a stored group are
    /// nulled in mapElement, so they never start a new group.
    /// </summary>
    public void DoAnalysis(int minNum)
    {
        int changeNum = minNum - 1;
        vanishList = new List<List<GIElement>[]>();
        List<GIElement>[,]  mapElement;
        CopyData(out mapElement);

        for (int a = 0; a < GData.rows; a++) {
            for (int b = 0; b < GData.columns; b++) {
                List<GIElement> eList = mapElement[a, b];
                if (eList != null && eList.Count > 0) {

                    List<GIElement> list1 = MgrGame.Instance.elements[a][b];
                    // Runs are built from the live board, not the copy, so they can include cells
                    // claimed by an earlier group.
                    GIElement elem = list1[0].GetMoveElement();
                    if (elem != null) {
                        List<GIElement>[] hvList = new List<GIElement>[2];
                        hvList[0] = new List<GIElement>();
                        hvList[1] = new List<GIElement>();
                        List<GIElement> hList;
                        this.CheckElementVanishHorizontal(ref elem, out hList);
                        List<GIElement> vList;
                        this.CheckElementVanishVertical( ref elem,out vList);
                        if (hList.Count > changeNum || vList.Count > changeNum) {
                            
                            List<GIElement> oldHList = new List<GIElement>();
                            List<GIElement> newHList = new List<GIElement>();
                            // For a qualifying horizontal run, every member's vertical run is
                            // tested, and the longest one with at least minNum members becomes
                            // newHList. Without such a crossing run, newHList stays empty.
                            if (hList.Count > changeNum) {
                                oldHList = hList;
                                int maxNum = changeNum;
                                for (int st = 0; st < oldHList.Count; st++) {
                                    GIElement hElem = oldHList[st].GetMoveElement();

                                    List<GIElement> vLL;
                                    this.CheckElementVanishVertical(ref hElem, out vLL);
                                    if (vLL.Count > maxNum) {
                                        maxNum = vLL.Count;
                                        newHList = vLL;
                                    }
                                }
                            }

                            List<GIElement> oldVList = new List<GIElement>();
                            List<GIElement> newVList = new List<GIElement>();
                            if (vList.Count > changeNum) {
                                oldVList = vList;
                                int maxNum = changeNum;
                                for (int st = 0; st < oldVList.Count; st++) {
                                    GIElement vElem = oldVList[st].GetMoveElement();

                                    List<GIElement> hLL;
                                    this.CheckElementVanishHorizontal(ref vElem, out hLL);
                                    if (hLL.Count > maxNum) {
                                        maxNum = hLL.Count;
                                        newVList = hLL;
                                    }
                                }
                            }

                            hList = oldHList;
                            vList = newHList;
                            // Keeps whichever pairing covers more cells; ties go to the
                            // horizontal-first pair. Example with minNum 3: a T made of row 4,
                            // columns 2–4, and column 3, rows 3–5, is first reached at (3,3). Its
                            // horizontal run there is too short, so the first total is 0. Its
                            // vertical run of 3 crosses the row-4 run of 3, giving 6. hList
                            // becomes the row-4 run, vList the column-3 run, and (4,3) their
                            // common element.
                            if (oldHList.Count + newHList.Count < newVList.Count + oldVList.Count) {
                                hList = newVList;
                                vList = oldVList;
                            }

                            // commonElem exists only when both runs have three or more members,
                            // and it is set as bombElem on every member of each qualifying run.
                            GIElement commonElem = this.GetSameElement(hList, vList);
                            if (hList.Count > changeNum) {
                                if (commonElem != null) {
                                    for (int k = 0; k < hList.Count; k++) {
                                        if (hList[k].gElement != null) {
                                            hList[k].gElement.bombElem = commonElem;
                                        }
                                    }
                                }
                                hvList[0] = hList;
                                for (int k = 0; k < hList.Count; k++) {
                                    mapElement[hList[k].row, hList[k].column] = null;
                                }
                            }

                            if (vList.Count > changeNum) {
                                if (commonElem != null) {
                                    for (int k = 0; k < vList.Count; k++) {
                                        if (vList[k].gElement != null) {
                                            vList[k].gElement.bombElem = commonElem;
                                        }
                                    }
                                }
                                hvList[1] = vList;
                                for (int k = 0; k < vList.Count; k++) {
                                    mapElement[vList[k].row, vList[k].column] = null;
                                }
                            }
                            this.vanishList.Add(hvList);
                        }
                    }
                }
            }
        }
        MgrGame.Instance.needToAnalysis = false;
    }

    bool isInList(GIElement elem, List<GIElement> eList)
    {
        for (int a = 0; a < eList.Count; a++) {

            if(eList[a] == elem) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Merges each stored pair's runs without duplicates and returns the groups with at least num
    /// distinct elements. Example: the T above holds 3 + 3 entries sharing (4,3), so it counts 5
    /// and passes for num 5 but not for 6.
    /// </summary>
    public List<List<GIElement>> GetVanishElementByNum(int num)
    {
        List<List<GIElement>> newList = new List<List<GIElement>>();
        if(vanishList.Count > 0) {
            for(int a=0;a<vanishList.Count;a++) {
                List<GIElement> Elist = new List<GIElement>();
                List<GIElement>[] eLists = vanishList[a];
                foreach (List<GIElement> list in eLists) {

                    // isInList compares references, so the crossing element is counted once.
                    for (int b=0;b<list.Count;b++) {
                        if (!isInList(list[b], Elist)) {
                            Elist.Add(list[b]);
                        }
                    }
                    
                }
                
                if(Elist.Count >= num) {
                    newList.Add(Elist);
                }
            }
        }
        return newList;
    }

    /// <summary>
    /// Builds the horizontal run through the element's own cell, seeded with GUtils.getAddElement
    /// at that cell. It extends one column left and right per pass until each side reaches the edge
    /// or a cell chenckElemCanAddVanisList rejects. An element with no gElement, a bomb or a locked
    /// element gets an empty list.
    /// </summary>
    public void CheckElementVanishHorizontal(ref GIElement element, out List<GIElement> hList)
    {
        GElement element2 = element.gElement;
        hList = new List<GIElement>();
        if (element2 == null) {
            return;
        }
        if (element.isBomb || element.isLock) {

            return;
        }
        bool loop = true;
        int w = 0;
        bool bRight = true;
        bool bLeft = true;

        hList.Add(GUtils.getAddElement(element.row,element.column));
        while (loop)
        {
            w++;
            int r = 0;
            if (bLeft)
            {
                r = element.column - w;
                if (r >= 0)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element2, element.row, r); 
                    if (el1 == null)
                    {
                        bLeft = false;
                    }
                    else
                    {
                        hList.Add(el1);
                    }
                }
                else
                {
                    bLeft = false;
                }
            }
            r = 0;
            if (bRight)
            {
                r = element.column + w;
                if (r < GData.columns)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element2, element.row, r);
                    if (el1 == null)
                    {
                        bRight = false;
                    }
                    else
                    {
                        hList.Add(el1);
                    }
                }
                else
                {
                    bRight = false;
                }
            }
            if (!bLeft && !bRight) {
                loop = false;
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of CheckElementVanishHorizontal, stepping up and down rows with the
    /// same seeding, stopping and exclusion rules.
    /// </summary>
    public void CheckElementVanishVertical(ref GIElement element,out List<GIElement> vList)
    {
        GElement element2 = element.gElement;
        vList = new List<GIElement>();
        if (element2 == null) {
            return;
        }
        if (element.isBomb || element.isLock) {

            return;
        }
        bool loop = true;
        int w = 0;
        bool bDown = true;
        bool bUp = true;

        vList.Add(GUtils.getAddElement(element.row, element.column));
        while (loop)
        {
            w++;
            int r = 0;
            if (bUp)
            {
                r = element.row - w;
                if (r >= 0)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element2, r, element.column);
                    if (el1 == null)
                    {
                        bUp = false;
                    }
                    else
                    {
                        vList.Add(el1);
                    }
                }
                else
                {
                    bUp = false;
                }
            }
            r = 0;
            if (bDown)
            {
                r = element.row + w;
                if (r < GData.rows)
                {
                    GIElement el1 = GUtils.chenckElemCanAddVanisList(element2, r, element.column);
                    if (el1 == null)
                    {
                        bDown = false;
                    }
                    else
                    {
                        vList.Add(el1);
                    }
                }
                else
                {
                    bDown = false;
                }
            }
            if (!bUp && !bDown) {
                loop = false;
            }
        }
    }
}



/// <summary>
/// Fires every armed bomb on the board whose GBombs typeIndex is below 2. GVanishMagicBottle takes
/// typeIndex 2 and up, so the two classes split the bomb types between them.
/// </summary>
public class GVanishBomb : GIVanish
{
    public override bool Vanish()
    {
        bool hasExc = false;
        for (int r = 0; r < GData.rows; r++) {
            for (int c = 0; c < GData.columns; c++) {
                List<GIElement> eList = MgrGame.Instance.elements[r][c];
                if (eList != null && eList.Count >0 && eList[0].isBomb && eList[0].transform.GetComponent<GBombs>().typeIndex < 2 && eList[0].transform.GetComponent<GBombs>().isbombing) {
                    eList[0].transform.GetComponent<GBombs>().BombProcess();
                    hasExc = true;
                }
            }
        }
        // When anything fired, the frame is marked as having vanished elements and the pending
        // swap pair is dropped.
        if (hasExc) {
            MgrGame.Instance.isElementVanished = true;
            MgrGame.Instance.exchangeTouch = null;
            MgrGame.Instance.exchangeTo = null;
        }
        return hasExc;
    }
}

/// <summary>
/// Each numbered class passes its group size to the base-class CheckVanishByNum and returns its
/// result; this one uses 5.
/// </summary>
public class GVanishFive : GIVanish
{
    public override bool Vanish()
    {
        return this.CheckVanishByNum(5);
    }
}

public class GVanishFour : GIVanish
{
    public override bool Vanish()
    {
        return this.CheckVanishByNum(4);
    }
}

/// <summary>
/// Runs the same pass as GVanishBomb, but for bombs with typeIndex 2 or more.
/// </summary>
public class GVanishMagicBottle : GIVanish
{
    public override bool Vanish()
    {
        bool isVanished = false;
        for (int r = 0; r < GData.rows; r++) {
            for (int c = 0; c < GData.columns; c++) {
                List<GIElement> eList = MgrGame.Instance.elements[r][c];
                if (eList != null && eList.Count > 0 && eList[0].isBomb && eList[0].transform.GetComponent<GBombs>().typeIndex > 1 && eList[0].transform.GetComponent<GBombs>().isbombing) {
                    eList[0].transform.GetComponent<GBombs>().BombProcess();
                    isVanished = true;
                }
            }
        }
        if (isVanished) {
            MgrGame.Instance.isElementVanished = true;
            MgrGame.Instance.exchangeTouch = null;
            MgrGame.Instance.exchangeTo = null;
        }
        return isVanished;
    }
}

public class GVanishSeven : GIVanish
{
    public override bool Vanish()
    {
        return this.CheckVanishByNum(7);
    }
}

public class GVanishSix : GIVanish
{
    public override bool Vanish()
    {
        return this.CheckVanishByNum(6);
    }
}

/// <summary>
/// Uses group size 3, the same minimum the shuffle code passes to DoAnalysis and
/// GetVanishElementByNum.
/// </summary>
public class GVanishThree : GIVanish
{
    public override bool Vanish()
    {
        return this.CheckVanishByNum(3);
    }
}
