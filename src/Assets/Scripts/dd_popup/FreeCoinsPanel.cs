/*
 * Offers three free-coin sources (an offer-wall task, a rewarded video and a card flip) and keeps
 * their buttons current by calling RefreshButtons at start and about once a second from Update.
 * Video and card cooldowns are kept as round-trip timestamps in PlayerPrefs. A source is ready
 * when no time is stored, or once the stored time plus the cooldown from SaS3.GetCdFullAdBox has
 * passed. A granted reward spawns five staggered flying coins from the button that earned it,
 * chosen by getCoinButtonId, and adds coins through UIUserDatasMgr.SetCoin.
 */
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

	/// <summary>
	/// Cooldowns in seconds, read once in Start; IsWaitTimeForVideoOn and IsWaitTimeForChestOn read
	/// SaS3.GetCdFullAdBox afresh on each call instead.
	/// </summary>
	private int watchCD;

	private int chestCD;

	private float timer;

	/// <summary>
	/// 0 means task, 1 video and 2 card; createFlyCoin uses it to choose where coins start, and any
	/// other value starts them at "Bg".
	/// </summary>
	private int getCoinButtonId;

	protected void Start ()
	{
		base.Start ();
		this.canvas = GameObject.Find ("Canvas");
		// These amounts are only displayed; the video grant adds a fixed 50 in videoDismiss, and
		// the card grant adds whatever the flop result is.
		int taskCoins = 200;
		int videoCoins = 50;
		int cardCoins = 50;
		this.taskAddText.text = "+";
		this.taskCoinText.text = taskCoins.ToString ();
		this.videoAddText.text = "+";
		this.videoCoinText.text = videoCoins.ToString ();
		this.cardAddText.text = "+";
		this.cardCoinText.text = cardCoins.ToString ();
		// RefreshButtons logs the show event only when the task button goes from inactive to
		// active, so a button already active at start is logged here instead.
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
			bool missionOn = SaUIMgr.Current.IsMissionOn ();
			// Logging only on the inactive-to-active transition keeps the once-a-second refresh
			// from logging on every tick.
			if (missionOn && !this.tapJoyButton.activeSelf) {
				SaStaRecord.OnUIShow (SaTokenType.StaIdTextBoard, -1);
			}
			this.tapJoyButton.SetActive (missionOn);
		} else {
			this.tapJoyButton.SetActive (false);
		}
		bool watchReady = false;
		bool watchWaiting = false;
		if (SaGameConfig.IsVideoFreeCoin ()) {
			string watchTime = PlayerPrefs.GetString ("keyCoinWatchTime");
			// An empty stored time means the source was never used, so it is ready at once.
			if (watchTime == string.Empty) {
				watchReady = true;
			} else {
				// Example: stored 10:00:00 and watchCD 300 make the video ready from 10:05:00; at
				// 10:03:20 the label reads "01:40". Only the Minutes and Seconds components are
				// formatted, so hours are not shown.
				DateTime t = DateTime.Parse (watchTime).AddSeconds ((double)watchCD);
				if (DateTime.Compare (DateTime.Now, t) >= 0) {
					watchReady = true;
				} else {
					watchWaiting = true;
					TimeSpan timeSpan = t - DateTime.Now;
					string min = string.Format ("{0:D2}", timeSpan.Minutes);
					string sec = string.Format ("{0:D2}", timeSpan.Seconds);
					this.watchTimeText.text = min + ":" + sec;
				}
			}
			// The button stays visible during the countdown even when no video is on, but it is
			// disabled and shows the timer in place of the info.
			if ((SaUIMgr.Current.IsVideoOn () && watchReady) || watchWaiting) {
				this.videoButton.SetActive (true);
			} else {
				this.videoButton.SetActive (false);
			}
			this.videoButton.GetComponent<Button> ().interactable = watchReady;
			this.videoInfoOb.SetActive (watchReady);
			this.watchTimeText.gameObject.SetActive (!watchReady);
		} else {
			this.videoButton.SetActive (false);
		}
		bool chestReady = false;
		bool chestWaiting = false;
		// Unlike the video branch, the chest branch has no config check and always runs.
		string chestTime = PlayerPrefs.GetString ("keyCoinChestTime");
		if (chestTime == string.Empty) {
			chestReady = true;
		} else {
			DateTime t = DateTime.Parse (chestTime).AddSeconds ((double)this.chestCD);
			if (DateTime.Compare (DateTime.Now, t) >= 0) {
				chestReady = true;
			} else {
				chestWaiting = true;
				TimeSpan timeSpan = t - DateTime.Now;
				string min = string.Format ("{0:D2}", timeSpan.Minutes);
				string sec = string.Format ("{0:D2}", timeSpan.Seconds);
				this.chestTimeText.text = min + ":" + sec;
			}
		}
		if ((SaUIMgr.Current.IsChestOn () && chestReady) || chestWaiting) {
			this.chestButton.SetActive (true);
		} else {
			this.chestButton.SetActive (false);
		}
		this.chestButton.GetComponent<Button> ().interactable = chestReady;
		this.chestInfoOb.SetActive (chestReady);
		this.chestTimeText.gameObject.SetActive (!chestReady);
	}

	/// <summary>
	/// Uses the same readiness test as RefreshButtons but answers "still counting down": false when
	/// the feature is off, when the time was never set, or once the cooldown has passed.
	/// </summary>
	public bool IsWaitTimeForVideoOn ()
	{
		bool result = false;
		if (!SaGameConfig.IsVideoFreeCoin ()) {
			result = false;
		} else {
			int cdFullAdBox = SaS3.GetCdFullAdBox ();
			string watchTime = PlayerPrefs.GetString ("keyCoinWatchTime");
			if (watchTime == string.Empty) {
				result = false;
			} else {
				DateTime t = DateTime.Parse (watchTime).AddSeconds ((double)cdFullAdBox);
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
		string chestTime = PlayerPrefs.GetString ("keyCoinChestTime");
		if (chestTime == string.Empty) {
			result = false;
		} else {
			DateTime t = DateTime.Parse (chestTime).AddSeconds ((double)cdFullAdBox);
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
		// Music on the canvas is stopped for the video; videoDismiss restarts it if it is not
		// playing.
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null) {
			this.canvas.GetComponent<AudioSource> ().Stop ();
		}
		if (DDJni.IsVideoOnlyReady ()) {
			this.isVideo = true;
			// Subscribes on each successful click; videoDismiss unsubscribes on the first result,
			// so each subscription is handled once.
			Platform.UnityMessenger.eventRewardedVideoResult += new OnUnityMessengerBool (this.videoDismiss);
			string token = DGSta.GetToken ((int)SaTokenType.StaIdTalkingBubble, -1);
			SaUIMgr.ShowVideoOnly (token);
		} else {
			this.isVideo = false;
			SaUIMgr.Current.ShowCommonPanel ("Sorry, video is not available", null, null, false);
		}
	}

	private void videoDismiss (bool result)
	{		
		// A new delegate built for the same instance method compares equal to the one added, so
		// this removes that subscription.
		Platform.UnityMessenger.eventRewardedVideoResult -= new OnUnityMessengerBool (this.videoDismiss);
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null && !this.canvas.GetComponent<AudioSource> ().isPlaying) {
			this.canvas.GetComponent<AudioSource> ().Play ();
		}
		if (this.isVideo) {
			if (result) {
				this.getCoinButtonId = 1;
				// The first coin spawns now and the rest follow by name via Invoke, at 0.05, 0.10,
				// 0.15 and 0.20 seconds.
				for (int i = 0; i < 5; i++) {
					if (i > 0) {
						base.Invoke ("createFlyCoin", 0.05f * (float)i);
					} else {
						createFlyCoin ();
					}
				}
				// Reads the balance from the "keyCoins" pref and adds 50; SetWatchTime then starts
				// the video cooldown and refreshes the buttons.
				int coins = PlayerPrefs.GetInt ("keyCoins");
				UIUserDatasMgr.SetCoin (coins + 50, true);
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
		// The panel closes after either branch, whether or not rewards were shown.
		if (closeCall != null) closeCall ();
		UnityEngine.Object.Destroy (gameObject);
	}

	public void OnCardCall ()
	{
		// Set before the flop opens so the coins later fly from the chest button.
		this.getCoinButtonId = 2;
		SaUIMgr.Current.PlayButtonSound ();
		ShowFlop (FlopType.Coin, new OnFlopFinish (this.OnFlopFinish));
		// The chest cooldown starts when the flop opens, not when it finishes.
		this.SetChestTime ();
	}

	public void ShowFlop (FlopType type, OnFlopFinish callback)
	{
		GameObject canvasGO = GameObject.Find ("Canvas");
		// The FlopPanel prefab comes from Resources; its callback later passes the coin amount won
		// to OnFlopFinish.
		GameObject panelGO = UnityEngine.Object.Instantiate (Resources.Load ("FlopPanel", typeof(GameObject))) as GameObject;
		panelGO.transform.SetParent (canvasGO.transform, false);
		panelGO.GetComponent<FlopPanel> ().type = type;
		panelGO.GetComponent<FlopPanel> ().callback = callback;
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
		int coins = PlayerPrefs.GetInt ("keyCoins");
		UIUserDatasMgr.SetCoin (coins + resultNum, true);
	}

	private void createFlyCoin ()
	{
		GameObject canvas = GameObject.Find ("Canvas");
		string path = "UI/CoinEnergyFlyAnimCtrlPre";
		UnityEngine.Object original = Resources.Load (path, typeof(GameObject));
		GameObject flyCoin = (GameObject)UnityEngine.Object.Instantiate (original);
		flyCoin.transform.SetParent (canvas.transform, false);
		Vector3 startPos = base.transform.Find ("Bg").gameObject.transform.position;
		if (this.getCoinButtonId == 0) {
			startPos = this.tapJoyButton.transform.Find ("taskinfo/coinSp").gameObject.transform.position;
		} else if (this.getCoinButtonId == 1) {
			startPos = this.videoInfoOb.transform.Find ("coinSp").gameObject.transform.position;
		} else if (this.getCoinButtonId == 2) {
			startPos = this.chestInfoOb.transform.Find ("coinSp").gameObject.transform.position;
		}
		// Every coin flies to this panel's coinBgSp/coinIconSp, whatever its start point.
		Vector3 targetPos = base.transform.Find ("coinBgSp/coinIconSp").gameObject.transform.position;
		flyCoin.transform.position = startPos;
		flyCoin.GetComponent<CoinFlyAni> ().iconindex = 0;
		flyCoin.GetComponent<CoinFlyAni> ().SetCoinsFly (startPos, targetPos);
	}

	private void SetWatchTime ()
	{
		// The "o" round-trip format lets DateTime.Parse in RefreshButtons and the IsWaitTime
		// methods read the value back unchanged.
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
