/*
 * Implements a grid bomb element whose kind comes from typeIndex. Kind 0 clears cells within a
 * radius, kind 1 clears its whole row and column, and kinds 2 and 3 clear every element matching
 * the typeIndex of changeEle. Kind 3 paired with another bomb instead runs a combined effect that
 * deletes both. TouchProcess arms a bomb of kind 0 or 1 on a first touch and detonates it on a
 * second touch of the same bomb. BombProcess fills vanishList through one of the *Process
 * collectors, then spawns effects and score popups. Bombs caught in a blast are not collected:
 * they are only flagged isbombing. Shared board state lives on MgrGame.Instance, and ReSetVarible
 * restores the per-use flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GBombs : GElement
{
	/// <summary>
	/// Partner element: FlaskBombProcess reads its typeIndex without a null check, and the combined
	/// kind-3 effect deletes it along with this bomb.
	/// </summary>
	[HideInInspector]
	public GIElement changeEle;

	/// <summary>
	/// Targets of the latest blast. Each collector clears it first; AddFlaskBombEffect and
	/// CreateBombScoreEffect then read it.
	/// </summary>
	[HideInInspector]
	public List<GIElement> vanishList = new List<GIElement>();

	/// <summary>
	/// Set when this bomb detonates by touch or is caught in another blast; a bomb already flagged
	/// is not flagged again by later blasts.
	/// </summary>
	[HideInInspector]
	public bool isbombing;

	[HideInInspector]
	public bool isTouchMagicBottle;

	/// <summary>
	/// Blasts never flag a bomb with this set; nothing in this class sets it.
	/// </summary>
	[HideInInspector]
	public bool isNewBomb;

	/// <summary>
	/// Guards the kind 1–3 branches of BombProcess so their effects spawn only once until
	/// ReSetVarible clears it.
	/// </summary>
	private bool isAddEffect;

	[HideInInspector]
	public float maxDis;

	/// <summary>
	/// Effect objects spawned by AddFlaskBombEffect; ReSetVarible empties it.
	/// </summary>
	[HideInInspector]
	public List<GameObject> ObjList = new List<GameObject>();

	[HideInInspector]
	public LineControl lineCtrl;

	/// <summary>
	/// When true, NormalBombProcess turns off the clear particle of every element it hits.
	/// </summary>
	[HideInInspector]
	public bool isChangedBomb;

	/// <summary>
	/// Only a bomb with this set clears MgrGame.bombBreakTrans in SetBombAfterResult.
	/// </summary>
	[HideInInspector]
	public bool lastResultBomb;

	/// <summary>
	/// Shown instead of the sprite renderer while SetIdle(true) is in effect.
	/// </summary>
	public GameObject idleSpine;

	[HideInInspector]
	public bool isStartVanish;

	/// <summary>
	/// Base score by kind: 0 gets 200, 1 gets 250, 2 gets 300, 3 gets 1000; any other typeIndex
	/// keeps the singleScore already set.
	/// </summary>
	private void Awake()
	{
		this.gElement = base.gameObject.GetComponent<GElement>();
		this.ReSetVarible();
		this.animatorCtrl = base.gameObject.GetComponent<ElementAniCtrl>();
		if (this.typeIndex == 0)
		{
			this.singleScore = 200;
		}
		else if (this.typeIndex == 1)
		{
			this.singleScore = 250;
		}
		else if (this.typeIndex == 2)
		{
			this.singleScore = 300;
		}
		else if (this.typeIndex == 3)
		{
			this.singleScore = 1000;
		}
	}

	/// <summary>
	/// Returns the bomb to an unarmed state, forcing isBomb and exchanged true and dropping the
	/// partner, line link and effect objects. isTouched, isNewBomb and vanishList are left as they
	/// are.
	/// </summary>
	public void ReSetVarible()
	{
		base.transform.localScale = Vector3.one;
		base.transform.localEulerAngles = Vector3.zero;
		this.changeEle = null;
		this.isbombing = false;
		this.isTouchMagicBottle = false;
		this.isBomb = true;
		this.exchanged = true;
		this.isAddEffect = false;
		this.lineCtrl = null;
		this.isChangedBomb = false;
		this.ObjList.Clear();
	}

	public override void TouchProcess(GIElement element)
	{
		// While the tutorial runs, touches pass only at row 5 column 6 on level index 2, or row 8
		// column 2 or 3 on level index 3, and in both cases only when tutorialTimes is 3.
		if (MgrGame.Instance.tutorialStatus == 1)
		{
			if (GGlobeVarible.Instance.levelIndex != 2 || MgrGame.Instance.tutorialTimes != 3 || this.row != 5 || this.column != 6)
			{
				if (GGlobeVarible.Instance.levelIndex != 3 || MgrGame.Instance.tutorialTimes != 3 || this.row != 8 || (this.column != 2 && this.column != 3))
				{
					return;
				}
			}
		}
		// Touching this bomb a first time only selects it; touching it again while selected
		// detonates it. Touching any other element deselects it.
		if (element == this)
		{
			// Kinds 2 and 3 ignore touches on themselves entirely and return before TouchEffect
			// runs.
			if (this.typeIndex > 1)
			{
				return;
			}
			// Detonation path: marks the bomb as bombing, counts the move, restarts the time-mode
			// counter and starts the vanish pass.
			if (base.isTouched)
			{
				this.isbombing = true;
				GUtils.LevelCountUpdate();
				MgrGame.Instance.TimeModeBeginCounterAgain();
				MgrGame.Instance.BeginVanish();
				MgrGame.Instance.needToAnalysis = true;
				// On tutorial levels 2 and 3, detonating ends the tutorial step and cancels the
				// manager's pending invokes.
				if (MgrGame.Instance.tutorialStatus == 1)
				{
					if (GGlobeVarible.Instance.levelIndex == 2 || GGlobeVarible.Instance.levelIndex == 3)
					{
						MgrGame.Instance.CancelInvoke();
						MgrGame.Instance.gTutorial.DestoryTutorial();
					}
				}
				MgrGame.Instance.ResetButtlyRise();
			}
			else
			{
				base.isTouched = true;
				MgrGame.Instance.selectBombElem = this;
			}
		}
		else if (base.isTouched)
		{
			// Clears only the local selection here; MgrGame.selectBombElem is cleared by
			// SetBombRecove.
			base.isTouched = false;
		}
		this.TouchEffect(base.isTouched);
	}

	/// <summary>
	/// Deselects the bomb and clears MgrGame.selectBombElem; does nothing when the bomb is not
	/// selected.
	/// </summary>
	public void SetBombRecove()
	{
		if (base.isTouched)
		{
			base.isTouched = false;
			this.TouchEffect(base.isTouched);
			MgrGame.Instance.selectBombElem = null;
		}
	}

	/// <summary>
	/// Removes only the first matching entry and does nothing when the bomb is absent.
	/// </summary>
	private void RemoveBombInResultBombList(GIElement bomb)
	{
		if (MgrGame.Instance.bombList.Count > 0)
		{
			for (int i = 0; i < MgrGame.Instance.bombList.Count; i++)
			{
				if (MgrGame.Instance.bombList[i] == bomb)
				{
					MgrGame.Instance.bombList.RemoveAt(i);
					return;
				}
			}
		}
	}

	public void NormalBombProcess()
	{
		this.vanishList.Clear();
		// The radius is (typeIndex + 1) cells plus 0.1 slack, so cells exactly on the edge pass
		// the <= test. Kind 0 with eleLength 1 gives 1.1, which reaches the four orthogonal
		// neighbours at distance 1 but not the diagonals at about 1.414.
		float radius = (float)(this.typeIndex + 1) * GData.eleLength + 0.1f;
		int serialNum = 0;
		for (int i = 0; i < GData.rows; i++)
		{
			for (int j = 0; j < GData.columns; j++)
			{
				// Only the top entry of each cell is measured; lower layers are reached through
				// the wall rule below.
				List<GIElement> list = MgrGame.Instance.elements[i][j];
				if (list != null && list.Count > 0)
				{
					GIElement gielement = list[0];
					if (gielement != null)
					{
						float dx = gielement.transform.position.x - base.transform.position.x;
						float dy = gielement.transform.position.y - base.transform.position.y;
						float dis = Mathf.Sqrt(dx * dx + dy * dy);
						if (dis <= radius)
						{
							// Other bombs in range are skipped with continue. Those of kind 0 or 1
							// that are neither new nor bombing are flagged isbombing and, during
							// the level result, taken off bombList. This bomb's own cell falls
							// through and is collected like any element.
							if (gielement.isBomb)
							{
								if (gielement.row != this.row || gielement.column != this.column)
								{
									GBombs bomb = gielement.GetComponent<GBombs>();
									if (gielement.gElement.typeIndex < 2 && !bomb.isNewBomb && !bomb.isbombing)
									{
										bomb.isbombing = true;
										if (MgrGame.Instance.isLevelResult)
										{
											this.RemoveBombInResultBombList(gielement);
										}
										else
										{
											serialNum++;
										}
									}
									continue;
								}
							}
							// Under a wall, the hit goes to a chain or a type-1 wood/ice/soil
							// layer if one is second in the cell. Otherwise it goes to the wall's
							// move element; when that is null, the cell is skipped.
							if (list[0].GetComponent<GWall>() != null && list.Count > 1 && list[1])
							{
								if (list[1].GetComponent<GChain>() != null || (list[1].GetComponent<GWoodIceSoil>() != null && list[1].GetComponent<GWoodIceSoil>().type == 1))
								{
									gielement = list[1];
								}
								else
								{
									gielement = list[0].GetMoveElement();
								}
							}
							if (gielement != null)
							{
								if (this.isChangedBomb && gielement.gElement != null)
								{
									gielement.gElement.isShowClearParticle = false;
								}
								GDrinkBottle bottle = gielement.GetComponent<GDrinkBottle>();
								if (bottle != null && !bottle.isHitByBomb)
								{
									bottle.isHitByBomb = true;
								}
								// The vanishing flag keeps an element from being collected twice
								// when several blasts overlap.
								if (!gielement.vanishing)
								{
									this.vanishList.Add(gielement);
									this.SetElementVanising(gielement);
								}
							}
						}
					}
				}
			}
		}
	}

	private void SetElementVanising(GIElement elem)
	{
		elem.vanishing = true;
	}

	/// <summary>
	/// Uses the same hit rules as NormalBombProcess over every cell in this bomb's row or column,
	/// whatever the distance. For example, a bomb at row 3 column 4 on a 9 by 9 board covers 17
	/// cells. It never changes isShowClearParticle.
	/// </summary>
	public void CrossBombProcess()
	{
		this.vanishList.Clear();
		int serialNum = 0;
		for (int i = 0; i < GData.rows; i++)
		{
			for (int j = 0; j < GData.columns; j++)
			{
				if (i == this.row || j == this.column)
				{
					List<GIElement> list = MgrGame.Instance.elements[i][j];
					if (list != null && list.Count > 0)
					{
						GIElement gielement = list[0];
						if (gielement != null)
						{
							if (gielement.isBomb)
							{
								if (gielement.row != this.row || gielement.column != this.column)
								{
									GBombs bomb = gielement.GetComponent<GBombs>();
									if (gielement.gElement.typeIndex < 2 && !bomb.isNewBomb && !bomb.isbombing)
									{
										bomb.isbombing = true;
										if (MgrGame.Instance.isLevelResult)
										{
											this.RemoveBombInResultBombList(gielement);
										}
										else
										{
											serialNum++;
										}
									}
									continue;
								}
							}
							if (list[0].GetComponent<GWall>() != null && list.Count > 1 && list[1])
							{
								if (list[1].GetComponent<GChain>() != null || (list[1].GetComponent<GWoodIceSoil>() != null && list[1].GetComponent<GWoodIceSoil>().type == 1))
								{
									gielement = list[1];
								}
								else
								{
									gielement = list[0].GetMoveElement();
								}
							}
							if (gielement != null && !gielement.vanishing)
							{
								GDrinkBottle bottle = gielement.GetComponent<GDrinkBottle>();
								if (bottle != null && !bottle.isHitByBomb)
								{
									bottle.isHitByBomb = true;
								}
								if (!gielement.vanishing)
								{
									this.vanishList.Add(gielement);
									this.SetElementVanising(gielement);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Collects every non-bomb element on a seated cell whose typeIndex equals the partner's.
	/// Unlike the other collectors, it does not mark anything vanishing.
	/// </summary>
	public void FlaskBombProcess()
	{
		this.vanishList.Clear();
		int typeIndex = this.changeEle.gElement.typeIndex;
		for (int i = 0; i < GData.rows; i++)
		{
			for (int j = 0; j < GData.columns; j++)
			{
				Transform seat = MgrGame.Instance.seats[i][j];
				if (seat != null)
				{
					List<GIElement> list = MgrGame.Instance.elements[i][j];
					if (list != null && list.Count > 0)
					{
						GIElement moveElement = list[0].GetMoveElement();
						if (moveElement != null)
						{
							GElement gelement = moveElement.gElement;
							if (!moveElement.isBomb && gelement != null && gelement.typeIndex == typeIndex)
							{
								// A chain or type-1 wood/ice/soil on top is collected in place of
								// the element it covers. Under a wall, the same check is made on
								// the second entry.
								if (list[0].GetComponent<GChain>() != null || (list[0].GetComponent<GWoodIceSoil>() != null && list[0].GetComponent<GWoodIceSoil>().type == 1))
								{
									this.vanishList.Add(list[0]);
								}
								else if (list[0].GetComponent<GWall>() != null)
								{
									if (list.Count > 1 && list[1] && (list[1].GetComponent<GChain>() != null || (list[1].GetComponent<GWoodIceSoil>() != null && list[1].GetComponent<GWoodIceSoil>().type == 1)))
									{
										this.vanishList.Add(list[1]);
									}
									else
									{
										this.vanishList.Add(moveElement);
									}
								}
								else
								{
									this.vanishList.Add(moveElement);
									// Only uncovered matches get a boosted normalScore of
									// singleScore times 2.5, truncated; for example 100 becomes
									// 250 and 150 becomes 375.
									moveElement.gElement.normalScore = (int)((float)moveElement.singleScore * 2.5f);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clamps num to at most 3 and uses num - 1 as the effect index, so 5 gives index 2; zero or
	/// less spawns nothing.
	/// </summary>
	private void AddSerialBombEffect(int num)
	{
		if (num > 0)
		{
			if (num > 3)
			{
				num = 3;
			}
			int effectIndex = num - 1;
			GameObject effect = UnityEngine.Object.Instantiate<GameObject>(MgrGame.Instance.sBombEffectP);
			effect.transform.position = base.transform.position;
			effect.transform.parent = base.transform.parent.transform;
			if (effect.GetComponent<SerialBombEffect>())
			{
				effect.GetComponent<SerialBombEffect>().InitEffect(effectIndex);
			}
		}
	}

	/// <summary>
	/// Only acts when isTouchMagicBottle is set. It collects every non-bomb top element on seated
	/// cells and lists every other bomb in a fresh MgrGame.magicBottleBombs. Otherwise vanishList
	/// stays empty.
	/// </summary>
	public void DoubleRainbowBombProcess()
	{
		this.vanishList.Clear();
		if (this.isTouchMagicBottle)
		{
			MgrGame.Instance.magicBottleBombs = new List<GBombs>();
			for (int i = 0; i < GData.rows; i++)
			{
				for (int j = 0; j < GData.columns; j++)
				{
					Transform seat = MgrGame.Instance.seats[i][j];
					if (seat != null)
					{
						List<GIElement> list = MgrGame.Instance.elements[i][j];
						if (list != null && list.Count > 0)
						{
							GIElement gielement = list[0];
							if (gielement != null)
							{
								if (!gielement.isBomb)
								{
									this.vanishList.Add(gielement);
								}
								else if (gielement != this)
								{
									MgrGame.Instance.magicBottleBombs.Add(gielement.GetComponent<GBombs>());
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Takes a pooled effect by prefab index, places it at this bomb and parents it to the bomb's
	/// parent.
	/// </summary>
	private GameObject CreatEffectBasePerfabIndex(int pIndex)
	{
		GameObject effect = MgrGame.Instance.bombEffectPools.GetObject(pIndex);
		effect.transform.position = base.transform.position;
		effect.transform.parent = base.transform.parent.transform;
		// Only indices 0 and 1, the normal and cross effects, restart a child ParticleLifeControl.
		if (pIndex < 2)
		{
			effect.GetComponentInChildren<ParticleLifeControl>().InitParticle();
		}
		return effect;
	}

	private void AddNormalBombEffect()
	{
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundBomb1], null, 1f);
		this.CreatEffectBasePerfabIndex(0);
	}

	private void AddCrossBombEffect()
	{
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundBomb2], null, 1f);
		this.CreatEffectBasePerfabIndex(1).GetComponentInChildren<CrossBombAniCtrl>().InitCtrl(this);
	}

	/// <summary>
	/// Uses pool index 8 and stores its controller on MgrGame. It then deletes both the partner and
	/// this bomb, adding a clear spine for each.
	/// </summary>
	private void AddDoublicAidKitBombEffect()
	{
		GameObject effect = MgrGame.Instance.bombEffectPools.GetObject(8);
		effect.transform.position = base.transform.position;
		effect.transform.parent = base.transform.parent.transform;
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundMagicBomb], null, 1f);
		MgrGame.Instance.DFAKCtrl = effect.GetComponentInChildren<DoubleFAKBombCtrl>();
		MgrGame.Instance.DFAKCtrl.InitCtrl(this);
		this.changeEle.DeleteElement();
		GUtils.AddClearSpine(this.changeEle);
		base.DeleteElement();
		GUtils.AddClearSpine(base.GetComponent<GIElement>());
	}

	/// <summary>
	/// Spawns a head effect (index 2, or 5 for kind 3), then a line (3 or 6) and a line end (4 or
	/// 7) for each vanishList entry, all kept in ObjList. Each line links to its target's move
	/// element and starts from that target's position. It must follow FlaskBombProcess so that
	/// vanishList holds the targets.
	/// </summary>
	private void AddFlaskBombEffect()
	{
		int pIndex = 2;
		if (this.typeIndex == 3)
		{
			MgrGame.Instance.changeToBombByAidList.Clear();
			pIndex = 5;
		}
		this.ObjList.Add(this.CreatEffectBasePerfabIndex(pIndex));
		pIndex = 3;
		if (this.typeIndex == 3)
		{
			pIndex = 6;
		}
		int pIndex2 = 4;
		if (this.typeIndex == 3)
		{
			pIndex2 = 7;
		}
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundBomb3], null, 1f);
		this.maxDis = 0f;
		for (int i = 0; i < this.vanishList.Count; i++)
		{
			GameObject lineObj = this.CreatEffectBasePerfabIndex(pIndex);
			this.ObjList.Add(lineObj);
			GameObject lineEndObj = this.CreatEffectBasePerfabIndex(pIndex2);
			this.ObjList.Add(lineEndObj);
			LineControl line = lineObj.GetComponent<LineControl>();
			if (this.typeIndex == 3)
			{
				line.isSuperBomb = true;
				this.isStartVanish = false;
				MgrGame.Instance.isFAKBomb = true;
			}
			line.linkElement = this.vanishList[i].GetMoveElement();
			line.InitLine(this.vanishList[i].transform.position, lineEndObj, this);
		}
	}

	/// <summary>
	/// For kind 0, everything finishes in one call: collect, effect, chain handling, vanish
	/// animation, delete and score. For kinds 1–3, the work runs only on the first call; later
	/// calls do nothing until ReSetVarible clears isAddEffect.
	/// </summary>
	public void BombProcess()
	{
		if (this.typeIndex == 0)
		{
			this.NormalBombProcess();
			this.AddNormalBombEffect();
			GUtils.VanishChainProcess(this.vanishList);
			this.animatorCtrl.PlayAnimation("vanish", "animation/Vanish");
			base.BrokeCheckProcessDeep();
			base.DeleteElement();
			this.CreateBombScoreEffect();
			return;
		}
		if (this.typeIndex == 1)
		{
			if (!this.isAddEffect)
			{
				MgrGame.Instance.bigBombing = true;
				this.CrossBombProcess();
				this.AddCrossBombEffect();
				this.isAddEffect = true;
				this.CreateBombScoreEffect();
				return;
			}
		}
		else if (this.typeIndex >= 2 && !this.isAddEffect)
		{
			MgrGame.Instance.bigBombing = true;
			// Kind 3 with a bomb partner acts only when isTouchMagicBottle is set. Every other
			// kind-2 or kind-3 case takes the flask path, which needs a non-null changeEle. Both
			// paths set magicBreakTrans and isAddEffect.
			if (this.typeIndex == 3 && this.changeEle != null && this.changeEle.isBomb)
			{
				if (this.isTouchMagicBottle)
				{
					this.AddDoublicAidKitBombEffect();
					this.CreateBombScoreEffect();
				}
			}
			else
			{
				this.FlaskBombProcess();
				this.AddFlaskBombEffect();
				// On the flask path, score popups are created only for kind 2.
				if (this.typeIndex == 2)
				{
					this.CreateBombScoreEffect();
				}
			}
			MgrGame.Instance.magicBreakTrans = true;
			this.isAddEffect = true;
		}
	}

	public override GIElement GetMoveElement()
	{
		return this;
	}

	/// <summary>
	/// Plays the fly sound and moves the bomb to pos over 0.3 s with easeInCubic, passing
	/// oncomplete on to the move.
	/// </summary>
	public void DoMoveAfterResultCreateBomb(Vector3 pos, string oncomplete)
	{
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundEndCreateBombFly], null, 1f);
		new GAniMoveToPos(pos, base.gameObject, 0.3f, "easeInCubic").execute(base.gameObject, oncomplete);
	}

	/// <summary>
	/// Pops the bomb from zero to full scale over 0.75 s with an elastic ease.
	/// </summary>
	public void DoScaleAfterPotionAndUseCoin()
	{
		base.transform.localScale = Vector3.zero;
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			Vector3.one,
			"time",
			0.75f,
			"easeType",
			"easeOutElastic",
			"loopType",
			"none"
		}));
	}

	public void SetIdle(bool isIdle)
	{
		base.gameObject.GetComponent<Renderer>().enabled = !isIdle;
		this.idleSpine.SetActive(isIdle);
	}

	/// <summary>
	/// Spawns a flying task icon only when the task id (typeIndex + 15) matches level task 1 or 2
	/// and that task still needs items. Kind 3 is never collected. For example, kind 1 gives id 16;
	/// if taskId2 is 16 with need 5 and 5 already collected, nothing spawns.
	/// </summary>
	public void CollectBomb()
	{
		if (this.typeIndex == 3)
		{
			return;
		}
		int taskId = this.GetTaskId();
		int taskIndex = -1;
		int numberNeed = 0;
		bool isTask = false;
		if (taskId == SaUIMgr.Current.lBaseData.taskId1)
		{
			taskIndex = 0;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum1;
			isTask = true;
		}
		else if (taskId == SaUIMgr.Current.lBaseData.taskId2)
		{
			taskIndex = 1;
			numberNeed = SaUIMgr.Current.lBaseData.taskNeedNum2;
			isTask = true;
		}
		// The short-circuit on isTask keeps the -1 taskIndex from indexing the count array.
		if (!isTask || MrgGameTask.Instance.getTaskElementNum[taskIndex] >= numberNeed)
		{
			return;
		}
		Vector3 position = base.gameObject.transform.position;
		Vector2 uiPos = GUtils.GetUiPos(position);
		GameObject uiObj = MgrGame.Instance.collectPool.GetObject();
		RectTransform rect = uiObj.GetComponent<RectTransform>();
		rect.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, false);
		rect.anchoredPosition = uiPos;
		uiObj.GetComponent<ElememtUi>().InitUiElementPic(this.GetTaskUiIconId(), this.collectIndex);
		uiObj.GetComponent<ElememtUi>().UiElementDoAnimate(taskIndex, (int)GameDefine.AnimateAction.MoveTo);
		if (isTask)
		{
			GUtils.CreateHitGermBullet(this, taskIndex, 1);
		}
	}

	/// <summary>
	/// Marks MgrGame as bombing and raises the sorting order to 50 so the bomb draws above
	/// lower-ordered renderers.
	/// </summary>
	private void setPropAfterMove()
	{
		if (!MgrGame.Instance.bombing)
		{
			MgrGame.Instance.bombing = true;
		}
		base.gameObject.GetComponent<Renderer>().sortingOrder = 50;
	}

	private void SetBombAfterResult()
	{
		if (this.lastResultBomb)
		{
			MgrGame.Instance.bombBreakTrans = false;
		}
		base.gameObject.GetComponent<Renderer>().sortingOrder = 50;
	}

	/// <summary>
	/// First shows the bomb's own singleScore. Then, for kinds 0–2 or kind 3 with a magic bottle,
	/// it shows one popup per collected element other than the bomb, worth that element's
	/// singleScore times a rate per kind.
	/// </summary>
	private void CreateBombScoreEffect()
	{
		GIElement element = base.gameObject.GetComponent<GIElement>();
		GameObject scoreEffect = GUtils.CreateSocreOrComboEffect(7, element);
		scoreEffect.GetComponentInChildren<ScoreEffectCtrl>().InitEffect(ScoreEffectType.bomb, this.singleScore);
		GUtils.CreateScoreParticle(element, 6, this.singleScore);
		// The rates are 1.5, 2, 2.5 and 5 for kinds 0–3; for example, a 200-point element hit by a
		// cross bomb shows 400.
		if (this.typeIndex <= 2 || (this.typeIndex == 3 && this.isTouchMagicBottle))
		{
			if (this.vanishList.Count > 0)
			{
				float scoreRate = 1.5f;
				if (this.typeIndex == 1)
				{
					scoreRate = 2f;
				}
				else if (this.typeIndex == 2)
				{
					scoreRate = 2.5f;
				}
				else if (this.typeIndex == 3)
				{
					scoreRate = 5f;
				}
				for (int i = 0; i < this.vanishList.Count; i++)
				{
					GIElement gielement = this.vanishList[i];
					if (gielement && gielement.gElement && gielement != base.gameObject.GetComponent<GIElement>())
					{
						int score = (int)((float)gielement.gElement.singleScore * scoreRate);
						GUtils.CreateNormalScoreEffect(gielement, score, this.vanishList.Count);
					}
				}
			}
		}
	}

	/// <summary>
	/// Kinds 0–3 map to task ids 15–18.
	/// </summary>
	public override int GetTaskId()
	{
		return this.typeIndex + 15;
	}

	/// <summary>
	/// Kinds 0–3 map to icon ids 14–17.
	/// </summary>
	public override int GetTaskUiIconId()
	{
		return this.typeIndex + 14;
	}
}
