/*
 * Implements a ladybird element that climbs one row per RiseUp call. It moves into an empty cell
 * above or swaps with an uncovered element there, provided the seat passage allows it. When no
 * seat is left above, it walks off the top and GameEndProcess ends the game. A hit routed through
 * BrokeEffectProcess counts it, removes it from MgrGame.butterflyList, sends a task icon unless
 * the task is done, and destroys it. Update replays the wait animation at random intervals.
 */
using System;
using UnityEngine;

public class GButterfly : GElement
{
	public GameObject ladybirdp;

	private float timeC;

	private float duration;

	[HideInInspector]
	public bool isNewFly;

	[HideInInspector]
	public bool isRise;

	private void Awake()
	{
		base.Awake();
		this.exchanged = true;
		this.duration = 0f;
		// The integer Range excludes its maximum, so the first wait is 3 or 4 seconds.
		this.timeC = (float)UnityEngine.Random.Range(3, 5);
		this.singleScore = 100;
		this.selfList = new System.Collections.Generic.List<GIElement>();
		this.selfList.Add(this);
	}

	/// <summary>
	/// Scans upward for the first row with no seat, or -1 past the top. For example, from row 5
	/// with seats in rows 2–4 and none in row 1, it returns 1.
	/// </summary>
	private int GetMinRow()
	{
		bool flag = true;
		int minRow = this.row;
		while (flag)
		{
			minRow--;
			if (minRow < 0 || MgrGame.Instance.seats[minRow][this.column] == null)
			{
				break;
			}
		}
		return minRow;
	}

	private void ResetLadybirdAnimation()
	{
		this.animatorCtrl.PlayAnimation("ladybirdWait", "animation/ladybirdWait");
	}

	public void RiseUp()
	{
		int upRow = this.row - 1;
		int minRow = this.GetMinRow();
		// True when the cell directly above has a seat; otherwise the ladybird is at the top edge
		// and leaves the board.
		if (upRow > minRow)
		{
			GSeatProperty seatProperty = MgrGame.Instance.GetSeatProperty(this.row, this.column);
			GSeatPass seatPass = seatProperty.SeatPass;
			GSeatProperty seatProperty2 = MgrGame.Instance.GetSeatProperty(upRow, this.column);
			GSeatPass seatPass2 = seatProperty2.SeatPass;
			float time = 0.2f;
			// Movement happens only when canBlankThrough allows passing upward from this seat into
			// the one above.
			if (GUtils.canBlankThrough(seatPass, seatPass2, GSeatPass.Up))
			{
				System.Collections.Generic.List<GIElement> list = MgrGame.Instance.elements[upRow][this.column];
				if (list != null)
				{
					if (list.Count == 0)
					{
						this.DeleteElement();
						MgrGame.Instance.AddGElement(upRow, this.column, this);
						this.MoveToProcess(upRow, this.column, time, false);
					}
					else if (list[0].GetMoveElement() == list[0] && this)
					{
						// The swap runs only when the element above is its own move element. A
						// cell whose top entry hands moves elsewhere, such as a chain, stays put,
						// though the walk animation still plays.
						GIElement gielement = this;
						gielement.DeleteElement();
						// Each element is deleted before AddGElement places it in the other cell,
						// and MoveToProcess then animates both over the same 0.2 s.
						int row = this.row;
						GIElement upElement = list[0];
						upElement.DeleteElement();
						MgrGame.Instance.AddGElement(row, this.column, upElement);
						upElement.MoveToProcess(row, this.column, time, false);
						MgrGame.Instance.AddGElement(upRow, this.column, gielement);
						gielement.MoveToProcess(upRow, this.column, time, false);
					}
					this.animatorCtrl.PlayAnimation("ladybirdWalk", "animation/LadyBirdWalk");
					base.Invoke("ResetLadybirdAnimation", time);
				}
			}
		}
		else
		{
			Vector3 position = base.transform.position;
			Vector3 toPos = new Vector3(position.x, position.y + GData.eleLength, position.z);
			float time2 = 0.3f;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"position",
				toPos,
				"time",
				time2,
				"easeType",
				"easeInCubic",
				"loopType",
				"none"
			}));
			this.animatorCtrl.PlayAnimation("ladybirdWalk", "animation/LadyBirdWalk");
			base.Invoke("GameEndProcess", time2);
		}
		// Both rise flags are set on every call, including when nothing moved.
		this.isRise = true;
		MgrGame.Instance.isResetButterflyRise = true;
	}

	private void GameEndProcess()
	{
		MgrGame.Instance.GameState = 4;
		MgrGame.Instance.gameOverByButterfly = true;
	}

	/// <summary>
	/// Acts only for itself. If butterflyList held exactly two before removal, fillBFIndex is reset
	/// to 0, and only the first matching entry is removed.
	/// </summary>
	public void BrokenProcess(GIElement element)
	{
		if (element == this)
		{
			MgrGame.Instance.getbFlyNum++;
			base.DeleteElement();
			if (MgrGame.Instance.butterflyList.Count == 2)
			{
				MgrGame.Instance.fillBFIndex = 0;
			}
			for (int i = 0; i < MgrGame.Instance.butterflyList.Count; i++)
			{
				if (MgrGame.Instance.butterflyList[i] == this)
				{
					MgrGame.Instance.butterflyList.RemoveAt(i);
					break;
				}
			}
			this.CollectLadyBirdProcess();
		}
	}

	/// <summary>
	/// Spawns the flying icon unless the matching task is already complete. A ladybird matching
	/// neither task still spawns one, with taskIndex -1. The game object is destroyed in every
	/// case.
	/// </summary>
	private void CollectLadyBirdProcess()
	{
		int taskId = this.GetTaskId();
		int taskIndex = -1;
		int numberNeed = 0;
		if (taskId == SaUIMgr.Current.lBaseData.taskId1)
		{
			taskIndex = 0;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum1;
		}
		else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
		{
			taskIndex = 1;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum2;
		}
		bool isTaskDone = false;
		if (taskIndex >= 0)
		{
			isTaskDone = (MrgGameTask.Instance.getTaskElementNum[taskIndex] >= numberNeed);
		}
		if (!isTaskDone)
		{
			Vector2 uiPos = GUtils.GetUiPos(base.transform.position);
			GameObject ladybirdUi = UnityEngine.Object.Instantiate<GameObject>(this.ladybirdp);
			// worldPositionStays is true here, but the localPosition set just after overrides the
			// placement.
			ladybirdUi.transform.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, true);
			ladybirdUi.transform.localPosition = uiPos;
			ladybirdUi.GetComponent<LadyBirdUi>().UiElementDoAnimate(taskIndex, 1, this.typeIndex);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void BrokeEffectProcess(GIElement element)
	{
		this.BrokenProcess(element);
	}

	public override int GetTaskId()
	{
		return GData.ButterflyTaskID;
	}

	public override int GetTaskUiIconId()
	{
		return GData.ButterflyTaskID_UI + this.typeIndex;
	}

	private void Update()
	{
		this.duration += Time.deltaTime;
		if (this.duration >= this.timeC)
		{
			this.duration = 0f;
			// Later waits are 3 to 6 whole seconds.
			this.timeC = (float)UnityEngine.Random.Range(3, 7);
			this.animatorCtrl.PlayAnimation("ladybirdWait", "animation/LadybirdWait");
		}
	}
}
