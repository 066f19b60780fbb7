/*
 * Animates a pooled UI icon for a collected board element, either toward one of the two task
 * images or away by shrinking. UiElementDoAnimate is the entry point, and the animation id decides
 * the path. ScaleTo shrinks the icon and pools it. MoveTo flies it to its task. The bomb variants
 * first move it onto bombE and then continue in CreateBombAfterMove. Collection is counted in two
 * steps against the level's needed amounts: canDoMoveAction reserves a slot in
 * getTaskElementNumFlag when a flight starts, and setUiNum adds to getTaskElementNum on arrival,
 * updates the task text and returns the icon to MgrGame's collectPool.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class ElememtUi : UiGameObjectMoveCtrl
{

    /// <summary>
    /// Icon sprites indexed by the index passed to InitUiElementPic; uiToothSprite plays the same
    /// role for InitUiToothElementPic.
    /// </summary>
    public Sprite[] uiSprite;
    public Sprite[] uiToothSprite;
    [HideInInspector]
    public GIElement bombE;
    [HideInInspector]
    public GIElement element;
    [HideInInspector]
    public int animateId = -1;
    [HideInInspector]
    public int taskInx = -1;

    private int taskIconIndex;
    [HideInInspector]
    public int cIndex;

    [HideInInspector]
    private Image uiImage;
    [HideInInspector]
    private bool isTooth;
    [HideInInspector]
    private float time = 0.2f;
    
    private void Awake()
    {
        uiImage = GetComponent<Image>();
    }

    /// <summary>
    /// Any taskInx other than 1, including -1, falls back to the first task image's world position.
    /// </summary>
    private Vector3 GetAnimateToPos()
    {
        Vector3 toPos = Vector3.zero;
        Image targetImage = MrgGameTask.Instance.taskImage1;
        if (taskInx == 1)
        {
            targetImage = MrgGameTask.Instance.taskImage2;
        }

        toPos = targetImage.transform.position;
        return toPos;
    }

    public void InitUiElementPic(int index, int colletInx)
    {
        isTooth = false;
        uiImage.enabled = true;
        uiImage.sprite = uiSprite[index];
        taskIconIndex = index;
        // Icon index 7 starts at zero scale and is invisible until something scales it up; every
        // other index shows at full size.
        if (taskIconIndex == 7)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        cIndex = colletInx;
        uiImage.SetNativeSize();
    }

    /// <summary>
    /// Tooth icons set isTooth, so canDoMoveAction lets them fly without reserving a slot, and they
    /// fly through SetUiGObjVarible.
    /// </summary>
    public void InitUiToothElementPic(int index, int colletInx)
    {
        uiImage.enabled = true;
        uiImage.sprite = uiToothSprite[index];
        transform.localScale = Vector3.one;
        taskIconIndex = index;
        cIndex = colletInx;
        uiImage.SetNativeSize();
        isTooth = true;
    }
	
    
    void DoScaleToDismiss()
    {
        Vector3 toPos = Vector3.zero;
        // The scale animation calls DestroyGameObject by name when it finishes, so that string
        // must match the method name.
        GAniScaleFadeTo tScaleAni = new GAniScaleFadeTo(toPos, gameObject, time);
        tScaleAni.execute(gameObject, "DestroyGameObject");
    }

    void DoMovetoThenDismiss()
    {
        Vector3 toPos = GetAnimateToPos();
        // Tooth icons pass their group index and the task's total collect count to the fly setup;
        // other icons pass only the target position.
        if (isTooth)
        {
            int totalNum = MgrGame.Instance.collectTotalNum[taskInx];
            SetUiGObjVarible(toPos, cIndex, totalNum);
        }
        else
        {
            SetObjFlyVarible(toPos);
        }
    }

    /// <summary>
    /// Returns false once reservations for this task reach the needed count (need 10, with 10
    /// already reserved), and the caller then shrinks the icon away instead. Otherwise it reserves
    /// one slot and registers a running collect animation with MgrGame; setUiNum balances that
    /// later with RemoveCollectAnimate.
    /// </summary>
    private bool canDoMoveAction()
    {
        if (isTooth)
        {
            return true;
        }

        List<int> needNum = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
        if (MrgGameTask.Instance.getTaskElementNumFlag[taskInx] >= needNum[taskInx])
        {
            return false;
        }
        
        MrgGameTask.Instance.getTaskElementNumFlag[taskInx]++;
        MgrGame.Instance.AddCollectAnimate();
        return true;
    }

    public void UiElementDoAnimate(int taskIndex, int aId)
    {
        animateId = aId;
        taskInx = taskIndex;
        if (animateId == (int)GameDefine.AnimateAction.ScaleTo)
        {
            DoScaleToDismiss();
        }
        else if (animateId == (int)GameDefine.AnimateAction.MoveTo)
        {       
            if (canDoMoveAction())
            {
                float destroyTime = 0f;
                if (taskIconIndex == (int)GameDefine.GameObjectType.SquareBrickSpade)
                {
                    // Spade icons leave one after another: with time 0.2 and cIndex 3 the delay is
                    // 0.2 + 0.24 = 0.44 s.
                    destroyTime = time + 0.08f * cIndex;
                    Invoke("DoMovetoThenDismiss", destroyTime);
                }
                else
                {
                    DoMovetoThenDismiss();
                }
            }
            else
            {
                DoScaleToDismiss();
            }
        }
        else if (animateId == (int)GameDefine.AnimateAction.MoveToThenBomb || animateId == (int)GameDefine.AnimateAction.MoveAndScaleToThenBomb)
        {
            // With no bombE set, this branch starts no animation.
            if (bombE != null)
            {
                Vector3 toPos = bombE.gameObject.transform.position;
                GAniMoveToPos tMoveAni = new GAniMoveToPos(toPos, gameObject, time, "linear");
                tMoveAni.execute(gameObject, "CreateBombAfterMove");
            }
        }
    }

    void AddCollectEffect()
    {
        MrgGameTask.Instance.collectShakeCtrl[taskInx].PlayShakeAnimation();
    }

    public void setUiNum()
    {
        List<int> needNum = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
        // The arrival count is capped at the level's needed number, so extra arrivals do not
        // change the counter or the task text.
        if (MrgGameTask.Instance.getTaskElementNum[taskInx] >= needNum[taskInx])
        {
            return;
        }
        
        MrgGameTask.Instance.getTaskElementNum[taskInx]++;
        MgrGame.Instance.RemoveCollectAnimate();
        if (taskInx == 0)
        {
            MrgGameTask.Instance.SetTaskText(MrgGameTask.Instance.taskText1,taskInx);
            // For a tooth-type task, every counted arrival also grows a tooth on the mouth.
            if (SaUIMgr.Current.lBaseData.taskId1 == (int)GameDefine.GameObjectType.TaskTooth)
            {
                MgrGame.Instance.mouthCtrl.SetToothGrow();
            }
            
        }
        else
        {
            MrgGameTask.Instance.SetTaskText(MrgGameTask.Instance.taskText2, taskInx);
            if (SaUIMgr.Current.lBaseData.taskId2 == (int)GameDefine.GameObjectType.TaskTooth)
            {
                MgrGame.Instance.mouthCtrl.SetToothGrow();
            }
        }

        AddCollectEffect();
        // The image is hidden first because the icon that completes the task stays alive for
        // another 0.2 s before it is pooled.
        uiImage.enabled = false;
        DestroyGameObject();
    }

    void DestroyGameObject()
    {
        if (taskInx != -1)
        {
            List<int> needNum = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
            // The icon that brings the count exactly to the needed number swaps the task text for
            // the finish marker after 0.2 s and then pools itself; any other icon pools itself
            // immediately.
            if (MrgGameTask.Instance.getTaskElementNum[taskInx] == needNum[taskInx])
            {
                Invoke("SetTaskTextActiveFalse", 0.2f);
            }
            else
            {
                PutObjctInPool();
            }
        }
        else
        {
            PutObjctInPool();
        }
    }

    void SetTaskTextActiveFalse()
    {
        if (taskInx == 0)
        {
            GUtils.SetActiveSafe(MrgGameTask.Instance.taskFinish1.gameObject, true);
            GUtils.SetActiveSafe(MrgGameTask.Instance.taskText1, false);
        }
        else if(taskInx == 1)
        {
            GUtils.SetActiveSafe(MrgGameTask.Instance.taskFinish2.gameObject, true);
            GUtils.SetActiveSafe(MrgGameTask.Instance.taskText2, false);
        }
        PutObjctInPool();
    }

    void PutObjctInPool()
    {
        // Removes the icon from MrgGameTask's list before it goes back to the pool, so the task
        // manager no longer tracks it.
        MrgGameTask.Instance.RemoveUiObjFromList(this);
        MgrGame.Instance.collectPool.PutObject(gameObject);
    }

    /// <summary>
    /// Called by name when the move onto bombE ends. It turns the matched element into a bomb
    /// through GUtils, destroys that element's object, and then either shrinks away
    /// (MoveAndScaleToThenBomb) or repeats the MoveTo decision (MoveToThenBomb).
    /// </summary>
    void CreateBombAfterMove()
    {
        if (element != null)
        {
            GUtils.CreateBombAfterVanish(element);
            Destroy(element.gameObject);
        }

        if (animateId == (int)GameDefine.AnimateAction.MoveAndScaleToThenBomb)
        {
            DoScaleToDismiss();
        }
        else if (animateId == (int)GameDefine.AnimateAction.MoveToThenBomb)
        {
            if (canDoMoveAction())
            {
                DoMovetoThenDismiss();
            }
            else
            {
                DoScaleToDismiss();
            }
        }

    }

}
