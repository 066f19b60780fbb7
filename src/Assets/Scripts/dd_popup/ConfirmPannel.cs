/*
 * Shows one of four popup variants picked by pannelIndex (1 to 4) when the panel starts, filling
 * in the tool icon or coin amount where that variant needs it. The close button is shown only when
 * showClose is set. OnClose and OnOK both run the optional closeCall callback and then destroy the
 * panel; they differ only in which sound plays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPannel : SaDialog
{
	public CloseCallFun closeCall;

	public GameObject fullEnergyImage;

	public GameObject getToolImage;

	public GameObject continueGameImage;

	public GameObject getCoinsImage;

	public GameObject closeButton;

	public int pannelIndex;

	public int toolId;

	public int coinsNum;

	public Sprite[] iconSprite;

	public bool showClose;

	protected void Start ()
	{
		base.Start ();
		if (this.pannelIndex == 1) {
			this.fullEnergyImage.SetActive (true);
		} else if (this.pannelIndex == 2) {
			this.getToolImage.SetActive (true);
			// toolId is 1-based: toolId 1 picks iconSprite[0], so toolId must lie between 1 and
			// the sprite array's length.
			this.getToolImage.transform.Find ("giftIcon").GetComponent<Image> ().sprite = this.iconSprite [this.toolId - 1];
		} else if (pannelIndex == 3) {
			this.continueGameImage.SetActive (true);
		} else if (pannelIndex == 4) {
			this.getCoinsImage.SetActive (true);
			this.getCoinsImage.transform.Find ("coinsNum").GetComponent<ArtText> ().text = this.coinsNum.ToString ();
		}
		this.closeButton.SetActive (this.showClose);
	}

	public void OnClose ()
	{
		SaUIMgr.Current.PlayCloseSound ();
		if (closeCall != null) {
			this.closeCall ();
		}
		UnityEngine.Object.Destroy (gameObject);
	}

	public void OnOK ()
	{
		SaUIMgr.Current.PlayButtonSound ();
		if (closeCall != null) {
			this.closeCall ();
		}
		UnityEngine.Object.Destroy (gameObject);
	}
}
