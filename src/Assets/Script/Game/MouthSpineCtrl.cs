/*
 * Animates the teeth for a dwarf task. The required count is split over up to four teeth of at
 * most four steps each. Each SetToothGrow plays the current tooth's grow animation until a Spine
 * event whose name equals stepIndex freezes it. When a grow animation finishes, CompleteProcess
 * moves to the next tooth and replays any grows queued meanwhile, then finally idles. DoTeethShine
 * plays a glow that also ends in the idle animation.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class MouthSpineCtrl : MonoBehaviour
{
	[HideInInspector]
	public SkeletonAnimation toothAnim;
	[HideInInspector]
	private int nowToothIndex;
	[HideInInspector]
	private int stepIndex;
	[HideInInspector]
	private int nextStepIndex;
	[HideInInspector]
	private int[] teethStep = new int[4];
	[HideInInspector]
	private int[] teethEventValue = new int[4];
	[HideInInspector]
	private string[] toothSlotName = new string[] { "ya2", "ya3", "ya1", "ya4" };
	[HideInInspector]
	private string[] toothAniName = new string[] { "shengzhang2", "shengzhang3", "shengzhang1", "shengzhang4" };

    private void SetMouthPostion()
    {
        // This adds to the current position, so it must run only once. For example, 1920×1080
        // gives a ratio of 1.778 and a shift of about 0.89 upward.
        float fRadio = (float)Screen.height / (float)Screen.width;
        float yPos = 0;
        if (fRadio > 1.5f)
        {
            yPos = (fRadio - 1.5f) * 0.9f / 0.27999997f;
        }
        else if (fRadio < 1.5f)
        {
            yPos = 0f - (fRadio - 1.33f) * 0f / 0.16999996f;
        }
        base.transform.localPosition += new Vector3(0, yPos, 0);
        if (DDJni.IsIphoneX())
        {
            base.transform.localPosition += new Vector3(0, -0.7f, 0);
        }
    }

    public void InitMouthSpine()
    {
        SetMouthPostion();
        if (Utils.IsIpad())
        {
            base.transform.localScale = new Vector3(1.12f, 1, 1);
        }
        toothAnim = gameObject.GetComponent<SkeletonAnimation>();
        toothAnim.state.Event += ToothEvent;
        toothAnim.state.Complete += (a) => { CompleteProcess(); };
        bool isStep = false;
        // Without a dwarf task, no tooth animation is set up. If both task slots hold the dwarf
        // task, taskNeedNum2 wins.
        if (SaUIMgr.Current.lBaseData.taskId1 == GData.DwarfTaskID
            || SaUIMgr.Current.lBaseData.taskId2 == GData.DwarfTaskID)
        {
            isStep = true;
        }
        if (!isStep)
        {
            return;
        }
        int step = 0;
        if (SaUIMgr.Current.lBaseData.taskId1 == GData.DwarfTaskID)
        {
            step = SaUIMgr.Current.lBaseData.taskNeedNum1;
        }
        if (SaUIMgr.Current.lBaseData.taskId2 == GData.DwarfTaskID)
        {
            step = SaUIMgr.Current.lBaseData.taskNeedNum2;
        }

        bool check = true;
        int index = 0;
        int maxStep = 4;
        int all = step;
        // Fills the teeth four steps at a time: 10 gives 4, 4, 2, and 4 gives just 4.
        while (check)
        {
            int gap = all - maxStep;
            if (gap > 0)
            {
                teethStep[index] = maxStep;
                all = all - maxStep;
                teethEventValue[index] = 1;
                index++;
            }
            else
            {
                teethStep[index] = all;
                teethEventValue[index] = 1;
                check = false;
            }
        }
        nowToothIndex = 0;
        // Teeth after the first that will grow start hidden, with zero alpha on the shared slot
        // data.
        for (int i = 0; i < 4; i++)
        {
            if (teethStep[i] > 0 && i != 0)
            {
                SlotData slotData = toothAnim.state.Data.SkeletonData.FindSlot(toothSlotName[i]);
                slotData.a = 0.0f;
            }
        }
        toothAnim.skeleton.SetToSetupPose();
        toothAnim.state.SetAnimation(0, toothAniName[nowToothIndex], false);
        // The first grow animation starts frozen until SetToothGrow releases it.
        toothAnim.state.TimeScale = 0;
    }

	public void SetToothGrow()
	{
        toothAnim.state.TimeScale = 1.0f;
        ConfirmStepIndex();
	}

	private void ToothEvent(TrackEntry entry, Spine.Event e)
	{
        // Freezes playback at the event for the current target, so each grow advances one stage.
        if (e.Data.Name == stepIndex.ToString())
        {
            toothAnim.state.TimeScale = 0;
        }
	}

	/// <summary>
	/// Stop events per tooth: 4 steps stop at events 1, 2, 3, 4; 3 steps at 2, 3, 4; 2 steps at 2,
	/// 4; 1 step at 4. Once stepIndex reaches 4, the current tooth is playing out. Further grows
	/// then build nextStepIndex for the next tooth using the same table.
	/// </summary>
	private void ConfirmStepIndex()
	{
		if (stepIndex >= 4) {
			int nextToothIndex = nowToothIndex + 1;
			if (nextToothIndex < 4) {
				int nextStep = teethStep[nextToothIndex];
				if (nextStep == 4) {
					nextStepIndex++;
				} else if (nextStep == 3) {
					if (nextStepIndex == 0) {
						nextStepIndex = 2;
					} else {
						nextStepIndex++;
					}
				} else if (nextStep == 2) {
					nextStepIndex += 2;
				} else if (nextStep == 1) {
					nextStepIndex = 4;
				}
			}
		} else {
			int step = teethStep[nowToothIndex];
			if (step == 4) {
				stepIndex++;
			} else if (step == 3) {
				if (stepIndex == 0) {
					stepIndex = 2;
				} else {
					stepIndex++;
				}
			} else if (step == 2) {
				stepIndex += 2;
			} else if (step == 1) {
				stepIndex = 4;
			}
		}
	}

	public void DoTeethShine()
	{
		Invoke("ShineProcess", 1.0f);
	}

	private void ShineProcess()
	{
		// Clearing the tracks first drops any frozen grow animation, so the glow plays from the
		// setup pose.
		toothAnim.state.ClearTracks();
		toothAnim.skeleton.SetToSetupPose();
		toothAnim.state.SetAnimation(0, "faguang", false);
		toothAnim.loop = false;
	}

	private void CompleteProcess()
	{
		string aniName = toothAnim.state.GetCurrent(0).Animation.Name;
        // The idle animation is the final state, so its completion changes nothing.
        if (aniName == "daiji") {
            return;
        }
		if (aniName == "faguang")
        {
			toothAnim.state.ClearTracks();
			toothAnim.skeleton.SetToSetupPose();
			toothAnim.state.SetAnimation(0, "daiji", false);
			toothAnim.loop = false;
            return;
		}
        // A grow animation has finished, so the next tooth takes over.
        nowToothIndex++;
		if (nowToothIndex < teethStep.Length && teethStep[nowToothIndex] > 0) {
			SlotData slotData = toothAnim.state.Data.SkeletonData.FindSlot(toothSlotName[nowToothIndex]);
			slotData.a = 1.0f;
			toothAnim.skeleton.SetToSetupPose();
			toothAnim.state.SetAnimation(0, toothAniName[nowToothIndex], false);
			// Grows queued while the previous tooth finished play on straight away. Otherwise the
			// new tooth waits, frozen at stage 0.
			if (nextStepIndex > 0) {
				toothAnim.state.TimeScale = 1.0f;
				stepIndex = nextStepIndex;
				nextStepIndex = 0;
			} else {
				toothAnim.state.TimeScale = 0;
				stepIndex = 0;
			}
		} else {
			// After the last used tooth, the mouth idles.
			toothAnim.state.SetAnimation(0, "daiji", false);
		}
	}

	// The hidden teeth's alpha is set on the skeleton data, which the next levels share: show them again.
	private void OnDestroy()
	{
		if (toothAnim == null) {
			return;
		}
		for (int i = 0; i < toothSlotName.Length; i++) {
			toothAnim.state.Data.SkeletonData.FindSlot(toothSlotName[i]).a = 1.0f;
		}
	}
}
