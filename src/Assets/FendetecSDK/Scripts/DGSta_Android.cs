/*
 * Most methods pass their arguments through Call to a static method of the same name, starting
 * lower case, on the Java class, with enums turned into their int values. Start also raises a
 * launch count kept in PlayerPrefs before it forwards. GetToken builds the token strings that
 * OnAdShow, OnAdClick, the banner calls and one OnAdPresent overload take. GetStaAppVersion,
 * ShouldTrackAD, GetToken and GetAppOpenTimes return on the C# side without calling Call.
 */
using UnityEngine;

// The statistics SDK's JNI layer: forwards each call to its Java class.
public class DGSta_Android
{
    private const string javaClassPath = "com.cocos2d.fendetec.template.UnitySta";

    private static void Call(string method, params object[] args)
    {
        // A new AndroidJavaClass is made for each call and disposed by the using block, so no Java
        // reference is held between calls.
        using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
        {
            // CallStatic has no return type here, so whatever the Java method returns is dropped;
            // the method name string must match the Java side exactly.
            jc.CallStatic(method, args);
        }
    }

    public static string GetStaAppVersion()
    {
        return DDJni.GetAppVersion();
    }

    public static bool ShouldTrackAD()
    {
        return true;
    }

    // Counted by Start, once per app launch, and kept over launches.
    public static void Start(string appId)
    {
        // The count is read and then written back one higher, so the first launch reads the
        // default 0 and stores 1.
        PlayerPrefs.SetInt("keyAppOpenTimes", GetAppOpenTimes() + 1);
        Call("start", appId);
    }

    public static int GetAppOpenTimes()
    {
        return PlayerPrefs.GetInt("keyAppOpenTimes", 0);
    }

    public static void SetIsPay(bool isPay)
    {
        Call("setIsPay", isPay);
    }

    public static void OnPay(float value)
    {
        Call("onPay", value);
    }

    // The ad token: "<adId>_<levelId>".
    public static string GetToken(int adId, int levelId)
    {
        // For example, adId DGStaGameParam.Level (2) and level 15 give "2_15".
        return string.Format("{0}_{1}", adId, levelId);
    }

    public static void OnAdShow(string token)
    {
        Call("onAdShow", token);
    }

    public static void OnAdClick(string token)
    {
        Call("onAdClick", token);
    }

    // True: the banner is counted.
    public static bool OnShowBanner(string token, bool isHBanner)
    {
        Call("onShowBanner", token, isHBanner);
        // The result is always true, whatever the Java call did.
        return true;
    }

    public static bool OnBannerLoaded(string token, bool isHBanner)
    {
        Call("onBannerLoaded", token, isHBanner);
        return true;
    }

    public static void OnHideBanner(bool isHBanner)
    {
        Call("onHideBanner", isHBanner);
    }

    public static void OnShowUI(int adId, int levelId)
    {
        Call("onShowUI", adId, levelId);
    }

    public static void OnClickUI(int adId, int levelId)
    {
        Call("onClickUI", adId, levelId);
    }

    public static void OnAdPresent(int adId, DGStaAdType adType, bool shown)
    {
        // The ad kind goes as its enum index, so Native is sent as 2.
        Call("onAdPresent", adId, (int)adType, shown);
    }

    public static void OnAdPresent(string token, DGStaAdType adType, bool shown)
    {
        Call("onAdPresent", token, (int)adType, shown);
    }

    public static void OnPage(string pageId)
    {
        Call("onPage", pageId);
    }

    public static void OnConsume(DGStaGameConsume type, float value, int levelId)
    {
        Call("onConsume", (int)type, value, levelId);
    }

    public static void OnPlayLevel(int levelId)
    {
        Call("onPlayLevel", levelId);
    }

    public static void OnLevelEnd(int levelId, bool passed)
    {
        Call("onLevelEnd", levelId, passed);
    }

    public static void OnUserReviews(string text, int stars, int levelId)
    {
        Call("onUserReviews", text, stars, levelId);
    }

    public static void OnFBLogin()
    {
        Call("onFBLogin");
    }

    public static void OnFBLogout()
    {
        Call("onFBLogout");
    }

    public static void OnFBSpread(string appVersion)
    {
        Call("onFBSpread", appVersion);
    }

    public static void OnFBSendGives()
    {
        Call("onFBSendGives");
    }

    public static void OnFBInvites()
    {
        Call("onFBInvites");
    }
}
