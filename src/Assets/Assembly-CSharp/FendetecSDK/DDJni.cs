/*
 * Static facade that forwards ad, in-app purchase, notification, analytics, dialog and device-info
 * calls to DDJni_Android, most of them as one call each. Several ad entry points first ask
 * IsIAPNoAD and then return, turn a show into a hide, or report the close at once, so those ads
 * are skipped while it is true. The banner path also stores the last requested banner state in the
 * shared static banner, which ADSwitch reads to hide and later restore the banner. Purchase and
 * restore set isInIap before calling native code. The iPhone X and safe-area queries return fixed
 * values.
 */
using System;
using UnityEngine;

public class DDJni
{
    /// <summary>
    /// Last requested banner state, written only by the five-argument ShowAD; visible holds the
    /// value after the IsIAPNoAD check, not the caller's request.
    /// </summary>
    public static DDBannerData banner;
    /// <summary>
    /// Set to true when a purchase or restore starts.
    /// </summary>
    public static bool isInIap;

    /// <summary>
    /// The tracker decides which slot the token fills: 0 sends it as nToken, any other value as
    /// hToken. Example: ShowAD(true, false, "abc", 2) calls the five-argument overload with nToken
    /// "" and hToken "abc".
    /// </summary>
    public static void ShowAD(bool show, bool top, string token, int tracker = 0)
    {
        if (tracker == 0)
            DDJni.ShowAD(show, top, token, string.Empty, tracker);
        else
            DDJni.ShowAD(show, top, string.Empty, token, tracker);
    }

    public static void ShowAD(bool show, bool top, string nToken, string hToken, int tracker)
    {
        // A show request becomes a hide when IsIAPNoAD is true; hide requests pass through
        // unchanged.
        if (show && DDJni.IsIAPNoAD())
            show = false;
        DDJni.banner.visible = show;
        DDJni.banner.top = top;
        DDJni.banner.tracker = tracker;
        // banner.token keeps nToken unless it is null or empty, in which case it keeps hToken.
        if (!string.IsNullOrEmpty(nToken))
            DDJni.banner.token = nToken;
        else
            DDJni.banner.token = hToken;
        // Native code receives both tokens as given, not the single one stored in banner.
        DDJni_Android.ShowAD(show, top, tracker, nToken, hToken);
    }

    public static float GetAdHeight()
    {
        // Scales the native banner height by the UI scale factor; for example 100 with a factor of
        // 0.5 gives 50.
        return DDJni_Android.GetAdHeight() * Utils.GetUIScaleFactor();
    }

    public static bool IsInterstritialOnlyReady()
    {
        return DDJni_Android.IsInterstritialOnlyReady();
    }

    public static bool IsRewardedInterstritialOnlyReady()
    {
        return DDJni_Android.IsRewardedInterstritialOnlyReady();
    }

    public static void CacheInterstritialOnly()
    {
        DDJni_Android.CacheInterstritialOnly();
    }

    public static void CacheRewardedInterstritialOnly()
    {
        DDJni_Android.CacheRewardedInterstritialOnly();
    }

    public static void ShowInterstritialOnly(string token)
    {
        DDJni_Android.ShowInterstritialOnly(token);
    }

    public static void ShowRewardedInterstritialOnly(string token)
    {
        DDJni_Android.ShowRewardedInterstritialOnly(token);
    }

    public static bool IsVideoOnlyReady()
    {
        return DDJni_Android.IsVideoOnlyReady();
    }

    public static void ShowVideoOnly(string token)
    {
        DDJni_Android.ShowVideoOnly(token);
    }

    public static bool HasCBInterstitial()
    {
        return DDJni_Android.HasCBInterstitial();
    }

    public static void CacheCBInterstritial()
    {
        DDJni_Android.CacheCBInterstritial();
    }

    public static void LoadChartBoost(string token)
    {
        DDJni_Android.LoadChartBoost(token);
    }

    public static void GotoRateApp()
    {
        DDJni_Android.GotoRateApp();
    }

    public static void SetNotification(string body, string description, int seconds, int nid)
    {
        DDJni_Android.SetNotification(body, description, seconds, nid);
    }

    public static void CancelNotification(int nid)
    {
        DDJni_Android.CancelNotification(nid);
    }

