/*
 * Drives the main menu. Start requests ads and an optional start interstitial, reports the page,
 * and sets the fbButton child's ScaleAction times to 0 when authorised or -1 otherwise. OnFacebook
 * either logs out or starts a login whose result OnLoginResult handles once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class SingleMain : MonoBehaviour
{
    public GameObject resetButton;
    public GameObject testButton;

    ScaleAction fbScale;

    void Start()
    {
        //加载广告
        DDJni.ShowAD(false, false, string.Empty);

        if (SaAppConfig.GetIsStartInterstitial())
        {
            DDJni.ShowStartInterstitial(string.Empty);
        }

        DGSta.OnPage("page1");

        fbScale = transform.Find("fbButton").GetComponent<ScaleAction>();
        fbScale.times = SaGameData.ShareInstance.IsAuth() ? 0 : -1;

        InitGame();
    }

    void InitGame()
    {
    }

    void OnDestroy()
    {
        // Drops a handler left by a login that had not returned when the menu was destroyed.
        SaGameData.ShareInstance.eventLoginAccount -= OnLoginResult;
    }

    public void OnGuide()
    {
        SaUIMgr.Current.PlayButtonSound();
    }

    public void OnSingle()
    {
        SaUIMgr.Current.PlayButtonSound();
    }

    public void OnFacebook()
    {
        SaUIMgr.Current.PlayButtonSound();


        if (SaGameData.ShareInstance.IsLogin())
        {
            SaGameData.ShareInstance.Logout();
            fbScale.times = -1;
        }
        else
        {
            // Removing before adding stops repeated taps from subscribing the handler twice.
            SaGameData.ShareInstance.eventLoginAccount -= OnLoginResult;
            SaGameData.ShareInstance.eventLoginAccount += OnLoginResult;
            SaGameData.ShareInstance.Login();
        }
    }

    public void OnReset()
    {
        SaUIMgr.Current.PlayButtonSound();

        // Clears every PlayerPrefs key before InitGame runs again.
        PlayerPrefs.DeleteAll();

        InitGame();
    }

    public void OnTest()
    {
        SaUIMgr.Current.PlayButtonSound();
    }

    void OnLoginResult(bool success)
    {
        // The handler unsubscribes itself, so it runs once per login attempt.
        SaGameData.ShareInstance.eventLoginAccount -= OnLoginResult;

        fbScale.times = success ? 0 : -1;

        if (!success)
        {
            SaUIMgr.Current.ShowCommonPanel("Login failed, please try it again.");
        }
    }
}
