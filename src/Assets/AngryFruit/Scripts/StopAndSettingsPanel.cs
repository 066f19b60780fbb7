/*
 * Pause and settings dialog used both in menus and during a level. It shares the inverted sound
 * and music toggles and the PlayerPrefs keys with the other settings panel. In a level,
 * InitSetting freezes time, and closing goes through BackToGame to restore time, unpause and
 * resume the task timer. The home button either opens the continue-ask panel or returns to
 * StartScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class StopAndSettingsPanel : SaDialog {

	public GameObject soundObj;
	public GameObject musicObj;
	public GameObject homeObj;
	public GameObject refreshObj;
	public GameObject adNativeObj;

	public bool isInGame = false;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
		if (PlayerPrefs.GetString ("keySound", "true") == "true") {
			soundObj.transform.GetComponent<Toggle>().isOn = false;
		} else {
			soundObj.transform.GetComponent<Toggle>().isOn = true;
		}
		if (PlayerPrefs.GetString ("keyAudio", "true") == "true") {
			musicObj.transform.GetComponent<Toggle>().isOn = false;
			SaUIMgr.Current.AudioPlay();
		} else {
			musicObj.transform.GetComponent<Toggle>().isOn = true;
			SaUIMgr.Current.AudioStop();
		}
	}

	/// <summary>
	/// Call after Start to set the mode. Refresh is always hidden, and time is frozen only in a
	/// level.
	/// </summary>
	public void InitSetting(bool inGame){
		isInGame = inGame;
		refreshObj.SetActive (false);
		if (!inGame) {
		} else {
			Time.timeScale = 0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClosePanel(){
		SaUIMgr.Current.PlayCloseSound ();
		if (isInGame) {
			BackToGame ();
		} else {
			Object.Destroy (gameObject);
		}
	}

	/// <summary>
	/// timeScale must be restored first because Invoke counts in scaled time, so with timeScale 0
	/// neither delayed call would ever fire.
	/// </summary>
	void BackToGame(){
		Time.timeScale = 1f;
		Invoke ("CoutinueGame", 0.03f);
		//继续计时
		if (MrgGameTask.Instance.isTimeCounter && MrgGameTask.Instance.totleCount < SaUIMgr.Current.lBaseData.needSecond) {
			Invoke ("CoutinueTimeCount", 1f);
		}
	}

	void CoutinueTimeCount(){
		MrgGameTask.Instance.CountUpdate ();
	}

	/// <summary>
	/// Clearing the pause flag and destroying the panel happen here, 0.03 s after time restarts.
	/// </summary>
	void CoutinueGame(){
		MgrGame.Instance.isGamePause = false;
		Object.Destroy (gameObject);
	}

	public void InitPotion(){
	}

	public void IsSoundButton(GameObject obj)
	{
		bool isSound = obj.transform.GetComponent<Toggle>().isOn;
		if (!isSound)
		{
			PlayerPrefs.SetString("keySound", "true");        //播放打击声
			
		}
		else
		{
			SaUIMgr.Current.PlayButtonSound ();
			PlayerPrefs.SetString("keySound", "false");        //删除播放标识
		}
	}
	
	
	public void IsAudioOnButton(GameObject obj)
	{
		bool isAudio = obj.transform.GetComponent<Toggle>().isOn;
		if (!isAudio)
		{
			SaUIMgr.Current.PlayButtonSound ();
			PlayerPrefs.SetString("keyAudio", "true");        //音乐
			SaUIMgr.Current.AudioPlay();
		}
		else
		{
			PlayerPrefs.SetString("keyAudio", "false");        //删除音乐标识
			SaUIMgr.Current.AudioStop();
		}
	}

	void BackFromAskPanel(){
	}

	public void onClickStart(){
		SaUIMgr.Current.PlayButtonSound ();
		adNativeObj.SetActive(false);
		// In a level the panel closes and the continue-ask panel opens with the current task
		// element count and an empty callback. Outside a level, time is reset before StartScene
		// loads because Time.timeScale is global and carries over between scenes.
		if (isInGame) {
			Object.Destroy (gameObject);
			SaUIMgr.Current.SetContinueAskPanel (MrgGameTask.Instance.getTaskElementNum, BackFromAskPanel);
			
		} else {
			Time.timeScale = 1f;
			SceneManager.LoadScene("StartScene");
		}
	}

	public void onClickResume(){
		SceneManager.LoadScene("LoadingScene");
	}
}
