using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Platform;

/// <summary>
/// Offers a continue after a failed level: a countdown panel where the player either watches an ad
/// or spends coins to get extra moves, or extra time on timed stages. Start fixes the reward
/// amounts and a coin price that grows with earlier continues. Update runs the countdown and shows
/// the final game-over panel when it reaches zero. A successful ad or purchase writes the reward to
/// the "keyStep" preference, raises the stored continue count, calls the succeed delegate and
/// destroys the panel. A refused ad or too few coins restarts the countdown instead.
/// </summary>
public class GameOverTryAgain : SaDialog {
    public ArtText timeCountDownAt;
    public ArtText videoStepCountAt;
    public ArtText buyStepCountAt;
    public ArtText buyCostCoinCountAt;
    /// <summary>
    /// Seconds left before the panel gives up; Update decreases it once per whole second.
    /// </summary>
    public int timeCountDown = 10;
    int videoStepAddCount;
    int videoTimeAddCount;
    int buyStepAddCount;
    int buyTimeAddCount;
    int coinMinusCount;
    /// <summary>
    /// False pauses the countdown while an ad, a purchase or the coin shop is in progress.
    /// </summary>
    bool isTimerCount = true;
    public Succeed succeed;
    public Sprite[] iconSprite;
    public GameObject buyButtonGameModeIcon;
    public GameObject watchButtonGameModeIcon;
    /// <summary>
    /// Accumulates frame time and is reset to zero on each countdown tick.
    /// </summary>
    float timer;
    public static MonoBehaviour videoSender = null;

    /// <summary>
    /// True when the current level is a timed stage, where rewards are time rather than moves.
    /// </summary>
    bool gameTimeState;

