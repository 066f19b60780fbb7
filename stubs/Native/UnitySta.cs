// Stand-in for the statistics SDK's Java class com.cocos2d.fendetec.template.UnitySta (reached by the
// game's DGSta_Android): every call is taken and dropped.
namespace Native
{
    public static class UnitySta
    {
        public static void start(string appId) { }
        public static void setIsPay(bool isPay) { }
        public static void onPay(float value) { }
        public static void onAdShow(string token) { }
        public static void onAdClick(string token) { }
        public static void onShowBanner(string token, bool isHBanner) { }
        public static void onBannerLoaded(string token, bool isHBanner) { }
        public static void onHideBanner(bool isHBanner) { }
        public static void onShowUI(int adId, int levelId) { }
        public static void onClickUI(int adId, int levelId) { }
        // ad: the ad id (int) or its token (string).
        public static void onAdPresent(object ad, int adType, bool shown) { }
        public static void onPage(string pageId) { }
        public static void onConsume(int type, float value, int levelId) { }
        public static void onPlayLevel(int levelId) { }
        public static void onLevelEnd(int levelId, bool passed) { }
        public static void onUserReviews(string text, int stars, int levelId) { }
        public static void onFBLogin() { }
        public static void onFBLogout() { }
        public static void onFBSpread(string appVersion) { }
        public static void onFBSendGives() { }
        public static void onFBInvites() { }
    }
}
