// Stand-in for the statistics SDK's Java class com.cocos2d.fendetec.template.UnitySta (reached by the
// game's DGSta_Android): every call is recorded in Calls, nothing else.
using System.Collections.Generic;

namespace Native
{
    public static class UnitySta
    {
        public static readonly List<string> Calls = new List<string>();

        static void Record(string name, params object[] args)
        {
            Natives.Record(Calls, name, args);
        }

        public static void start(string appId) { Record("start", appId); }
        public static void setIsPay(bool isPay) { Record("setIsPay", isPay); }
        public static void onPay(float value) { Record("onPay", value); }
        public static void onAdShow(string token) { Record("onAdShow", token); }
        public static void onAdClick(string token) { Record("onAdClick", token); }
        public static void onShowBanner(string token, bool isHBanner) { Record("onShowBanner", token, isHBanner); }
        public static void onBannerLoaded(string token, bool isHBanner) { Record("onBannerLoaded", token, isHBanner); }
        public static void onHideBanner(bool isHBanner) { Record("onHideBanner", isHBanner); }
        public static void onShowUI(int adId, int levelId) { Record("onShowUI", adId, levelId); }
        public static void onClickUI(int adId, int levelId) { Record("onClickUI", adId, levelId); }
        // ad: the ad id (int) or its token (string).
        public static void onAdPresent(object ad, int adType, bool shown) { Record("onAdPresent", ad, adType, shown); }
        public static void onPage(string pageId) { Record("onPage", pageId); }
        public static void onConsume(int type, float value, int levelId) { Record("onConsume", type, value, levelId); }
        public static void onPlayLevel(int levelId) { Record("onPlayLevel", levelId); }
        public static void onLevelEnd(int levelId, bool passed) { Record("onLevelEnd", levelId, passed); }
        public static void onUserReviews(string text, int stars, int levelId) { Record("onUserReviews", text, stars, levelId); }
        public static void onFBLogin() { Record("onFBLogin"); }
        public static void onFBLogout() { Record("onFBLogout"); }
        public static void onFBSpread(string appVersion) { Record("onFBSpread", appVersion); }
        public static void onFBSendGives() { Record("onFBSendGives"); }
        public static void onFBInvites() { Record("onFBInvites"); }
    }
}
