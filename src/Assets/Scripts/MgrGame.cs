using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Spine.Unity;


/// <summary>
/// Central match-board controller, reached through the static Instance. Update drives play by the
/// integer GameState: -3 shows the level intro, -1 starts a tutorial, 0 places potion bombs, 1 and
/// -2 are normal and tutorial play, 2 starts the win panel, 3 runs the end-of-level bonus, 4 and 5
/// fade the board out, 6 tears it down, and 1000 plays on until input is awaited and then moves to
/// 0. Any other value, such as the 100 set in Awake, leaves Update idle.
/// </summary>
public class MgrGame : MonoBehaviour
{
    private bool isEditor;
    [HideInInspector]
    public List<GIVanish> vanishes = new List<GIVanish>();
    [HideInInspector]
    public List<GITransfer> transers = new List<GITransfer>();
    [HideInInspector]
    public GameObject elementLayer;
    [HideInInspector]
    public List<List<GIElement>> eRemindList = new List<List<GIElement>>();
    [HideInInspector]
    public Transform[][] seats = new Transform[GData.rows][];
    [HideInInspector]
    public List<GIElement>[][] elements = new List<GIElement>[GData.rows][];
    [HideInInspector]
    public bool needToAnalysis = true;
    [HideInInspector]
    public bool bPaused = true;
    private const float checkFixedTime = 0.1f;
    private static MgrGame instance;
    [HideInInspector]
    public Vector3[,] basePostion;
    public GameObject[] elementP;
    public GameObject maskBlockP;
    public GameObject sBombEffectP;
    public GameObject missileObj;
    public GameObject fengmiP;
    public GameObject coinP;

    public GameObject[] boundryP;
    public Material candyNorM;
    public Material candyM;
    public AudioClip backClip;
    public AudioClip uiClip;
    public Texture[] materialD;
    public GameObject[] shineP;
    public GameObject[] nBombEffect;
    public GameObject[] flaskBombEffect;
    public GameObject spadeCover;
    public GameObject resetBg;
	public GameObject testP;

    [HideInInspector]
    public List<GIElement> remindList = new List<GIElement>();
    [HideInInspector]
    public List<GIElement> bombList = new List<GIElement>();

    [HideInInspector]
    public List<GBombs> newBombList = new List<GBombs>();
    [HideInInspector]
    public List<GBombs> magicBottleBombs = new List<GBombs>();
    [HideInInspector]
    public bool resetMap = false;
    [HideInInspector]
    public int fillBombIndex = 0;
    [HideInInspector]
    public int fillBFIndex = 0;
    [HideInInspector]
    public int totleTime = 0;
    [HideInInspector]
    public List<string> levelElementSpines = new List<string>();
    [HideInInspector]
    public bool isResetButterflyRise = false;

    [HideInInspector]
    public int step = 0;
    private Vector3 touchBeganPos = Vector3.zero;
    private bool canBeginTime = true;
    private List<GIAnimate> animates = new List<GIAnimate>();
    [HideInInspector]
    public bool isElementVanished = false;

    [HideInInspector]
    public int[] GravityColumnFlag;
    [HideInInspector]
    public int tutorialCount = 1;
    [HideInInspector]
    public bool inDoorTransNeedTransAgain = false;

    [HideInInspector]
    public bool startRiver = false;
    [HideInInspector]
    public bool isHoneyDis = false;
    [HideInInspector]
    public int getbFlyNum = 0;
    [HideInInspector]
    public List<GIElement> disBySpadeList = new List<GIElement>();
    [HideInInspector]
    public List<GIElement> changeToBombByAidList = new List<GIElement>();
    [HideInInspector]
    public List<GIElement> remindSpineList = new List<GIElement>();
    [HideInInspector]
    public bool canPlayDownAudio = true;

    [HideInInspector]
    public bool isGamePause = false;
    [HideInInspector]
    public bool bInteractive = false;
    private float touchTime = 0f;
    public bool isMoved = false;
    private bool isBeginTouch = false;
    public float duration;
    private int animateCount = 0;
    [HideInInspector]
    public GIFill fillRule;
    [HideInInspector]
    public GIElement exchangeTouch = null;
    [HideInInspector]
    public GIElement exchangeTo = null;
    [HideInInspector]
    public GSeatPass exchangeDir = GSeatPass.None;
    [HideInInspector]
    public bool isVanished = false;

    [HideInInspector]
    private GIElement remindElem;
    [HideInInspector]
    public RectTransform CanvasRect;
    [HideInInspector]
    public GameObject CanvasObj;

    [HideInInspector]
    public int remindRow = 0;
    [HideInInspector]
    public int remindColumn = 0;
    [HideInInspector]
    public GSeatPass remindDir = GSeatPass.None;
    [HideInInspector]
    public bool isFiveInLine = false;
    [HideInInspector]
    public float remindTime = 0;

    [HideInInspector]
    public bool isUseSpade = false;
    [HideInInspector]
    public bool isUseMagic = false;
    [HideInInspector]
    public bool addSpadeSpine = false;
    [HideInInspector]
    public bool addMagicSpine = false;
    [HideInInspector]
    public int spadeNum = 0;
    [HideInInspector]
    public int magicWandNum = 0;
    [HideInInspector]
    public int refreshPropNum = 0;

    [HideInInspector]
    public bool isLevelResult = false;
    [HideInInspector]
    public bool completeResult = false;
    [HideInInspector]
    public int resultStep = 0;
    [HideInInspector]
    public bool bombing = false;
    [HideInInspector]
    public int coinNum = 0;
    [HideInInspector]
    public int starNum = 0;
    [HideInInspector]
    public bool isCounterOver = false;

    private float bombDuration = 0;
    public int bombEnegryNum;

    [HideInInspector]
    public bool elementBreakTrans = false;
    [HideInInspector]
    public bool bombBreakTrans = false;
    [HideInInspector]
    public bool magicBreakTrans = false;
    [HideInInspector]
    public bool flowerBreakTrans = false;

    [HideInInspector]
    public int GameState;
    [HideInInspector]
    public bool isChangeMove = false;
    [HideInInspector]
    public LevelData lData;
    [HideInInspector]
    public float sceneY;

    [HideInInspector]
    public ObjectPool candyEffectPool;
    [HideInInspector]
    public ObjectPool collectPool;
    [HideInInspector]
    public ObjectPool candyPool;
    [HideInInspector]
    public ObjectPools numPools;
    [HideInInspector]
    public ObjectPool particlePool;
    [HideInInspector]
    public ObjectPools bombPools;
    [HideInInspector]
    public ObjectPools bombEffectPools;
    [HideInInspector]
    public ObjectPool germPool;
    [HideInInspector]
    public int disSRow;
    [HideInInspector]
    public int disSColumn;
    [HideInInspector]
    public int disChangeNum = 0;

    [HideInInspector]
    private GameObject boundaryLayer;
    [HideInInspector]
    private GameObject drinkOutLayer;
    [HideInInspector]
    public GameObject doorLayer;

    [HideInInspector]
    public bool addLifeSuccess = false;

    [HideInInspector]
    public int tutorialStatus = 0;
    [HideInInspector]
    public GameTutorial gTutorial;
    [HideInInspector]
    public int tutorialTimes = 0;

    [HideInInspector]
    public int checkVanishTimes = 0;
    [HideInInspector]
    public bool bigBombing = false;
    [HideInInspector]
    public int comboTimes = 0;
    [HideInInspector]
    public GIElement selectBombElem = null;
    [HideInInspector]
    public int gameScore = 0;
    [HideInInspector]
    public int levelMaxScore;
    [HideInInspector]
    public bool startChangeScore = false;

    [HideInInspector]
    public DoubleFAKBombCtrl DFAKCtrl;
    [HideInInspector]
    public bool isFAKBomb = false;

    public GameObject mouthSpine;
    [HideInInspector]
    public MouthSpineCtrl mouthCtrl;
    [HideInInspector]
    public bool timePause = false;
    [HideInInspector]
    public bool canLogicInTutorial = false;

    [HideInInspector]
    public List<GButterfly> butterflyList = new List<GButterfly>();
    [HideInInspector]
    public List<GFlower> flowerList = new List<GFlower>();
    [HideInInspector]
    public List<GDwarf> dwarfList = new List<GDwarf>();
    [HideInInspector]
    public List<GTrGrassCutter> cutters = new List<GTrGrassCutter>();
    [HideInInspector]
    public bool gameOverByButterfly = false;
    [HideInInspector]
    public List<GITransfer> doorTransers = new List<GITransfer>();
    [HideInInspector]
    public int collectAinmationNum = 0;
    [HideInInspector]
    public List<int> germIndex = new List<int>();
    [HideInInspector]
    public List<int> germNumList = new List<int>();

    [HideInInspector]
    public List<GermSpineControl> germListInGame = new List<GermSpineControl>();

    [HideInInspector]
    public List<GermFilthControl> germFilthListInGame = new List<GermFilthControl>();

    [HideInInspector]
    public List<GFilthyWater> germFilthWaterListInGame = new List<GFilthyWater>();

    [HideInInspector]
    public int[] collectTotalNum = new int[2];

    public static MgrGame Instance
    {
        get { return instance; }
    }


    private void CreateTestGerm()
    {
    }

    public void ChangeDownAudioFlag(float time)
    {
        Invoke("SetDownAudioFlag", time);
    }

    private void SetDownAudioFlag()
    {
        canPlayDownAudio = true;
    }


    public void AddCollectAnimate()
    {
        collectAinmationNum += 1;
    }

    public void RemoveCollectAnimate()
    {
        collectAinmationNum -= 1;
    }

    public void AddAnimate(GIAnimate animate)
    {
        animates.Add(animate);
    }

    /// <summary>
    /// Keeps vanishes in descending priority. A new entry goes before the first strictly lower one,
    /// so it lands after existing equals. Example: [50,30,10] plus a 30 gives [50,30,30(new),10].
    /// </summary>
    public void AddVanish(GIVanish vanish)
    {
        int index = vanishes.Count;
        for (int i = 0; i < vanishes.Count; i++)
        {
            if (vanishes[i].priority < vanish.priority)
            {
                index = i;
                break;
            }
        }
        vanishes.Insert(index, vanish);
    }

    public void RemoveVanish(GIVanish vanish)
    {
        vanishes.Remove(vanish);
    }

    /// <summary>
    /// Keeps transfers in descending priority. Because of the &lt;=, a new entry goes before
    /// existing equals. Example: [200,150,50] plus a 150 gives [200,150(new),150,50].
    /// </summary>
    public void AddTransfer(GITransfer transfer)
    {
        int index = transers.Count;
        for (int i = 0; i < transers.Count; i++)
        {
            if (transers[i].priority <= transfer.priority)
            {
                index = i;
                break;
            }
        }
        transers.Insert(index, transfer);
    }

    public void RemoveTransfer(GITransfer transfer)
    {
        transers.Remove(transfer);
    }

    /// <summary>
    /// Looks for any hint to show, in this order: a pair found by the 2-element analysis, then a
    /// same-line triple from GMapRemind, then any bomb scanning from row 9 upward. Returns null
    /// only when all three fail, which the caller treats as a frozen board.
    /// </summary>
    private GIElement FrozenAnalysis()
    {
        GMapAnalysis.Instance.DoAnalysis(2);
        eRemindList = GMapAnalysis.Instance.GetVanishElementByNum(2);
        remindDir = GSeatPass.None;
        isFiveInLine = false;
        // The branch below reads remindList, not eRemindList, so it relies on this call to fill
        // remindList.
        GUtils.GetRemindList(eRemindList);
        if (remindList == null || remindList.Count == 0)
        {
            GIElement lineElem = GMapRemind.Instance.GetSameLineThreeElement();
            if (lineElem == null)
            {
                // Row indices grow downward (see InitBasePos), so starting at row 9 prefers the
                // lowest bomb.
                for (int i = 9; i >= 0; i--)
                {
                    for (int j = 0; j < GData.columns; j++)
                    {
                        List<GIElement> gList = elements[i][j];
                        if (gList != null && gList.Count > 0 && gList[0].isBomb)
                        {
                            remindDir = GSeatPass.None;
                            return gList[0];
                        }
                    }
                }
            }
            else
            {
                return lineElem;
            }
        }
        else
        {
            List<GIElement> gList = elements[remindList[0].row][remindList[0].column];
            return gList[0];
        }
        return null;
    }

