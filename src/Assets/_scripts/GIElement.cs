// GIElement.cs
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Carries the seat flags for a board object. GIElement.Awake picks it up from the same GameObject.
/// </summary>
public class GISeat : MonoBehaviour
{
    public GSeatProperty propSeat;
}

/// <summary>
/// For elements, Awake overwrites priority with the sortingOrder of the first child SpriteRenderer.
/// </summary>
public class GIPriority : MonoBehaviour
{
    public int priority = 0;
}

/// <summary>
/// An element sits in the list MgrGame.Instance.elements[row][column], and that list can stack
/// several layers in one cell. Most lookups below scan that list by position.
/// </summary>
public class GIElement : GIPriority
{
    /// <summary> reference </summary>
    [HideInInspector]
    public GISeat seat;
    /// <summary>
    /// GetVanishElement returns the first entry in a cell with this flag set. GetMoveElement also
    /// requires exchanged.
    /// </summary>
    [HideInInspector]
    public bool vanished = true;
    [HideInInspector]
    public bool vanishing = false;
    [HideInInspector]
    public bool exchanged = false;
    [HideInInspector]
    public bool transed = true;
    [HideInInspector]
    public bool isBomb = false;
    [HideInInspector]
    public int poolIndex = -1;
    /// <summary>
    /// These are kept in step with the world position by ResetObjPos. DeleteElement uses them to
    /// find the list to remove from.
    /// </summary>
    [HideInInspector]
    public int row;
    [HideInInspector]
    public int column;

    /// <summary>
    /// Set by the immediate move and scale animations and cleared when they finish. ResetObjPos
    /// clears isLock, and AnimateDone and LeatMoveToEnd clear isLogicLock.
    /// </summary>
    [HideInInspector]
    public bool isLock = false; 

    [HideInInspector]
    public bool isBrokenFrozen = false;
    [HideInInspector]
    public bool isLogicLock = false;
    [HideInInspector]
    public bool isCrossGrass = false;
    [HideInInspector]
    public  int   collectIndex = 0;
    [HideInInspector]
    public GElement gElement;

    [HideInInspector]
    public GDrinkBottle milk;  
    [HideInInspector]
    public bool canChangeByMabic;
    [HideInInspector]
    public bool canDisBySpade = true;
    [HideInInspector]
    public ElementAniCtrl animatorCtrl;

    [HideInInspector]
    public int singleScore;
    [HideInInspector]
    public bool isLinkByDoubleFAK;

    /// <summary>
    /// A SpriteRenderer must exist on this object or a child, or reading sortingOrder throws. The
    /// other lookups may return null, and later code checks gElement and milk before use.
    /// </summary>
    protected void Awake()
    {
        seat = this.GetComponent<GISeat>();
        SpriteRenderer spr = gameObject.GetComponentInChildren<SpriteRenderer>();
        priority = spr.sortingOrder;
        gElement = gameObject.GetComponent<GElement>();
        milk = gameObject.GetComponent<GDrinkBottle>();
        animatorCtrl = gameObject.GetComponent<ElementAniCtrl>();
    }

    protected void Start()
    {
        
    }

    /// <summary>
    /// Recomputes row and column from the current world position, so the indices match where an
    /// animation left the object. It does not move the element between cell lists.
    /// </summary>
    public void ResetObjPos()
    {
        Vector3 pos_local = transform.position;
        int row, column;
        GUtils.CalcIndex(ref pos_local, out row, out column);
        setPoInfo(row, column);

        isLock = false;
        collectIndex = 0;
    }

    public void setPoInfo(int row, int column)
    {
        this.row = row;
        this.column = column;
    }

    #region virtual  
    public virtual void TouchProcess(GIElement element)
    {

    }

    public virtual void TouchMoveProcess(GIElement element1, GSeatPass dir, int cRow, int cColumn)
    {

    }

    public virtual void BrokeEffectProcess(GIElement element)
    {

    }    

    #endregion 
    #region mission counter 

    public virtual int GetTaskId()
    {
        return 0;
    }

    public virtual int GetTaskUiIconId()
    {      
        return 0;
    }

