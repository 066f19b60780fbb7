/*
 * Coin shop dialog. Four buttons show amounts and prices from SaConst and start an in-app purchase
 * for the SKU at the same index. A free-coins button appears while a mission, video or chest offer
 * is on or cooling down. That button is re-evaluated on Start, on enable and once a second in
 * Update. starAnimationFly spawns five flying coins and credits the amount of the given pack.
 */
using UnityEngine;
using System;

/// <summary>
/// 购买金币面板
/// </summary>
public class BuyCoinScenePanel : SaDialog {
  
    public GameObject freeCoinsButton;
    public GameObject watchButton;
   
    /// <summary>
    /// Label pairs for packs 0-3: pack i shows SaConst.buyCoins[i] coins and SaConst.money[i]
    /// followed by a dollar sign.
    /// </summary>
    public ArtText button0CoinsText;
    public ArtText button0NeedMonyText;
    public ArtText button1CoinsText;
    public ArtText button1NeedMonyText;
    public ArtText button2CoinsText;
    public ArtText button2NeedMonyText;
    public ArtText button3CoinsText;
    public ArtText button3NeedMonyText;

    public GameObject starAnimationPre;
    /// <summary>
    /// Pack index set by starAnimationFly and read by the delayed createFlyCoin and
    /// moveToTargetCallback calls.
    /// </summary>
    int toolIndex;
    public CloseCallFun closeCall;

    /// <summary>
    /// Seconds since the last button refresh; Update resets it to 0 each time it reaches 1.
    /// </summary>
    float timer;
    /// <summary>
    /// Cleared in OnDisable, so RefreshButtons leaves the free-coins button alone while the dialog
    /// is disabled.
    /// </summary>
    private bool bEnable = true;
    protected void Start() {
        base.Start();
        button0CoinsText.text = SaConst.buyCoins[0].ToString();
        button0NeedMonyText.text = SaConst.money[0].ToString()+"$";

        button1CoinsText.text = SaConst.buyCoins[1].ToString();
        button1NeedMonyText.text = SaConst.money[1].ToString() + "$";

        button2CoinsText.text = SaConst.buyCoins[2].ToString();
        button2NeedMonyText.text = SaConst.money[2].ToString() + "$";

        button3CoinsText.text = SaConst.buyCoins[3].ToString();
        button3NeedMonyText.text = SaConst.money[3].ToString() + "$";

        bEnable = true;
        RefreshButtons();
    }

    public void OnClose() {
        SaUIMgr.Current.PlayButtonSound();
        if (closeCall != null) {
            closeCall();
        }
        GameObject.Destroy(gameObject);
    }

    public void OnBuy0() {
        SaUIMgr.Current.PlayButtonSound();
        // Pack 0 buys skus[0], and OnBuy1 to OnBuy3 do the same for their own index. Without IAP
        // support, only an alert is shown.
        if (DDJni.IsIAPSupported()) {
            DDJni.Startpurchase(SaConst.skus[0]);
        }
        else {
            DDJni.ShowSystemAlert("Sorry", "This device is not supported!", "OK");
        }  
    }

    public void OnBuy1() {
        SaUIMgr.Current.PlayButtonSound();
        if (DDJni.IsIAPSupported()) {
            DDJni.Startpurchase(SaConst.skus[1]);
        } else {
            DDJni.ShowSystemAlert("Sorry", "This device is not supported!", "OK");
        }  
    }

    public void OnBuy2() {
        SaUIMgr.Current.PlayButtonSound();
        if (DDJni.IsIAPSupported()) {
            DDJni.Startpurchase(SaConst.skus[2]);
        } else {
            DDJni.ShowSystemAlert("Sorry", "This device is not supported!", "OK");
        }  
    }

    public void OnBuy3() {
        SaUIMgr.Current.PlayButtonSound();
        if (DDJni.IsIAPSupported()) {
            DDJni.Startpurchase(SaConst.skus[3]);
        } else {
            DDJni.ShowSystemAlert("Sorry", "This device is not supported!", "OK");
        }  
    }

    void Update() {
        timer += Time.deltaTime;
        if (timer >= 1.0f) {
            timer = 0f;
            RefreshButtons();
        }
    }