    /// <summary>
    /// Only states 1 and -2 can be frozen. In any other state this returns false even if no move
    /// exists. As a side effect it stores remindElem, which remindProcess uses for the idle hint.
    /// </summary>
    public bool CheckFrozen()
    {
        bool frozen = (Instance.GameState == 1 || Instance.GameState == -2);
        if (frozen)
        {
            remindElem = FrozenAnalysis();
            if (remindElem == null)
                return true;
        }
        return false;
    }
    /// <summary>
    /// After the first shuffle, retries up to 10 more times, giving 11 shuffles at most. It then
    /// gives up even if the board is still frozen.
    /// </summary>
    public void BreakFrozenProcese()
    {
        GMapReset.Instance.CountAndSetElementNumBeforeRandom();
        GMapReset.Instance.ResetMapAllRandom();
        int times = 0;
        while (CheckFrozen())
        {
            GMapReset.Instance.ResetAllElementChangeStatus();
            GMapReset.Instance.ResetMapAllRandom();
            times++;
            if (times >= 10)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Setting resetMap makes Update return at once, so no input or cascade runs while the
    /// reshuffle banner is shown.
    /// </summary>
    private void BeforBreakeFrozenProcess()
    {
        resetMap = true;
        resetBg.SetActive(true);
        spadeCover.SetActive(true);
        RectTransform rect = resetBg.GetComponent<RectTransform>();
        Vector3 pos = rect.localPosition;
        // The banner starts at y -1000, slides 10 units, then after a 1 s delay shrinks to zero
        // over 0.5 s. oncompletetarget is needed because ComleteBreakFrozen lives on this object,
        // not on resetBg.
        rect.localPosition = new Vector3(pos.x, -1000, pos.z);
        rect.localScale = Vector3.one;
        float time = 0.5f;
        iTween.MoveBy(resetBg, iTween.Hash("y", 10f, "time", time, "easeType", "easeOutCubic", "loopType", "none"));
        iTween.ScaleTo(resetBg, iTween.Hash("scale", Vector3.zero, "delay", 1f, "time", time, "easeType", "easeOutCubic", "loopType", "none", "oncomplete", "ComleteBreakFrozen", "oncompletetarget", gameObject));
    }

    private void AfterBreakTishi()
    {
        resetMap = false;
    }

    private void ComleteBreakFrozen()
    {
        BreakFrozen();
        resetBg.SetActive(false);
        spadeCover.SetActive(false);
        WaitingForUser();

        // resetMap stays true for another 1.2 s after the reshuffle, so touches stay blocked while
        // the new board settles.
        Invoke("AfterBreakTishi", 1.2f);
    }

    public void BreakFrozen()
    {
        BreakFrozenProcese();
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundBrokenForzen]);
    }