    /// <summary>
    /// The default ignores isTop and returns the same resource path for both layers.
    /// </summary>
    public virtual string GetSpineName(bool isTop)
    {
        return "BaseElementSpine/carrot";
    }

    public virtual string GetClearAnimateName(bool isTop)
    {
        return "clear";
    }

    #endregion
    #region public method 
    public virtual void AddEnterSpine(GIElement elem, float time,List<Vector2> posInfo, bool isDoorTrans)
    {

    }
    /// <summary>
    /// Only posInfo and isDoorTrans are used. The object must carry an ElementMoveCtrl.
    /// </summary>
    public void EnterSpineAddToScene(GIElement elem, float time, List<Vector2> posInfo, bool isDoorTrans)
    {
        ElementMoveCtrl move = gameObject.GetComponent<ElementMoveCtrl>();
        move.InitMove(posInfo, isDoorTrans);
    }

    /// <summary>
    /// The prefab is loaded by resource path. The instance is parented to the element's parent, so
    /// the element must have a parent transform.
    /// </summary>
    public void AddLifeChangeAnimation(string aniName, GIElement element)
    {
        Object preL = Resources.Load(aniName, typeof(GameObject));
        var objA = (GameObject)Object.Instantiate(preL);
        objA.transform.position = element.transform.position;
        objA.transform.parent = element.transform.parent.transform;

        GUtils.CreateLifeChangeScoreEffect(this);
    }

    #endregion

