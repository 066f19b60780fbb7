/*
 * Acts as the scene's UI and audio hub. Awake publishes the instance through Current, loads the
 * level's base data, and starts or stops background music from the keyAudio preference. Panel
 * methods instantiate a prefab, set callbacks or values on its component, and parent it under the
 * object named "Canvas". The FB features (invite, ask for lives, send lives, share) check login
 * first; if not logged in they store themselves in fbCallback and call Login, and OnLogin reruns
 * them after a successful login. Platform events for purchases, currency, promotion codes and
 * rewarded video are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using UnityEngine.SceneManagement;

public class SaUIMgr : MonoBehaviour {
	
	/// <summary>
	/// These one-shot clips are played through PlaySound on the object named "AudioSound".
	/// </summary>
	public AudioClip buttonSound;
	public AudioClip closeSound;
	public AudioClip popSound;
	public AudioClip loadingSound;
	/// <summary>
	/// PlayGameSound looks up entries by clip name.
	/// </summary>
	public AudioClip[] gameSound;
	
	public GameObject prefabCommonPanel;
	public GameObject prefabSendFB;
	public GameObject prefabMailBox;

	public GameObject	prefabTaskPanel;
	public GameObject prefabBuyItemPanel;
	public GameObject prefabWinTransitPanel;
	public GameObject prefabShowTransitPanel;
	public GameObject prefabStopAndSettingsPanel;

	public GameObject prefabCompleteCountScenePanel;
	public GameObject prefabGameOverTryAgainPanel;
	public GameObject prefabYaYiGameOverPanel;
	
	public GameObject buyCoinScenePanel;

	public GameObject BuyEnergyPanel;
	public GameObject ContinueAskPanel;

	public GameObject prefabFreeCoinsPanel;


	public GameObject prefabConfirmPannel;

	
	public Texture iconSys;
	public Texture iconUser;

	public Texture iconInvite;

	public ButtonState stateFBSend;
	public ButtonState stateFBAccept;
	public ButtonState stateFBInvite;

	public GameObject AudioMgr;
	public GameObject AudioMgr2;

	/// <summary>
	/// Listeners receive the kind of UI element to refresh plus an optional amount, which defaults
	/// to 0.
	/// </summary>
	public delegate void RefreshUIEvent(RefreshUIType uiType, int add = 0);
	public event RefreshUIEvent refreshUI;
	/// <summary>
	/// Raises refreshUI only when at least one handler is attached, so a call with no listeners
	/// does nothing.
	/// </summary>
	public void RefreshUI(RefreshUIType uiType, int add = 0) {
		if(refreshUI != null) {
            refreshUI(uiType, add);
		}
	}

	/// <summary>
	/// Holds an action to run after a successful login. OnLogin clears it after calling it, so it
	/// runs once.
	/// </summary>
	private Func0 fbCallback;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Other classes and the static helpers reach the live
    /// instance through Current, which is null when no instance exists.
    /// </summary>
    private static SaUIMgr current;
    public static SaUIMgr Current { get { return current; }}
	
	/// <summary>
	/// Holds the users of the current ask-for-lives request between the game request result and the
	/// mail result. It is reset to null once the mail result arrives.
	/// </summary>
	private string[] usersReq;
	/// <summary>
	/// Does the same job as usersReq for the send-lives flow.
	/// </summary>
	private string[] usersGive;

	/// <summary>
	/// Stops OnKeyInvalid from being attached twice, since both OnEnable and Start try to attach
	/// it. OnDisable clears the flag so the next enable can attach it again.
	/// </summary>
	private bool eventKeyInvalid;

	[HideInInspector]
	public LevelBaseData lBaseData;
    /// <summary>
    /// Current is set first so it is available to other objects' Start methods. The keyAudio
    /// preference reads as "true" when it has never been saved.
    /// </summary>
    void Awake () {
        current = this;
        lBaseData = UIDatasMgr.GetInstance().GetLeveBaseDataByLevelId(GGlobeVarible.Instance.levelIndex);
        string audioStr = PlayerPrefs.GetString("keyAudio", "true");
        if (audioStr == "true")
        {
            SaUIMgr.Current.AudioPlay();
        }
        else
        {
            SaUIMgr.Current.AudioStop();
        }

    }
	
	void Start() {
		// Retries the attachment from OnEnable in case SaIServer.Current was still null at enable
		// time. On this path only the key-invalid handler is attached.
		if(!eventKeyInvalid && SaIServer.Current != null) {
			eventKeyInvalid = true;
			SaIServer.Current.eventKeyInvalid += OnKeyInvalid;
		}

		// Promotion codes are parsed as a JSON array. Anything that is not an array is ignored,
		// and each element is cast to string and passed to CheckPromotion.
		string strPromotionCode = DGFacebook.GetPromotionCodes();
		if(strPromotionCode != null && strPromotionCode.Length > 0) {
			JsonData data = JsonMapper.ToObject(strPromotionCode);
			if(data != null && data.IsArray) {
				for(int i = 0; i < data.Count; i ++) {
					CheckPromotion((string)data[i]);
				}
			}
		}
	}
	
	void OnDestroy() {
		if(current != null) {

		}
		current = null;
	}

	/// <summary>
	/// Only a successful login runs the pending action. A failed login leaves fbCallback set, so
	/// the next successful login still runs it.
	/// </summary>
	void OnLogin(bool success) {
		if(success) {
			DGSta.OnFBLogin();			
			if(fbCallback != null) {
				fbCallback();
				fbCallback = null;
			}
		}
	}
	void OnLogout() {
		SaMailData.ShareInstance.ClearMail();
	}
	
	void OnKeyInvalid() {
		SaUIMgr.Current.ShowCommonPanel("Login status is out of date, please log in again.");
	}
	
	/// <summary>
	/// Adds the reward to the coins stored under keyCoins (0 if absent) and saves the total through
	/// UIUserDatasMgr.
	/// </summary>
	void OnTapjoyAddCurrency(int value) {
		int coins = PlayerPrefs.GetInt("keyCoins");
		UIUserDatasMgr.SetCoin(coins + value, true);
	}
	
	/// <summary>
	/// A null error means success. Every successful purchase turns off ads and shows the thanks
	/// panel. Stats and the coin animation run only when the sku is found in SaConst.skus, whose
	/// index also picks the price. For example, a sku at index 2 records SaConst.money[2] and
	/// animates pack 2.
	/// </summary>
	void OnIabPurchaseFinished(string sku, string error) {
		if(error == null) {
            int buyIndex = Utils.ArrayIndexOf(SaConst.skus, sku);
            DDJni.ShowAD(false, false, string.Empty, 0);
			SaUIMgr.Current.ShowCommonPanel("Thanks for your purchase! Play with no ads.");
			if(buyIndex != -1) {
				SaStaRecord.OnPay(SaConst.money[buyIndex]);
                buyCoinScenePurchaseSucced(buyIndex);
			}
		}
	}

    /// <summary>
    /// Each handler added here is removed in OnDisable, which keeps subscriptions balanced across
    /// enable and disable cycles.
    /// </summary>
    void OnEnable()
    {
		SceneManager.sceneLoaded += OnSceneLoaded;

		Platform.UnityMessenger.eventPlatformPromotionCode += CheckPromotion;
		Platform.UnityMessenger.eventIabPurchaseFinished += OnIabPurchaseFinished;
		Platform.UnityMessenger.eventTapjoyAddCurrency += OnTapjoyAddCurrency;
		Platform.UnityMessenger.eventRewardedVideoResult += OnVideoDismiss;
		// The login and logout handlers are attached together with the key-invalid handler. This
		// happens only when the server object exists and the guard flag is clear.
		if(!eventKeyInvalid && SaIServer.Current != null) {
			eventKeyInvalid = true;
			SaIServer.Current.eventKeyInvalid += OnKeyInvalid;
			SaGameData.ShareInstance.eventLoginAccount += OnLogin;
			SaGameData.ShareInstance.eventLogoutAccount += OnLogout;
		}
    }
	void OnDisable() {
		SceneManager.sceneLoaded -= OnSceneLoaded;

		Platform.UnityMessenger.eventPlatformPromotionCode -= CheckPromotion;
		Platform.UnityMessenger.eventIabPurchaseFinished -= OnIabPurchaseFinished;
		Platform.UnityMessenger.eventTapjoyAddCurrency -= OnTapjoyAddCurrency;
		Platform.UnityMessenger.eventRewardedVideoResult -= OnVideoDismiss;
		// The flag is cleared before the null check, so a later OnEnable or Start can attach the
		// handlers again.
		eventKeyInvalid = false;
		if(SaIServer.Current != null) {
			SaIServer.Current.eventKeyInvalid -= OnKeyInvalid;
			SaGameData.ShareInstance.eventLoginAccount -= OnLogin;
			SaGameData.ShareInstance.eventLogoutAccount -= OnLogout;
		}
	}
	public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		
    }

	
    /// <summary>
    /// Does nothing unless the keySound preference is "true" (the default). With no target given it
    /// finds "AudioSound" and plays only if that object has an AudioSource. PlayOneShot lets clips
    /// overlap.
    /// </summary>
    public void PlaySound(AudioClip clip, GameObject canvasGO = null, float volumeScale = 1f)
    {
        string audioStr = PlayerPrefs.GetString("keySound", "true");
        if (audioStr == "true")
        {
            if (canvasGO == null)
            {
                canvasGO = GameObject.Find("AudioSound");
            }
            if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
                canvasGO.GetComponent<AudioSource>().PlayOneShot(clip, volumeScale);
        }
    }
    public void PlayButtonSound()
    {
        PlaySound(buttonSound);
    }

    public void PlayCloseSound()
    {
        PlaySound(closeSound);
    }

    public void PlayPoPSound()
    {
        PlaySound(popSound);
    }

    public void PlayLoadingSound()
    {
        PlaySound(loadingSound);
    }

    /// <summary>
    /// Compares each clip's asset name. Every matching entry is played, and an unknown name plays
    /// nothing.
    /// </summary>
    public void PlayGameSound(string name, float volumeScale = 1f)
    {
        for (int i = 0; i != gameSound.Length; i++)
        {
            if (gameSound[i].name == name)
            {
                PlaySound(gameSound[i], null, volumeScale);
            }
        }
    }

    /// <summary>
    /// The music helpers default to the object named "AudioMgr". Pausing happens only when music is
    /// enabled and the source is playing.
    /// </summary>
    public void PauseAudio(GameObject canvasGO = null)
    {
        string audioStr = PlayerPrefs.GetString("keyAudio", "true");
        if (audioStr == "true")
        {
            if (canvasGO == null)
            {
                canvasGO = GameObject.Find("AudioMgr");
            }
            if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
            {
                if (canvasGO.GetComponent<AudioSource>().isPlaying)
                {
                    canvasGO.GetComponent<AudioSource>().Pause();
                }
            }
        }
    }

    /// <summary>
    /// Resumes through AudioPlay, which continues a paused source and respects the keyAudio
    /// preference.
    /// </summary>
    public void ResumeAudio(GameObject canvasGO = null)
    {
       AudioPlay(canvasGO);
    }

    /// <summary>
    /// Stops the music whatever the keyAudio preference is, unlike AudioPlay and PauseAudio.
    /// </summary>
    public void AudioStop(GameObject canvasGO = null)
    {
        if (canvasGO == null)
        {
            canvasGO = GameObject.Find("AudioMgr");
        }
        if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
        {
            canvasGO.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Swaps the clip only when it differs, so passing the current clip does not restart it.
    /// AudioPlay then starts it only if music is enabled and the source is idle.
    /// </summary>
    public void AudioChange(AudioClip clip,GameObject canvasGO = null)
    {
        if (canvasGO == null)
        {
            canvasGO = GameObject.Find("AudioMgr");
        }
        if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
        {
            if (canvasGO.GetComponent<AudioSource>().clip != clip)
            {
                canvasGO.GetComponent<AudioSource>().clip = clip;
            }
            AudioPlay(canvasGO);
        }
    }
    /// <summary>
    /// The value replaces the source's volume rather than scaling it.
    /// </summary>
    public void ChangeAudioVol(float volumeScale = 1f, GameObject canvasGO = null)
    {
        if (canvasGO == null)
        {
            canvasGO = GameObject.Find("AudioMgr");
        }
        if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
        {
            canvasGO.GetComponent<AudioSource>().volume = volumeScale;
        }
    }
    
    /// <summary>
    /// Play is called only when the source is idle, so repeated calls do not restart the track.
    /// </summary>
    public void AudioPlay(GameObject canvasGO = null)
    {
        string audioStr = PlayerPrefs.GetString("keyAudio", "true");
        if (audioStr == "true")
        {
            if (canvasGO == null)
            {
                canvasGO = GameObject.Find("AudioMgr");
            }
            if (canvasGO != null && canvasGO.GetComponent<AudioSource>() != null)
            {
                if (!canvasGO.GetComponent<AudioSource>().isPlaying)
                {
                    canvasGO.GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Needs an object named "Canvas" in the scene. The panel's fields are set right after
    /// Instantiate, before the panel's Start runs.
    /// </summary>
    public void ShowCommonPanel(string contentStr, Sprite contentSp = null, OnDialogDismiss callback = null, bool showClose = false)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabCommonPanel);
        panelGO.transform.SetParent(canvasGO.transform, false);
        panelGO.GetComponent<CommonPanel>().contentStr = contentStr;
        panelGO.GetComponent<CommonPanel>().contentSp = contentSp;
        panelGO.GetComponent<CommonPanel>().delegateDismiss = callback;
        panelGO.GetComponent<CommonPanel>().showClose = showClose;
    }
	/// <summary>
	/// The invite link and image passed to Invite are fixed strings.
	/// </summary>
	public void ShowFBInviteDialog() {
		if(!SaGameData.ShareInstance.IsLogin()) {
			fbCallback = ShowFBInviteDialog;
			SaGameData.ShareInstance.Login();
			return;
		}
		SaGameData.ShareInstance.Invite("https://invite.example/app", "http://assets.example/game/fb.jpg");
	}	

	/// <summary>
	/// Receives the result of the SendFB picker. With at least one selected friend it sends a game
	/// request and waits for eventGameRequest; a null or empty selection ends the flow.
	/// </summary>
	void OnSendFBReqGameResult(SaAccount[] users) {
		if(users != null && users.Length > 0) {
			SaGameData.ShareInstance.eventGameRequest += OnSendReqGameRequestResult;
			SaGameData.ShareInstance.SendRequest("Gain lives", "My life has been run out , please help me.", users, SaGameRequestFilter.SaGameRequestFilterNone);
		}
	}
	/// <summary>
	/// Each handler in this chain detaches itself first, so a later flow does not fire it twice.
	/// The users the request reached are stored and sent a mail request.
	/// </summary>
	void OnSendReqGameRequestResult(string[] users) {
		SaGameData.ShareInstance.eventGameRequest -= OnSendReqGameRequestResult;
		if(users != null && users.Length > 0) {
			this.usersReq = users;
			SaMailData.ShareInstance.eventMailSent += OnSendReqMaleResult;
			SaMailData.ShareInstance.SendMailReq(users);
		}
	}
	/// <summary>
	/// Only a successful mail marks the stored users as asked through AddReqs. usersReq is cleared
	/// either way.
	/// </summary>
	void OnSendReqMaleResult(JsonData postData, bool success) {
		SaMailData.ShareInstance.eventMailSent -= OnSendReqMaleResult;
		if(success && usersReq != null && usersReq.Length > 0) {
			SaGameData.ShareInstance.AddReqs(usersReq);
		}
		usersReq = null;
	}

	/// <summary>
	/// Friends to ask come from FriendsReq. The text and the result handler are set on the panel
	/// before Show is called.
	/// </summary>
	public void ShowFBSendReqDialog() {
		if(!SaGameData.ShareInstance.IsLogin()) {
			fbCallback = ShowFBSendReqDialog;
			SaGameData.ShareInstance.Login();
			return;
		}

		SaAccount[] accounts = SaGameData.ShareInstance.FriendsReq;
		GameObject fbGO = Instantiate(prefabSendFB);
		SendFB sendFB = fbGO.GetComponent<SendFB>();
		sendFB.SetFriends(accounts);
		sendFB.title.text = "Gain lives";
		sendFB.description.text = "It is good. Today, you have asked all your friends for lives.";
		sendFB.eventResult = OnSendFBReqGameResult;
		sendFB.Show(null);
	}

	/// <summary>
	/// Follows the same chain as asking for lives, but for giving: game request, then stats, mail,
	/// and finally AddGives.
	/// </summary>
	void OnSendFBGiveGameResult(SaAccount[] users) {
		if(users != null && users.Length > 0) {
			SaGameData.ShareInstance.eventGameRequest += OnSendGiveGameRequestResul;
			SaGameData.ShareInstance.SendRequest("Send Lives", "Have a good time!", users, SaGameRequestFilter.SaGameRequestFilterNone);
		}
	}
	void OnSendGiveGameRequestResul(string[] users) {
		SaGameData.ShareInstance.eventGameRequest -= OnSendGiveGameRequestResul;
		if(users != null && users.Length > 0) {
			DGSta.OnFBSendGives();
			this.usersGive = users;
			SaMailData.ShareInstance.eventMailSent += OnSendGiveMaleResult;
			SaMailData.ShareInstance.SendMailGive(users);
		}
	}
	void OnSendGiveMaleResult(JsonData postData, bool success) {
		SaMailData.ShareInstance.eventMailSent -= OnSendGiveMaleResult;
		if(success && usersGive != null && usersGive.Length > 0) {
			SaGameData.ShareInstance.AddGives(usersGive);
		}
		usersGive = null;
	}
	/// <summary>
	/// Works like ShowFBSendReqDialog, but uses FriendsGive and the give chain.
	/// </summary>
	public void ShowFBSendGiveDialog() {
		if(!SaGameData.ShareInstance.IsLogin()) {
			fbCallback = ShowFBSendGiveDialog;
			SaGameData.ShareInstance.Login();
			return;
		}
		
		SaAccount[] accounts = SaGameData.ShareInstance.FriendsGive;
		GameObject fbGO = Instantiate(prefabSendFB);
		SendFB sendFB = fbGO.GetComponent<SendFB>();
		sendFB.SetFriends(accounts);
		sendFB.title.text = "Send Lives";
		sendFB.description.text = "It is good. Today, you have sent lives to all your friends.";
		sendFB.eventResult = OnSendFBGiveGameResult;
		sendFB.Show(null);
	}


	public void ShowMailBox() {
		GameObject mailGO = Instantiate(prefabMailBox);
		MailBox mailBox = mailGO.GetComponent<MailBox>();
		mailBox.Show(null);
	}
	
	void OnInvite(InviteFB invite) {
		ShowFBInviteDialog();
		invite.OnDismiss();
	}

	/// <summary>
	/// The share reward is granted at most once, because ShareRewards is set before the reward mail
	/// is sent. A failed share grants nothing.
	/// </summary>
	void OnShareResult(bool success) {
		SaGameData.ShareInstance.eventShare -= OnShareResult;
		if(success && !SaGameData.ShareInstance.ShareRewards) {
			SaGameData.ShareInstance.ShareRewards = true;
			SaMailData.ShareInstance.SendMailRewardShare();
		}
	}
	/// <summary>
	/// Attaches OnShareResult on each call; the handler detaches itself when the result arrives.
	/// </summary>
	public void ShareFB() {
		if(!SaGameData.ShareInstance.IsLogin()) {
			fbCallback = ShareFB;
			SaGameData.ShareInstance.Login();
			return;
		}
		SaGameData.ShareInstance.eventShare += OnShareResult;
		SaGameData.ShareInstance.Share("It is a fantastic game, come and join us!", "https://play.google.com/store/apps/details?id=com.example.crazydentist2match3game");
    }
	void OnShare(InviteFB invite) {
		ShareFB();
		invite.OnDismiss();
	}
	void OnLogin(InviteFB invite) {
		SaGameData.ShareInstance.Login();
		invite.OnDismiss();
	}

	/// <summary>
	/// Every non-null code is recorded in stats, including repeats. A new code is stored and saved
	/// locally. The invite reward mail is sent only when that code becomes the first stored one
	/// (promotions length 1), so a second distinct code earns nothing more.
	/// </summary>
	public void CheckPromotion(string code) {
		if(code != null) {
			SaStaRecord.OnFBSpread(code);
			if(! SaGameData.ShareInstance.ContainPromotionCode(code)) {
				SaGameData.ShareInstance.AddPromotionCode(code);
				SaGameData.ShareInstance.SaveOnLocal();
				if(SaGameData.ShareInstance.promotions.Length == 1) {
					SaMailData.ShareInstance.SendMailRewardInvited();
				}
			}
		}
	}

	/// <summary>
	/// Loads the FlopPanel prefab from Resources by name instead of from a serialized field.
	/// </summary>
	public void ShowFlop(FlopType type, OnFlopFinish callback) {
		GameObject canvasGO = GameObject.Find("Canvas");
		GameObject panelGO = Instantiate(Resources.Load("FlopPanel", typeof(GameObject))) as GameObject;
		panelGO.transform.SetParent(canvasGO.transform, false);
		panelGO.GetComponent<FlopPanel>().type = type;
		panelGO.GetComponent<FlopPanel>().callback = callback;
	}

    public void SetGameOverPanel()
    {
    }

    /// <summary>
    /// Five or more hearts open the level task panel; fewer open the energy panel. For example, 4
    /// hearts lead to SetBuyEnergyPanel(null).
    /// </summary>
    public void SetStartPanel(bool bInGame = false)
    {
        int heartNum = SaGameData.ShareInstance.Hearts;
        if (heartNum >= 5)
        {
            SetGameTaskPanel(bInGame);
        }
        else
        {
            SetBuyEnergyPanel(null);
        }
    }

    public void SetLifePanel()
    {
    }

    public void SetCoinPanel()
    {
    }

    public void SetStarPanel()
    {
    }

    public void SetstarNotEnough()
    {

    }

    public void SettingStopAndSettingsPanel(bool isInGame)
    {
      
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabStopAndSettingsPanel);
        panelGO.transform.SetParent(canvasGO.transform, false);
        panelGO.GetComponent<StopAndSettingsPanel>().InitSetting(isInGame);
    }

    /// <summary>
    /// The component's fields are set before the panel is parented to Canvas.
    /// </summary>
    public void SetBuyItemPanel(int index, Succeed su,CloseCall closeCall)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabBuyItemPanel);
        buyToolPanel bItemPanel = (buyToolPanel)panelGO.transform.GetComponent("buyToolPanel");
        bItemPanel.toolIndex = index;
        bItemPanel.succeed = su;
        bItemPanel.closeCall = closeCall;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    public void SetWinTransitPanel(Disappear dis)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabWinTransitPanel);
        WinTransitionPanel winPanel = (WinTransitionPanel)panelGO.GetComponent("WinTransitionPanel");
        winPanel.disappear = dis;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    public void SetShowTransitPanel(Disappear dis)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabShowTransitPanel);
        ShowTransitionPanelAim aimPanel = (ShowTransitionPanelAim)panelGO.GetComponent("ShowTransitionPanelAim");
        aimPanel.disappear = dis;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    public void SetWinPanel(int coin)
    {

    }

    public void SetBackToPetMapPanel()
    {
    }

    public void SetBuyLifePanel()
    {
        SetBuyEnergyPanel(null);
    }

    public void SetBuyCoinsScenePanel(CloseCallFun closeCall)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(buyCoinScenePanel);
        BuyCoinScenePanel cp = (BuyCoinScenePanel)panelGO.transform.GetComponent("BuyCoinScenePanel");
        cp.closeCall = closeCall;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    public void SetBuyEnergyPanel(CloseCallFun closeCall)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(BuyEnergyPanel);
        BuyEnergyPanel cp = (BuyEnergyPanel)panelGO.transform.GetComponent("BuyEnergyPanel");
        cp.closeCall = closeCall;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    public void SetGameTaskPanel(bool bIngame)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabTaskPanel);
        GameTaskPanel cp = (GameTaskPanel)panelGO.transform.GetComponent("GameTaskPanel");
        cp.bInGame = bIngame;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }

    /// <summary>
    /// Combines stage and level into one running index, with 40 levels per stage. For example,
    /// stage 3, level 7 gives (3-1)*40+7 = 87.
    /// </summary>
    public int GetCurLevelIndex()
    {
        return (UIUserDatasMgr.GetInstance().Stage-1)*40+UIUserDatasMgr.GetInstance().Level;
    }
	
    public void SetContinueAskPanel(int[] getNum, Succeed su)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(ContinueAskPanel);
        AskContinuePanel cp = (AskContinuePanel)panelGO.transform.GetComponent("AskContinuePanel");
        cp.getNum = getNum;
        cp.continueCallFun = su;
        panelGO.transform.SetParent(canvasGO.transform, false);

    }

    public void SetFreeCoinsPanel(CloseCallFun closeCall)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabFreeCoinsPanel);
        FreeCoinsPanel fs = (FreeCoinsPanel)panelGO.transform.GetComponent("FreeCoinsPanel");
        fs.closeCall = closeCall;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }
    /// <summary>
    /// GameLogicPanel is looked up among the panel's children after parenting and given the star
    /// count.
    /// </summary>
    public void showCompleteCountPanel(int star)
    {
        GameObject panelGO = Instantiate(prefabCompleteCountScenePanel);

        panelGO.transform.SetParent(GameObject.Find("Canvas").transform, false);
        panelGO.GetComponentInChildren<GameLogicPanel>().InitPanel(star);
    }

    public void showbYaYiGameOverPanel()
    {
        GameObject panelGO = Instantiate(prefabYaYiGameOverPanel);

        panelGO.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    public void showbYaYiGameOverTryAgainPanel(Succeed sud)
    {
        GameObject panelGO = Instantiate(prefabGameOverTryAgainPanel);
        // The GameOverTryAgain component sits on a child named "GameLogicPanel" and is found by
        // that name before parenting.
        GameOverTryAgain tryAgainPanel = (GameOverTryAgain)panelGO.transform.Find("GameLogicPanel").GetComponent("GameOverTryAgain");
        tryAgainPanel.succeed = sud;
        panelGO.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    /// <summary>
    /// Finds the coin shop by its clone name under Canvas, so it depends on that panel being open.
    /// </summary>
    public void buyCoinScenePurchaseSucced(int buyIndex)
    {
        GameObject gameObject = GameObject.Find("Canvas/buyCoinScenePanel(Clone)");
        BuyCoinScenePanel cp = gameObject.GetComponent<BuyCoinScenePanel>();
        cp.starAnimationFly(buyIndex);
    }

  
    /// <summary>
    /// confirmPannelIndex chooses which confirmation is shown. toolIndex defaults to 1 and coinsNum
    /// to 0.
    /// </summary>
    public void SetConfirmPanel(int confirmPannelIndex, int toolIndex = 1, int coinsNum = 0, CloseCallFun closeCall = null)
    {
        GameObject canvasGO = GameObject.Find("Canvas");
        GameObject panelGO = Instantiate(prefabConfirmPannel);
        ConfirmPannel cp = (ConfirmPannel)panelGO.transform.GetComponent("ConfirmPannel");
        cp.pannelIndex = confirmPannelIndex;
        cp.toolId = toolIndex;
        cp.coinsNum = coinsNum;
        cp.closeCall = closeCall;
        panelGO.transform.SetParent(canvasGO.transform, false);
    }
	/**	time management for display  adx native ad ad */
	double pausedSecs;
	/// <summary>
	/// Returns early while DDJni reports an in-app purchase. On pause it records Unix seconds. On
	/// resume, after more than 30 seconds away and with native ads enabled, it builds a token
	/// (using the level index in scenes ending in "game", otherwise -1) and shows a native ad if
	/// one is ready. For example, a pause at 1000 and resume at 1045 gives 45 &gt; 30. pausedSecs
	/// starts at 0, so a resume with no recorded pause does nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (DDJni.isInIap)
		{
			return;
		}
		if(pauseStatus) {
			pausedSecs = Utils.ConvertToUnixTimestamp(DateTime.Now);
		} else if (pausedSecs > 0) {
			double current = Utils.ConvertToUnixTimestamp(DateTime.Now);
			if (((current - pausedSecs) > 30) && SaGameConfig.IsNativeX())
			{
				string token = null;
				if (SceneManager.GetActiveScene().name.EndsWith("game")) {
					token = DGSta.GetToken(5, GetCurLevelIndex());
				} else {
					token = DGSta.GetToken(5, -1);
				}
                SaNativeDlg.CheckNativeAdXPresent(token);
                if (DDJni.HasNativeAdX())
                {
                    DDJni.ShowNativeAdX("{\"color_bg\":8432982,\"color_title\":16777215,\"color_content\":16777215,\"color_button_bg\":8432982,\"color_button_title\":16777215,\"color_button_pos\":1}",token,SaAnchorPos.Right);
                }
			}
		}
	}

	/// <summary>
	/// Each of these checks returns true only when DDJni reports readiness and, for missions and
	/// video, the matching SaGameConfig switch is on.
	/// </summary>
	public bool IsChestOn() {
		return DDJni.IsInterstritialOnlyReady();
	}
	public bool IsMissionOn() {
		return SaGameConfig.IsTapjoyFreeCoin() && DDJni.HasTapjoyRewards();
	}
	public bool IsVideoOn() {
		return SaGameConfig.IsVideoFreeCoin() && DDJni.IsVideoOnlyReady();
	}
	/// <summary>
	/// Being static, it works without an instance. When an instance exists, background music is
	/// paused while the video plays.
	/// </summary>
	public static void ShowVideoOnly(string token) {
		DDJni.ShowVideoOnly(token);
		if(null != current) {
			current.PauseAudio();
		}
	}

	/// <summary>
	/// Fires for any rewarded video result, success or failure, and music resumes either way.
	/// </summary>
	void OnVideoDismiss(bool result) {
		if(null != current) {
			current.ResumeAudio();
		}
	}
}
