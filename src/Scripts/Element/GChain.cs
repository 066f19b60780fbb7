/*
 * Implements a chain lock covering an element in the same cell, with one or two lives; the second
 * life is drawn by a child object named child. Each hit plays the break animation and lowers life,
 * destroying the child on the first of two hits and deleting the chain at 0. GetMoveElement passes
 * moves through to the covered element.
 */
using System;
using UnityEngine;

public class GChain : GIElement
{
	public int life;

	private void Awake()
	{
		base.Awake();
		this.vanished = true;
		this.transed = false;
		// A one-life chain removes the second-life child at startup so the visuals match its life.
		if (this.life == 1)
		{
			GameObject child = base.transform.Find("child").gameObject;
			UnityEngine.Object.Destroy(child);
		}
		this.singleScore = 200;
	}

	private void Start()
	{
		base.Start();
	}

	private void ChainLifeUpdate(GIElement element)
	{
		if (element != this)
		{
			return;
		}
		SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundLockBroken], null, 1f);
		string resPath = "ActionPrefab/E_tielian";
		base.AddLifeChangeAnimation(resPath, this);
		// From 2, one hit leaves 1 and removes the child; from 1, the chain is deleted with a
		// clear spine.
		this.life--;
		if (this.life == 0)
		{
			base.DeleteElement();
			GUtils.AddClearSpine(this);
		}
		else
		{
			GameObject child = base.transform.Find("child").gameObject;
			UnityEngine.Object.Destroy(child);
		}
	}

	/// <summary>
	/// Returns the first entry in the cell with vanished true and a non-null gElement, or null when
	/// none exists.
	/// </summary>
	public override GIElement GetMoveElement()
	{
		System.Collections.Generic.List<GIElement> list = MgrGame.Instance.elements[this.row][this.column];
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].vanished && list[i].gElement != null)
			{
				return list[i];
			}
		}
		return null;
	}

	public override void BrokeEffectProcess(GIElement element)
	{
		this.ChainLifeUpdate(element);
	}

	/// <summary>
	/// The child is animated only while life is 2, since otherwise it has already been destroyed.
	/// </summary>
	public void AddIdleSpine()
	{
		this.animatorCtrl.PlayAnimation("tielian", "animation/tielian");
		if (this.life == 2)
		{
			GameObject child = base.transform.Find("child").gameObject;
			child.GetComponent<ElementAniCtrl>().PlayAnimation("tielian", "animation/tielian");
		}
	}
}
