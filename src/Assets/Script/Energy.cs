/*
 * Drives a hearts display: about once per second it rewrites the hearts-out-of-25 text, shows or
 * hides the recovery countdown, and toggles the free-coins button. The free-coins button is shown
 * when any SaUIMgr offer is on, or while an ad cooldown that starts from a timestamp saved in
 * PlayerPrefs is still running. While enabled, the component also listens on SaUIMgr's refreshUI
 * event. The buy-energy and free-coins buttons hide this object and pass a callback that
 * reactivates it when the panel closes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Energy : MonoBehaviour
{
    public ArtText energy;
    public ArtText stars;
    public ArtText energyTime;
    public Image TimeBg;
    /// <summary>
    /// Accumulates frame time so that Update does its refresh work only about once per second.
    /// </summary>
    float timer;
    public GameObject freeCoinsLightOb;
    public GameObject freeCoinButton;
    /// <summary>
    /// Set true in Start and OnEnable and false in OnDisable; updateFreeCoinButton does nothing
    /// while it is false.
    /// </summary>
    private bool bEnable = false;

    /// <summary>
    /// When false, updateFreeCoinButton leaves freeCoinButton in whatever active state it already
    /// has.
    /// </summary>
    public bool freeCoinButtonVisble = true;


    void Start()
    {
        RefreshUI(RefreshUIType.Hearts);
        RefreshHeartTime(false);
        bEnable = true;

        updateFreeCoinButton();
    }

    void updateFreeCoinButton()
    {
        if (bEnable && freeCoinButtonVisble)
        {
            freeCoinButton.SetActive(IsFreeCoinsVisble());
        }
    }

    public bool IsFreeCoinsVisble()
    {
        // True if any of the five conditions holds, so the button also stays visible while either
        // ad cooldown is still counting down.
        return SaUIMgr.Current.IsMissionOn() || SaUIMgr.Current.IsVideoOn() || IsWaitTimeForVideoOn() || SaUIMgr.Current.IsChestOn() || IsWaitTimeForChestOn();
    }

    void freeCoinsAnimationPlay()
    {

    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            // Reset to zero rather than reduced by one, so any time over the full second is
            // dropped.
            timer = 0;

            RefreshUI(RefreshUIType.Hearts);
            RefreshHeartTime(true);

            updateFreeCoinButton();
        }
    }

    public bool IsWaitTimeForVideoOn()
    {
        bool bWaitTime=false;

        // With video free coins switched off in the config, the cooldown never counts and the
        // saved timestamp is not read.
        if(!SaGameConfig.IsVideoFreeCoin())
        {
            bWaitTime=false;
            return bWaitTime;
        }
        

        int nWaitSec = SaS3.GetCdFullAdBox();
        // The saved timestamp marks when the cooldown started; an empty string means none has been
        // recorded.
        string oldTime = PlayerPrefs.GetString("keyCoinWatchTime");

        if (oldTime == string.Empty)
        {
            bWaitTime = false;
        }
        else
        {

            // The cooldown ends at the saved time plus GetCdFullAdBox() seconds; for example,
            // 10:00:00 plus 300 gives 10:05:00, and the method returns true until then.
            DateTime tp = DateTime.Parse(oldTime).AddSeconds(nWaitSec);

            if (DateTime.Compare(DateTime.Now, tp) >= 0)
            {
                bWaitTime = false;
            }
            else
            {
                bWaitTime = true;
            }
        }

        return bWaitTime;
    }
    public bool IsWaitTimeForChestOn()
    {
        bool bWaitTime = false;

        // Uses the same cooldown length as the video check, but skips the config check, so it
        // depends only on the saved chest timestamp.
        int nWaitSec = SaS3.GetCdFullAdBox();
        string oldTime = PlayerPrefs.GetString("keyCoinChestTime");

        if (oldTime == string.Empty)
        {
            bWaitTime = false;
        }
        else
        {

            DateTime tp = DateTime.Parse(oldTime).AddSeconds(nWaitSec);

            if (DateTime.Compare(DateTime.Now, tp) >= 0)
            {
                bWaitTime = false;
            }
            else
            {
                bWaitTime = true;
            }
        }

        return bWaitTime;
    }


    void Awake()
    {

    }

    void OnEnable()
    {
        bEnable = true;
        updateFreeCoinButton();

        // Guarded because SaUIMgr.Current may not exist yet; OnDisable removes the same handler,
        // so the event stops calling this object while it is disabled.
        if(null!=SaUIMgr.Current)
            SaUIMgr.Current.refreshUI += RefreshUI;
    }

    void OnDisable()
    {
        bEnable = false;

        if(null!=SaUIMgr.Current)
            SaUIMgr.Current.refreshUI -= RefreshUI;
    }

    void RefreshUI(RefreshUIType uiType, int add = 0)
    {
        if (uiType == RefreshUIType.Hearts)
        {
            // The shown maximum is a fixed 25, the same cap RefreshHeartTime uses to hide the
            // countdown.
            energy.text = SaGameData.ShareInstance.Hearts.ToString() + "/" + 25.ToString();
        }
        else if (uiType == RefreshUIType.Stars)
        {
        }
    }

    void RefreshHeartTime(bool bupdate)
    {
        int heartCount = SaGameData.ShareInstance.Hearts;

        // At 25 or more hearts nothing is recovering, so the countdown background is hidden.
        if (heartCount >= 25)
        {
            TimeBg.gameObject.SetActive(false);
        }
        else
        {
            TimeBg.gameObject.SetActive(true);

            int nCountDown = SaRecovery.Current.GetCountDown();

            // For example, nCountDown 125 gives minutes "02" and seconds "05", displayed as
            // "02:05"; D2 pads each part to two digits.
            string m = string.Format("{0:D2}", Mathf.FloorToInt(nCountDown) / 60);
            string s = string.Format("{0:D2}", Mathf.FloorToInt(nCountDown) % 60);

            energyTime.text = m + ":" + s;

            if (nCountDown == 0 && bupdate)
            {
            }
        }
    }

    public void onAddEnergyClickButton()
    {
        SaUIMgr.Current.PlayButtonSound();

        // The bar stays hidden while the buy-energy panel is open; the callback re-enables it,
        // which also runs OnEnable and subscribes to refreshUI again.
        gameObject.SetActive(false);
        
        SaUIMgr.Current.SetBuyEnergyPanel(CloseBuyEnergyDlgCallFun);
    }

    public void onAddCoinsClickButton()
    {
        SaUIMgr.Current.PlayButtonSound();

        SaUIMgr.Current.SetBuyCoinsScenePanel(null);
    }

    /// <summary>
    /// Passed as the close callback by both the buy-energy panel and the free-coins panel.
    /// </summary>
    void CloseBuyEnergyDlgCallFun()
    {
        gameObject.SetActive(true);
    }

    public void onFreeCoinsClickButton()
    {
        SaUIMgr.Current.PlayButtonSound();

        gameObject.SetActive(false);

        SaUIMgr.Current.SetFreeCoinsPanel(CloseBuyEnergyDlgCallFun);
    }
}
