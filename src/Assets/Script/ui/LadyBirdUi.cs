/*
 * Flies a collected ladybird from where it is to one of two task icons and counts it toward that
 * task when it lands. UiElementDoAnimate sets the sprites for the chosen skin and records the task
 * slot and animation id. It then starts a GAniMoveToPos toward the task image, with "setUiNum"
 * named as the callback, and registers a pending collect animation with MgrGame. setUiNum
 * withdraws that registration on both of its paths. It adds to the task counter only while the
 * target is not yet met, updates the task text, shows the finish marker on reaching the target,
 * pulses the icon and destroys the ladybird.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class LadyBirdUi : MonoBehaviour
{
    public Sprite[] eleSprite;
    public Sprite[] eleKeSprite;
    public GameObject[] keObj;

    [HideInInspector]
    float time = 1f;
    [HideInInspector]
    public int animateId = -1;
    [HideInInspector]
    public int taskInx = -1;

    /// <summary>
    /// Returns the world position of taskImage2 when taskInx is 1; any other value, including the
    /// initial -1, falls back to taskImage1.
    /// </summary>
    private Vector3 GetAnimateToPos()
    {
        Vector3 pos = Vector3.zero;
        Image image = MrgGameTask.Instance.taskImage1;
        if (taskInx == 1)
        {
            image = MrgGameTask.Instance.taskImage2;
        }
        RectTransform rect = image.GetComponent<RectTransform>();
        pos = rect.position;
        return pos;
    }

    public void UiElementDoAnimate(int taskIndex, int aId, int skinIndex)
    {
        // keObj needs at least three entries: index 2 takes the body sprite, while 0 and 1 share
        // the same eleKeSprite. skinIndex must be valid in both sprite arrays.
        keObj[2].GetComponent<SpriteRenderer>().sprite = eleSprite[skinIndex];
        keObj[0].GetComponent<SpriteRenderer>().sprite = eleKeSprite[skinIndex];
        keObj[1].GetComponent<SpriteRenderer>().sprite = eleKeSprite[skinIndex];
        animateId = aId;
        // taskInx has to be stored before GetAnimateToPos, because it picks the destination icon.
        taskInx = taskIndex;
        Vector3 toPos = GetAnimateToPos();
        GAniMoveToPos aniMoveToPos = new GAniMoveToPos(toPos, gameObject, time, "easeInCubic");
        aniMoveToPos.execute(gameObject, "setUiNum");
        keObj[2].GetComponent<ElementAniCtrl>().PlayAnimation("ladybirdFly", "animation/LadyBirdFly");
        // Balanced by RemoveCollectAnimate in setUiNum, which is called whether or not the
        // ladybird counts.
        MgrGame.Instance.AddCollectAnimate();
    }

    public void setUiNum()
    {
        List<int> totalLineNums = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
        // If the count already equals the target, for example because an earlier ladybird
        // completed it, this one is discarded without text updates or effects.
        if (MrgGameTask.Instance.getTaskElementNum[taskInx] >= totalLineNums[taskInx])
        {
            MgrGame.Instance.RemoveCollectAnimate();
            Destroy(gameObject);
            return;
        }
        else
        {
            MrgGameTask.Instance.getTaskElementNum[taskInx]++;
            MrgGameTask.Instance.getTaskElementNumFlag[taskInx]++;
        }
        MgrGame.Instance.RemoveCollectAnimate();
        if (taskInx == 0)
        {
            MrgGameTask.Instance.SetTaskText(MrgGameTask.Instance.taskText1, taskInx);
        }
        else
        {
            MrgGameTask.Instance.SetTaskText(MrgGameTask.Instance.taskText2, taskInx);
        }
        // The check is for equality, so the finish marker is switched on only by the arrival that
        // brings the count exactly to the target.
        if (MrgGameTask.Instance.getTaskElementNum[taskInx] == totalLineNums[taskInx])
        {
            if (taskInx == 0)
            {
                MrgGameTask.Instance.taskFinish1.gameObject.SetActive(true);
                MrgGameTask.Instance.taskText1.SetActive(false);
            }
            else if (taskInx == 1)
            {
                MrgGameTask.Instance.taskFinish2.gameObject.SetActive(true);
                MrgGameTask.Instance.taskText2.SetActive(false);
            }
        }
        AddCollectEffect();
        Destroy(gameObject);
    }

    private void AddCollectEffect()
    {
        // collectActive makes sure each task's collect effect is activated and initialised only
        // once; later arrivals just pulse the icon.
        bool isActive = MrgGameTask.Instance.collectActive[taskInx];
        if (!isActive)
        {
            GameObject CollectEffectObj = MrgGameTask.Instance.CollectEffectObj[taskInx];
            CollectEffectObj.SetActive(true);
            CollectEffectObj.GetComponent<ParticlePlayControl>().InitParticlePlay();
            MrgGameTask.Instance.collectActive [taskInx]= true;
        }
        Image image = MrgGameTask.Instance.taskImage1;
        if (taskInx == 1)
        {
            image = MrgGameTask.Instance.taskImage2;
        }
        // This local shadows the time field. The icon grows to 2x over 0.06 s, and the second
        // tween waits 0.06 s before shrinking it back, so the pulse lasts 0.12 s.
        float time = 0.06f;
        Vector3 value = new Vector3(2f, 2f, 1.25f);
        iTween.ScaleTo(image.gameObject, iTween.Hash(
            "scale", value,
                "time", time,
                           "easeType", "easeOutCubic",
                           "loopType", "none"
           ));
        value = new Vector3(1f, 1f, 1f);
        iTween.ScaleTo(image.gameObject, iTween.Hash(
            "scale", value,
                "time", time,
                "delay", time,
                           "easeType", "easeOutCubic",
                           "loopType", "none"
           ));

    }
}