    /// <summary>
    /// When IsIAPNoAD is true, no native ad is requested and the close callback fires at once with
    /// the same token.
    /// </summary>
    public static void ShowStartInterstitial(string token = "")
    {
        if (!DDJni.IsIAPNoAD())
            DDJni_Android.ShowStartInterstitial(token);
        else
            Platform.UnityMessenger.startInterstitialDidClose(token);
    }

    public static void CacheStartInterstitial()
    {
        // No caching when IsIAPNoAD is true.
        if (DDJni.IsIAPNoAD())
            return;
        DDJni_Android.CacheStartInterstitial();
    }

    public static bool HasInterstitial()
    {
        return DDJni_Android.HasInterstitial();
    }

    public static void ShowInterstritial(string cbToken, string interToken)
    {
        // The configured rate is the chance of using the CB interstitial: 0 disables it, 1 never
        // falls back to the standard interstitial.
        float cbInterstitialRate = SaAppConfig.GetCBInterstitialRate();
        bool cbEnabled = !Mathf.Approximately(cbInterstitialRate, 0.0f);
        // If CB is enabled but nothing is cached, a cache request is made before the roll.
        if (cbEnabled && !DDJni.HasCBInterstitial())
            DDJni.CacheCBInterstritial();
        // Unity's float Range includes both ends, so the roll lies in [0, 1].
        float roll = UnityEngine.Random.Range(0.0f, 1f);
        // CB is used when the roll is at most the rate and an ad is available; otherwise the
        // standard interstitial shows unless the rate is 1. Example: rate 0.3, roll 0.2 with CB
        // ready loads CB; roll 0.5 shows the standard one; rate 1 with CB not ready shows nothing.
        if (cbEnabled && (roll < cbInterstitialRate || Mathf.Approximately(roll, cbInterstitialRate)) && DDJni.HasCBInterstitial())
            DDJni.LoadChartBoost(cbToken);
        else if (!Mathf.Approximately(cbInterstitialRate, 1f))
            DDJni.ShowInterstritialOnly(interToken);
    }

    public static void ShowInterstitial(string token)
    {
        // Skipped when IsIAPNoAD is true, unlike ShowInterstritial above, which does not check it.
        if (DDJni.IsIAPNoAD())
            return;
        DDJni_Android.ShowInterstitial(token);
    }

    public static void CacheInterstitial()
    {
        if (DDJni.IsIAPNoAD())
            return;
        DDJni_Android.CacheInterstitial();
    }

    public static void ShowStickee(FendetecGameShowStickeePosition position, string token)
    {
        // Stickee show and cache are skipped when IsIAPNoAD is true; HideStickee is not gated.
        if (DDJni.IsIAPNoAD())
            return;
        DDJni_Android.ShowStickee(position, token);
    }

    public static void CacheStickee()
    {
        if (DDJni.IsIAPNoAD())
            return;
        DDJni_Android.CacheStickee();
    }

    public static void HideStickee()
    {
        DDJni_Android.HideStickee();
    }

    public static bool HasMore()
    {
        return DDJni_Android.HasMore();
    }

    public static void ShowMore(string token)
    {
        DDJni_Android.ShowMore(token);
    }

    public static void CacheMore()
    {
        DDJni_Android.CacheMore();
    }

    public static void OnBackPressed()
    {
        DDJni_Android.OnBackPressed();
    }

    public static bool IsChargingBoostOpen()
    {
        return DDJni_Android.IsChargingBoostOpen();
    }

    public static void ShowChargingBoostAlert()
    {
        DDJni_Android.ShowChargingBoostAlert();
    }

    public static void OpenChargingBoostDirectly()
    {
        DDJni_Android.OpenChargingBoostDirectly();
    }

    /// <summary>
    /// Checked by the banner, start interstitial, interstitial and stickee paths before they show
    /// or cache.
    /// </summary>
    public static bool IsIAPNoAD()
    {
        return DDJni_Android.IsIAPNoAD();
    }

    public static bool IsIAPSupported()
    {
        return DDJni_Android.IsIAPSupported();
    }

    public static void Startpurchase(string pid)
    {
        // The flag is set before the native call.
        DDJni.isInIap = true;
        DDJni_Android.Startpurchase(pid);
    }

    public static void Restore()
    {
        DDJni.isInIap = true;
        DDJni_Android.Restore();
    }

