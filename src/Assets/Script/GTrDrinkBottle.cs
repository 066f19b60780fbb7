/*
 * Asks GUtils whether a drink bottle can leave the board at this object's position; if it can, the
 * target element is removed and the vanish sequence runs. BottleVanishProcess maps the element's
 * task id to task slot 0 or 1 and spawns a pooled collect icon at the element's screen position
 * under the task panel. It then starts that icon's fly animation, runs the missile step and plays
 * the element's vanish animation.
 */
using UnityEngine;

public class GTrDrinkBottle : GITransfer
{
    
    public override bool Transfer()
    {
        GIElement target;
        Transform trans = transform;
        // trans is passed by ref as GUtils requires, and target is only used when the call returns
        // true.
        bool can = GUtils.CanDrinkBottleAtOut(ref trans, out target);

        if (can)
        {
            target.DeleteElement();
            BottleVanishProcess(target);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Static, so any caller can run the same collect-and-vanish sequence for an element. taskIndex
    /// stays -1 and getMust stays 0 when the element's task id matches neither level task.
    /// </summary>
    public static void BottleVanishProcess(GIElement element)
    {
        int taskId = element.GetTaskId();
        int taskIndex = -1;
        int getMust = 0;
        bool isTaskHere = false;
        if (taskId == SaUIMgr.Current.lBaseData.taskId1)
        {
            taskIndex = 0;
            getMust = SaUIMgr.Current.lBaseData.taskNeedNum1;
            isTaskHere = true;
        }
        else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
        {
            taskIndex = 1;
            getMust = SaUIMgr.Current.lBaseData.taskNeedNum2;
            isTaskHere = true;
        }
        int addNum = 0;

        Vector3 vec = element.gameObject.transform.position;
        Vector2 vec2 = GUtils.GetUiPos(vec);
        GameObject ele = MgrGame.Instance.collectPool.GetObject();
        RectTransform rt = ele.GetComponent<RectTransform>();

        // Parented with worldPositionStays false, so the anchoredPosition set next is measured in
        // the task panel parent's space.
        rt.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, false);
        rt.anchoredPosition = vec2;
        ele.GetComponent<ElememtUi>().InitUiElementPic(element.GetTaskUiIconId(), element.collectIndex);

        if (isTaskHere && (MrgGameTask.Instance.getTaskElementNum[taskIndex] < getMust))
        {
            addNum = 1;
        }
        addNum = 1;
        ele.GetComponent<ElememtUi>().UiElementDoAnimate(taskIndex, addNum);

        GUtils.AddMissileProcess(element);

        element.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
    }
}
