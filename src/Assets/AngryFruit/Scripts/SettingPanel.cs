/*
 * Settings dialog for the sound and music toggles and the Facebook login button. Choices are
 * stored in PlayerPrefs as the strings "true" and "false", and music is started or stopped through
 * the UI manager to match. Login results arrive through the game data's eventLoginAccount event,
 * which the panel subscribes to only while a login is pending. The remaining methods swap the
 * button sprite and text colours according to the localized label.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SettingPanel : SaDialog {


	public GameObject sound;
	public GameObject audios;
	public GameObject fbLogo;
	public GameObject fbAward;
	public Text fbtext;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
		// A toggle that is on means muted, so a stored "true" (also the default when the key is
		// missing) turns the toggle off.
		if (PlayerPrefs.GetString ("keySound", "true") == "true") {
			sound.transform.GetComponent<Toggle>().isOn = false;
		} else {
			sound.transform.GetComponent<Toggle>().isOn = true;
		}
		if (PlayerPrefs.GetString ("keyAudio", "true") == "true") {
			audios.transform.GetComponent<Toggle>().isOn = false;
			SaUIMgr.Current.AudioPlay();
		} else {
			audios.transform.GetComponent<Toggle>().isOn = true;
			SaUIMgr.Current.AudioStop();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected override void OnDestroy () {
		base.OnDestroy ();
		// Removes the login handler so a result that arrives after the panel is gone does not
		// reach it. If the handler is not attached, the removal does nothing.
		SaGameData.ShareInstance.eventLoginAccount -= new OnLoginAccount (OnLoginResult);
	}

	public void OnFacebook(){
		SaUIMgr.Current.PlayButtonSound ();

		if (SaGameData.ShareInstance.IsLogin()) {
			SaGameData.ShareInstance.Logout();
			// After logout the award badge is shown again, and its ScaleAction times is set to -1,
			// the same value a failed login sets.
			fbAward.GetComponent<ScaleAction> ().times = -1;
			fbAward.SetActive (true);
		} else {
			// Removing before adding keeps repeated taps from attaching the handler more than
			// once, which would otherwise run OnLoginResult once per tap.
			SaGameData.ShareInstance.eventLoginAccount -= new OnLoginAccount (OnLoginResult);
			SaGameData.ShareInstance.eventLoginAccount += new OnLoginAccount (OnLoginResult);
			SaGameData.ShareInstance.Login();
			fbAward.SetActive (false);
		}
	}

	void OnLoginResult(bool success){
		// The handler detaches itself, so each login attempt is handled exactly once.
		SaGameData.ShareInstance.eventLoginAccount -= new OnLoginAccount (OnLoginResult);

		fbAward.GetComponent<ScaleAction> ().times = success? 0:-1;
		if(!success){
			SaUIMgr.Current.ShowCommonPanel("Login failed", null);
		}
	}

	public void ChangeIcon(){
		// The sprite is chosen by comparing the shown label with the localized "Log Out" text, and
		// the label turns black with a light outline.
		if(fbtext.text==LocalizationManager.GetTranslation ("Log Out")){
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite;
		}else{
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite;
		}
		fbtext.color = new Color32 (0, 0, 0, 255);
		fbtext.GetComponent<Outline>().effectColor = new Color32(255, 255, 255, 128);
	}

	public void ChangeIcon2(){
		if(fbtext.text==LocalizationManager.GetTranslation ("Log Out") && fbLogo.transform.GetComponent<Image> ().sprite==(Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite) && fbtext.color==new Color32 (255, 255, 255, 255)){
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite;
		}
		if(fbtext.text==LocalizationManager.GetTranslation ("Connect") && fbLogo.transform.GetComponent<Image> ().sprite==(Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite) && fbtext.color==new Color32 (255, 255, 255, 255)){
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite;
		}
		
		// Whatever the checks above found, the label ends white with a dark outline, the reverse
		// of ChangeIcon's colours.
		fbtext.color = new Color32 (255, 255, 255, 255);
		fbtext.GetComponent<Outline>().effectColor = new Color32(0, 0, 0, 128);
	}

	public void MoveExitChange(){
		// This chooses the opposite way from ChangeIcon: a "Connect" label gets ui_fm_0.
		if(fbtext.text==LocalizationManager.GetTranslation ("Connect")){
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0", typeof(Sprite)) as Sprite;
		}else{
			fbLogo.transform.GetComponent<Image> ().sprite = Resources.Load ("UI/Sprites/singleMain/ui_fm_0_1", typeof(Sprite)) as Sprite;
		}

		fbtext.color = new Color32 (255, 255, 255, 255);
		fbtext.GetComponent<Outline>().effectColor = new Color32(0, 0, 0, 128);
	}

	public void IsSoundButton(GameObject obj)
	{
		// An unchecked toggle means sound is on, so it stores "true".
		bool isSound = obj.transform.GetComponent<Toggle>().isOn;
		if (!isSound)
		{
			PlayerPrefs.SetString("keySound", "true");        //播放打击声

		}
		else
		{

			PlayerPrefs.SetString("keySound", "false");        //删除播放标识
		}
	}


	public void IsAudioOnButton(GameObject obj)
	{
		// Same inverted mapping as the sound toggle, and the music is started or stopped at once.
		bool isAudio = obj.transform.GetComponent<Toggle>().isOn;
		if (!isAudio)
		{
			PlayerPrefs.SetString("keyAudio", "true");        //音乐
			SaUIMgr.Current.AudioPlay();
		}
		else
		{
			PlayerPrefs.SetString("keyAudio", "false");        //删除音乐标识
			SaUIMgr.Current.AudioStop();
		}
	}

	public void SetSettingPanelClose(){
		Object.Destroy (gameObject);
	}
}
