// Stand-in for the Java class com.cocos2d.fendetec.template.DDJni (ads, notifications, app and device
// information, system dialogs). Whether the banner shows is recorded. Interstitials (plain, start, only, rewarded,
// Chartboost), rewarded videos, native ads, the stickee and the Tapjoy offer wall are always ready; once
// shown they report back after a moment. "More games", privacy, rate, alerts, the progress spinner and the
// local notifications are printed to stderr. Every call is recorded in Calls.
using System;
using System.Collections.Generic;

namespace Native
{
    public sealed class BannerState
    {
        public bool Visible { get; internal set; }
    }

    public static class DDJni
    {
        public static readonly BannerState Banner = new BannerState();
        public static readonly List<string> Calls = new List<string>();
        // Pending local notifications: id -> "description: body".
        public static readonly Dictionary<int, string> Notifications = new Dictionary<int, string>();
        // The offer wall's stand-in payout: coins credited after each visit (env TAPJOY_CURRENCY, default 100).
        static int TapjoyCurrency
        {
            get
            {
                int coins;
                return int.TryParse(Natives.Setting("TAPJOY_CURRENCY", "100"), out coins) ? coins : 100;
            }
        }

        internal static void Reset()
        {
            Banner.Visible = false;
            Calls.Clear();
            Notifications.Clear();
        }

        static void Record(string name, params object[] args)
        {
            Natives.Record(Calls, name, args);
        }

        static void Print(string text, string name, params object[] args)
        {
            Record(name, args);
            Console.Error.WriteLine("[phone] " + text);
        }

        // Banner
        public static void showAD(bool show, bool top, int tracker, string nToken, string hToken)
        {
            Record("showAD", show, top, tracker, nToken, hToken);
            Banner.Visible = show;
        }

        public static float getAdHeight() { return 50f; }

        // Interstitials: the ad closes after a moment and the game hears it was dismissed.
        static void ShowInterstitial(string name, string token)
        {
            Record(name, token);
            Natives.SendLater("OnInterstitialDismissed", token);
        }

        public static bool isInterstritialOnlyReady() { return true; }
        public static void cacheInterstritialOnly() { Record("cacheInterstritialOnly"); }
        public static void showInterstritialOnly(string token) { ShowInterstitial("showInterstritialOnly", token); }
        public static bool hasCBInterstitial() { return true; }
        public static void cacheCBInterstritial() { Record("cacheCBInterstritial"); }
        public static void loadChartBoost(string token) { ShowInterstitial("loadChartBoost", token); }
        public static void showStartInterstitial(string token) { ShowInterstitial("showStartInterstitial", token); }
        public static void cacheStartInterstitial() { Record("cacheStartInterstitial"); }
        public static bool hasInterstitial() { return true; }
        public static void showInterstitial(string token) { ShowInterstitial("showInterstitial", token); }
        public static void cacheInterstitial() { Record("cacheInterstitial"); }

        // Rewarded ads: watched to the end.
        static void ShowRewarded(string name, string token)
        {
            Record(name, token);
            Natives.SendLater("OnRewardedVideoResult", "true");
        }

        public static bool isRewardedInterstritialOnlyReady() { return true; }
        public static void cacheRewardedInterstritialOnly() { Record("cacheRewardedInterstritialOnly"); }
        public static void showRewardedInterstritialOnly(string token) { ShowRewarded("showRewardedInterstritialOnly", token); }
        public static bool isVideoOnlyReady() { return true; }
        public static void showVideoOnly(string token) { ShowRewarded("showVideoOnly", token); }

        // Stickee and "more games"
        public static void showStickee(int position, string token) { Record("showStickee", position, token); }
        public static void cacheStickee() { Record("cacheStickee"); }
        public static void hideStickee() { Record("hideStickee"); }
        public static bool hasMore() { return true; }
        public static void showMore(string token) { Print("More games", "showMore", token); }
        public static void cacheMore() { Record("cacheMore"); }

        // Native ads (plain, exit, X)
        public static bool hasNativeAd() { return true; }
        public static bool hasNativeAdEcpm() { return true; }
        public static bool hasNativeAdSpread() { return true; }
        public static bool hasNativeAdExit() { return true; }
        public static bool hasNativeAdExitEcpm() { return true; }
        public static bool hasNativeAdExitSpread() { return true; }
        public static bool hasNativeAdX() { return true; }
        public static bool hasNativeAdXEcpm() { return true; }
        public static bool hasNativeAdXSpread() { return true; }
        public static void setNativeAdRect(float x, float y, float w, float h) { Record("setNativeAdRect", x, y, w, h); }
        public static void setNativeAdRectExit(float x, float y, float w, float h) { Record("setNativeAdRectExit", x, y, w, h); }
        public static void showNativeAd(string theme, string token) { Record("showNativeAd", theme, token); }
        public static void showNativeAdExit() { Record("showNativeAdExit"); }
        public static void showNativeAdExit(string theme, string token) { Record("showNativeAdExit", theme, token); }
        public static void hideNativeAd(bool cleanup) { Record("hideNativeAd", cleanup); }
        public static void hideNativeAdExit(bool cleanup) { Record("hideNativeAdExit", cleanup); }
        public static void showNativeAdX(string theme, string token, int pos) { Record("showNativeAdX", theme, token, pos); }
        public static void closeNativeAdX() { Record("closeNativeAdX"); }

        // Tapjoy offer wall: after the visit the player is credited TapjoyCurrency coins.
        public static bool hasTapjoyRewards() { return true; }
        public static void cacheTapjoyRewards() { Record("cacheTapjoyRewards"); }
        public static void tapjoyActionComplete(string actionId) { Record("tapjoyActionComplete", actionId); }

        public static void showTapjoyRewards()
        {
            Record("showTapjoyRewards");
            Natives.SendLater("OnTapjoyAddCurrency", TapjoyCurrency.ToString());
        }

        // Local notifications
        public static void setNotificationNew(string body, string description, int seconds, int nid)
        {
            Print("Notification in " + seconds + " s: " + description + ": " + body, "setNotificationNew", body, description, seconds, nid);
            Notifications[nid] = description + ": " + body;
        }

        public static void cancelNotificationNew(int nid)
        {
            Print("Notification " + nid + " cancelled", "cancelNotificationNew", nid);
            Notifications.Remove(nid);
        }

        public static void cancelAllNotificationNew()
        {
            Print("All notifications cancelled", "cancelAllNotificationNew");
            Notifications.Clear();
        }

        // System dialogs and pages
        public static void gotoRateApp() { Print("Rate the app", "gotoRateApp"); }
        public static void showPrivacyPolicy() { Print("Privacy policy", "showPrivacyPolicy"); }
        public static bool isChargingBoostOpen() { return false; }
        public static void showChargingBoostAlert() { Print("Charging boost", "showChargingBoostAlert"); }
        public static void openChargingBoostDirectly() { Print("Charging boost opened", "openChargingBoostDirectly"); }
        public static void logEvent(string eventId) { Record("logEvent", eventId); }

        public static void showSystemAlert(string title, string message, string ok)
        {
            Print("Alert: " + title + ": " + message + " [" + ok + "]", "showSystemAlert", title, message, ok);
        }

        public static void showProgress(string message)
        {
            Print("Progress: " + message, "showProgress", message);
        }

        public static void dismissProgress()
        {
            Print("Progress dismissed", "dismissProgress");
        }

        // App and device information
        public static string getAppVersion() { return "1.0"; }
        public static string getAppID() { return "com.example.crazydentist2match3game"; }
        public static string getDeviceId() { return "local-device"; }
        public static string getCountryCode() { return "US"; }
    }
}