    void RefreshButtons() {
        if (bEnable) {
            freeCoinsButton.SetActive(IsFreeCoinsVisble());
        }
    }
    public  bool IsWaitTimeForVideoOn() {
        // True only while the video free-coin offer is enabled and the stored keyCoinWatchTime is
        // less than SaS3.GetCdFullAdBox() seconds old. A missing key reads as empty and means no
        // wait. Example: a stored 10:00:00 with a 300 s cooldown waits until 10:05:00.
        // DateTime.Parse throws if the stored text is not a date.
        bool bWait = false;
        if (!SaGameConfig.IsVideoFreeCoin()) {
            bWait = false;
            return bWait;
        }
        int waitTime = SaS3.GetCdFullAdBox();
        
        string strTime = PlayerPrefs.GetString("keyCoinWatchTime");
        if (strTime == string.Empty) {
            bWait = false;
        } else {
            DateTime oldTime = DateTime.Parse(strTime);
            DateTime crrTime = oldTime.AddSeconds(waitTime);
            if (DateTime.Compare(DateTime.Now, crrTime) >= 0) {
                bWait = false;
            } else {
                bWait = true;
            }
        }
        return bWait;
    }

    public bool IsWaitTimeForChestOn() {
        // Same cooldown check as the video one, against keyCoinChestTime and the same cooldown
        // length, but with no config switch.
        bool bWait = false;
   
        int waitTime = SaS3.GetCdFullAdBox();

        string strTime = PlayerPrefs.GetString("keyCoinChestTime");
        if (strTime == string.Empty) {
            bWait = false;
        } else {
            DateTime oldTime = DateTime.Parse(strTime);
            DateTime crrTime = oldTime.AddSeconds(waitTime);
            if (DateTime.Compare(DateTime.Now, crrTime) >= 0) {
                bWait = false;
            } else {
                bWait = true;
            }
        }
        return bWait;
    }

    public bool IsFreeCoinsVisble() {
        // Visible if any offer is active or either cooldown is still running.
        return SaUIMgr.Current.IsMissionOn() || SaUIMgr.Current.IsVideoOn() || IsWaitTimeForVideoOn() || SaUIMgr.Current.IsChestOn() || IsWaitTimeForChestOn();
    }
    
    protected void OnEnable() {
        base.OnEnable();
        bEnable = true;
        RefreshButtons();
    }

    protected void OnDisable() {
        base.OnDisable();
        bEnable = false;
    }

    public void OnFreeCoinsCall() {
        SaUIMgr.Current.PlayButtonSound();
        SaUIMgr.Current.SetFreeCoinsPanel(null);
    }

    public void OnWatchVideo() {
        SaUIMgr.Current.PlayButtonSound();
    }
    void videoDismiss(bool result) {
    }


    public void starAnimationFly(int index) {
        // The first coin is created now and the other four at 0.15, 0.30, 0.45 and 0.60 s. The
        // coins are credited at 0.1 s, before most of them are spawned.
        toolIndex = index;
        for (int i = 0; i < 5; i++) {
            if (i > 0) {
                this.Invoke("createFlyCoin", 0.15f * i);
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

        // Starts at the chosen pack's image; any index outside 0-3 keeps the popBox/panel
        // position.
        Vector3 currVec = transform.Find("popBox/panel").gameObject.transform.position;
        if (toolIndex == 0) {
            currVec = transform.Find("popBox/panel/contents/buy0/image").gameObject.transform.position;
        } else if (toolIndex == 1) {
            currVec = transform.Find("popBox/panel/contents/buy1/image").gameObject.transform.position;
        } else if (toolIndex==2) {
            currVec = transform.Find("popBox/panel/contents/buy2/image").gameObject.transform.position;
        } else if (toolIndex == 3) {
            currVec = transform.Find("popBox/panel/contents/buy3/image").gameObject.transform.position;
        }

        Vector3 targetPos = transform.Find("popBox/coinBgSp/coinIconSp").gameObject.transform.position;
        toolPre.transform.position = currVec;
        // This shop passes 0 here, while BuyEnergyPanel passes 1.
        toolPre.GetComponent<CoinFlyAni>().iconindex = 0;
        toolPre.GetComponent<CoinFlyAni>().SetCoinsFly(currVec, targetPos);
    }

    void moveToTargetCallback() {
        // Adds SaConst.buyCoins for the pack to the balance read straight from PlayerPrefs
        // keyCoins; an index outside 0-3 credits nothing.
        if (toolIndex >= 0 && toolIndex <= 3) {
            int oldCoins = PlayerPrefs.GetInt("keyCoins");
            UIUserDatasMgr.SetCoin(oldCoins + SaConst.buyCoins[toolIndex], false);
        }
    }
}
