/*
 * Energy dialog for a pool of at most 25 hearts. It shows the count, the coin cost to refill and
 * the time until full, and offers a refill by ad or by coins. The display refreshes once a second
 * and whenever SaUIMgr raises refreshUI while the dialog is enabled. Both refill paths end in
 * starAnimationFly, which blocks further refills, sends five icons to the energy icon, sets hearts
 * to 25 and closes the dialog a second later. The ad path chooses between a rewarded video and an
 * interstitial and listens to Platform.UnityMessenger events for the result.
 */
using UnityEngine;
using System.Collections;

/*
 * 购买体力
 */
public class BuyEnergyPanel : SaDialog {
    public ArtText needCoinText;
    public ArtText currentenergyText;
    public ArtText currentTimeText;
  
    public GameObject watchButton;
    public GameObject fullEnergyButton;

    GameObject canvas;

    private float timer;
    /// <summary>
    /// Static handle set to this panel right before a rewarded video is shown.
    /// </summary>
    public static MonoBehaviour videoSender = null;

    /// <summary>
    /// 动画预制-飞行
    /// </summary>
    public GameObject starAnimationPre;
    /// <summary>
    /// Invoked by close just before the dialog is destroyed, so exits through close or ClosePanel
    /// both report back.
    /// </summary>
    public CloseCallFun closeCall;
    /// <summary>
    /// 0 means the ad refill and 1 the coin refill; set by starAnimationFly.
    /// </summary>
    int toolIndex;
    /// <summary>
    /// Coins needed to fill up, recomputed on each RefresEnergy. onFullEnergyWithCoins checks the
    /// balance against it, and moveToTargetCallback deducts it.
    /// </summary>
    int fullEnergyNeedCoins = 0;

    /// <summary>
    /// 体力充满标志
    /// </summary>
    public GameObject fullEnergyTip;
    public GameObject infoPannel;

    /// <summary>
    /// Set when a refill animation starts and never cleared in this class. It stops repeat refills
    /// and keeps RefresEnergy from toggling the panels while the icons fly.
    /// </summary>
    bool bFullAnimaFly = false;
    protected void Start() {
        base.Start();
        bFullAnimaFly = false;
        canvas = GameObject.Find("Canvas");
        SaUIMgr.Current.PlayPoPSound();

        RefresEnergy(RefreshUIType.Hearts,0);

        RefreshEnergyTime(false);

        RefreshButtons();

        // At full energy the tip replaces the info panel and the refill buttons.
        if (SaGameData.ShareInstance.Hearts == 25) {
            fullEnergyTip.SetActive(true);
            infoPannel.SetActive(false);
            transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(false);
        }
    }

    protected void OnEnable() {
        base.OnEnable();
        if (null != SaUIMgr.Current) {
            // Added on enable and removed on disable, so a hidden panel gets no refreshUI calls.
            SaUIMgr.Current.refreshUI += RefresEnergy;
        }
    }

