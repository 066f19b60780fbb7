/*
 * Defines a dwarf collectible that spans several cells, one for each dwarfFrom transform. At Start
 * it converts each transform's position into a row and column, keeps them in posInfo, and
 * registers itself in the grid only at the first cell. CheckDwarfExpose scans every covered cell.
 * Once none holds a GMeadow, it removes the dwarf from the manager's list and from the grid, plays
 * the reveal animation and bumps the matching task flag counter. CollectTooth then sends a pooled
 * UI icon from the dwarf's screen position and destroys the dwarf.
 */
using UnityEngine;
using System.Collections.Generic;

public class GDwarf : GIElement
{
    /// <summary>
    /// There is one transform per covered cell. The first transform gives the dwarf its own row and
    /// column.
    /// </summary>
    public Transform[] dwarfFrom;
    public bool isNeedRotate;
    [HideInInspector]
    int collectPicIndex;
    [HideInInspector]
    List<Vector2> posInfo = new List<Vector2>();
	public GDwarf(){}

    private void Awake()
    {
        base.Awake();
        this.vanished = false;
        this.transed = false;
        this.canDisBySpade = false;
        this.canChangeByMabic = false;
    }

    // Use this for initialization
    void Start()
    {
        InitDwarfInfo();
    }

    void InitDwarfInfo()
    {
        // collectPicIndex is 1 when there are four covered cells and otherwise stays 0.
        // CollectTooth passes it to the UI icon.
        if (this.dwarfFrom.Length == 4)
        {
            this.collectPicIndex = 1;
        }
        else
            if (this.dwarfFrom.Length == 4)
            {
                this.collectPicIndex = 2;
            }


        for (int i = 0; i < this.dwarfFrom.Length; i++)
        {
            Transform p = this.dwarfFrom[i];
            Vector3 pos = p.position;
            int row;
            int column;
            // The row and column from CalcIndex are stored as the x and y of a Vector2 and cast
            // back to int wherever they are read.
            GUtils.CalcIndex(ref pos, out row, out column);
            this.posInfo.Add(new Vector2(row, column));
            if (i == 0)
            {
                this.row = row;
                this.column = column;
                // Only the first covered cell gets a grid entry for the dwarf.
                MgrGame.Instance.AddGElement(row, column, this);
            }
        }

    }

    private void setDwarfNum()
    {
    }

    /// <summary>
    /// Returns true when the given cell is one of the covered cells. For example, with posInfo
    /// (3,4) and (3,5), the call (3,5) returns true.
    /// </summary>
    public bool IsInTutorialArea(int frow, int fcolumn)
    {
        for (int i = 0; i < this.posInfo.Count; i++)
        {
            Vector2 p = this.posInfo[i];
            int row = (int)(p.x);
            int column = (int)(p.y);
            if (frow == row && fcolumn == column)
            {
                return true;
            }
        }
        return false;
    }

    public void CheckDwarfExpose()
    {
        // A single GMeadow in any covered cell keeps the dwarf hidden. Empty cells count as
        // uncovered.
        bool isExpose = true;
        for(int i=0;i<this.posInfo.Count;i++)
        {
            Vector2 p = this.posInfo[i];
            int row = (int)(p.x);
            int column = (int)(p.y);
            // Every covered cell's list must exist, because Count is read without a null check.
            List<GIElement> work = MgrGame.Instance.elements[row][column];
            //there is element to move;
            if (work.Count > 0)
            {
                for (int j = 0; j < work.Count; j++)
                {
                    GMeadow medow = work[j].transform.GetComponent<GMeadow>();
                    if (medow != null)
                    {
                        isExpose = false;
                    }
                }
            }
        }
        if (isExpose)
        {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundShowTeeth], null, 1f);
            // The dwarf leaves dwarfList and its grid cell before the reveal animation starts.
            MgrGame.Instance.dwarfList.Remove(this.transform.GetComponent<GDwarf>());
            DeleteElement();
            DwarfOutProcess();
        }
    }

    public override int GetTaskId()
    {
        return GData.DwarfTaskID;
    }

    public override int GetTaskUiIconId()
    {
        return 8;
    }

    private void DwarfOutProcess()
    {
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        this.gameObject.GetComponent<Renderer>().sortingOrder = 116;
        if (this.isNeedRotate)
        {
            this.animatorCtrl.PlayAnimation("yachi1", "animation/yachi");
        }
        else
        {
            this.animatorCtrl.PlayAnimation("yachi2", "animation/yachi");
        }
        // taskType becomes 0 or 1 when the dwarf's task id matches the level's first or second
        // task. Otherwise it stays -1 and no counter changes.
        int taskId = this.GetTaskId();
        int taskType = -1;
        if (taskId == SaUIMgr.Current.lBaseData.taskId1)
        {
            taskType = 0;
        }
        else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
        {
            taskType = 1;
        }
        if (taskType != -1)
            MrgGameTask.Instance.getTaskElementNumFlag[taskType]++;

        // AddCollectAnimate here is matched by RemoveCollectAnimate in CollectTooth's scale-away
        // branch.
        MgrGame.Instance.AddCollectAnimate();
    }

    public void CollectTooth()
    {
        int taskId = this.GetTaskId();
        int taskType = -1;
        int taskNum = 0;
        bool isShow = true;
        if (taskId == SaUIMgr.Current.lBaseData.taskId1)
        {
            taskType = 0;
            taskNum = SaUIMgr.Current.lBaseData.taskNeedNum1;
        }
        else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
        {
            taskType = 1;
            taskNum = SaUIMgr.Current.lBaseData.taskNeedNum2;
        }
        int animateId = 0;
      
        Vector3 elepos = this.gameObject.transform.position;
        
        Vector2 uiPos = GUtils.GetUiPos(elepos);
        GameObject uiObj = MgrGame.Instance.collectPool.GetObject();
        RectTransform rect = uiObj.GetComponent<RectTransform>();
        // The icon is parented to the task background's parent with worldPositionStays false, so
        // the anchoredPosition from GetUiPos is measured in that parent.
        rect.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, false);
        rect.anchoredPosition = uiPos;
        uiObj.GetComponent<ElememtUi>().InitUiToothElementPic(this.collectPicIndex, this.collectIndex);
        // The icon flies to the task panel only while fewer than the needed number have been
        // collected. For example, with 5 needed and 5 already counted, ScaleTo is used.
        if (isShow && taskType >= 0 && MrgGameTask.Instance.getTaskElementNum[taskType] < taskNum)
        {
            animateId = (int)GameDefine.AnimateAction.MoveTo;
        }
        else
        {
            animateId = (int)GameDefine.AnimateAction.ScaleTo;
            // it only scales away: its collect animation ends here
            MgrGame.Instance.RemoveCollectAnimate();
        }
        uiObj.GetComponent<ElememtUi>().UiElementDoAnimate(taskType, animateId);
        
        //Destroy
        Destroy(this.gameObject);
    }
}
