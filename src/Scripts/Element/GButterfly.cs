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
		this.timeC = (float)UnityEngine.Random.Range(3, 5);
		this.singleScore = 100;
		this.selfList = new System.Collections.Generic.List<GIElement>();
		this.selfList.Add(this);
	}

	private int GetMinRow()
	{
		bool flag = true;
		int num = this.row;
		while (flag)
		{
			num--;
			if (num < 0 || MgrGame.Instance.seats[num][this.column] == null)
			{
				break;
			}
		}
		return num;
	}

	private void ResetLadybirdAnimation()
	{
		this.animatorCtrl.PlayAnimation("ladybirdWait", "animation/ladybirdWait");
	}

	public void RiseUp()
	{
		int num = this.row - 1;
		int minRow = this.GetMinRow();
		if (num > minRow)
		{
			GSeatProperty seatProperty = MgrGame.Instance.GetSeatProperty(this.row, this.column);
			GSeatPass seatPass = seatProperty.SeatPass;
			GSeatProperty seatProperty2 = MgrGame.Instance.GetSeatProperty(num, this.column);
			GSeatPass seatPass2 = seatProperty2.SeatPass;
			float time = 0.2f;
			bool flag = GUtils.canBlankThrough(seatPass, seatPass2, GSeatPass.Up);
			if (flag)
			{
				System.Collections.Generic.List<GIElement> list = MgrGame.Instance.elements[num][this.column];
				if (list != null)
				{
					if (list.Count == 0)
					{
						this.DeleteElement();
						MgrGame.Instance.AddGElement(num, this.column, this);
						this.MoveToProcess(num, this.column, time, false);
					}
					else if (list[0].GetMoveElement() == list[0] && this)
					{
						GIElement gielement = this;
						gielement.DeleteElement();
						int row = this.row;
						GIElement gielement2 = list[0];
						gielement2.DeleteElement();
						MgrGame.Instance.AddGElement(row, this.column, gielement2);
						gielement2.MoveToProcess(row, this.column, time, false);
						MgrGame.Instance.AddGElement(num, this.column, gielement);
						gielement.MoveToProcess(num, this.column, time, false);
					}
					this.animatorCtrl.PlayAnimation("ladybirdWalk", "animation/LadyBirdWalk");
					base.Invoke("ResetLadybirdAnimation", time);
				}
			}
		}
		else
		{
			Vector3 position = base.transform.position;
			Vector3 vector = new Vector3(position.x, position.y + 0.64f, position.z);
			float time2 = 0.3f;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"position",
				vector,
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
		this.isRise = true;
		MgrGame.Instance.isResetButterflyRise = true;
	}

	private void GameEndProcess()
	{
		MgrGame.Instance.GameState = 4;
		MgrGame.Instance.gameOverByButterfly = true;
	}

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

	private void CollectLadyBirdProcess()
	{
		int taskId = this.GetTaskId();
		int num = -1;
		int numberNeed = 0;
		if (taskId == SaUIMgr.Current.lBaseData.taskId1)
		{
			num = 0;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum1;
		}
		else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
		{
			num = 1;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum2;
		}
		bool flag = false;
		if (num >= 0)
		{
			flag = (MrgGameTask.Instance.getTaskElementNum[num] >= numberNeed);
		}
		if (!flag)
		{
			Vector2 uiPos = GUtils.GetUiPos(base.transform.position);
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.ladybirdp);
			gameObject.transform.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, true);
			gameObject.transform.localPosition = uiPos;
			gameObject.GetComponent<LadyBirdUi>().UiElementDoAnimate(num, 1, this.typeIndex);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void BrokeEffectProcess(GIElement element)
	{
		this.BrokenProcess(element);
	}

	public override int GetTaskId()
	{
		return 13;
	}

	public override int GetTaskUiIconId()
	{
		return 16 + this.typeIndex;
	}

	private void Update()
	{
		this.duration += Time.deltaTime;
		if (this.duration >= this.timeC)
		{
			this.duration = 0f;
			this.timeC = (float)UnityEngine.Random.Range(3, 7);
			this.animatorCtrl.PlayAnimation("ladybirdWait", "animation/LadybirdWait");
		}
	}
}