    protected void OnDisable() {
        base.OnDisable();
        if (null != SaUIMgr.Current) {
            SaUIMgr.Current.refreshUI -= RefresEnergy;
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Drops the video handler in case the dialog is destroyed while a video is still open.
        Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;
    }

    void Update() {
        timer += Time.deltaTime;
        if (timer >= 1) {
            timer = 0;
            RefresEnergy(RefreshUIType.Hearts,0);
            RefreshEnergyTime(true);
        }
    }

    void RefreshButtons() {
        // Called only from Start. The watch button needs both the config switch and a ready video
        // or interstitial.
        if (SaGameData.ShareInstance.Hearts == 25) {
            //体力己满，不必再刷按扭
            return;
        }
        watchButton.SetActive(SaGameConfig.IsVideoFullEnergy() && (DDJni.IsVideoOnlyReady() || DDJni.IsInterstritialOnlyReady()));
    }

    public void ClosePanel() {
        SaUIMgr.Current.PlayCloseSound();
        close();
    }

    public void close() {
        if (closeCall != null) {
            closeCall();
        }
        GameObject.Destroy(gameObject);
    }

    void RefresEnergy(RefreshUIType uiType,int add=0) {
        if (uiType == RefreshUIType.Hearts) {
            currentenergyText.text = SaGameData.ShareInstance.Hearts.ToString() + "/" + 25.ToString();

            // Each missing heart costs 10 coins: 18 hearts gives 10 * 7 = 70.
            fullEnergyNeedCoins = 10 * (25-SaGameData.ShareInstance.Hearts);
            needCoinText.text = fullEnergyNeedCoins.ToString();
            if (bFullAnimaFly) return;
            if (SaGameData.ShareInstance.Hearts == 25) {
                fullEnergyTip.SetActive(true);
                infoPannel.SetActive(false);
                transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(false);
            } else {
                fullEnergyTip.SetActive(false);
                infoPannel.SetActive(true);
                transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(true);
            }
        }
    }

	void RefreshEnergyTime(bool bupdate)
    {

        int oldHeartCount = SaGameData.ShareInstance.Hearts;
        if (oldHeartCount >= 25)
        {            
            // Zero x and y scale hides the timer when energy is full.
            currentTimeText.transform.localScale = new Vector3(0, 0, 0.25f);
        }
        else
        {
            currentTimeText.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            int countDownTime = SaRecovery.Current.GetCountDown();
            //获取到当前倒计时剩余时间（单位:秒）
            int currMin = Mathf.FloorToInt(countDownTime) / 60;
            int currSecond = Mathf.FloorToInt(countDownTime) % 60;
            //计算下次产生stamina，还有几分几秒
            int currShowFullMin;
            if (25 - oldHeartCount > 1)
            {
                // Adds 5 minutes for each missing heart beyond the one now counting down. Example:
                // 22 hearts with 130 s left gives currMin 2, currSecond 10 and (3 - 1) * 5 + 2 =
                // 12, shown as 12:10. 24 hearts with 65 s left gives 01:05.
                currShowFullMin = (25 - oldHeartCount - 1) * 5 + currMin;
            }
            else if (25 - oldHeartCount == 1)
            {
                currShowFullMin = currMin;
            }
            else
            {
                currShowFullMin = 0;
                currSecond = 0;
            }

            //显示上次扣stamina剩余时间，当小于10分钟时，显示分钟首位补零
            string sec = string.Format("{0:D2}", currSecond);//正常现实两位时间，如05
            // Only minute values below 10 get a leading zero; larger values print as they are.
            if (currShowFullMin < 10)
            {
                string min = string.Format("{0:D2}", currShowFullMin);
                currentTimeText.text = min + ":" + sec;
            }
            else
            {
                currentTimeText.text = currShowFullMin + ":" + sec;
            }
        }
    }

    public void OnWatchVideo() {
        SaUIMgr.Current.PlayButtonSound();
        if (bFullAnimaFly) {
            return;
        }
        if (canvas != null && canvas.GetComponent<AudioSource>() != null) {
            canvas.GetComponent<AudioSource>().Stop();
        }

        // A roll below the configured rate prefers a rewarded video. A higher roll still falls
        // back to video when no interstitial is ready.
        float VideoFullEnergyRate = SaGameConfig.GetVideoFullEnergyRate();
        float fFullEnergy = UnityEngine.Random.Range(0.0f, 1.0f);
        bool bWatchVideo = (fFullEnergy < VideoFullEnergyRate);
        if (bWatchVideo ||!DDJni.IsInterstritialOnlyReady()) {
            if (DDJni.IsVideoOnlyReady()) {
                videoSender = this;
                // Removing before adding keeps a single subscription if the button is pressed
                // again.
                Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;
                Platform.UnityMessenger.eventRewardedVideoResult += videoDismiss;

                int adid = 14;
                string token = DGSta.GetToken(adid, -1);
                SaUIMgr.ShowVideoOnly(token);
                return;
            }
        }
       
        if (DDJni.IsInterstritialOnlyReady()) {
            //如果是视频广告，为了用户体验，点击后提示
            SaUIMgr.Current.SetConfirmPanel(1, 0, 0, buyConfirmPannelCloseDelegate);
            Debug.Log("@@@OnWatchVideo ShowInterstritialOnly");
            StartCoroutine(showInterAd());
        }
        else{
            // With no ad ready, only an ad-present event is reported, using id 14 for the video
            // choice and 18 for the interstitial.
            if (bWatchVideo) {
                DGSta.OnAdPresent(14, DGStaAdType.Rewardedvideo, false);
            }
            else {
                DGSta.OnAdPresent(18, DGStaAdType.Interstitial, false);
            }
        }
    }

    IEnumerator showInterAd() {
        yield return new WaitForSeconds(SaS3.GetDelayFullAdFullEnergy());

        // Subscribed only after the delay, right before the ad is shown; InterstitialDismiss
        // removes it again.
        Platform.UnityMessenger.eventInterstitialDismissed += InterstitialDismiss;
        int adid = 18;
        string token = DGSta.GetToken(adid, -1);
        DDJni.ShowInterstritialOnly(token);
    }

    /// <summary>
    /// Unsubscribes first, so each video triggers this once. It then resumes the canvas music
    /// stopped in OnWatchVideo, and refills only when the result is true.
    /// </summary>
    void videoDismiss(bool result) {
        Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;

        if (canvas != null && canvas.GetComponent<AudioSource>() != null && !canvas.GetComponent<AudioSource>().isPlaying) {
            canvas.GetComponent<AudioSource>().Play();
        }
        if (result) {
            starAnimationFly(0);
        } 
    }

    /// <summary>
    /// Only resumes the music; no energy is granted here.
    /// </summary>
    void InterstitialDismiss(string type) {
        Debug.Log("@@@InterstitialDismiss ShowInterstritialOnly");
        Platform.UnityMessenger.eventInterstitialDismissed -= InterstitialDismiss;

        if (canvas != null && canvas.GetComponent<AudioSource>() != null && !canvas.GetComponent<AudioSource>().isPlaying) {
            canvas.GetComponent<AudioSource>().Play();
        }
        Debug.Log("@@@videoDismiss starAnimationFly");
    }

    void buyConfirmPannelCloseDelegate() {
        starAnimationFly(0);
    }

    /// <summary>
    /// 付金币充满体力
    /// </summary>
    public void onFullEnergyWithCoins() {
        SaUIMgr.Current.PlayButtonSound();
        if (bFullAnimaFly) {
            return;
        }
        //金钱需要判断
        int oldCoins = PlayerPrefs.GetInt("keyCoins");
        if (oldCoins >= fullEnergyNeedCoins) {
            Debug.Log("@@@onFullEnergyWithCoins starAnimationFly");
            starAnimationFly(1);
        } else {
            SaUIMgr.Current.SetBuyCoinsScenePanel(null);
        }
    }

    /// <summary>
    /// 体力飞行
    /// iconIndex:0,看视频中间的心；1：钱的那个心
    /// </summary>
    public void starAnimationFly(int iconIndex) {
        bFullAnimaFly = true;
        toolIndex = iconIndex;
        Debug.Log("@@@starAnimationFly toolIndex=" + toolIndex);
        // One icon is created now and four more at 0.1 s steps, up to 0.4 s. The reward is applied
        // at 0.1 s.
        for (int i = 0; i < 5; i++) {
            if (i > 0) {
                this.Invoke("createFlyCoin", 0.1f * i);
            } else {
                createFlyCoin();
            }
        }
        Invoke("moveToTargetCallback", 0.1f);
    }

    void createFlyCoin() {
        GameObject canvas = GameObject.Find("Canvas");
        string name = "UI/CoinEnergyFlyAnimCtrlPre";
        UnityEngine.Object go = Resources.Load(name, typeof(GameObject));
        GameObject toolPre = (GameObject)GameObject.Instantiate(go);
        toolPre.transform.SetParent(canvas.transform, false);

        // Icons start at the watch button for index 0 and at the coin button for index 1.
        Vector3 currVec = watchButton.transform.position;
        if (toolIndex == 0) {
            currVec = watchButton.transform.position;
        } else if (toolIndex == 1) {
            currVec = fullEnergyButton.transform.position;
        }

        Vector3 targetPos =transform.Find("commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon").gameObject.transform.position;
        toolPre.transform.position = currVec;        
        toolPre.GetComponent<CoinFlyAni>().iconindex = 1;
        toolPre.GetComponent<CoinFlyAni>().SetCoinsFly(currVec, targetPos);
    }

    void moveToTargetCallback() {
        // Index 1 also deducts fullEnergyNeedCoins. Both indexes set hearts to 25, and close runs
        // one second later.
        if (toolIndex == 0) {
            UIUserDatasMgr.SetHeart(25, true);
        } else if(toolIndex == 1){
            
            int oldCoins = PlayerPrefs.GetInt("keyCoins");
            UIUserDatasMgr.SetCoin(oldCoins - fullEnergyNeedCoins, true);
            
            UIUserDatasMgr.SetHeart(25, true);
        }
        Invoke("close", 1.0f);
    }
}
