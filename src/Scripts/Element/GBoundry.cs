/*
 * Implements a board-edge sprite picked by index, with an optional shine effect on map boundaries.
 * InitBoundry sets the sprite and bIndex; CreateShineGObj reads bIndex, so it must come after.
 * CreateShineGObj builds the shine hidden, and ShotParticle reveals it after a random delay.
 */
using System;
using UnityEngine;

public class GBoundry : MonoBehaviour
{
	public Sprite[] boundrySprite;

	public int bIndex;

	public bool isMapBoundry = true;

	[HideInInspector]
	private GameObject shineSpr;

	public void InitBoundry(int index)
	{
		SpriteRenderer spr = base.gameObject.GetComponent<SpriteRenderer>();
		spr.sprite = this.boundrySprite[index];
		this.bIndex = index;
	}

	public void CreateShineGObj()
	{
		if (!this.isMapBoundry)
		{
			return;
		}
		// Indices not listed use shine prefab 0; for example, bIndex 9 uses 2 and bIndex 17 uses
		// 3.
		int shineIndex = 0;
		if (this.bIndex == 4 || this.bIndex == 5 || this.bIndex == 6 || this.bIndex == 8 || this.bIndex == 14 || this.bIndex == 15 || this.bIndex == 16)
		{
			shineIndex = 1;
		}
		else if (this.bIndex == 3 || this.bIndex == 9 || this.bIndex == 10)
		{
			shineIndex = 2;
		}
		else if (this.bIndex == 17 || this.bIndex == 18 || this.bIndex == 19)
		{
			shineIndex = 3;
		}
		this.shineSpr = UnityEngine.Object.Instantiate<GameObject>(MgrGame.Instance.shineP[shineIndex]);
		this.shineSpr.transform.SetParent(base.transform, false);
		this.shineSpr.SetActive(false);
		// The integer Range excludes its maximum, giving 1–9, so the delay is 0.1 to 0.9 s.
		float time = (float)UnityEngine.Random.Range(1, 10) / 10f;
		base.Invoke("ShotParticle", time);
	}

	private void ShotParticle()
	{
		this.shineSpr.SetActive(true);
	}
}