    #region 共有方法（兼容老代码）   
    /// <summary>
    /// Out-of-range indices or a destroyed object give null. For example, row 10 is rejected
    /// because rows is 10. Otherwise it returns the first entry in this element's cell that has
    /// both vanished and exchanged set.
    /// </summary>
    public virtual GIElement GetMoveElement()
    {
        if (this == null || row < 0 || row >= GData.rows || column < 0 || column >= GData.columns)
        {
            return null;
        }

        List<GIElement> list = MgrGame.Instance.elements[row][column];


        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].vanished == true && list[i].exchanged == true)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same bounds rule as GetMoveElement, but it needs only vanished to be set.
    /// </summary>
    public GIElement GetVanishElement() {
        if(this == null || row < 0 || row>= GData.rows || column <0 || column >= GData.columns){
            return null;
        }
        List<GIElement> list = MgrGame.Instance.elements[row][column];

        if(list !=null && list.Count > 0){
            for(int i = 0; i < list.Count ; i++){
                if(list[i].vanished){
                    return list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Starts a timed chain driven by method names: after dTime, shake; 0.5 s later, move; then
    /// DoDisappearOne runs as the tween's completion callback. Renaming any of these methods breaks
    /// the chain.
    /// </summary>
    public void ShakeProcessIndDoubbleFAKBomb(float dTime)
    {   
        Invoke("DoShakeByFAKBomb", dTime);
    }

    private void DoShakeByFAKBomb()
    {
        float shakeT = 0.5f;
        if (this.gElement != null)
        {
            animatorCtrl.PlayAnimation("lineShake", "animation/Shake");
        }
        Invoke("DoMoveToFAKDEffect", shakeT);
    }

    private void DoMoveToFAKDEffect()
    {
        float  moveTime = 0.2f;
        if (this.gElement != null && !this.isBomb)
        {
            // The animator is turned off so it cannot override the tweened position.
            // DoDisappearOne turns it back on.
            animatorCtrl.animator.enabled = false;
            Vector3 toPos = MgrGame.Instance.DFAKCtrl.gameObject.transform.position;
            iTween.MoveTo(this.gameObject, iTween.Hash(
                 "position", toPos, "time", moveTime, "easeType", "linear", "loopType", "none",
                 "oncomplete", "DoDisappearOne", "oncompletetarget", this.gameObject));


            // The score is five times the element's singleScore. For example, singleScore 20 gives
            // 100.
            int score = this.gElement.singleScore * 5;
            GUtils.CreateNormalScoreEffect(this, score, 10);
        }
    }

    private void DoDisappearOne()
    {
        // Only the last element of the double effect clears magicBreakTrans and returns the effect
        // object to its pool, 0.06 s later.
        if (MgrGame.Instance.DFAKCtrl.lastElement == this)
        {
            if (MgrGame.Instance.magicBreakTrans == true)
            {
                MgrGame.Instance.magicBreakTrans = false;
            }
            Invoke("PutDFAIntoPool", 0.06f);
        }
        if (this.gElement != null)
        {
            animatorCtrl.animator.enabled = true;
            GUtils.VanishChainProcess(this.gElement.selfList);
        }
        else
        {
            BrokeEffectProcess(this);
        }
    }

    private void PutDFAIntoPool()
    {
        MgrGame.Instance.bombEffectPools.PutObject(MgrGame.Instance.DFAKCtrl.gameObject, 8);
    }


    /// <summary>
    /// Makes two passes. If this element is in the vanish list, it breaks itself, after first
    /// checking the layer below. Otherwise it reacts to the first normal non-bomb piece that is
    /// next to it in a row or column. For example, at (3,4), a piece at (3,5) counts but one at
    /// (4,5) does not.
    /// </summary>
    public virtual void DoChainProcessByVanish(List<GIElement> eList)
    {
        //近距离的情况
        for (int i = 0; i < eList.Count; i++)
        {
            GIElement elem = eList[i];
            if (elem && elem == this)
            {
                if (((elem.gElement != null && !elem.isBomb) || (milk != null && milk.isHitByBomb)))
                {
                    //Do double layer analysis & broken
                    BrokeCheckProcessDeep();
                    if (milk != null && milk.isHitByBomb)
                    {
                        // The flag is cleared only after BrokeCheckProcessDeep, because that
                        // method reads it.
                        milk.isHitByBomb = false;
                    }
                }
                BrokeEffectProcess(this);
                return;
            }
        }
        //远距离的情况
        for (int i = 0; i < eList.Count; i++)
        {
            GIElement elem = eList[i];
            if (elem && elem.gElement != null && !elem.isBomb)
            {
                if ((Mathf.Abs(this.row - elem.row) == 1 && this.column == elem.column)
                  || (Mathf.Abs(this.column - elem.column) == 1 && this.row == elem.row)
                  )
                {
                    // Only elements without a GElement, such as obstacles, are broken by a
                    // neighbour. The return means one call handles at most one adjacent hit.
                    if (this != null && this.gElement == null)
                    {
                        // A colour box with cType 1 breaks only when its cIndex equals the
                        // typeIndex of the vanishing neighbour. For example, cIndex 2 reacts only
                        // to typeIndex 2.
                        if (this.GetComponent<GColorBox>() != null
                            && this.GetComponent<GColorBox>().cType == 1)
                        {
                            if (this.GetComponent<GColorBox>().cIndex == elem.gElement.typeIndex)
                            {
                                BrokeEffectProcess(this);
                            }
                        }
                        else
                        {
                            if (CanNearBroken())
                            {
                                BrokeEffectProcess(this);
                            }
                        }
                        BrokeCheckProcessDeep();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the first entry in the cell can be hit, or the entry a wall in that slot reports
    /// through GetMoveElement. Chains, meadows, GWoodIceSoil with type 1, and type 4 at life 3 are
    /// excluded. The cell list must not be empty.
    /// </summary>
    public bool CanNearBroken()
    {
        List<GIElement> list = MgrGame.Instance.elements[row][column];
        if (list[0].transform.GetComponent<GWall>())
        {
            GIElement test = list[0].GetMoveElement();
            if (test != this)
            {
                return false;
            }
        }
        else if (list[0] != this)
        {
            return false;
        }

        if (this.GetComponent<GChain>() != null || this.GetComponent<GMeadow>() != null)
        {
            return false;
        }

        if (this.GetComponent<GWoodIceSoil>() != null && this.GetComponent<GWoodIceSoil>().type == 1)
        {
            return false;
        }

        if (this.GetComponent<GWoodIceSoil>() != null && this.GetComponent<GWoodIceSoil>().type == 4 && this.GetComponent<GWoodIceSoil>().life == 3)
        {
            return false;
        }

        return true;
    }
    //have a 2 layer，Need to Analysis now
    public void BrokeCheckProcessDeep()
    {
        // Looks only at the entry after this one in the cell list. If this element is not in the
        // list, IndexOf returns -1, so the check falls on list[0].
        List<GIElement> list = MgrGame.Instance.elements[row][column];
        int index = list.IndexOf(this);
        // A vanishing normal piece breaks a vanished entry under it. A bomb-hit bottle breaks only
        // a vanished meadow under it.
        if (vanished && this.gElement != null && list.Count > 0 && (index + 1) < list.Count && list[index + 1].vanished)
        {
            list[index + 1].BrokeEffectProcess(list[index + 1]);
        }
        else if (milk != null && milk.isHitByBomb && list.Count > 0 && (index + 1) < list.Count && list[index + 1].vanished &&
                (list[index + 1].GetComponent<GMeadow>() != null))  //get  magicBottle click , delay delete
        {
            list[index + 1].BrokeEffectProcess(list[index + 1]);
        }
    }

    public void RemoveEleDelayTime(float delayTime)
    {
        Destroy(this.gameObject, delayTime);
    }

    public void SetActiveElementFalseDelay()
    {
        Invoke("SetActiveElementFalse", 0.0f);
    }

    /// <summary>
    /// Used as the callback name for move and scale animations. It re-syncs the indices, which also
    /// clears isLock, and then releases the logic lock.
    /// </summary>
    public void AnimateDone()
    {
        ResetObjPos();
        isLogicLock = false;
    }

    public void ChangeToBombAtEnd(float time)
    {
        Invoke("ChangeToBombProcessAtEnd", time);
    }

    public void ChangeToBombProcessAtEnd()
    {
        GUtils.ElementDestoryByVanish(this);
    }

    /// <summary>
    /// Removes this element from the list of its current row and column. It must run before those
    /// indices change. The GameObject itself stays alive.
    /// </summary>
    public void DeleteElement()
    {
        if (this)
        {
            List<GIElement> list = MgrGame.Instance.elements[row][column];
            if (list != null && list.Count > 0)
            {
                list.Remove(this);
            }
        }
    }

    //when Rainbow pick collect,Element move to Border  
    public void BrokenFrozenMove(int row, int column, float time, bool isAdd = false)
    {
        GAniMoveTo move = new GAniMoveTo(row, column, this.gameObject, time);
        move.execute(this.gameObject, "BrokenFrozenAnimateDone");
        isBrokenFrozen = true;
    }

    public void BrokenFrozenAnimateDone()
    {
        ResetObjPos();
        isBrokenFrozen = false;
    }
    /// <summary>
    /// With isAdd, the move is handed to MgrGame's animation queue and no locks are set here.
    /// Without it, the move runs now and both locks hold until AnimateDone.
    /// </summary>
    public void MoveToProcess(int row, int column, float time, bool isAdd)
    {
        GAniMoveTo move = new GAniMoveTo(row, column, this.gameObject, time);

        if (isAdd)
        {
            MgrGame.Instance.AddAnimate(move);
        }
        else
        {
            move.execute(this.gameObject, "AnimateDone");
            this.isLock = true;
            this.isLogicLock = true;
        }
    }

    /// <summary>
    /// The mask layer is set for the move. Renderers are hidden at the first door callback and
    /// shown at the second, and LeatMoveToEnd restores the default mask and the locks.
    /// </summary>
    public void LeafMoveToNotRingEnd(int row, int column, GSeatPass dir1, GSeatPass dir2)
    {
        GUtils.SetCandyMask(this.gameObject, "Mask");
        GAniLeafMoveToNotRingEnd move = new GAniLeafMoveToNotRingEnd(row, column, this.gameObject, dir1, dir2);
        move.executeLeafMoveTo(this.gameObject, "doorCallBack1", "doorCallBack2", "LeatMoveToEnd");
        this.isLock = true;
        this.isLogicLock = true;
    }

    void doorCallBack1()
    {
        Renderer[] rList = this.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rList.Length; i++)
        {
            rList[i].enabled = false;
        }
    }

    void doorCallBack2()
    {
        Renderer[] rList = this.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rList.Length; i++)
        {
            rList[i].enabled = true;
        }
    }

    public void LeatMoveToEnd()
    {
        GUtils.SetCandyMask(this.gameObject, "Default"); 
        ResetObjPos();
        this.isLock = false;
        this.isLogicLock = false;
    }

    public void ScaleToProcess(Vector3 scale, GameObject gameObject, float time)
    {
        GAniScaleFadeTo scale1 = new GAniScaleFadeTo(scale, gameObject, time);
        scale1.execute(gameObject, "AnimateDone");
        this.isLock = true;
        this.isLogicLock = true;
    }

    public void RemindBreathProcess(GameObject gameObject)
    {
        GAniRemindBreath elastic1 = new GAniRemindBreath(gameObject);
        elastic1.execute(gameObject, "RemindBreathDone");
    }

    public void RemindBreathDone()
    {
        // Resets the scale to 1 so the breathing hint leaves no leftover size.
        this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
    }

    /// <summary>
    /// Scales to 110% over 0.25 s when touched and back to 100% otherwise.
    /// </summary>
    public void TouchEffect(bool isTouch)
    {
        Vector3 scale = new Vector3(1.0f, 1.0f, 0.0f);
        if(isTouch)
        {
            scale = new Vector3(1.1f, 1.1f, 0.0f);
        }
        iTween.ScaleTo(transform.gameObject, iTween.Hash(
            "scale", scale, "time", 0.25f, "easeType", "easeInOutQuad", "loopType", "none"));
    }

    public void  ChangeElemProcess(GIElement flagElement1, GIElement flagElement2, bool isExchange, GSeatPass dir)
    {
        // The neighbour cell comes from dir: Up is row - 1 and Down is row + 1. For example, at
        // (3,4) with Right, the target is (3,5) and exchangeDir is Left. With None, the target
        // stays (0,0).
        int flagRow1 = 0;
        int flagColumn1 = 0;
        int curRow = row;
        int curColumn = column;
        GSeatPass nowDir = dir;
        GSeatPass exchangeDir = GSeatPass.None;
        if (nowDir == GSeatPass.Left)
        {           
            exchangeDir = GSeatPass.Right;
            flagRow1 = curRow;
            flagColumn1 = curColumn - 1;
        }
        else if (nowDir == GSeatPass.Right)
        {          
            exchangeDir = GSeatPass.Left;
            flagRow1 = curRow;
            flagColumn1 = curColumn + 1;
        }
        else if (nowDir == GSeatPass.Up)
        {          
            exchangeDir = GSeatPass.Down;
            flagRow1 = curRow - 1;
            flagColumn1 = curColumn;
        }
        else if (nowDir == GSeatPass.Down)
        {           
            exchangeDir = GSeatPass.Up;
            flagRow1 = curRow + 1;
            flagColumn1 = curColumn;
        }
        //移除后更新位置信息
        MgrGame.Instance.exchangeDir = exchangeDir;
        float time = 0.25f;
        if (isExchange && flagElement1 != null)
        {            
            // Each element is removed from its old cell list before being added to the new one,
            // because DeleteElement reads the current row and column. flagElement1 goes into this
            // cell and flagElement2 into the neighbour cell.
            flagElement1.DeleteElement();
            MgrGame.Instance.AddGElement(curRow, curColumn, flagElement1);
            flagElement1.MoveToProcess(curRow, curColumn, time, true);
            GUtils.AddMoveEffect(flagElement1, exchangeDir);
        }
        flagElement2.DeleteElement();
        MgrGame.Instance.AddGElement(flagRow1, flagColumn1, flagElement2);
        flagElement2.MoveToProcess(flagRow1, flagColumn1, time, true);

        GUtils.AddMoveEffect(flagElement2, nowDir);
        // Touch is restored after the same 0.25 s that the swap moves take.
        Invoke("ExchangeEndProcess", time);
    }


    void  ExchangeEndProcess()
    {
        MgrGame.Instance.SetTouchRecover();
    }


    /// <summary>
    /// Returns false only when both are bombs with the same typeIndex other than 3; every other
    /// path returns true. elem1 may be null, but elem2 is dereferenced and must not be. A bottle
    /// swapped with a type 4 bomb returns true without setting any flags.
    /// </summary>
    public bool moveBombProcess(GIElement elem1, GIElement elem2)
    {
        if(elem1 != null && elem1.milk != null && elem2.isBomb && elem2.gElement.typeIndex == 4)
        {
            return true;
        }
        else if (elem2.milk != null && elem1 != null && elem1.isBomb && elem1.gElement.typeIndex == 4)
        {
            return true;
        }

        if (elem1!=null&&elem1.isBomb && elem2.isBomb)
        {
            // Two type 3 bombs point at each other through changeEle, and both are marked as
            // bombing.
            int index = elem1.gElement.typeIndex;
            int index2 = elem2.gElement.typeIndex;
            if (index == index2)
            {
                if (index == 3)
                {
                    GBombs bomb1 = elem1.GetComponent<GBombs>();
                    GBombs bomb2 = elem2.GetComponent<GBombs>();
                    bomb1.isbombing = true;
                    bomb2.isbombing = true;
                    bomb1.changeEle = elem2;
                    bomb2.changeEle = elem1;
                    bomb2.isTouchMagicBottle = true;
                    MgrGame.Instance.magicBreakTrans = true;
                    MgrGame.Instance.needToAnalysis = true;
                    GUtils.LevelCountUpdate();
                    return true;
                }
                return false;
            }
            return true;
        }
        else if (elem1!=null && elem1.isBomb)
        {
            // A bomb with typeIndex above 1 records its partner as changeEle only when the partner
            // has a GElement. Otherwise it falls through to return true without detonating. Lower
            // types just detonate.
            int index1 = elem1.gElement.typeIndex;
            if (index1 > 1)
            {
                if (elem2.gElement)
                {
                    elem1.GetComponent<GBombs>().changeEle = elem2;
                    MgrGame.Instance.magicBreakTrans = true;
                    elem1.GetComponent<GBombs>().isbombing = true;              
                    MgrGame.Instance.needToAnalysis = true;
                    GUtils.LevelCountUpdate();
                    return true;
                }
            }
            else
            {
                elem1.GetComponent<GBombs>().isbombing = true;   
                MgrGame.Instance.needToAnalysis = true;
                GUtils.LevelCountUpdate();
                return true;
            }

        }else if (elem2.isBomb)
        {
            int index2 = elem2.gElement.typeIndex;

            if (index2 > 1)
            {
                if (elem1!=null&&elem1.gElement)
                {
                    elem2.GetComponent<GBombs>().changeEle = elem1;
                    MgrGame.Instance.magicBreakTrans = true;
                    elem2.GetComponent<GBombs>().isbombing = true;
                    MgrGame.Instance.needToAnalysis = true;
                    GUtils.LevelCountUpdate();
                    return true;
                }
            }
            else
            {
                elem2.GetComponent<GBombs>().isbombing = true;
                MgrGame.Instance.needToAnalysis = true;
                GUtils.LevelCountUpdate();
                return true;
            }
        }
        return true;
    }

    public void BombLevelUp()
    {
        //there will be some delay while moveTo animate running;  
        Invoke("BombLevelUpProcess", 0.25f);
    }

    private void BombLevelUpProcess()
    {
        // The new level is one above the current one. For example, typeIndex 1 becomes 2.
        int level = GetComponent<GBombs>().typeIndex;           //current level
        ++level;
        DeleteElement();
        GUtils.AddBombAnimation(this, level, false);
        MgrGame.Instance.bombBreakTrans = true;
        animatorCtrl.PlayAnimation("vanish", "animation/Vanish");

        // exchangeTouch must still be set, because the partner of the bomb pair is removed and
        // played out here before the pair is cleared.
        MgrGame.Instance.exchangeTouch.DeleteElement();         //Bomb + Bomb
        MgrGame.Instance.exchangeTouch.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
        GMapAnalysis.Instance.DoAnalysis(3);
        MgrGame.Instance.isElementVanished = true;            //not to break "isVanished" variable
        MgrGame.Instance.isVanished = true;
        //Set Element null
        MgrGame.Instance.exchangeTouch = null;
        MgrGame.Instance.exchangeTo = null;
        MgrGame.Instance.DoTransfer(); 
    }
    #endregion
}
