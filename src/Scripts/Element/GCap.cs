/*
 * Implements a cap element holding a life count, shown by numSprite[life - 1]. Dragging it toward
 * a neighbour records the exchange pair on MgrGame, levels up the target unless moveBombProcess
 * handles it, swaps the two and starts the vanish pass. When broken, its life is added to the
 * remaining slide count before it is deleted and scaled away.
 */
using UnityEngine;

public class GCap : GIElement
{
	public GameObject numObj;

	public int life;

	public Sprite[] numSprite;

	private void Awake()
	{
		base.Awake();
		this.vanished = true;
		this.transed = true;
		this.exchanged = true;
		this.setNumPic();
	}

	public void InitCap(int num)
	{
		this.life = num;
		this.setNumPic();
	}

	private void setNumPic()
	{
		SpriteRenderer spr = this.numObj.GetComponent<SpriteRenderer>();
		// life must lie between 1 and numSprite.Length; life 3 shows numSprite[2].
		spr.sprite = this.numSprite[this.life - 1];
	}

	public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
	{
		if (element == this)
		{
			GIElement moveTouchElement = null;
			System.Collections.Generic.List<GIElement> list = MgrGame.Instance.elements[cRow][cColumn];
			if (list != null && list.Count > 0)
			{
				moveTouchElement = list[0].GetMoveElement();
			}
			MgrGame.Instance.exchangeTouch = element;
			MgrGame.Instance.exchangeTo = moveTouchElement;
			GIElement gielement = element;
			bool moveBomb = this.moveBombProcess(moveTouchElement, gielement);
			if (!moveBomb)
			{
				moveTouchElement.BombLevelUp();
			}
			base.ChangeElemProcess(moveTouchElement, gielement, moveBomb, dir);
			MgrGame.Instance.BeginVanish();
		}
	}

	private void CapLifeUpdate(GIElement element)
	{
		if (element != this)
		{
			return;
		}
		// For example, a cap with life 3 adds 3 to totleCount, and then the slide counter display
		// refreshes.
		MrgGameTask.Instance.totleCount += this.life;
		MrgGameTask.Instance.SetSlideCount();
		base.DeleteElement();
		GUtils.ElementDoScaleToDismiss(this);
	}

	public override void BrokeEffectProcess(GIElement element)
	{
		this.CapLifeUpdate(element);
	}
}
