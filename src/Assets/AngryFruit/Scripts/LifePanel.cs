/*
 * Dialog for lives. Each frame it rewrites the next-life countdown from the heart count and the
 * recovery timer, and its buttons play the click sound and hand the request to the UI manager.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class LifePanel : SaDialog {

	public GameObject buyCoinPanel;

	// Use this for initialization
	protected new void Start () {
		base.Start ();

	}
	
	// Update is called once per frame
	void Update () {
		RefreshHeartTime ();
	}

	void RefreshHeartTime(){
		int curHeart = SaGameData.ShareInstance.Hearts;
		// Below 5 hearts the countdown is shown as mm:ss, so a cd of 125 reads "02:05" after the
		// localized prefix.
		if (curHeart < 5) {
			int cd = SaRecovery.Current.GetCountDown();
			string strM = string.Format("{0:D2}", Mathf.FloorToInt(cd) / 60);
			string strS = string.Format("{0:D2}", Mathf.FloorToInt(cd) % 60);
			
			transform.Find ("LifeBg").Find ("LifeImage").Find ("NextLifeTime").GetComponent<Text> ().text = (LocalizationManager.GetTranslation ("Time to next life")) + strM + ":" + strS;
		} else {
			// At 5 or more hearts the timer text is hidden and the title changes. This runs again
			// every frame for as long as the hearts stay full.
			transform.Find("LifeBg").Find("LifeImage").Find ("NextLifeTime").gameObject.SetActive(false);
			transform.Find ("LifeBg").Find ("LifeTitle").GetComponent<Text> ().text = LocalizationManager.GetTranslation ("Lives Refilled");
		}
	}

	public void ClosePanel(){
		Object.Destroy (gameObject);
	}

	public void OnSendLife(){
		SaUIMgr.Current.PlayButtonSound ();

		SaUIMgr.Current.ShowFBSendGiveDialog ();
	}

	public void OnGetLife(){
		SaUIMgr.Current.PlayButtonSound ();

		SaUIMgr.Current.ShowFBSendReqDialog ();

	}

	public void OnBuyLife(){
		SaUIMgr.Current.PlayButtonSound ();

		SaUIMgr.Current.SetBuyLifePanel ();
	}
}