    /// <summary>
    /// Guards against a second tap starting another ad; it is set back to true when an ad ends or
    /// cannot be shown.
    /// </summary>
    bool isWatchEnable = true;//记录视频是否可点击
    GameObject canvas;
    /// <summary>
    /// Absolute level number across all stages, computed in Start.
    /// </summary>
    int currentLevel;
    /// <summary>
    /// Number of continues the player has already taken, read from UIUserDatasMgr and saved back to
    /// it.
    /// </summary>
    int currentPlayCount;
    // Use this for initialization
    protected void Start () {
        base.Start();

        coinMinusCount = 300;
        buyStepAddCount = 5;
        videoStepAddCount = 5;
        currentPlayCount = UIUserDatasMgr.getAdsPlayCount();
        // The path includes the clone's name, so this works only when the panel was instantiated
        // from its prefab under Canvas.
        canvas = GameObject.Find ("Canvas/YaYiGameOverTryAgainPanel(Clone)/BgPanel");
        GameObject watchVideoButton = canvas.transform.Find ("BottomPanel/WatchVideoButton").gameObject;
        // The watch button appears only if config allows video continues and either a rewarded
        // video or an interstitial is loaded; after one continue, the next check hides it
        // regardless.
        watchVideoButton.SetActive(SaGameConfig.IsVideoContinueGame() && (DDJni.IsVideoOnlyReady() || DDJni.IsInterstritialOnlyReady()));
        if (currentPlayCount >= 1)
        {
            watchVideoButton.SetActive(false);
        }
		// Levels are numbered 1 to 40 within each stage, so level 3 of stage 2 becomes 3 + 1 * 40
		// = 43.
		currentLevel = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * 40;
		gameTimeState = GetStageData.GetStageIsTimeStyle(currentLevel, true);
		if (gameTimeState) {
            buyButtonGameModeIcon.GetComponent<Image>().sprite = iconSprite[1];
            watchButtonGameModeIcon.GetComponent<Image>().sprite = iconSprite[1];
            // Timed stages multiply each reward by five, so a reward of 5 becomes 25 and is shown
            // with the time icon.
            videoTimeAddCount = this.videoStepAddCount * 5;
            buyTimeAddCount = this.buyStepAddCount * 5;
            videoStepCountAt.text = this.videoTimeAddCount.ToString();
            buyStepCountAt.text = this.buyTimeAddCount.ToString();

        } else {
            buyButtonGameModeIcon.GetComponent<Image>().sprite = iconSprite[0];
            watchButtonGameModeIcon.GetComponent<Image>().sprite = iconSprite[0];
            videoStepCountAt.text = this.videoStepAddCount.ToString ();
            buyStepCountAt.text = this.buyStepAddCount.ToString ();
        }
        timeCountDownAt.text = this.timeCountDown.ToString ();

        // The price rises by half for each earlier continue and is truncated each time: 300, then
        // 450, 675, and 1012 after three continues.
        if (currentPlayCount >= 1)
        {
            for(int i = currentPlayCount;i>0;i--)
            {
                coinMinusCount = (int)(coinMinusCount*1.5);
            }
        }
        buyCostCoinCountAt.text = this.coinMinusCount.ToString();
    }
    protected  void Awake()
    {
        base.Awake();
    }
    // Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        // A tick happens only after a full second and only while unpaused. While paused the timer
        // keeps growing, so after resuming the first tick comes on the very next frame.
        if (timer>=1) {
            if(isTimerCount)
            {
                timer = 0;
                this.timeCountDown--;
                this.timeCountDownAt.text  = this.timeCountDown.ToString();
            }
        }
        // At zero the panel is destroyed and the final game-over panel is shown in its place.
        if (timeCountDown <= 0) {
            closeCurrentPanel();
            SaUIMgr.Current.showbYaYiGameOverPanel();
        }
	}
    /// <summary>
    /// Gives up the continue and returns to LevelPanel set up for the next level.
    /// </summary>
    public void ClosePanel() {
        SaUIMgr.Current.PlayCloseSound();
		UIUserDatasMgr.SetLevelPanelType(LevelPanelType.NextLevel);
		SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip);
        closeCurrentPanel();
        SceneManager.LoadScene ("LevelPanel");
	}
    public void watchVideoGetStepPanel() {
        if (isWatchEnable)
        {
            // Both flags are cleared before any ad call, so neither a repeated tap nor the
            // countdown can act while an ad is pending.
            isWatchEnable = false;

            isTimerCount = false;
            SaUIMgr.Current.PlayButtonSound();
            // Stops the panel's own sound so it does not play over the ad.
            GameObject maxPanel = GameObject.Find("YaYiGameOverTryAgainPanel(Clone)");
            if (maxPanel != null && maxPanel.GetComponent<AudioSource>() != null)
            {
                maxPanel.GetComponent<AudioSource>().Stop();
            }
            // The configured rate decides between a rewarded video and an interstitial. With a
            // rate of 0.7, a draw of 0.5 chooses the video and a draw of 0.8 chooses the
            // interstitial.
            float contGamePosibility = SaGameConfig.GetVideContinueGameRate();
            float randomValue = Random.Range(0f, 1f);
            bool willShowVideo = randomValue < contGamePosibility;
            // A rewarded video is also tried when no interstitial is loaded, whatever the draw.
            if (willShowVideo || !DDJni.IsInterstritialOnlyReady())
            { 
                if (DDJni.IsVideoOnlyReady())
                {
                    // The handler is subscribed before the video is shown. videoDismiss
                    // unsubscribes itself, so each showing is handled once.
                    Platform.UnityMessenger.eventRewardedVideoResult += videoDismiss;

                    string token = DGSta.GetToken(13, currentLevel);
                    GameObject watchVideoButton = canvas.transform.Find("BottomPanel/WatchVideoButton").gameObject;
                    // The button stays disabled until videoDismiss reports the result.
                    watchVideoButton.GetComponent<Button>().interactable = false;
                    SaUIMgr.ShowVideoOnly(token);
                    return;
                }
            }
            // Reached when the video was not chosen or not loaded. The interstitial gives no
            // completion result, so the confirm panel's close callback grants the reward, and the
            // ad itself appears after a configured delay.
            if (DDJni.IsInterstritialOnlyReady())
            {
                SaUIMgr.Current.SetConfirmPanel(SaConfirmType.Video, 0, 0, ConfirmPannelCloseDelegate);
                StartCoroutine(showInterAd());
            }
            else if (willShowVideo)
            {
                isWatchEnable = true;
                isTimerCount = true;
                DGSta.OnAdPresent(13, DGStaAdType.Rewardedvideo, false);
            }
            else
            {
                isWatchEnable = true;
                isTimerCount = true;
                DGSta.OnAdPresent(19, DGStaAdType.Interstitial, false);
            }
        }

    }

    /// <summary>
    /// Waits the configured delay, then shows the interstitial under ad id 19, the same id reported
    /// when no interstitial is available.
    /// </summary>
    IEnumerator showInterAd()
    {
        yield return new WaitForSeconds(SaS3.GetDelayFullAdContinueGame());
        int adid = 19;
        string token = DGSta.GetToken(adid, currentLevel);
        DDJni.ShowInterstritialOnly(token);
    }
    void videoDismiss(bool result)
    {
        isWatchEnable = true;
        UnityMessenger.eventRewardedVideoResult -= videoDismiss;
        {
            // Resumes the Canvas background music if it is not already playing, whether or not the
            // video was completed.
            GameObject bgGameobj = GameObject.Find("Canvas");
            if (bgGameobj != null && bgGameobj.GetComponent<AudioSource>() != null && (!bgGameobj.GetComponent<AudioSource>().isPlaying))
            {
                bgGameobj.GetComponent<AudioSource>().Play();
            }
        }
        // A completed video grants the reward and calls succeed. Otherwise the countdown resumes
        // and the watch button is re-enabled.
        if (result)
        {
            videoPlayScceed();
            if (succeed != null)
            {
                succeed();
            }
        }
        else {
            this.isTimerCount = true;
            GameObject watchVideoButton = canvas.transform.Find("BottomPanel/WatchVideoButton").gameObject;
            watchVideoButton.GetComponent<Button>().interactable = true;
            watchVideoButton.SetActive(DDJni.IsVideoOnlyReady());//视频不可用时隐藏看视频的按钮
        }
    }

    /// <summary>
    /// Grants the video reward when the confirm panel opened for the interstitial is closed.
    /// </summary>
    void ConfirmPannelCloseDelegate()
    {
        videoPlayScceed();
        if (succeed != null)
        {
            succeed();
        }
    }
    public void buyGetStepPanel() {
        SaUIMgr.Current.PlayButtonSound();
        int coin = UIUserDatasMgr.GetInstance().Coins;
        // This is the price set in Start, already raised for earlier continues.
        int coinMinusCountLat = this.coinMinusCount;
        // The countdown pauses in every case. With too few coins it resumes through the coin shop
        // callback; with enough coins but no succeed delegate, neither branch runs and it stays
        // paused.
        isTimerCount = false;
        if (succeed != null && coin >= coinMinusCountLat)
        {
            SaConst.rebornNO++;
            UIUserDatasMgr.SetCoin(coin - coinMinusCountLat, true);
            if (!gameTimeState)
            {
                // The reward reaches the game through the "keyStep" preference: moves on normal
                // stages, the time amount on timed ones.
                PlayerPrefs.SetInt("keyStep", buyStepAddCount);

            }
            else {
                PlayerPrefs.SetInt("keyStep", buyTimeAddCount);
            }
            succeed();
            // The count is saved so that the next panel's price and watch button reflect this
            // continue.
            currentPlayCount++;
            UIUserDatasMgr.setAdsPlayCount(currentPlayCount);
            closeCurrentPanel();
        }
        else if (coin < coinMinusCountLat)
        {
            SaUIMgr.Current.SetBuyCoinsScenePanel(setTimerStypeTrue);
        }
    }
    /// <summary>
    /// Shared by both ad paths: it counts the continue, stores the video reward in "keyStep" and
    /// closes the panel. Each caller invokes succeed afterwards.
    /// </summary>
    void videoPlayScceed() {
        currentPlayCount++;
        UIUserDatasMgr.setAdsPlayCount(currentPlayCount);
        if (!gameTimeState)
        {
            PlayerPrefs.SetInt("keyStep", videoStepAddCount);

        }
        else {
            PlayerPrefs.SetInt("keyStep", videoTimeAddCount);
        }
        closeCurrentPanel();
    }
    /// <summary>
    /// Finds the panel by its clone name, so it removes the whole prefab instance; it also stops
    /// the countdown first.
    /// </summary>
    void closeCurrentPanel() {
		isTimerCount = false;
		GameObject gameOverTryAgainPanel = GameObject.Find ("YaYiGameOverTryAgainPanel(Clone)");
		// The bool conversion is Unity's existence check, false for a missing or destroyed object.
		if((bool)gameOverTryAgainPanel)
        {
			Destroy (gameOverTryAgainPanel);
		}
	}
    /// <summary>
    /// Callback handed to the coin shop panel to restart the countdown.
    /// </summary>
    void setTimerStypeTrue() {
        this.isTimerCount = true;
    }
}
