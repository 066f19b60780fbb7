/*
 * Static front for analytics and ad-tracking events. Every method passes its arguments unchanged
 * to the matching DGSta_Android method, returns that method's result, and adds no logic of its
 * own. The optional parameters are the values a caller sends by leaving them out: levelId = -1,
 * isHBanner = false, isPay = true, and Hp, 1, -1 for OnConsume. Changing a default here therefore
 * changes what every caller that omits it sends.
 */
using UnityEngine;

public class DGSta {

	/// <summary>
	/// Public constructor with an empty body. Every member is static, so an instance holds no
	/// state.
	/// </summary>
	public DGSta() {
	}

	public static string GetStaAppVersion() {
		return DGSta_Android.GetStaAppVersion ();
	}

	public static bool ShouldTrackAD() {
		return DGSta_Android.ShouldTrackAD ();
	}

	public static void Start(string appId) {
		DGSta_Android.Start (appId);
	}

	public static int GetAppOpenTimes() {
        return DGSta_Android.GetAppOpenTimes();
    }

    public static void SetIsPay(bool isPay = true) {
        DGSta_Android.SetIsPay(isPay);
    }

    public static void OnPay(float value) {
        DGSta_Android.OnPay(value);
    }

    /// <summary>
    /// Returns the string DGSta_Android.GetToken yields for adId and levelId. The token-taking
    /// methods below receive a string like this instead of ids.
    /// </summary>
    public static string GetToken(int adId, int levelId = -1) {
        return DGSta_Android.GetToken(adId, levelId);
    }

    public static void OnAdShow(string token) {
        DGSta_Android.OnAdShow(token);
    }

    public static void OnAdClick(string token) {
        DGSta_Android.OnAdClick(token);
    }

    /// <summary>
    /// Returns DGSta_Android's bool unchanged. isHBanner defaults to false here, as it does in
    /// OnBannerLoaded and OnHideBanner.
    /// </summary>
    public static bool OnShowBanner(string token, bool isHBanner = false) {
        return DGSta_Android.OnShowBanner(token,isHBanner);
    }

    public static bool OnBannerLoaded(string token, bool isHBanner = false) {
        return DGSta_Android.OnBannerLoaded(token, isHBanner);
    }

    public static void OnHideBanner(bool isHBanner = false) {
        DGSta_Android.OnHideBanner(isHBanner);
    }
    public static void OnShowUI(int adId,int levelId=-1) {
        DGSta_Android.OnShowUI(adId, levelId);
    }
    public static void OnClickUI(int adId, int levelId = -1) {
        DGSta_Android.OnClickUI(adId, levelId);
    }


    /// <summary>
    /// The first overload identifies the ad by adId, and shown defaults to false. The next one
    /// takes a token string, and shown must be given. The compiler picks between them by the type
    /// of the first argument.
    /// </summary>
    public static void OnAdPresent(int adId, DGStaAdType adType, bool shown = false){
		DGSta_Android.OnAdPresent (adId, adType, shown);
	}

	public static void OnAdPresent(string token, DGStaAdType adType, bool shown){
		DGSta_Android.OnAdPresent (token, adType, shown);
	}

	public static void OnPage(string pageId){
		DGSta_Android.OnPage (pageId);
	}

	public static void OnConsume(DGStaGameConsume type = DGStaGameConsume.Hp, float value = 1, int levelId = -1) {
		DGSta_Android.OnConsume (type, value, levelId);
	}

	public static void OnPlayLevel(int levelId) {
		DGSta_Android.OnPlayLevel (levelId);
	}

	public static void OnLevelEnd(int levelId , bool passed) {
		DGSta_Android.OnLevelEnd (levelId, passed);
	}

	public static void OnUserReviews(string text, int stars, int levelId){
		DGSta_Android.OnUserReviews (text, stars, levelId);
	}

	public static void OnFBLogin() {
		DGSta_Android.OnFBLogin ();
	}

	public static void OnFBLogout() {
		DGSta_Android.OnFBLogout ();
	}

	public static void OnFBSpread(string appVersion) {
		DGSta_Android.OnFBSpread (appVersion);
	}

	public static void OnFBSendGives() {
		DGSta_Android.OnFBSendGives ();
	}

	public static void OnFBInvites() {
		DGSta_Android.OnFBInvites ();
	}
}