    public bool CheckCanTransAfterTrans()
    {
        GMapAnalysis.Instance.DoAnalysis(3);
        List<List<GIElement>> ve = GMapAnalysis.Instance.GetVanishElementByNum(3);
        if (ve.Count > 0 || !GUtils.canEndTrans())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Resolves falling and moving pieces. The first pass runs only after a vanish and only for
    /// priority above 100. The second pass runs for the rest, once the board has no 3-match left.
    /// In each pass the first transfer that succeeds fixes the priority, and after that only
    /// transfers of that same priority run. Since the list is sorted high to low, only the highest
    /// group that moves anything acts in one call.
    /// </summary>
    public void DoTransfer()
    {
        // Any of these flags holds all transfers for the frame while the matching effect is still
        // running.
        if (elementBreakTrans || bombBreakTrans || flowerBreakTrans || magicBreakTrans)
        {
            return;
        }
        inDoorTransNeedTransAgain = false;
        if (isVanished)
        {
            // Refill happens before the transfers, so new pieces can fall in the same pass.
            fillRule.DoFillLine(elementLayer);
            int priority = 0;
            for (int i = 0; i < transers.Count; i++)
            {
                if (transers[i].priority > 100)
                {
                    if (transers[i].priority == priority || priority == 0)
                    {
                        if (transers[i].Transfer())
                        {
                            priority = transers[i].priority;
                        }
                    }
                }
            }
            if (priority != 0)
            {
                // Something moved, so DoVanish is sent back through one more transfer pass before
                // vanishes are tried again.
                checkVanishTimes = 0;
                needToAnalysis = true;
                // Door transfers can ask for a second go. Each door that moves again pulls its
                // exit column down at once.
                if (inDoorTransNeedTransAgain)
                {
                    for (int i = 0; i < doorTransers.Count; i++)
                    {
                        if (doorTransers[i].Transfer())
                        {
                            int cloumn = doorTransers[i].GetComponent<GTrDoor>().fColumn;
                            GTrGravity.ColumnGravityTransfer(cloumn);
                        }
                    }

                }
                return;
            }
        }
        // Lower-priority transfers wait until no 3-match is pending and GUtils.canEndTrans allows
        // it.
        if(!CheckCanTransAfterTrans()){
            return;
        }
        int tpriority = 0;
        for (int i = 0; i < transers.Count; i++)
        {
            if (transers[i].priority <= 100)
            {
                if (transers[i].priority == tpriority || tpriority == 0)
                {
                    if (transers[i].Transfer())
                    {
                        tpriority = transers[i].priority;
                    }
                }
            }
        }
        if (tpriority != 0) return;

        if (exchangeTouch != null)
        {
            if (exchangeTo == null){
                return;
            }

            // The pending swap is replayed with its two pieces reversed only when neither piece is
            // a bomb, or when one is a bomb of typeIndex 4 and the other has no gElement. In any
            // other case exchangeTouch and exchangeTo stay set.
            if ((!exchangeTouch.isBomb && !exchangeTo.isBomb) || 
                (exchangeTouch.isBomb && exchangeTouch.gElement.typeIndex == 4 && !exchangeTo.gElement) ||
                (!exchangeTouch.gElement && exchangeTo.isBomb && exchangeTo.gElement.typeIndex == 4))           
            {
                exchangeTouch.ChangeElemProcess(exchangeTo, exchangeTouch, true, exchangeDir);
                exchangeTouch = null;
                exchangeTo = null;
                isMoved = false;
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundMoveFruit]);
            }
        }
        else
        {
            CheckInteractive();
        }
    }

    /// <summary>
    /// Any element flagged isLogicLock on a seated cell stops vanishing for this frame.
    /// </summary>
    private bool CanVanishInTransfer()
    {
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {

                if (Instance != null && Instance.seats != null && Instance.seats[i] != null)
                {

                    Transform seat = Instance.seats[i][j];
                    if (seat != null)
                    {
                        List<GIElement> gList = elements[i][j];
                        if (gList != null && gList.Count > 0)
                        {
                            for (int k = 0; k < gList.Count; k++)
                            {
                                if (gList[k].isLogicLock)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Called each frame while no animation runs. A spade use finishes with one analysis. The first
    /// call after a move runs one transfer pass. Later calls try each vanish in priority order.
    /// </summary>
    public void DoVanish()
    {
        bool canVanish = CanVanishInTransfer();
        if(!canVanish)
            return;
        if (isUseSpade)
        {
            isVanished = true;
            isElementVanished = true;
            isUseSpade = false;
            SetTimePause();
            MrgGameTask.Instance.PropObj[0].GetComponent<PropSet>().RefreshProp();
            GMapAnalysis.Instance.DoAnalysis(3);
        }
        else if(checkVanishTimes == 0)
        {
            checkVanishTimes++;
            isVanished = true;
            DoTransfer();
        }
        else
        {
            for (int i = 0; i < vanishes.Count; i++)
            {
                bool flag = true;
                // While a magic effect is running, vanishes below priority 35 are held. The one
                // exception is priority 5, which still runs during a FAK bomb.
                if (vanishes[i].priority < 35 && magicBreakTrans)
                {
                    if (vanishes[i].priority == 5)
                    {
                        flag = isFAKBomb;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                // While a flower effect is running, every vanish below priority 230 is held.
                if (vanishes[i].priority < 230 && flowerBreakTrans)
                {
                    flag = false;
                }
                if (flag)
                {
                    if (needToAnalysis && vanishes[i].priority < 35)
                    {
                        GMapAnalysis.Instance.DoAnalysis(3);
                    }
                    // The first vanish that succeeds ends this call, so list order decides which
                    // effect resolves first.
                    if (vanishes[i].Vanish())
                    {
                        isVanished = true;
                        return;
                    }
                }
            }
            // Nothing vanished. A pending swap is replayed with its pieces reversed. Without a
            // pending swap, transfers continue.
            if (exchangeTouch != null)
            {
                exchangeTouch.ChangeElemProcess(exchangeTo, exchangeTouch, true, exchangeDir);
                exchangeTouch = null;
                exchangeTo = null;
                isMoved = false;
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundMoveFruit]);
            }
            else
            {
                DoTransfer();
            }
        }
    }


    public void MouthThingProcess()
    {
        mouthCtrl.DoTeethShine();
        GUtils.ClearGermFilth();
        GUtils.CleaFilthyWater();    
    }
    /// <summary>
    /// Runs when the board has settled. The order of checks matters: end-of-level bonus first, then
    /// win, then out of moves, then a frozen board, and finally handing control back to the player.
    /// </summary>
    public void CheckInteractive()
    {

        // A combo effect is shown only for two or more chained clears.
        if (comboTimes > 1)
        {
            GUtils.CreateComboScoreEffect();
            comboTimes = 0;
        }
        if (completeResult)
        {
            // Only bombProp objects that still have a parent are queued. With none left, the bonus
            // phase ends and the fade-out starts (state 4).
            GameObject[] beginBs = GameObject.FindGameObjectsWithTag("bombProp");
            for (int i = 0; i < beginBs.Length; i++)
            {
                if (beginBs[i].transform.parent != null)
                {
                    bombList.Add(beginBs[i].GetComponent<GIElement>());
                }
            }
            if (bombList.Count == 0)
            {
                GameState = 4;
                return;
            }
            // Iterates backwards because entries are removed during the loop.
            for (int i = bombList.Count - 1; i >= 0; i--)
            {
                GIElement gi = bombList[i];
                if (gi)
                {
                    GBombs ds = gi.GetComponent<GBombs>();
                    if (ds)
                    {
                        ds.isbombing = true;
                        bombList.RemoveAt(i);
                        int typeIndex = ds.typeIndex;
                        if (typeIndex > 1)
                        {
                            GetSpecialBombLinkElement(gi.row, gi.column);
                        }
                    }
                }
            }
            completeResult = false;
            isLevelResult = true;
        }
        else
        {
            bool isFinish = MrgGameTask.Instance.IsTaskComplete();
            if (isFinish && GameState == 1)
            {
                // The win waits until every collect animation has ended, so pieces still flying to
                // the goal are counted.
                if (collectAinmationNum <= 0)
                {
                    GameState = 2;
                    MouthThingProcess();
                }
                
            }
            else if (MrgGameTask.Instance.totleCount == 0 && isCounterOver == false && !isFinish)
            {
                if (collectAinmationNum <= 0)
                {
                    isCounterOver = true;
                    PopAddCounter();
                }
            }
            else
            {
                if (CheckFrozen())
                {
                    BeforBreakeFrozenProcess();
                }
                else
                {
                    if (addLifeSuccess)
                    {
                        addLifeSuccess = false;
                    }
                    WaitingForUser();
                }
            }

        }

    }
    /// <summary>
    /// Resets all per-move state and reopens input. Butterfly refill and honey spread run only when
    /// the last move cleared something.
    /// </summary>
    public void WaitingForUser()
    {
        bInteractive = true;
        startRiver = false;
        bPaused = true;
        needToAnalysis = true;
        remindTime = Time.time;
        isElementVanished = false;
        startChangeScore = false;
        bigBombing = false;
        for (int i = 0; i < transers.Count; i++)
        {
            transers[i].ResetTransfer();
        }
        comboTimes = 0;
        if (isVanished)
        {
            Instance.fillBombIndex += 1;
            fillRule.DoFillButterFly(elementLayer);
            GUtils.HoneySpread();
            isVanished = false;

            isMoved = false;
        }
        isChangeMove = false;
        // During the end-of-level bonus (resultStep above 0), bombing stays set so the bonus loop
        // keeps control.
        if (resultStep == 0)
        {
            bombing = false;
        }
        if (newBombList.Count > 0)
        {
            for (int i = 0; i < newBombList.Count; i++)
            {
                newBombList[i].isNewBomb = false;
            }
            newBombList.Clear();
        }
        isFAKBomb = false;
        // In a tutorial, this schedules the next step 0.3 s later.
        NextTutorial();
    }

    public bool CanInteractive()
    {
        if (!bInteractive)
            return false;
        if (animateCount > 0)
            return false;
        return true;
    }

    /// <summary>
    /// Inserts before the first strictly lower priority, so equals keep their arrival order. Also
    /// writes row and column into the element. Expects the cell's list to exist, so the cell must
    /// have a seat.
    /// </summary>
    public void AddGElement(int row, int column, GIElement gelement)
    {
        List<GIElement> gList = elements[row][column];
        int index = gList.Count;
        for (int i = 0; i < gList.Count; i++)
        {
            if (gList[i].priority < gelement.priority)
            {
                index = i;
                break;
            }
        }
        gelement.setPoInfo(row, column);
        gList.Insert(index, gelement);
    }

    /// <summary>
    /// Returns the property of the first element that carries a seat. A cell with no such element,
    /// or no list at all, counts as open on all four sides and depositable.
    /// </summary>
    public GSeatProperty GetSeatProperty(int row, int column)
    {
        List<GIElement> gList = elements[row][column];
        if (gList != null)
        {
            for (int i = 0; i < gList.Count; i++)
            {
                if (null != gList[i].seat)
                {
                    return gList[i].seat.propSeat;
                }
            }
            return new GSeatProperty()
            {
                deposit = true,
                left = true,
                right = true,
                bottom = true,
                top = true
            };
        }
        else
        {
            return new GSeatProperty()
            {
                deposit = true,
                left = true,
                right = true,
                bottom = true,
                top = true
            };
        }
    }

    private void AddElementSpinePath(string path)
    {
        for (int i = 0; i < levelElementSpines.Count; i++)
        {
            if (levelElementSpines[i] == path)
            {
                return;
            }
        }
        levelElementSpines.Add(path);
    }

    /// <summary>
    /// Row index grows downward. Example: row 0, column 0 sits at (-2.56, 3.2 + stage y). Row 2 is
    /// 2 × eleLength lower, and column 3 is 3 × eleLength to the right.
    /// </summary>
    private void InitBasePos(GameObject StageOb)
    {
        float bY = StageOb.transform.position.y;
        basePostion = new Vector3[GData.rows, GData.columns];
        for (int i = 0; i < GData.rows; i++)
        {
            float y = 3.2f - GData.eleLength * i;
            for (int j = 0; j < GData.columns; j++)
            {
                float x = -2.56f + j * GData.eleLength;
                basePostion[i, j] = new Vector3(x, y + bY, 0);
            }
        }
    }

    /// <summary>
    /// The ratio is height over width, and a banner is shown when it is at least 16/9 − 0.05 (about
    /// 1.728). Example: 1080×1920 gives 1.778 and shows the banner; 768×1024 gives 1.333 and does
    /// not.
    /// </summary>
    private void ADSet()
    {
        float hRate = Screen.height * 1.0f / Screen.width * 1.0f;
        float fourHR = 16f / 9f;
        if (fourHR - hRate <= 0.05f && SaGameConfig.IsBannerGame())
        {
            string keyName = DGSta.GetToken(DGStaGameParam.Level, GGlobeVarible.Instance.levelIndex);
            SaStaRecord.ShowAD(true, false, keyName, SaStaBannerTracker.Banner);
        }
    }

    /// <summary>
    /// The order here matters. The stage is loaded before the grid is built, seats come before
    /// elements are registered, and the pools are found before the fill rule creates pieces.
    /// </summary>
    void Awake()
    {
        instance = this;
        Application.targetFrameRate = 120;
        SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance().GetLeveBaseDataByLevelId(GGlobeVarible.Instance.levelIndex);
        GameState = 100;
        spadeNum = UIUserDatasMgr.GetPotionCountById(5);
        magicWandNum = UIUserDatasMgr.GetPotionCountById(4);
        refreshPropNum = UIUserDatasMgr.GetPotionCountById(6);
        // The level number is zero-padded to four digits. Example: 5 gives "guanka0005", 42 gives
        // "guanka0042", 123 gives "guanka0123".
        string path = "GuanKa/guanka000" + GGlobeVarible.Instance.levelIndex;
        if (GGlobeVarible.Instance.levelIndex > 99)
        {
            path = "GuanKa/guanka0" + GGlobeVarible.Instance.levelIndex;
        }
        else if (GGlobeVarible.Instance.levelIndex > 9)
        {
            path = "GuanKa/guanka00" + GGlobeVarible.Instance.levelIndex;
        }
        UnityEngine.Object Prefab = Resources.Load(path, typeof(GameObject));
        GameObject Stage = (GameObject)UnityEngine.Object.Instantiate(Prefab);
        Stage.transform.position = new Vector3(0, -1.2f, 0);
        Stage.transform.localScale = new Vector3(1.04f, 1.04f, 1.05f);
        Stage.transform.parent = this.transform.parent;

        GameObject stageOb = GameObject.FindGameObjectWithTag("Stage");
        lData = stageOb.GetComponent<LevelData>();
        sceneY = stageOb.transform.position.y;
        InitBasePos(stageOb);

        gameScore = 0;
        // Three stars equal 90% of the max score, truncated. Example: a threeStarScore of 9000
        // gives 10000.
        levelMaxScore = (int)(SaUIMgr.Current.lBaseData.threeStarScore / 0.9f);
        elementLayer = GameObject.Find("elementLayer");
        CanvasRect = GameObject.Find("uiCanvas").GetComponent<RectTransform>();
        CanvasObj = GameObject.Find("Canvas");

        GameObject frameLayer = GameObject.Find("frameLayer");

        // 初始化 seats、 elements
        for (int i = 0; i < GData.rows; i++)
        {
            seats[i] = new Transform[GData.columns];

            elements[i] = new List<GIElement>[GData.columns];
        }
        for (int i = 0; i < frameLayer.transform.childCount; i++)
        {
            Transform child = frameLayer.transform.GetChild(i);
            Vector3 pos = child.position;
            int row, column;
            GUtils.CalcIndex(ref pos, out row, out column);
            seats[row][column] = child;
            elements[row][column] = new List<GIElement>();
        }
        GUtils.AllUsedSpineIntoList();
        for (int i = 0; i < elementLayer.transform.childCount; i++)
        {
            Transform child = elementLayer.transform.GetChild(i);
            for (int j = 0; j < child.childCount; j++)
            {
                Transform elementObj = child.GetChild(j);

                //小精灵
                if (elementObj.GetComponent<GDwarf>() != null)
                {
                    dwarfList.Add(elementObj.GetComponent<GDwarf>());
                    continue;
                }
                // Flowers and butterflies are listed before the grid check below, so they are
                // listed even when they fall outside the grid.
                if (elementObj.GetComponent<GFlower>() != null)
                {
                    flowerList.Add(elementObj.GetComponent<GFlower>());
                }
                else if (elementObj.GetComponent<GButterfly>() != null)
                {
                    butterflyList.Add(elementObj.GetComponent<GButterfly>());
                }

                Vector3 pos = elementObj.position;
                // 根据游戏元素的位置
                int row, column;
                GUtils.CalcIndex(ref pos, out row, out column);
                GIElement gelement = elementObj.GetComponent<GIElement>();
                // Elements outside the grid are skipped and never registered.
                if (row == -1 || column == -1)
                {
                    continue;
                }
                AddGElement(row, column, gelement);
                if (elementObj.GetComponent<GMeadow>() != null)
                {
                    AddElementSpinePath("ActionPrefab/E_nailao");
                }
                if (elementObj.GetComponent<GChain>() != null)
                {
                    AddElementSpinePath("ActionPrefab/E_tielian");
                }
                if (elementObj.GetComponent<GWoodIceSoil>() != null)
                {
                    int type = elementObj.GetComponent<GWoodIceSoil>().type;
                    if (type == 0)
                    {
                        AddElementSpinePath("ActionPrefab/E_hezi1");
                        AddElementSpinePath("ActionPrefab/E_hezi2");
                        AddElementSpinePath("ActionPrefab/E_hezi3");
                    }
                    if (type == 1)
                    {
                        AddElementSpinePath("ActionPrefab/E_bingkuai");
                    }
                }
            }
        }

        GameObject riverLayer = GameObject.Find("riverLayer");
        if (riverLayer != null)
        {
            for (int i = 0; i < riverLayer.transform.childCount; i++)
            {
                Transform child = riverLayer.transform.GetChild(i);
                // A child named "water" is itself an element. Any other child is a group whose own
                // children are the elements.
                if (child.name == "water")
                {
                    Vector3 pos = child.position;
                    // 根据游戏元素的位置
                    int row, column;
                    GUtils.CalcIndex(ref pos, out row, out column);
                    GIElement gelement = child.GetComponent<GIElement>();
                    AddGElement(row, column, gelement);
                }
                else
                {
                    for (int j = 0; j < child.transform.childCount; j++)
                    {
                        Transform element = child.transform.GetChild(j);
                        Vector3 pos = element.position;
                        // 根据游戏元素的位置
                        int row, column;
                        GUtils.CalcIndex(ref pos, out row, out column);
                        GIElement gelement = element.GetComponent<GIElement>();
                        AddGElement(row, column, gelement);
                    }
                }
            }
        }

        boundaryLayer = GameObject.Find("boundaryLayer");
        drinkOutLayer = GameObject.Find("drinkOutLayer");
        doorLayer = GameObject.Find("door");
        GameObject cutterLayer = GameObject.Find("GeCaojiLayer");
        if (cutterLayer)
        {
            for (int i = 0; i < cutterLayer.transform.childCount; i++)
            {
                Transform child = cutterLayer.transform.GetChild(i);
                if (child.GetComponent<GTrGrassCutter>() != null)
                {
                    cutters.Add(child.GetComponent<GTrGrassCutter>());
                }
            }
        }
        //关卡中的提示
        remindTime = Time.time;

        CreateDoorMask();
        CreateRiverMask();
        GUtils.PreLoadSpineResource();
        candyEffectPool = GameObject.Find("candyEffectPool").GetComponent<ObjectPool>();
        collectPool = GameObject.Find("collectPoll").GetComponent<ObjectPool>();
        candyPool = GameObject.Find("candyPool").GetComponent<ObjectPool>();
        particlePool = GameObject.Find("particlePool").GetComponent<ObjectPool>();
        numPools = GameObject.Find("numPools").GetComponent<ObjectPools>();
        bombPools = GameObject.Find("bombPools").GetComponent<ObjectPools>();
        bombEffectPools = GameObject.Find("bombEffectPools").GetComponent<ObjectPools>();
        germPool = GameObject.Find("germPool").GetComponent<ObjectPool>();
        fillRule = Stage.GetComponent<GIFill>();
        fillRule.GetFillPosInfo();
        fillRule.DoFillInit(elementLayer);
        fillRule.CreateMaskBlockByFillPos();

        mouthCtrl = mouthSpine.GetComponent<MouthSpineCtrl>();
        mouthCtrl.InitMouthSpine();

        SaUIMgr.Current.AudioChange(backClip);
        SetCutSceneAction();

        if (!DDJni.IsIphoneX())
        {
            GameObject.Find("ADCanvas").gameObject.SetActive(false);
        }
        DGSta.OnPlayLevel(GGlobeVarible.Instance.levelIndex);
        SaGameConfig.OnPlayLevel(GGlobeVarible.Instance.levelIndex);

        // This only creates the germs, after 0.3 s; GameState is not changed here.
        Invoke("ChangeStateToInGame", 0.3f);
    }


    private void SetCutSceneAction()
    {
        GameObject cScene = GameObject.Find("zhuagnChangAnimation");
        cScene.GetComponent<CutSceneSpineCtrl>().ResurmAnimtinScale();
    }

    private void CreateGerm(int index)
    {
        GameObject go = germPool.GetObject();
        GermSpineControl gm = go.GetComponent<GermSpineControl>();
        gm.InitGermSpine(index);
        germListInGame.Add(gm);
    }
    /// <summary>
    /// germIndex and germNumList are parallel lists. Entry i creates germNumList[i] germs of type
    /// germIndex[i].
    /// </summary>
    private void InitGerm()
    {
        germIndex = MrgGameTask.Instance.GetCreateGermIndex();
        germNumList = MrgGameTask.Instance.GetCreateGermNum();
        for (int i = 0; i < germNumList.Count; i++)
        {
            int num = germNumList[i];
            if (num > 0)
            {
                int index = germIndex[i];
                for (int j = 0; j < num; j++)
                {
                    CreateGerm(index);
                }
            }
        }
    }

    /// <summary>
    /// Adds one germ for each germIndex entry equal to index, and only when MrgGameTask allows it.
    /// </summary>
    public void RefreshGermProcess(int index)
    {
        bool canAdd = MrgGameTask.Instance.CanAddGerm(index);
        if (canAdd)
        {
            for (int i = 0; i < germIndex.Count; i++)
            {
                if (index == germIndex[i])
                {
                    CreateGerm(germIndex[i]);
                }
            }
        }
    }

    private void DoorTransTutorialProcess(int row ,int column,Transform trans)
    {
        Vector3 pos = trans.position;

        int tf_of_row, tf_of_column;
        GUtils.CalcIndex(ref pos, out tf_of_row, out tf_of_column);
        if (row == tf_of_row && column == tf_of_column)
        {
            trans.GetComponent<Renderer>().sortingOrder += GData.orderAdd;
        }
    }

    /// <summary>
    /// Only level 61 raises its door ends in the tutorial, and only the end lying on the given
    /// cell.
    /// </summary>
    private void DoorTransTutorial(int row,int column)
    {
        if (GGlobeVarible.Instance.levelIndex == 61 && doorLayer)
        {
            for (int i = 0; i < doorLayer.transform.childCount; i++)
            {
                Transform child = doorLayer.transform.GetChild(i);
                Transform to = child.GetComponent<GTrDoor>().to;
                DoorTransTutorialProcess(row, column, to);

                Transform from = child.GetComponent<GTrDoor>().from;
                DoorTransTutorialProcess(row, column, from);
            }
        }

    }


    /// <summary>
    /// The mask goes on the cell next to each door end: one cell below for "chuansongmen_U" and one
    /// above for "chuansongmen_D". A child with any other name leaves its mask at the world origin.
    /// </summary>
    private void CreateDoorMask()
    {
        if (doorLayer && doorLayer.transform.childCount > 0)
        {
            GameObject maskLayer = GameObject.Find("maskLayer");
            for (int i = 0; i < doorLayer.transform.childCount; i++)
            {
                GameObject child = doorLayer.transform.GetChild(i).gameObject;
                for (int j = 0; j < child.transform.childCount; j++)
                {
                    GameObject dobj = child.transform.GetChild(j).gameObject;
                    Vector3 pos = dobj.transform.position;
                    GameObject maskBlock = Instantiate(maskBlockP);
                    maskBlock.transform.SetParent(maskLayer.transform, false);
                    Vector3 targetPos = Vector3.zero;
                    if (dobj.name == "chuansongmen_U")
                    {
                        targetPos = new Vector3(pos.x, pos.y - GData.eleLength, maskBlock.transform.position.z);
                    }
                    else if (dobj.name == "chuansongmen_D")
                    {
                        targetPos = new Vector3(pos.x, pos.y + GData.eleLength, maskBlock.transform.position.z);
                    }
                    maskBlock.transform.position = targetPos;
                }
            }
        }
    }

    /// <summary>
    /// The first segment of a river (j == 0) masks the cell one step in its flow direction. Every
    /// later segment masks the cell one step against it.
    /// </summary>
    private void CreateRiverMask()
    {
        GameObject riverLayer = GameObject.Find("riverLayer");
        if (riverLayer != null)
        {
            GameObject maskLayer = GameObject.Find("maskLayer");
            for (int i = 0; i < riverLayer.transform.childCount; i++)
            {
                Transform child = riverLayer.transform.GetChild(i);
                if (child.name == "water")
                {
                    // A "water" child means riverLayer itself holds the segments, so the loop
                    // walks riverLayer's own children.
                    child = riverLayer.transform;
                    if (i == 1)
                    {
                        return;
                    }
                }
                for (int j = 0; j < child.transform.childCount; j++)
                {
                    Transform element = child.transform.GetChild(j);
                    GWater wc = element.GetComponent<GWater>();
                    if (wc.dir != GSeatPass.None)
                    {
                        Vector3 pos = element.position;
                        GameObject maskBlock = Instantiate(maskBlockP);
                        maskBlock.transform.SetParent(maskLayer.transform, false);
                        Vector3 targetPos = Vector3.zero;
                        if (j == 0)
                        {
                            if (wc.dir == GSeatPass.Up)
                            {
                                targetPos = new Vector3(pos.x, pos.y + GData.eleLength, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Down)
                            {
                                targetPos = new Vector3(pos.x, pos.y - GData.eleLength, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Left)
                            {
                                targetPos = new Vector3(pos.x - GData.eleLength, pos.y, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Right)
                            {
                                targetPos = new Vector3(pos.x + GData.eleLength, pos.y, maskBlock.transform.position.z);
                            }
                        }
                        else
                        {
                            if (wc.dir == GSeatPass.Up)
                            {
                                targetPos = new Vector3(pos.x, pos.y - GData.eleLength, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Down)
                            {
                                targetPos = new Vector3(pos.x, pos.y + GData.eleLength, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Left)
                            {
                                targetPos = new Vector3(pos.x + GData.eleLength, pos.y, maskBlock.transform.position.z);
                            }
                            else if (wc.dir == GSeatPass.Right)
                            {
                                targetPos = new Vector3(pos.x - GData.eleLength, pos.y, maskBlock.transform.position.z);
                            }
                        }
                        maskBlock.transform.position = targetPos;
                    }
                }
            }
        }
    }
    //教学关
    private bool IsInCorrectTutorial(ref int[] tutorialId, ref int tTimes, out int fingerIndex)
    {
        fingerIndex = 0;
        for (int i = 0; i < tutorialId.Length; i++)
        {
            if (tutorialId[i] == tTimes)
            {
                fingerIndex = i;
                return true;
            }
        }
        return false;
    }


    private string GetTutorialPopAnimation()
    {
        // Level 1 switches to the germ pop-up from its second tutorial step on.
        string popAnim = "normalT";
        int level = GGlobeVarible.Instance.levelIndex;
        if (level == 1)
        {
            if (tutorialTimes >= 1)
                popAnim = "germT";
        }
        return popAnim;
    }
    /// <summary>
    /// Lifts each seat of the current tutorial step, and its pieces, above the dimming cover and
    /// builds the hint list. The finger seat goes to the front of remindList, and the list is
    /// filled only for tutorial levels below 7.
    /// </summary>
    private void TruorialRemindProcess(int tutoriallevel)
    {
        remindList.Clear();
        remindDir = GSeatPass.None;
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                Transform seat = Instance.seats[i][j];
                if (seat != null)
                {
                    GSeatInfo gInfo = seat.GetComponent<GSeatInfo>();
                    if (gInfo.isTutorial)
                    {
                        int fingerIndex = 0;
                        bool inTutorial = IsInCorrectTutorial(ref gInfo.tutorialId, ref tutorialTimes, out fingerIndex);
                        if (inTutorial)
                        {
                            List<GIElement> gList = Instance.elements[i][j];
                            if (gList != null && gList.Count > 0)
                            {
                                bool canHigh = true;
                                // On level 3, step 3, only seats whose top element is a bomb are
                                // lifted.
                                if(GGlobeVarible.Instance.levelIndex == 3 && tutorialTimes==3){
                                    if(!gList[0].isBomb)
                                    {
                                        canHigh = false;
                                    }
                                }
                                if (canHigh)
                                {
                                    gTutorial.highLists.Add(gList);
                                    gTutorial.highSeats.Add(seat);
                                    seat.GetComponent<Renderer>().sortingOrder += 81;
                                    seat.GetComponent<Renderer>().sortingLayerName = "element";

                                    if(GGlobeVarible.Instance.levelIndex == 7 && tutorialTimes==1)
                                    {
                                        // drgonHorseRow == -1 means not yet set, so only the first
                                        // lifted seat on level 7, step 1 starts the dragon-horse
                                        // sequence.
                                        if(gTutorial.drgonHorseRow == -1)
                                        {
                                            gTutorial.DragonHorseProcess();
                                            gTutorial.drgonHorseRow = i;
                                            gTutorial.drgonHorseColumn = j;   
                                        }
                                    }

                                    SetTurorialElementOrder(gList);
                                    if (gInfo.isFinger[fingerIndex])
                                    {
                                        gTutorial.fingerObj = instance.SetFinger(seat.position, gInfo.moveDir[fingerIndex]);
                                        if (tutoriallevel < 7)
                                        {
                                            remindList.Insert(0, gList[0]);
                                        }

                                        remindDir = gInfo.moveDir[fingerIndex];
                                    }
                                    else
                                    {
                                        if (tutoriallevel < 7)
                                        {
                                            remindList.Add(gList[0]);
                                        }
                                    }
                                    DoorTransTutorial(i, j);
                                }
                            }
                        }
                    }
                }
            }
        }
        TutorialRemind();
    }

    public void GermTutorialProcess(int order)
    {
        for(int i=0;i<germListInGame.Count;i++)
        {
            germListInGame[i].gameObject.GetComponent<Renderer>().sortingOrder = order;
        }
    }
    
    private void TutorialGameProcess()
    {
        spadeCover.SetActive(true);
        int tutoriallevel = GUtils.GetTutorialLevel();
        string popAnimation = GetTutorialPopAnimation();
        gTutorial.InitTutorial(tutoriallevel, popAnimation);
        gTutorial.SetTutorialCanTouch();

        if (tutoriallevel == 1)
        {
            if (tutorialTimes == 1)
            {
                GermTutorialProcess(140);
            }
        }

        TruorialRemindProcess(tutoriallevel);
    }

    /// <summary>
    /// Re-schedules itself every 3 s while the tutorial wants a hint. The CancelInvoke in
    /// TouchMovedProcess stops the loop.
    /// </summary>
    private void TutorialRemind()
    {
        bool needRemind = GUtils.TutorialLevelNeedRemind();
        if (needRemind)
        {
            for (int i = 0; i < remindList.Count; i++)
            {
                GUtils.AddRemindSpine(remindList[i], i, remindDir, true);
            }
            Invoke("TutorialRemind", 3f);
        }
        else
        {
            remindList.Clear();
            if (CheckFrozen())
            {
                BeforBreakeFrozenProcess();
            }
        }
    }
    /// <summary>
    /// The ratio is width over height, and anything above 0.6 counts. Example: 640×960 gives 0.667
    /// (true) and 1080×1920 gives 0.5625 (false). iPads also pass this test, which is why
    /// SetStepAndTimeTutorial checks for iPad first.
    /// </summary>
    public bool IsIphoneFour()
    {
        float hRate = Screen.width*1.0f / (Screen.height*1.0f);
        if (hRate > 0.6f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The device checks go in order iPad, iPhone X, then ratio, and the first match picks the
    /// panel values.
    /// </summary>
    private void SetStepAndTimeTutorial()
    {
        if (Utils.IsIpad())
        {
            gTutorial.uiPanel = gTutorial.ShowSemiBlacks(0, 925, 0, 570);
        }
        else if (DDJni.IsIphoneX())
        {
            gTutorial.uiPanel = gTutorial.ShowSemiBlacks(50, 810, 0, 490);
        }else if(IsIphoneFour())
        {
            gTutorial.uiPanel = gTutorial.ShowSemiBlacks(0, 820, 0, 490);   
        }
        else
        {
            gTutorial.uiPanel = gTutorial.ShowSemiBlacks(0, 840, 0, 490);
        }
    }
    private void TutorialUiProcess()
    {
        int level = GUtils.GetTutorialLevel();
        string popAnimation = GetTutorialPopAnimation();
        gTutorial.InitTutorial(level, popAnimation);
        gTutorial.SetTutorialCanTouch();
        if (GGlobeVarible.Instance.levelIndex == 1 || GGlobeVarible.Instance.levelIndex == 26)
        {
            SetStepAndTimeTutorial();
        }
    }

    public void NextTutorial()
    {
        if (tutorialStatus == 1)
        {
            Invoke("TutorialProcess", 0.3f);
        }
    }
    public void TutorialProcess()
    {
        canLogicInTutorial = false;
        tutorialCount = lData.tutorialCount;
        GameObject tutorialObject = GUtils.CreateTutorialObj();
        gTutorial = tutorialObject.GetComponent <GameTutorial>();
        TutorialStyle ts = GUtils.GetTutorialStyle();
        if (ts == TutorialStyle.TutorialStyleClone)
        {
            TutorialUiProcess();
            tutorialObject.transform.SetAsLastSibling();
        }
        else
        {
            TutorialGameProcess();
        }
        // -2 is handled like 1 by Update and CheckFrozen, so play goes on under the tutorial.
        GameState = -2;
    }

    public GameObject SetFinger(Vector3 pos, GSeatPass dir)
    {
        string path = "JIaoCheng/fingerBg";
        UnityEngine.Object Prefab = Resources.Load(path, typeof(GameObject));
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Prefab);
        Transform newTransform = go.GetComponent<Transform>();
        // The finger is offset by +0.5 on x and −0.15 on y from the seat centre.
        newTransform.position = new Vector3(pos.x + 0.5f, pos.y - 0.15f, pos.z);
        newTransform.parent = instance.elementLayer.transform;
        SkeletonAnimation sAni = go.GetComponent<SkeletonAnimation>();
        string anim = "finger_an";
        if (dir == GSeatPass.Up)
        {
            anim = "finger_up";
        }
        else if (dir == GSeatPass.Down)
        {
            anim = "finger_down";
        }
        else if (dir == GSeatPass.Left)
        {
            anim = "finger_left";
        }
        else if (dir == GSeatPass.Right)
        {
            anim = "finger_right";
        }
        sAni.state.SetAnimation(0, anim, true);
        return go;
    }

    /// <summary>
    /// Raises each element above the tutorial cover by GData.orderAdd and also raises every direct
    /// child that has a Renderer. A dwarf's own renderer is left alone, but its children are still
    /// raised.
    /// </summary>
    private void SetTurorialElementOrder(List<GIElement> eList)
    {
        for (int i = 0; i < eList.Count; i++)
        {
            if (eList[i].isBomb)
            {
                eList[i].GetComponent<Renderer>().sortingOrder += GData.orderAdd;
            }
            else if (eList[i].gElement)
            {
                if (eList[i].GetComponent<GButterfly>() != null)
                {
                    eList[i].GetComponent<Renderer>().sortingOrder += GData.orderAdd;
                    eList[i].transform.Find("jiakeL/chong1_2").GetComponent<Renderer>().sortingOrder += GData.orderAdd;
                    eList[i].transform.Find("jiakeR/chong1_2").GetComponent<Renderer>().sortingOrder += GData.orderAdd;
                }
                else
                {
                    eList[i].gElement.candy.GetComponent<Renderer>().sortingOrder += GData.orderAdd;
                }
            } else if(eList[i].GetComponent<GDwarf>()!=null){
                
            }
            else if (eList[i].GetComponent<GZhenzi>() != null)
            {
                SpriteRenderer sp = eList[i].GetComponentInChildren<SpriteRenderer>();
                sp.sortingOrder += GData.orderAdd;
            }
            else
            {
                eList[i].GetComponent<Renderer>().sortingOrder += GData.orderAdd;
            }
            for (int j = 0; j < eList[i].transform.childCount; j++)
            {
                Transform child = eList[i].transform.GetChild(j);
                if (child.GetComponent<Renderer>())
                {
                    child.GetComponent<Renderer>().sortingOrder += GData.orderAdd;
                }
            }
        }
    }

    private void OnAnimateDone()
    {
        animateCount--;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Outside the editor this reads touch 0, so it must only be called while at least one touch
    /// exists.
    /// </summary>
    private bool isToucnInArea()
    {
        Vector3 mousePos = Input.mousePosition;
        if (!isEditor)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
        }

        Vector3 curTouchPosition = Camera.main.ScreenToWorldPoint(mousePos);
        int row, column;
        GUtils.CalcIndex(ref curTouchPosition, out row, out column);
        if (row >= 0 && row < GData.rows && column >= 0 && column < GData.columns)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// A tap. Any bomb that was selected earlier is restored first, unless it is the one being
    /// tapped.
    /// </summary>
    private void TouchNormalProcess()
    {
        if (!isToucnInArea())
        {
            return;
        }
        Vector3 mousePos = Input.mousePosition;
        if (!isEditor)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
        }
        Vector3 curTouchPosition = Camera.main.ScreenToWorldPoint(mousePos);
        int row, column;
        GUtils.CalcIndex(ref curTouchPosition, out row, out column);
        List<GIElement> gList = elements[row][column];
        GIElement moveElem = null;
        if (gList != null && gList.Count > 0)
        {
            moveElem = gList[0].GetMoveElement();
            if (moveElem)
            {
                // SetBombRecove is skipped when the same bomb is tapped again, so that tap can go
                // through to TouchProcess.
                if (selectBombElem != null && moveElem != selectBombElem)
                {
                    selectBombElem.GetComponent<GBombs>().SetBombRecove();
                }
                moveElem.TouchProcess(moveElem);
            }
        }
    }

    private void TouchBegan()
    {
        if (!isToucnInArea())
        {
            return;
        }
        Vector3 mousePos = Input.mousePosition;
        if (!isEditor)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
        }
        touchBeganPos = Camera.main.ScreenToWorldPoint(mousePos);

        touchTime = Time.time;
        isBeginTouch = true;
    }

    private void DoBalkSpine(List<GIElement> gList, GSeatPass dir,bool showAudio)
    {
        if (gList.Count > 0)
        {
            GIElement moveElem = gList[0].GetMoveElement();
            if (moveElem.GetComponent<GButterfly>() == null)
            {
                GUtils.AddBalkSpine(moveElem, dir);
            }
            if (showAudio)
            {
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundNoMove]);
            }
        }
    }

    private bool ChangedElementDoBalkSpine(List<GIElement> cList)
    {

        bool shousound = false;
        GWoodIceSoil woodIceSoil = cList[0].GetComponent<GWoodIceSoil>();
        if (woodIceSoil != null)
        {
            shousound = true;
        }
        GChain chain = cList[0].GetComponent<GChain>();
        if (chain != null)
        {
            chain.AddIdleSpine();
            shousound = true;
        }
        return shousound;
    }

    /// <summary>
    /// Swipe handling. The cell comes from where the touch began, not where it is now. In a
    /// tutorial, only the seat and direction of the current step are accepted.
    /// </summary>
    private void TouchMovedProcess(GSeatPass dir)
    {
        Vector3 pos = touchBeganPos;
        int row, column;
        GUtils.CalcIndex(ref pos, out row, out column);

        if (tutorialStatus == 1)
        {
            Transform seat = Instance.seats[row][column];
            if (seat != null)
            {
                GSeatInfo gInfo = seat.GetComponent<GSeatInfo>();
                if (gInfo.moveDir.Length == 0)
                {
                    return;
                }
                int fingerIndex = 0;
                bool inTutorial = IsInCorrectTutorial(ref gInfo.tutorialId, ref tutorialTimes, out fingerIndex);
                if (!inTutorial || gInfo.moveDir[fingerIndex] != dir)
                {
                    return;
                }
            }
        }



        List<GIElement> gList = elements[row][column];
        if (gList == null || gList.Count <= 0)
        {
            return;
        }
        GIElement element = gList[0];
        // A wall on top means the piece to move is the second entry, so a wall cell must hold at
        // least two elements.
        if (gList[0].GetComponent<GWall>() != null)
        {
            element = gList[1];
        }
        if (!element.exchanged)
        {
            return;
        }
        GWoodIceSoil wic = gList[0].GetComponent<GWoodIceSoil>();
        // Ice (type 1) on top blocks the swipe silently.
        if (wic != null && wic.type == 1)
        {
            return;
        }
        // This runs for every swipe that got this far, including ones then blocked by the edge or
        // by the target cell.
        TimeModeBeginCounterAgain();
        int row2 = row;  //the touch moved to pos
        int column2 = column;
        // Up means a smaller row index because rows grow downward.
        if (dir == GSeatPass.Up)
        {
            row2 -= 1;
        }
        else if (dir == GSeatPass.Down)
        {
            row2 += 1;
        }
        else if (dir == GSeatPass.Right)
        {
            column2 += 1;
        }
        else if (dir == GSeatPass.Left)
        {
            column2 -= 1;
        }
        if (row2 < 0 || row2 >= GData.rows || column2 < 0 || column2 >= GData.columns || instance.seats[row2][column2] == null)
        {
            DoBalkSpine(gList, dir,false);
            return;
        }
        List<GIElement> cList = elements[row2][column2];
        if (cList == null || cList.Count <= 0)
        {

        }
        else
        {
            // A wood/ice/soil or chain target blocks the move and plays the blocked sound.
            if (ChangedElementDoBalkSpine(cList))
            {
                DoBalkSpine(gList, dir,true);
                return;
            }
        }
        GIElement moveElem = null;
        GSeatProperty sp1 = Instance.GetSeatProperty(row, column);
        GSeatPass sps1 = sp1.SeatPass;
        GSeatProperty sp2 = Instance.GetSeatProperty(row2, column2);
        GSeatPass sps2 = sp2.SeatPass;
        if (GUtils.canBlankThrough(sps1, sps2, dir))
        {
            if (gList.Count > 0)
            {
                moveElem = gList[0].GetMoveElement();
                if (moveElem != null && moveElem.exchanged)
                {
                    moveElem.TouchMoveProcess(moveElem, dir, row2, column2);
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundMoveFruit]);

                    needToAnalysis = true;
                    isMoved = true;
                }
                // Any passable swipe in a tutorial ends the current step. CancelInvoke also stops
                // the repeating TutorialRemind.
                if (tutorialStatus == 1)
                {
                    Instance.CancelInvoke();
                    if (GGlobeVarible.Instance.levelIndex == 1)
                    {
                        if (tutorialTimes == 1)
                            GermTutorialProcess(2);
                    }

                    gTutorial.DestoryTutorial();
                }
            }
        }
        else
        {
            DoBalkSpine(gList, dir,true);
        }
    }
    /// <summary>
    /// A swipe needs more than 0.15 world units on one axis and less than 0.15 on the other.
    /// Example: dx 0.3 with dy 0.05 goes Right, while dx 0.3 with dy 0.2 is ignored. Once isMoved
    /// is set, the rest of the touch is ignored.
    /// </summary>
    private void TouchMove()
    {
        float dis = 0.15f;
        GSeatPass dir = GSeatPass.None;
        if (isBeginTouch && !isMoved)
        {
            bool flag = false;
            Vector3 mousePos = Input.mousePosition;
            if (!isEditor)
            {
                mousePos = (Vector3)Input.GetTouch(0).position;
            }
            Vector3 curTouchPosition = Camera.main.ScreenToWorldPoint(mousePos);
            float dx = curTouchPosition.x - touchBeganPos.x;
            float dy = curTouchPosition.y - touchBeganPos.y;

            if (Mathf.Abs(dx) < dis && Mathf.Abs(dy) > dis)
            {
                if (dy > 0)
                {
                    dir = GSeatPass.Up;
                }
                else
                {
                    dir = GSeatPass.Down;
                }
                flag = true;
            }
            else if (Mathf.Abs(dy) < dis && Mathf.Abs(dx) > dis)
            {
                if (dx > 0)
                {
                    dir = GSeatPass.Right;
                }
                else
                {
                    dir = GSeatPass.Left;
                }
                flag = true;
            }
            if (flag)
            {
                GUtils.MoveBreakOffRemindAnimate();
                if (selectBombElem != null)
                {
                    selectBombElem.GetComponent<GBombs>().SetBombRecove();
                }
                TouchMovedProcess(dir);

                if (MrgGameTask.Instance.isTimeCounter && Instance.GameState == 1)
                {
                    fillBFIndex += 1;
                }
                ResetButtlyRise();
            }
        }
    }
    /// <summary>
    /// Gives back the one unit of the counter that a prop use held, and only once per use.
    /// </summary>
    public void SetTimePause()
    {

        if (timePause)
        {
            timePause = false;
            MrgGameTask.Instance.totleCount += 1;
            MrgGameTask.Instance.CountUpdate();
        }
    }
    /// <summary>
    /// Props start only while input is awaited. timePause records that a unit must be given back by
    /// SetTimePause.
    /// </summary>
    public void ClickSpadePropButton()
    {
        if (bPaused && !isUseSpade && spadeNum > 0)
        {
            isUseSpade = true;
            addSpadeSpine = true;
            timePause = true;
            MrgGameTask.Instance.CancelInvoke();
            checkVanishTimes = 0;
            UseSpadeEffect(true);
        }
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundButton]);
    }

    public void ClickMagicWandPropButton()
    {
        if (bPaused && !isUseMagic && magicWandNum > 0)
        {
            isUseMagic = true;
            timePause = true;
            MrgGameTask.Instance.CancelInvoke();
            addMagicSpine = true;
            checkVanishTimes = 0;
            UseMagicEffect(true);
        }
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundButton]);
    }

    /// <summary>
    /// step counts player moves and goes up only on the change from waiting to resolving.
    /// </summary>
    public void BeginVanish() // 开始消除时调用此方法
    {
        if (bPaused)
        {
            step++;
            bPaused = false;
        }
    }

    /// <summary>
    /// Returns the first cutter of the element's colour that still has room. The element must have
    /// a gElement.
    /// </summary>
    public GTrGrassCutter GrassCutterProcess(GIElement element)
    {
        if (cutters.Count > 0)
        {
            for (int i = 0; i < cutters.Count; i++)
            {
                GTrGrassCutter cutter = cutters[i];
                GElement ge = element.gElement;
                if (cutter.colorIndex == ge.typeIndex && cutter.getElemNum < cutter.needEle)
                {
                    return cutter;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// After 3 s idle a hint is shown, and remindTime is reset so the hint repeats every 3 s.
    /// </summary>
    private void remindProcess()
    {
        if (Instance.tutorialStatus == 1)
        {
            return;
        }
        float time = Time.time - remindTime;
        if (time > 3f)
        {
            if (remindElem)
            {
                remindTime = Time.time;
                if (remindDir != GSeatPass.None)
                {
                    for (int i = 0; i < remindList.Count; i++)
                    {
                        GUtils.AddRemindSpine(remindList[i].GetMoveElement(), i, remindDir, false);
                    }
                }
                else
                {
                    remindElem.RemindBreathProcess(remindElem.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Bomb type 0 gives 1 coin, 1 gives 2, 2 gives 3, 3 gives 5, and any other type gives 0.
    /// </summary>
    private void CoinCompute(int bombType)
    {
        int coin = 0;
        if (bombType == 0)
        {
            coin = 1;
        }
        else if (bombType == 1)
        {
            coin = 2;
        }
        else if (bombType == 2)
        {
            coin = 3;
        }
        else if (bombType == 3)
        {
            coin = 5;
        }
        coinNum += coin;
    }


    /// <summary>
    /// Sets off one existing bomb per call, starting from the lowest row. When none is left, it
    /// moves on to creating bombs (resultStep 1).
    /// </summary>
    private void LevelResultProcessExistBombs()
    {
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                List<GIElement> gList = elements[i][j];
                if (gList != null && gList.Count > 0)
                {
                    GIElement gInfo = gList[0];
                    if (gInfo.isBomb)
                    {
                        gInfo.GetComponent<GBombs>().isbombing = true;
                        int type = gInfo.GetComponent<GBombs>().typeIndex;
                        CoinCompute(type);
                        if (type > 1)
                        {
                            GetSpecialBombLinkElement(i, j);
                        }
                        BeginVanish();
                        return;
                    }
                }
            }
        }
        resultStep = 1;
    }


    /// <summary>
    /// The candidates are top elements that are plain pieces (they have a gElement) and not bombs.
    /// </summary>
    private void GetCanChangeToBombElement(out List<GIElement> eList)
    {
        eList = new List<GIElement>();
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                List<GIElement> gList = elements[i][j];
                if (gList != null && gList.Count > 0 && gList[0].gElement != null && !gList[0].isBomb)
                {
                    eList.Add(gList[0]);
                }
            }
        }
    }
    /// <summary>
    /// Only a bomb created by the level end sets bombBreakTrans and is marked new. Every bomb made
    /// here is added to newBombList, which WaitingForUser clears.
    /// </summary>
    public GameObject AddBombLevelComplete(UnityEngine.Vector3 position, int bombIndex, bool isUseProp)
    {
        string path = "BombSpine/bomb" + bombIndex;
        UnityEngine.Object Prefab = Resources.Load(path, typeof(GameObject));
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Prefab);
        go.transform.position = position;
        go.transform.parent = elementLayer.transform;
        GIElement elem = go.GetComponent<GIElement>();
        if (!isUseProp)
        {
            Instance.bombBreakTrans = true;
            elem.animatorCtrl.PlayAnimation("Idle", "animation/Idle");
        }
        else
        {
            elem.animatorCtrl.PlayAnimation("Idle", "animation/Idle");
        }


        GBombs bs = go.GetComponent<GBombs>();
        if (!isUseProp)
        {
            bs.isNewBomb = true;
        }
        Instance.newBombList.Add(bs);

        return go;
    }

    /// <summary>
    /// Every 0.25 s turns one spare move into a bomb that flies from the counter onto a random
    /// plain piece.
    /// </summary>
    private void LevelResultProcessCreatBombs()
    {
        bombDuration += Time.deltaTime;
        if (bombDuration < 0.25f)
        {
            return;
        }
        int num = MrgGameTask.Instance.totleCount;
        if (SaUIMgr.Current.lBaseData.needSecond > 0)
        {
            // On timed levels one bomb uses 5 seconds. The division is integer, so 12 s gives 2
            // bombs.
            num = Mathf.CeilToInt(MrgGameTask.Instance.totleCount / 5);
        }
        List<GIElement> gList;
        GetCanChangeToBombElement(out gList);
        if (gList.Count < num)
        {
            num = gList.Count;
        }
        if (num > 0)
        {
            int index = UnityEngine.Random.Range(0, gList.Count);
            GIElement elem = gList[index];
            int row = elem.row;
            int column = elem.column;
            List<GIElement> elems = elements[row][column];
            int timeNum = 0;
            if (SaUIMgr.Current.lBaseData.needSecond > 0)
            {
                // Example on a timed level: 12 drops to 7, then 2, and anything at or below 4
                // becomes 0. A move level drops by 1 per bomb.
                MrgGameTask.Instance.totleCount -= 5;
                timeNum = 4;
            }
            else
            {
                MrgGameTask.Instance.totleCount -= 1;
            }
            if (MrgGameTask.Instance.totleCount <= timeNum)
            {
                MrgGameTask.Instance.totleCount = 0;
            }
            MrgGameTask.Instance.SetSlideCount();
            // Values 81 to 99 pick bomb type 1, so about 19% of bombs are that type and the rest
            // are type 0.
            int bombIndex = UnityEngine.Random.Range(0, 100) > 80 ? 1 : 0;
            RectTransform trt = MrgGameTask.Instance.timeText.GetComponent<RectTransform>();
            GameObject go = AddBombLevelComplete(trt.position, bombIndex, false);
            go.GetComponent<Renderer>().sortingOrder = 100;
            GBombs bs = go.GetComponent<GBombs>();
            bs.DoMoveAfterResultCreateBomb(elem.transform.position, "SetBombAfterResult");
            bombList.Add(go.GetComponent<GIElement>());
            // The old piece is removed from the cell list before the bomb is added, so the bomb
            // takes its slot.
            elems.RemoveAt(0);
            elem.DeleteElement();
            elem.ChangeToBombAtEnd(0.25f);
            Instance.AddGElement(row, column, go.GetComponent<GIElement>());
            bombDuration = 0f;
            gList.RemoveAt(index);
            if (num == 1)
            {
                bs.lastResultBomb = true;
            }

        }
        else
        {
            if (bombList.Count == 0)
            {
                GameState = 4;
            }
            else
            {
                resultStep = 2;
                bombing = true;
            }
        }
    }

    /// <summary>
    /// Finds the nearest plain piece for a special bomb. Each distance from 1 to 9 is searched in
    /// the four directions in random order, and the first hit becomes changeEle. If none is found
    /// by distance 9, changeEle is not set.
    /// </summary>
    private void GetSpecialBombLinkElement(int bRow, int bColumn)
    {
        List<GIElement> l1 = elements[bRow][bColumn];
        if (l1 == null || l1.Count == 0)
        {
            return;
        }
        GIElement bombElem = null;
        for (int i = 0; i < l1.Count; i++)
        {
            if (l1[i].isBomb && l1[i].GetComponent<GBombs>().typeIndex > 1)
            {
                bombElem = l1[i];
            }
        }
        if (bombElem == null)
        {
            return;
        }
        bool flag = true;
        bool[] isCheck = new bool[4];
        int disNum = 1;
        while (flag)
        {
            if (!isCheck[0] || !isCheck[1] || !isCheck[2] || !isCheck[3])
            {
                int index = UnityEngine.Random.Range(0, 4);
                if (!isCheck[index])
                {
                    isCheck[index] = true;
                    int row = bRow;
                    int column = bColumn;
                    if (index == 0)
                    {
                        row -= disNum;
                    }
                    else if (index == 1)
                    {
                        row += disNum;
                    }
                    else if (index == 2)
                    {
                        column -= disNum;
                    }
                    else if (index == 3)
                    {
                        column += disNum;
                    }
                    if (row >= 0 && row < GData.rows && column >= 0 && column < GData.columns)
                    {
                        List<GIElement> l2 = elements[row][column];
                        if (l2 != null && l2.Count > 0 && !l2[0].isBomb && l2[0].gElement != null)
                        {
                            bombElem.GetComponent<GBombs>().changeEle = l2[0];
                            flag = false;
                        }
                    }
                }
            }
            else
            {
                disNum++;
                if (disNum == 10)
                {
                    flag = false;
                }
                else
                {
                    for (int i = 0; i < isCheck.Length; i++)
                    {
                        isCheck[i] = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every 1.2 s, if no effect is running, sets off all queued bombs at once. An empty queue
    /// hands over to CheckInteractive through completeResult.
    /// </summary>
    private void LevelResultProcessBombing()
    {
        bombDuration += Time.deltaTime;
        if (bombDuration >= 1.2f)
        {
            bombDuration = 0f;
            if (elementBreakTrans || magicBreakTrans || bombBreakTrans)
            {
                return;
            }
            if (bombList.Count == 0)
            {
                completeResult = true;
                isLevelResult = false;
            }
            else
            {
                for (int i = bombList.Count - 1; i >= 0; i--)
                {
                    int index = i;
                    GIElement gi = bombList[index];
                    if (gi)
                    {
                        GBombs ds = gi.GetComponent<GBombs>();
                        if (ds)
                        {
                            ds.isbombing = true;
                            bombList.RemoveAt(index);
                            int typeIndex = ds.typeIndex;
                            if (typeIndex > 1)
                            {
                                GetSpecialBombLinkElement(gi.row, gi.column);
                            }
                        }
                    }
                }
            }
        }
    }

    private void ResurrectionSuccess()
    {
        addLifeSuccess = true;
        AddCounterProcess();
        GMapAnalysis.Instance.DoAnalysis(3);
        canBeginTime = true;
    }


    public void PopAddCounter()
    {
        DGSta.OnConsume(DGStaGameConsume.Hp, 1, GGlobeVarible.Instance.levelIndex);
        DGSta.OnLevelEnd(GGlobeVarible.Instance.levelIndex, false);

        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundFailure]);
        SaUIMgr.Current.showbYaYiGameOverTryAgainPanel(ResurrectionSuccess);
    }

    /// <summary>
    /// Adds the revive moves and clears isCounterOver so InGameProcess runs again.
    /// </summary>
    public void AddCounterProcess()
    {
        int currStep = UIDatasMgr.GetInstance().GetCurrentStep();
        if (currStep > 0)
        {
            MrgGameTask.Instance.totleCount += currStep;
            MrgGameTask.Instance.SetSlideCount();
        }
        isCounterOver = false;
    }

    /// <summary>
    /// bombIndex is one-based here; the prefab index is one lower.
    /// </summary>
    private void AddBombByUseCoin(int bombIndex)
    {
        List<GIElement> gList;
        GetCanChangeToBombElement(out gList);
        int num = 1;
        if (gList.Count < num)
        {
            num = gList.Count;
        }
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, gList.Count);
            GIElement elem = gList[index];
            int row = elem.row;
            int column = elem.column;
            List<GIElement> elems = elements[row][column];
            GameObject go = AddBombLevelComplete(elem.transform.position, bombIndex - 1, false);
            go.GetComponent<GBombs>().DoScaleAfterPotionAndUseCoin();
            elems.RemoveAt(0);
            elem.DeleteElement();
            GUtils.ElementDestoryByVanish(elem);
            Instance.AddGElement(row, column, go.GetComponent<GIElement>());
            gList.RemoveAt(index);
        }
    }

    /// <summary>
    /// Potion ids 1, 2 and 3 become bombs 0, 1 and 2, and other ids are ignored. This runs once: it
    /// ends by moving to state 1 and checking for a frozen board.
    /// </summary>
    private void SetPotionProcess()
    {
        List<PotionModel> usePotion = UIDatasMgr.GetInstance().GetUsePotion();
        if (usePotion != null)
        {
            List<int> potionList = new List<int>();
            for (int i = 0; i < usePotion.Count; i++)
            {
                if (usePotion[i].id == 1)
                {
                    potionList.Add(0);
                }
                else if (usePotion[i].id == 2)
                {
                    potionList.Add(1);
                }
                else if (usePotion[i].id == 3)
                {
                    potionList.Add(2);
                }
            }
            List<GIElement> gList;
            GetCanChangeToBombElement(out gList);
            for (int j = 0; j < potionList.Count; j++)
            {
                int index = UnityEngine.Random.Range(0, gList.Count);
                GIElement elem = gList[index];
                int row = elem.row;
                int column = elem.column;
                List<GIElement> elems = elements[row][column];
                int bombindex = potionList[j];
                GameObject go = AddBombLevelComplete(elem.transform.position, bombindex, true);
                go.GetComponent<GBombs>().DoScaleAfterPotionAndUseCoin();
                elems.RemoveAt(0);
                elem.DeleteElement();
                elem.RemoveEleDelayTime(0f);
                Instance.AddGElement(row, column, go.GetComponent<GIElement>());
                gList.RemoveAt(index);
            }
        }
        GameState = 1;
        if (CheckFrozen())
        {
            BeforBreakeFrozenProcess();
        }
    }

    private void ChangeStateToInGame()
    {
        InitGerm();
    }

    /// <summary>
    /// Adds one unit to the timer only once per canBeginTime, which ResurrectionSuccess sets again.
    /// </summary>
    public void TimeModeBeginCounterAgain()
    {
        if (MrgGameTask.Instance.isTimeCounter && canBeginTime)
        {
            MrgGameTask.Instance.totleCount++;
            MrgGameTask.Instance.CountUpdate();
            canBeginTime = false;
        }
    }

    private void TransProcess()
    {
        if (animateCount == 0)
        {
            DoVanish();
        }
    }


    private void SweepingUpdate()
    {


    }


    public void ResetButtlyRise()
    {
        if (isResetButterflyRise)
        {
            for (int i = 0; i < butterflyList.Count; i++)
            {
                butterflyList[i].isRise = false;
                butterflyList[i].isNewFly = false;
            }
            isResetButterflyRise = false;
        }
    }
    private void InGameProcess()
    {
        if (isCounterOver)
        {
            return;
        }
        if (bPaused)
        {
            userOperationProcese();
        }
        else
        {
            TransProcess();
        }
    }
    private void CreateBoundryShineGObj()
    {
        for (int i = 0; i < boundaryLayer.transform.childCount; i++)
        {
            Transform child = boundaryLayer.transform.GetChild(i);
            child.gameObject.GetComponent<GBoundry>().CreateShineGObj();
        }
        GameObject mouthShine = Instantiate(Instance.shineP[4]);
        mouthShine.transform.localPosition = new Vector3(0f, 4.3f, 0f);
        mouthShine.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        mouthShine.transform.SetParent(mouthSpine.transform, false);
        GameObject[] shineBalloons = new GameObject[2];

        for (int i = 0; i < 2; i++)
        {
            shineBalloons[i] = Instantiate(Instance.shineP[5]);
            shineBalloons[i].transform.SetParent(mouthSpine.transform, false);
        }
        if (shineBalloons[0] != null && shineBalloons[1] != null)
        {
            shineBalloons[0].GetComponent<BalloonSpineCtrl>().InitBalloon(shineBalloons[1], 0);
            shineBalloons[1].GetComponent<BalloonSpineCtrl>().InitBalloon(shineBalloons[0], 1);
        }
    }


    private void ExcuseDisappear()
    {
        if (!isLevelResult)
        {
            isLevelResult = true;
            CreateBoundryShineGObj();
        }
    }
    /// <summary>
    /// TransProcess keeps running so cascades from bonus bombs resolve. Each existing bomb is set
    /// off one at a time: WaitingForUser clears bombing while resultStep is 0, which lets the next
    /// one go.
    /// </summary>
    private void LevelResutProcess()
    {
        TransProcess();
        if (isLevelResult)
        {
            if (resultStep == 0)
            {
                bPaused = false;
                if (!bombing)
                {
                    LevelResultProcessExistBombs();
                    bombing = true;
                }
            }
            else if (resultStep == 1)
            {
                LevelResultProcessCreatBombs();
            }
            else if (resultStep == 2)
            {
                if (bombing)
                {
                    LevelResultProcessBombing();
                }
            }
        }
    }

    private void SetWinTransitPanel()
    {
        DGSta.OnConsume(DGStaGameConsume.Hp, 1, GGlobeVarible.Instance.levelIndex);
        DGSta.OnLevelEnd(GGlobeVarible.Instance.levelIndex, true);

        SaUIMgr.Current.AudioStop();
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundWinPrompt]);
        SaUIMgr.Current.SetWinTransitPanel(ExcuseDisappear);
        GameState = 3;
    }

    private void ShowTaskDisappear()
    {
        spadeCover.SetActive(false);
        bool isTutorial = GUtils.IsLevelNeedTutorial();
        if (isTutorial)
        {
            tutorialStatus = 1;
            GameState = -1;
        }
        else
        {
            tutorialStatus = 2;
            GameState = 0;
        }
    }

    /// <summary>
    /// resetMap and isGamePause freeze everything, touches included.
    /// </summary>
    void Update()
    {
        if (resetMap)
            return;

        if (isGamePause)
            return;
        if (GameState == -3)
        {
            // State 100 waits for the intro panel callback (ShowTaskDisappear) to pick -1 or 0.
            SaUIMgr.Current.SetShowTransitPanel(ShowTaskDisappear);
            spadeCover.SetActive(true);
            GameState = 100;
        }
        else if (GameState == -1)
        {
            TutorialProcess();
        }
        else if (GameState == 0)
        {
            SetPotionProcess();
        }
        else if (GameState == 1 || GameState == -2)
        {
            InGameProcess();
        }
        else if (GameState == 2)
        {
            SetWinTransitPanel();
        }
        else if (GameState == 3)
        {
            LevelResutProcess();
        }
        else if (GameState == 4)
        {
            GetStartDisAppearPosAtGameOver();
        }
        else if (GameState == 5)
        {
            GameDisappearAtEnd();
        }
        else if (GameState == 6)
        {
            for (int i = mouthSpine.transform.childCount - 1; i >= 0; i--)
            {
                Transform tf = mouthSpine.transform.GetChild(i);
                Destroy(tf.gameObject);
            }

            Destroy(GameObject.FindGameObjectWithTag("Stage"));
        }
        else if (GameState == 1000)
        {
            InGameProcess();
            if (bPaused)
            {
                GameState = 0;
            }
        }
    }
    private void AddSpadeAndMagicAnimation(GIElement element, bool isMagic)
    {
        string path = "ActionPrefab/langtou";
        if (isMagic)
        {
            path = "ActionPrefab/mobang";
        }
        UnityEngine.Object Prefab = Resources.Load(path, typeof(GameObject));
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Prefab);
        go.transform.position = element.transform.position;
        go.transform.parent = element.transform.parent.transform;
        HammerAniCtrl hac = go.GetComponentInChildren<HammerAniCtrl>();
        hac.spadeElemet = element;
    }

    /// <summary>
    /// The pause is refused from the win state onward (GameState above 1).
    /// </summary>
    public void onClickPauseButton()
    {
        if (Instance.GameState > 1)
        {
            return;
        }
        isGamePause = true;
        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundButton]);
        SaUIMgr.Current.SettingStopAndSettingsPanel(true);

    }

    /// <summary>
    /// addSpadeSpine makes only the first tap after the button press count. On success isUseSpade
    /// stays true until DoVanish finishes the dig.
    /// </summary>
    private void UseSpadeProcess()
    {
        if (addSpadeSpine)
        {
            addSpadeSpine = false;
        }
        else
        {
            return;
        }
        Vector3 mousePos = Input.mousePosition;
        if (!isEditor)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
        }
        Vector3 curTouchPosition = Camera.main.ScreenToWorldPoint(mousePos);
        int row, column;
        GUtils.CalcIndex(ref curTouchPosition, out row, out column);
        if (row >= 0 && row < GData.rows && column >= 0 && column < GData.columns)
        {
            List<GIElement> gList = elements[row][column];
            if (gList != null && gList.Count > 0 && gList[0].canDisBySpade)
            {
                spadeNum--;
                // The new count is saved at once, before the animation plays.
                UIUserDatasMgr.SetPotionCountById(5, spadeNum);
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundPropSpade]);
                AddSpadeAndMagicAnimation(gList[0], false);
                GUtils.LevelCountUpdate();
                TimeModeBeginCounterAgain();
            }
            else
            {
                isUseSpade = false;
                SetTimePause();
                MrgGameTask.Instance.PropObj[0].GetComponent<PropSet>().RefreshProp();
            }
        }
        else
        {
            isUseSpade = false;
            SetTimePause();
            MrgGameTask.Instance.PropObj[0].GetComponent<PropSet>().RefreshProp();
        }
        UseSpadeEffect(false);
    }

    private void UseMagicWandProcess()
    {
        if (addMagicSpine)
        {
            addMagicSpine = false;
        }
        else
        {
            return;
        }
        Vector3 mousePos = Input.mousePosition;
        if (!isEditor)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
        }
        Vector3 curTouchPosition = Camera.main.ScreenToWorldPoint(mousePos);
        int row, column;
        GUtils.CalcIndex(ref curTouchPosition, out row, out column);
        if (row >= 0 && row < GData.rows && column >= 0 && column < GData.columns)
        {
            List<GIElement> gList = elements[row][column];
            if (gList != null && gList.Count > 0 && gList[0].canChangeByMabic)
            {
                magicWandNum--;
                UIUserDatasMgr.SetPotionCountById(4, magicWandNum);
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundPropMagicWand]);
                AddSpadeAndMagicAnimation(gList[0], true);
                GUtils.LevelCountUpdate();
                TimeModeBeginCounterAgain();
            }
            else
            {
                isUseMagic = false;
                MrgGameTask.Instance.PropObj[1].GetComponent<PropSet>().RefreshProp();
            }
        }
        else
        {
            isUseMagic = false;
            MrgGameTask.Instance.PropObj[1].GetComponent<PropSet>().RefreshProp();
        }
        // Unlike the spade, the held time is given back here on success as well, not in DoVanish.
        SetTimePause();
        UseMagicEffect(false);

    }

    private void userOperationProceseEditor()
    {
        if (isUseSpade)
        {
            if (Input.GetMouseButtonDown(0))
            {
                UseSpadeProcess();
            }
        }
        else if (isUseMagic)
        {
            if (Input.GetMouseButtonDown(0))
            {
                UseMagicWandProcess();
            }
        }
        else
        {
            remindProcess();
            if (!isToucnInArea())
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                TouchBegan();
            }
            else if (Input.GetMouseButton(0))
            {
                TouchMove();
            }

            if (Input.GetMouseButtonUp(0))
            {
                // A release within 0.15 s without a swipe counts as a tap.
                float time = Time.time - touchTime;
                if (!isMoved && time < 0.15f)
                {
                    TouchNormalProcess();
                }
                else
                {
                    SetTouchRecover();
                }
            }
        }
    }

    public void SetTouchRecover()
    {
        touchTime = 0;
        touchBeganPos = Vector3.zero;
        isMoved = false;
        isBeginTouch = false;
    }
    private void userOperationProceseDevice()
    {
        if (isUseSpade)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    UseSpadeProcess();
                }
            }
        }
        else if (isUseMagic)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    UseMagicWandProcess();
                }
            }
        }
        else
        {
            remindProcess();
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    TouchBegan();
                }

            }
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    TouchMove();
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    float time = Time.time - touchTime;
                    if (!isMoved && time < 0.15f)
                    {
                        TouchNormalProcess();
                    }
                    else
                    {
                        touchTime = 0;
                        touchBeganPos = Vector3.zero;
                        isBeginTouch = false;
                    }
                }
            }
        }
    }

    private void userOperationProcese()
    {
        if (canLogicInTutorial)
        {
            return;
        }
        if (isEditor)
        {
            userOperationProceseEditor();
        }
        else
        {
            userOperationProceseDevice();
        }
    }


    /// <summary>
    /// Starts queued animations after all Update calls. animateCount rises by the batch size and
    /// falls by one in each OnAnimateDone, and input and vanishing wait until it reaches zero.
    /// </summary>
    void LateUpdate()
    {
        if (animates.Count > 0)
        {
            bInteractive = false;
            animateCount += animates.Count;
            for (int i = 0; i < animates.Count; i++)
            {
                animates[i].execute(gameObject, "OnAnimateDone");
            }
            animates.Clear();
        }
    }

    /// <summary>
    /// Picks a random seated cell as the centre of the fade-out, so the board must have at least
    /// one seat or this loop never ends.
    /// </summary>
    private void GetStartDisAppearPosAtGameOver()
    {
        bool flag = true;
        disSRow = UnityEngine.Random.Range(0, GData.rows);
        disSColumn = UnityEngine.Random.Range(0, GData.columns);
        while (flag)
        {
            if (instance.seats[disSRow][disSColumn] != null)
            {
                flag = false;
            }
            else
            {
                disSRow = UnityEngine.Random.Range(0, GData.rows);
                disSColumn = UnityEngine.Random.Range(0, GData.columns);
            }
        }
        disChangeNum = 0;
        GameState = 5;
        bombDuration = 0f;
        GameDisappearAtEnd();
        if (!gameOverByButterfly) SetStarAndLevel();
    }

    public void SetStarAndLevel()
    {
        int st = UIUserDatasMgr.GetInstance().Stage;
        int le = UIUserDatasMgr.GetInstance().Level;
        UIUserDatasMgr.SetStarByLevel(st, le, starNum);
        int index = SaUIMgr.Current.GetCurLevelIndex();
        UIUserDatasMgr.setMaxStageLevel(index);
    }
    /// <summary>
    /// Every 0.15 s fades ring n, which holds everything between (n−1) and n cells from the centre.
    /// Example: n = 0 covers only the centre and n = 1 covers up to one cell. Empty seats fade but
    /// do not keep the sweep going, so the first ring with nothing else in it ends the sweep and
    /// opens the result panel.
    /// </summary>
    private void GameDisappearAtEnd()
    {
        bombDuration += Time.deltaTime;
        if (bombDuration < 0.15f)
        {
            return;
        }
        float dif1 = disChangeNum * GData.eleLength;
        float dif2 = (disChangeNum - 1) * GData.eleLength;
        Vector3 pos = instance.seats[disSRow][disSColumn].position;
        bool flag = false;
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                Transform seat = seats[i][j];
                if (seat != null)
                {
                    Vector3 tpos = seat.position;
                    float dis = Mathf.Sqrt((pos.x - tpos.x) * (pos.x - tpos.x) + (pos.y - tpos.y) * (pos.y - tpos.y));
                    if (dis <= dif1 && dis >= dif2)
                    {

                        List<GIElement> res = elements[i][j];
                        if (res != null && res.Count > 0)
                        {
                            SetPosOpcity(res, seat);
                            flag = true;
                            bombDuration = 0f;
                        }
                        else
                        {
                            GameObjectDoFadeOut(seat.gameObject);
                        }
                    }
                }
            }
        }

        if (boundaryLayer)
        {
            for (int i = 0; i < boundaryLayer.transform.childCount; i++)
            {
                GameObject child = boundaryLayer.transform.GetChild(i).gameObject;
                Vector3 tpos = child.transform.position;
                float dis = Mathf.Sqrt((pos.x - tpos.x) * (pos.x - tpos.x) + (pos.y - tpos.y) * (pos.y - tpos.y));
                if (dis <= dif1 && dis >= dif2)
                {
                    for (int j = 0; j < boundaryLayer.transform.childCount; j++)
                    {
                        Transform child2 = boundaryLayer.transform.GetChild(i);
                        child2.gameObject.SetActive(false);
                    }
                    GameObjectDoFadeOut(child);
                    flag = true;
                    bombDuration = 0f;
                }
            }
        }
        if (drinkOutLayer && drinkOutLayer.transform.childCount > 0)
        {

            for (int i = 0; i < drinkOutLayer.transform.childCount; i++)
            {
                GameObject child = drinkOutLayer.transform.GetChild(i).gameObject;
                Vector3 tpos = child.transform.position;
                float dis = Mathf.Sqrt((pos.x - tpos.x) * (pos.x - tpos.x) + (pos.y - tpos.y) * (pos.y - tpos.y));
                if (dis <= dif1 && dis >= dif2)
                {
                    child.GetComponent<Renderer>().enabled = false;
                    flag = true;
                    bombDuration = 0f;
                }
            }
        }
        if (doorLayer && doorLayer.transform.childCount > 0)
        {
            for (int i = 0; i < doorLayer.transform.childCount; i++)
            {
                GameObject child = doorLayer.transform.GetChild(i).gameObject;
                for (int j = 0; j < child.transform.childCount; j++)
                {
                    GameObject dobj = child.transform.GetChild(j).gameObject;
                    Vector3 tpos = dobj.transform.position;
                    float dis = Mathf.Sqrt((pos.x - tpos.x) * (pos.x - tpos.x) + (pos.y - tpos.y) * (pos.y - tpos.y));
                    if (dis <= dif1 && dis >= dif2)
                    {
                        dobj.SetActive(false);
                        flag = true;
                        bombDuration = 0f;
                    }
                }
            }
        }
        if (!flag)
        {
            GameObject.Find("uiCanvas").SetActive(false);
            if (gameOverByButterfly)
            {
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundFailure]);
                SaUIMgr.Current.showbYaYiGameOverPanel();
            }
            else
            {
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundWin]);
                SaUIMgr.Current.showCompleteCountPanel(starNum);
            }
            GameState = 6;
        }
        else
        {
            disChangeNum++;
        }
    }

    /// <summary>
    /// Ice is hidden at once, and bombs and their children are deactivated. Any other piece
    /// switches to candyM before fading, and the seat fades last.
    /// </summary>
    private void SetPosOpcity(List<GIElement> gList, Transform seat)
    {
        for (int i = 0; i < gList.Count; i++)
        {
            if (gList[i])
            {
                GWoodIceSoil wice = gList[i].GetComponent<GWoodIceSoil>();
                if (wice != null && wice.type == 1)
                {
                    for (int j = 0; j < wice.transform.childCount; j++)
                    {
                        GameObject child = wice.transform.GetChild(j).gameObject;
                        child.GetComponent<Renderer>().enabled = false;
                    }
                    wice.GetComponent<Renderer>().enabled = false;
                }
                else if (gList[i].isBomb)
                {
                    for (int j = 0; j < gList[i].gameObject.transform.childCount; j++)
                    {
                        GameObject child = gList[i].gameObject.transform.GetChild(j).gameObject;
                        child.SetActive(false);
                    }
                    gList[i].gameObject.SetActive(false);
                }
                else
                {
                    if (gList[i].gameObject.GetComponent<Renderer>())
                    {
                        gList[i].gameObject.GetComponent<Renderer>().material = candyM;
                    }
                    else if (gList[i].gElement)
                    {
                        gList[i].gElement.candy.GetComponent<Renderer>().material = candyM;
                    }
                    else if (gList[i].gameObject.GetComponentInChildren<SpriteRenderer>())
                    {
                        gList[i].gameObject.GetComponentInChildren<SpriteRenderer>().material = candyM;
                    }
                    GameObjectDoFadeOut(gList[i].gameObject);
                }
            }
        }
        GameObjectDoFadeOut(seat.gameObject);
    }

    private void GameObjectDoFadeOut(GameObject obj)
    {
        iTween.FadeTo(obj, iTween.Hash("alpha", 0, "time", 0.3f, "easeType", "linear", "loopType", "none"));
    }

    /// <summary>
    /// Lifts or lowers spade targets by GData.orderAdd and their seats by 81. Calls must come in
    /// true/false pairs with CanUseSpadeInPos giving the same answers, or sort orders drift.
    /// </summary>
    private void UseSpadeEffect(bool isUse)
    {
        spadeCover.SetActive(isUse);
        int sortIndex = GData.orderAdd;
        if (!isUse)
        {
            sortIndex = -GData.orderAdd;
        }
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                Transform seat = instance.seats[i][j];
                if (seat != null)
                {
                    if (GUtils.CanUseSpadeInPos(i, j))
                    {
                        List<GIElement> gList = elements[i][j];
                        for (int k = 0; k < gList.Count; k++)
                        {
                            Renderer[] r = gList[k].GetComponentsInChildren<Renderer>();
                            for (int l = 0; l < r.Length; l++)
                            {
                                r[l].sortingOrder += sortIndex;
                            }
                        }
                        if (isUse)
                        {
                            seat.GetComponent<Renderer>().sortingLayerName = "element";
                            seat.GetComponent<Renderer>().sortingOrder += 81;
                        }
                        else
                        {
                            seat.GetComponent<Renderer>().sortingLayerName = "frame";
                            seat.GetComponent<Renderer>().sortingOrder -= 81;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same lift as for the spade, but seats stay as they are and dwarves are skipped.
    /// </summary>
    private void UseMagicEffect(bool isUse)
    {
        int sortIndex = GData.orderAdd;
        spadeCover.SetActive(isUse);
        if (!isUse)
        {
            sortIndex = -GData.orderAdd;
        }
        for (int i = 9; i >= 0; i--)
        {
            for (int j = 0; j < GData.columns; j++)
            {
                Transform seat = instance.seats[i][j];
                if (seat != null)
                {
                    if (GUtils.CanUseMagicInPos(i, j))
                    {
                        List<GIElement> gList = elements[i][j];
                        for (int k = 0; k < gList.Count; k++)
                        {
                            if (gList[k].GetComponent<GDwarf>() == null)
                            {
                                Renderer[] r = gList[k].GetComponentsInChildren<Renderer>();
                                for (int l = 0; l < r.Length; l++)
                                {
                                    r[l].sortingOrder += sortIndex;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
