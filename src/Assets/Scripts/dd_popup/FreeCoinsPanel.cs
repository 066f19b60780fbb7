using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsPanel : SaDialog
{
	public static MonoBehaviour videoSender = null;

	public ArtText taskCoinText;

	public ArtText taskAddText;

	public ArtText videoCoinText;

	public ArtText videoAddText;

	public ArtText cardCoinText;

	public ArtText cardAddText;

	public GameObject videoButton;

	public GameObject tapJoyButton;

	public GameObject chestButton;

	public ArtText watchTimeText;

	public ArtText chestTimeText;

	public GameObject chestInfoOb;

	public GameObject videoInfoOb;

	public CloseCallFun closeCall;

	private GameObject canvas;

	private bool isVideo;

	private int watchCD;

	private int chestCD;

	private float timer;

	private int getCoinButtonId;

	protected void Start ()
	{
		base.Start ();
		this.canvas = GameObject.Find ("Canvas");
		int num = 200;
		int num2 = 50;
		int num3 = 50;
		this.taskAddText.text = "+";
		this.taskCoinText.text = num.ToString ();
		this.videoAddText.text = "+";
		this.videoCoinText.text = num2.ToString ();
		this.cardAddText.text = "+";
		this.cardCoinText.text = num3.ToString ();
		if (SaGameConfig.IsTapjoyFreeCoin () && this.tapJoyButton.activeSelf && SaUIMgr.Current.IsMissionOn ()) {
			SaStaRecord.OnUIShow (SaTokenType.StaIdTextBoard, -1);
		}
		watchCD = SaS3.GetCdFullAdBox ();
		chestCD = SaS3.GetCdFullAdBox ();
		RefreshButtons ();
	}

	private void Update ()
	{
		this.timer += Time.deltaTime;
		if (this.timer >= 1.0f) {
			this.timer = 0.0f;
			this.RefreshButtons ();
		}
	}

	private void RefreshButtons ()
	{
		if (SaGameConfig.IsTapjoyFreeCoin ()) {
			bool flag = SaUIMgr.Current.IsMissionOn ();
			if (flag && !this.tapJoyButton.activeSelf) {
				SaStaRecord.OnUIShow (SaTokenType.StaIdTextBoard, -1);
			}
			this.tapJoyButton.SetActive (flag);
		} else {
			this.tapJoyButton.SetActive (false);
		}
		bool flag2 = false;
		bool flag3 = false;
		if (SaGameConfig.IsVideoFreeCoin ()) {
			string @string = PlayerPrefs.GetString ("keyCoinWatchTime");
			if (@string == string.Empty) {
				flag2 = true;
			} else {
				DateTime t = DateTime.Parse (@string).AddSeconds ((double)watchCD);
				if (DateTime.Compare (DateTime.Now, t) >= 0) {
					flag2 = true;
				} else {
					flag3 = true;
					TimeSpan timeSpan = t - DateTime.Now;
					string str = string.Format ("{0:D2}", timeSpan.Minutes);
					string str2 = string.Format ("{0:D2}", timeSpan.Seconds);
					this.watchTimeText.text = str + ":" + str2;
				}
			}
			if ((SaUIMgr.Current.IsVideoOn () && flag2) || flag3) {
				this.videoButton.SetActive (true);
			} else {
				this.videoButton.SetActive (false);
			}
			this.videoButton.GetComponent<Button> ().interactable = flag2;
			this.videoInfoOb.SetActive (flag2);
			this.watchTimeText.gameObject.SetActive (!flag2);
		} else {
			this.videoButton.SetActive (false);
		}
		bool flag4 = false;
		bool flag5 = false;
		string string2 = PlayerPrefs.GetString ("keyCoinChestTime");
		if (string2 == string.Empty) {
			flag4 = true;
		} else {
			DateTime t2 = DateTime.Parse (string2).AddSeconds ((double)this.chestCD);
			if (DateTime.Compare (DateTime.Now, t2) >= 0) {
				flag4 = true;
			} else {
				flag5 = true;
				TimeSpan timeSpan2 = t2 - DateTime.Now;
				string str3 = string.Format ("{0:D2}", timeSpan2.Minutes);
				string str4 = string.Format ("{0:D2}", timeSpan2.Seconds);
				this.chestTimeText.text = str3 + ":" + str4;
			}
		}
		if ((SaUIMgr.Current.IsChestOn () && flag4) || flag5) {
			this.chestButton.SetActive (true);
		} else {
			this.chestButton.SetActive (false);
		}
		this.chestButton.GetComponent<Button> ().interactable = flag4;
		this.chestInfoOb.SetActive (flag4);
		this.chestTimeText.gameObject.SetActive (!flag4);
	}

	public bool IsWaitTimeForVideoOn ()
	{
		bool result = false;
		if (!SaGameConfig.IsVideoFreeCoin ()) {
			result = false;
		} else {
			int cdFullAdBox = SaS3.GetCdFullAdBox ();
			string @string = PlayerPrefs.GetString ("keyCoinWatchTime");
			if (@string == string.Empty) {
				result = false;
			} else {
				DateTime t = DateTime.Parse (@string).AddSeconds ((double)cdFullAdBox);
				if (DateTime.Compare (DateTime.Now, t) >= 0) {
					result = false;
				} else {
					result = true;
				}
			}
		}
		return result;
	}

	public bool IsWaitTimeForChestOn ()
	{
		bool result = false;
		int cdFullAdBox = SaS3.GetCdFullAdBox ();
		string @string = PlayerPrefs.GetString ("keyCoinChestTime");
		if (@string == string.Empty) {
			result = false;
		} else {
			DateTime t = DateTime.Parse (@string).AddSeconds ((double)cdFullAdBox);
			if (DateTime.Compare (DateTime.Now, t) >= 0) {
				result = false;
			} else {
				result = true;
			}
		}
		return result;
	}

	public void OnWatchVideo ()
	{
		SaUIMgr.Current.PlayButtonSound ();
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null) {
			this.canvas.GetComponent<AudioSource> ().Stop ();
		}
		if (DDJni.IsVideoOnlyReady ()) {
			this.isVideo = true;
			Platform.UnityMessenger.eventRewardedVideoResult += new OnUnityMessengerBool (this.videoDismiss);
			int a = (int)SaTokenType.StaIdTalkingBubble;
			string token = DGSta.GetToken ((int)(SaTokenType)a, -1);
			SaUIMgr.ShowVideoOnly (token);
		} else {
			this.isVideo = false;
			SaUIMgr.Current.ShowCommonPanel ("Sorry, video is not available", null, null, false);
		}
	}

	private void videoDismiss (bool result)
	{		
		Platform.UnityMessenger.eventRewardedVideoResult -= new OnUnityMessengerBool (this.videoDismiss);
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null && !this.canvas.GetComponent<AudioSource> ().isPlaying) {
			this.canvas.GetComponent<AudioSource> ().Play ();
		}
		if (this.isVideo) {
			if (result) {
				this.getCoinButtonId = 1;
				for (int i = 0; i < 5; i++) {
					if (i > 0) {
						base.Invoke ("createFlyCoin", 0.05f * (float)i);
					} else {
						createFlyCoin ();
					}
				}
				int @int = PlayerPrefs.GetInt ("keyCoins");
				UIUserDatasMgr.SetCoin (@int + 50, true);
				this.SetWatchTime ();
			} else {
				this.RefreshButtons ();
			}
		}
	}

	public void ClosePanel ()
	{
		SaUIMgr.Current.PlayCloseSound ();
		if (closeCall != null) {
			this.closeCall ();
		}
		UnityEngine.Object.Destroy (gameObject);
	}

	public void OnTaskCall ()
	{
		SaUIMgr.Current.PlayButtonSound ();
		SaStaRecord.OnUIClick (SaTokenType.StaIdTextBoard, -1);
		if (DDJni.HasTapjoyRewards ()) {
			this.getCoinButtonId = 0;
			DDJni.ShowTapjoyRewards ();
		} else {
			DDJni.CacheTapjoyRewards ();
			DDJni.ShowSystemAlert ("Sorry", "no coin task now!", "OK");
		}
		if (closeCall != null) closeCall ();
		UnityEngine.Object.Destroy (gameObject);
	}

	public void OnCardCall ()
	{
		this.getCoinButtonId = 2;
		SaUIMgr.Current.PlayButtonSound ();
		ShowFlop (FlopType.Coin, new OnFlopFinish (this.OnFlopFinish));
		this.SetChestTime ();
	}

	public void ShowFlop (FlopType type, OnFlopFinish callback)
	{
		GameObject gameObject = GameObject.Find ("Canvas");
		GameObject gameObject2 = UnityEngine.Object.Instantiate (Resources.Load ("FlopPanel", typeof(GameObject))) as GameObject;
		gameObject2.transform.SetParent (gameObject.transform, false);
		gameObject2.GetComponent<FlopPanel> ().type = type;
		gameObject2.GetComponent<FlopPanel> ().callback = callback;
	}

	private void OnFlopFinish (int resultNum)
	{
		for (int i = 0; i < 5; i++) {
			if (i > 0) {
				base.Invoke ("createFlyCoin", 0.05f * (float)i);
			} else {
				createFlyCoin ();
			}
		}
		int @int = PlayerPrefs.GetInt ("keyCoins");
		UIUserDatasMgr.SetCoin (@int + resultNum, true);
	}

	private void createFlyCoin ()
	{
		GameObject gameObject = GameObject.Find ("Canvas");
		string path = "UI/CoinEnergyFlyAnimCtrlPre";
		UnityEngine.Object original = Resources.Load (path, typeof(GameObject));
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate (original);
		gameObject2.transform.SetParent (gameObject.transform, false);
		Vector3 vector = base.transform.Find ("Bg").gameObject.transform.position;
		if (this.getCoinButtonId == 0) {
			vector = this.tapJoyButton.transform.Find ("taskinfo/coinSp").gameObject.transform.position;
		} else if (this.getCoinButtonId == 1) {
			vector = this.videoInfoOb.transform.Find ("coinSp").gameObject.transform.position;
		} else if (this.getCoinButtonId == 2) {
			vector = this.chestInfoOb.transform.Find ("coinSp").gameObject.transform.position;
		}
		Vector3 vector2 = base.transform.Find ("coinBgSp/coinIconSp").gameObject.transform.position;
		gameObject2.transform.position = vector;
		gameObject2.GetComponent<CoinFlyAni> ().iconindex = 0;
		gameObject2.GetComponent<CoinFlyAni> ().SetCoinsFly (vector, vector2);
	}

	private void SetWatchTime ()
	{
		string value = DateTime.Now.ToString ("o");
		PlayerPrefs.SetString ("keyCoinWatchTime", value);
		this.RefreshButtons ();
	}

	private void SetChestTime ()
	{
		string value = DateTime.Now.ToString ("o");
		PlayerPrefs.SetString ("keyCoinChestTime", value);
		this.RefreshButtons ();
	}
}