    public static void LogEvent(string eventId)
    {
        DDJni_Android.LogEvent(eventId);
    }

    public static bool HasTapjoyRewards()
    {
        return DDJni_Android.HasTapjoyRewards();
    }

    public static void CacheTapjoyRewards()
    {
        DDJni_Android.CacheTapjoyRewards();
    }

    public static void ShowTapjoyRewards()
    {
        DDJni_Android.ShowTapjoyRewards();
    }

    public static void TapjoyActionComplete(string actionId)
    {
        DDJni_Android.TapjoyActionComplete(actionId);
    }

    public static void ShowSystemAlert(string title, string message, string ok)
    {
        DDJni_Android.ShowSystemAlert(title, message, ok);
    }

    public static string GetAppVersion()
    {
        return DDJni_Android.GetAppVersion();
    }

    public static string GetAppId()
    {
        return DDJni_Android.GetAppId();
    }

    public static string GetDeviceId()
    {
        return DDJni_Android.GetDeviceId();
    }

    public static string GetCountryCode()
    {
        return DDJni_Android.GetCountryCode();
    }

    public static void ShowProgress(string message)
    {
        DDJni_Android.ShowProgress(message);
    }

    public static void DismissProgress()
    {
        DDJni_Android.DismissProgress();
    }

    public static bool HasNativeAd()
    {
        return DDJni_Android.HasNativeAd();
    }

    public static bool HasNativeAdEcpm()
    {
        return DDJni_Android.HasNativeAdEcpm();
    }

    public static bool HasNativeAdSpread()
    {
        return DDJni_Android.HasNativeAdSpread();
    }

    public static bool HasNativeAdExit()
    {
        return DDJni_Android.HasNativeAdExit();
    }

    public static bool HasNativeAdExitEcpm()
    {
        return DDJni_Android.HasNativeAdExitEcpm();
    }

    public static bool HasNativeAdExitSpread()
    {
        return DDJni_Android.HasNativeAdExitSpread();
    }

    public static void SetNativeAdRect(float x, float y, float w, float h)
    {
        DDJni_Android.SetNativeAdRect(x, y, w, h);
    }

    public static void SetNativeAdRectExit(float x, float y, float w, float h)
    {
        DDJni_Android.SetNativeAdRectExit(x, y, w, h);
    }

    public static void ShowNativeAd(string theme, string token)
    {
        DDJni_Android.ShowNativeAd(theme, token);
    }

    public static void ShowNativeAdExit()
    {
        DDJni_Android.ShowNativeAdExit();
    }

    public static void ShowNativeAdExit(string theme, string token)
    {
        DDJni_Android.ShowNativeAdExit(theme, token);
    }

    /// <summary>
    /// cleanup defaults to true; the value is passed on to native code unchanged.
    /// </summary>
    public static void HideNativeAd(bool cleanup = true)
    {
        DDJni_Android.HideNativeAd(cleanup);
    }

    public static void HideNativeAdExit(bool cleanup = true)
    {
        DDJni_Android.HideNativeAdExit(cleanup);
    }

    public static bool HasNativeAdX()
    {
        return DDJni_Android.HasNativeAdX();
    }

    public static bool HasNativeAdXEcpm()
    {
        return DDJni_Android.HasNativeAdXEcpm();
    }

    public static bool HasNativeAdXSpread()
    {
        return DDJni_Android.HasNativeAdXSpread();
    }

    /// <summary>
    /// Anchor defaults to SaAnchorPos.Right when not given.
    /// </summary>
    public static void ShowNativeAdX(string theme, string token, SaAnchorPos pos = SaAnchorPos.Right)
    {
        DDJni_Android.ShowNativeAdX(theme, token, pos);
    }

    public static void CloseNativeAdX()
    {
        DDJni_Android.CloseNativeAdX();
    }

    /// <summary>
    /// Fixed answer: always false.
    /// </summary>
    public static bool IsIphoneX()
    {
        return false;
    }

    /// <summary>
    /// Returns an all-zero rect whatever scaled is.
    /// </summary>
    public static Rect GetSafetyArea(bool scaled = true)
    {
        return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    }

    public static void ShowPrivacyPolicy()
    {
        DDJni_Android.ShowPrivacyPolicy();
    }
}
