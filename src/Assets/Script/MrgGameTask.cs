/*
 * Singleton UI controller for a level's goals. In Start it reads the move or time limit and up to
 * two collect targets, fills the counter, task icons and remaining counts, and spawns a boss when
 * a drink task is present. CountUpdate lowers the limit: timed levels re-invoke it every second,
 * move levels drop one per call, and an expired timed level opens the add-counter popup. It also
 * tells germ spawning how many germs and which types are still needed, and advances UI fly objects
 * on a fixed tick in Update. Instance is only assigned in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MrgGameTask : MonoBehaviour
{


    //---------------------Pic ---------------------

    static MrgGameTask instance;
    public GameObject timeBg;
    [HideInInspector]
    public TimeAndCollectShakeCtrl timeShakeCtrl;
    public GameObject timeText;
    public GameObject ScaleText;
    public GameObject taskTextBg1;
    public GameObject taskTextBg2;
    public GameObject taskText1;
    public GameObject taskText2;
    public Image taskbg;
    public Image countImage;
    public Image taskImage1;
    public Image taskImage2;
    public Image taskFinish1;
    public Image taskFinish2;
    public Image taskImage1_1;
    public Sprite[] countSprite;
    public GameObject[] PropObj;
    public GameObject[] CollectEffectObj;
    [HideInInspector]
    public int totleCount;
    [HideInInspector]
    public bool isTimeCounter;

    public GameObject scoreTextObj;

    [HideInInspector]
    public ScoreProcess scoreProcess;
    [HideInInspector]
    public TimeAndCollectShakeCtrl[] collectShakeCtrl = new TimeAndCollectShakeCtrl[2];
    [HideInInspector]
    public bool[] collectActive = new bool[2];
    /// <summary>
    /// Collected count per slot; it drives the displayed remaining numbers and GetCreateGermNum.
    /// </summary>
    [HideInInspector]
    public int[] getTaskElementNum = new int[2];
    /// <summary>
    /// A second per-slot collected count; IsTaskComplete and CanAddGerm read this one instead of
    /// getTaskElementNum.
    /// </summary>
    [HideInInspector]
    public int[] getTaskElementNumFlag = new int[2];
    [HideInInspector]
    public Vector3 TaskPos1 = Vector3.zero;
    [HideInInspector]
    public Vector3 TaskPos2 = Vector3.zero;
    /// <summary>
    /// Target per task slot. The per-slot arrays have length 2, so at most two entries can be used,
    /// and a count of 1 hides the second task widgets.
    /// </summary>
    [HideInInspector]
    public List<int> needNum = new List<int>();
    [HideInInspector]
    public List<UiGameObjectMoveCtrl> uiObjMoveList = new List<UiGameObjectMoveCtrl>();


    [HideInInspector]
    float timeCount;

    //---------------------Boss Pe-------------
    public GameObject[] bossPs;
    [HideInInspector]
    public GameObject BossObj;

    public Text testText;


    public static MrgGameTask Instance
    {
        get { return instance;}
    }

    public void SetTestText()
    {

    }

    // 设置限时
    public void SetSlideCount()
    {
        Text tx = timeText.GetComponent<Text>();

        if (isTimeCounter)
        {
            // At 99 or 98 the text goes back to full scale, undoing the 0.8 shrink Start applies
            // to three-digit timers.
            if (totleCount <= 99 && totleCount >= 98)
            {
                timeText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            if (totleCount <= 10)
            {
                tx.color = Color.red;

                if (MgrGame.Instance.GameState == 1)
                {
                    timeShakeCtrl.PlayShakeAnimation();
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundTime], null, 1.0f);
                }
            }
            else
            {
                tx.color = Color.white;
            }
        }
        else
        {
            if (totleCount <= 5)
            {
                tx.color = Color.red;

                if (MgrGame.Instance.GameState == 1)
                {
                    timeShakeCtrl.PlayShakeAnimation();
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundRemainStep], null, 1.0f);
                }
            }
            else
            {
                tx.color = Color.white;
            }
        }

        tx.text = totleCount.ToString();
    }

    public void SetScaleText()
    {
        // Passes totleCount + 1, the value before the decrement, because CountUpdate calls this
        // right after totleCount--.
        ScaleText.GetComponent<CounterEffect>().SetCounterEffect(totleCount + 1);
    }

    public void SetTaskCount()
    {
        GameObject taskText = taskText1;

        // With a single task, the second count text is parked off-screen at (1000, 1000).
        if (needNum.Count == 1)
        {
            RectTransform taskRect = taskText2.GetComponent<RectTransform>();
            taskRect.anchoredPosition = new Vector2(1000.0f, 1000.0f);
        }

        for (int i = 0; i < needNum.Count; i++)
        {
            if (i == 1)
            {
                taskText = taskText2;
            }

            SetTaskText(taskText, i);
        }
    }

    /// <summary>
    /// Counts germs of this skin index already on the board. Then, for each slot whose task id is
    /// outside 7 to 14, it returns true if the remaining need exceeds that count and the slot's
    /// germ index equals index. For example, need 10, flag 6 and 3 on board gives 4 &gt; 3, so the
    /// result is true when the index matches.
    /// </summary>
    public bool CanAddGerm(int index)
    {
        int size = 0;

        for(int i = 0; i < MgrGame.Instance.germListInGame.Count; i++)
        {
            if (MgrGame.Instance.germListInGame[i].skinIndex == index)
            {
                size++;
            }
        }
       
        for(int i = 0; i < needNum.Count; i++)
        {
            int taskId = SaUIMgr.Current.lBaseData.taskId1;

            if(i == 1)
            {
                taskId = SaUIMgr.Current.lBaseData.taskId2;
            }

            if (taskId >= 7 && taskId <= 14)
                continue;
            
            int subt = needNum[i] - getTaskElementNumFlag[i];

            if ((subt > size) && (index == MgrGame.Instance.germIndex[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// One entry per slot. It is 0 when the slot has no need or its task id is in 7 to 14;
    /// otherwise it is remaining / 3 + 1, replaced by a random 4 or 5 when that exceeds 4. For
    /// example, 7 remaining gives 3, while 15 remaining gives 6, which is swapped for 4 or 5.
    /// </summary>
    public List<int> GetCreateGermNum()
    {
        List<int> germNum = new List<int>();

        for (int i = 0; i < needNum.Count; i++)
        {
            bool isHasTask = false;
            if (i == 0 && SaUIMgr.Current.lBaseData.taskNeedNum1 > 0 && (SaUIMgr.Current.lBaseData.taskId1 < 7 ||
                SaUIMgr.Current.lBaseData.taskId1 > 14))
            {
                isHasTask = true;
            }
            else if (i == 1 && SaUIMgr.Current.lBaseData.taskNeedNum2 > 0 && (SaUIMgr.Current.lBaseData.taskId2 < 7 ||
                SaUIMgr.Current.lBaseData.taskId2 > 14))
            {
                isHasTask = true;
            }

            if (isHasTask)
            {
                int nextNeed = needNum[i] - getTaskElementNum[i];
                int addCount = (nextNeed / 3) + 1;
                if (addCount > 4)
                {
                    addCount = UnityEngine.Random.Range(4, 6);
                }
                germNum.Add(addCount);
            }
            else
            {
                germNum.Add(0);
            }
        }

        return germNum;
    }

    /// <summary>
    /// Always returns two entries, one per slot, whatever needNum holds. An id below 7 gives id -
    /// 1, an id above 14 gives 6, and ids 7 to 14 or a zero need give -1; for example, id 3 gives 2
    /// and id 20 gives 6.
    /// </summary>
    public List<int> GetCreateGermIndex()
    {
        List<int> germIndex = new List<int>();

        if (SaUIMgr.Current.lBaseData.taskNeedNum1 > 0)
        {
            if (SaUIMgr.Current.lBaseData.taskId1 < 7 || SaUIMgr.Current.lBaseData.taskId1 > 14)
            {
                int index = SaUIMgr.Current.lBaseData.taskId1 - 1;
                if (SaUIMgr.Current.lBaseData.taskId1 > 14)
                    index = 6;
                germIndex.Add(index);
            }
            else
            {
                germIndex.Add(-1);
            }
        }
        else
            germIndex.Add(-1);

        if (SaUIMgr.Current.lBaseData.taskNeedNum2 > 0)
        {
            if (SaUIMgr.Current.lBaseData.taskId2 < 7 || SaUIMgr.Current.lBaseData.taskId2 > 14)
            {
                int index = SaUIMgr.Current.lBaseData.taskId2 - 1;
                if (SaUIMgr.Current.lBaseData.taskId2 > 14)
                    index = 6;
                germIndex.Add(index);
            }
            else
            {
                germIndex.Add(-1);
            }
        }
        else
            germIndex.Add(-1);

        return germIndex;
    }

    public void SetTaskText(GameObject taskText, int index)
    {
        // Displays what is still needed, not what has been collected.
        int getMust = needNum[index] - getTaskElementNum[index];
        Text tx = taskText.GetComponent<Text>();
        tx.text = getMust.ToString();

    }

    /// <summary>
    /// True once every slot's flag count reaches its target, and also true when needNum is empty.
    /// </summary>
    public bool IsTaskComplete()
    {
        for (int i = 0; i < needNum.Count; i++)
        {
            if (getTaskElementNumFlag[i] < needNum[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// At zero it only acts in timed levels, and otherwise it ticks only while a task is
    /// unfinished. In timed levels each tick re-invokes this method after 1 s, and a pause or
    /// timePause ends that chain. In move levels each call drops the count by one.
    /// </summary>
    public void CountUpdate()
    {
        if (totleCount == 0)
        {
            if (isTimeCounter)
            {
                // The popup opens only once, marked by isCounterOver, and only when bPaused is set
                // without timePause.
                bool b_Bad = MgrGame.Instance.bPaused && !MgrGame.Instance.timePause;
                if (!MgrGame.Instance.isCounterOver && (IsTaskComplete() == false) && b_Bad)
                {
                    MgrGame.Instance.isCounterOver = true;
                    MgrGame.Instance.PopAddCounter();
                }
            }

            //任务失败
            return;
        }

        if (IsTaskComplete() == false)
        {
            if (isTimeCounter)
            {
                if (MgrGame.Instance.isGamePause == false && !MgrGame.Instance.timePause)
                {
                    totleCount--;
                    SetSlideCount();
                    this.Invoke("CountUpdate", 1.0f);
                }
            }
            else
            {
                totleCount--;
                SetSlideCount();
                SetScaleText();
            }
        }
    }

    void SetCountImage()
    {
        // Sprite 0 is for move levels, sprite 1 for timed levels.
        int tempIndex = 0;

        if (isTimeCounter)
        {
            tempIndex = 1;
        }

        Image tempImage = countImage.GetComponent<Image>();
        tempImage.sprite = countSprite[tempIndex];
    }

    void SetTaskImage()
    {
        // With a single task, the first background takes the second's x position and the second is
        // parked off-screen.
        if (needNum.Count == 1)
        {
            RectTransform taskRect1 = taskTextBg1.GetComponent<RectTransform>();
            RectTransform taskRect2 = taskTextBg2.GetComponent<RectTransform>();
            taskRect1.anchoredPosition = new Vector2(taskRect2.anchoredPosition.x, taskRect1.anchoredPosition.y);
            taskRect2.anchoredPosition = new Vector2(1000.0f, 1000.0f);
        }

        taskFinish1.gameObject.SetActive(false);
        taskFinish2.gameObject.SetActive(false);


        Image taskImage = taskImage1;
        // One sprite per task slot for the current level, indexed the same way as needNum.
        List<Sprite> sprites = GetStageData.GetTaskPics(GGlobeVarible.Instance.levelIndex, true);

        for (int i = 0; i < needNum.Count; i++)
        {
            if (i == 1)
            {
                taskImage = taskImage2;
            }

            Image tempImage = taskImage.GetComponent<Image>();
            tempImage.sprite = sprites[i];
        }
    }

    void SetBossInfo()
    {
        // Spawns a boss only when either task is the drink task. Random.Range with ints excludes
        // 6, so one of bossPs[0] to bossPs[5] is used.
        bool isBossTask = (SaUIMgr.Current.lBaseData.taskId1 == GData.DrinkTaskID) || (SaUIMgr.Current.lBaseData.taskId2 == GData.DrinkTaskID);

        if(isBossTask)
        {
            int bossIndex = UnityEngine.Random.Range(0, 6);
            BossObj = GameObject.Instantiate(bossPs[bossIndex]);
            BossObj.transform.SetParent(taskbg.transform, false);
            BossSpineControl scr = BossObj.GetComponent<BossSpineControl>();
            scr.InitBoss();
        }   
    }

    void Start()
    {
        // The singleton is set first, and the limit fields are filled before SetCountImage and
        // SetSlideCount, which read them.
        MrgGameTask.instance = this;

        this.needNum = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
        this.isTimeCounter = SaUIMgr.Current.lBaseData.needSecond > 0;
        this.totleCount = SaUIMgr.Current.lBaseData.needStep;

        if (SaUIMgr.Current.lBaseData.needSecond > 0)
        {
            this.totleCount = SaUIMgr.Current.lBaseData.needSecond;
        }

        this.SetCountImage();

        // Three-digit timers start at 0.8 scale so they fit.
        if (isTimeCounter && totleCount > 99)
        {
            timeText.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }

        this.timeShakeCtrl = this.timeBg.GetComponent<TimeAndCollectShakeCtrl>();
        this.collectShakeCtrl[0] = this.taskImage1.gameObject.GetComponent<TimeAndCollectShakeCtrl>();
        this.collectShakeCtrl[1] = this.taskImage2.gameObject.GetComponent<TimeAndCollectShakeCtrl>();

        this.SetSlideCount();
        SetTaskCount();

        SetTaskImage();
        SetBossInfo();

        scoreProcess = scoreTextObj.GetComponent<ScoreProcess>();
        scoreProcess.InitScoreProcess();
    }

    void Update()
    {
        if (uiObjMoveList.Count <= 0)
            return;

        this.timeCount += Time.deltaTime;
        // Movers step about every 0.07 s rather than every frame. The loop walks backwards, so an
        // entry removed during its own step does not shift entries not yet visited.
        if(timeCount > 0.07f)
        {
            timeCount = 0;
            for (int i = uiObjMoveList.Count - 1; i >= 0; i--)
            {
                uiObjMoveList[i].MoveUiGameObjProcess();
            }
        }
        
    }

    /// <summary>
    /// Removes entries equal to ctrlScript by reference.
    /// </summary>
    public void RemoveUiObjFromList(UiGameObjectMoveCtrl ctrlScript)
    {
        for(int i = 0; i < uiObjMoveList.Count; i++)
        {
            if (uiObjMoveList[i] == ctrlScript)
            {
                uiObjMoveList.RemoveAt(i);
            }
        }
    }

}
