using UnityEngine;

// Rewarded video result: true when watched to the end.
public delegate void OnUnityMessengerBool(bool result);

namespace Platform
{
    public delegate void OnUnityMessengerString(string result);
    public delegate void OnUnityMessengerInt(int value);
    public delegate void OnUnityMessengerPurchase(string sku, string error);

    // Receives the native side's results (UnitySendMessage to the object "UnityMessenger", a child of
    // "Global") and raises them as static events.
    public class UnityMessenger : MonoBehaviour
    {
        public static bool applicationIsQuitting = false;

        // Facebook results, each a JSON string
        public static event OnUnityMessengerString eventPlatformLogin;
        public static event OnUnityMessengerString eventPlatformGraphRequest;
        public static event OnUnityMessengerString eventPlatformFriends;
        public static event OnUnityMessengerString eventPlatformGameRequest;
        public static event OnUnityMessengerString eventPlatformAppInvite;
        public static event OnUnityMessengerString eventPlatformShare;
        // One promotion code
        public static event OnUnityMessengerString eventPlatformPromotionCode;

        // error is null when the purchase is paid
        public static event OnUnityMessengerPurchase eventIabPurchaseFinished;
        public static event OnUnityMessengerInt eventTapjoyAddCurrency;
        public static event OnUnityMessengerBool eventRewardedVideoResult;
        // The token of the dismissed interstitial
        public static event OnUnityMessengerString eventInterstitialDismissed;

        // The start interstitial is closed (or was never shown).
        public static void startInterstitialDidClose(string token)
        {
            if (eventInterstitialDismissed != null)
                eventInterstitialDismissed(token);
        }

        private void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }

        private static void Raise(OnUnityMessengerString e, string json)
        {
            if (e != null)
                e(json);
        }

        // Native messages, one per result
        private void OnPlatformLogin(string json) { Raise(eventPlatformLogin, json); }
        private void OnPlatformGraphRequest(string json) { Raise(eventPlatformGraphRequest, json); }
        private void OnPlatformFriends(string json) { Raise(eventPlatformFriends, json); }
        private void OnPlatformGameRequest(string json) { Raise(eventPlatformGameRequest, json); }
        private void OnPlatformAppInvite(string json) { Raise(eventPlatformAppInvite, json); }
        private void OnPlatformShare(string json) { Raise(eventPlatformShare, json); }
        private void OnPlatformPromotionCode(string code) { Raise(eventPlatformPromotionCode, code); }
        private void OnInterstitialDismissed(string token) { startInterstitialDidClose(token); }

        // {"sku","error"}: the store is closed, so the purchase started by DDJni.Startpurchase ends here.
        private void OnIabPurchaseFinished(string json)
        {
            DDJni.isInIap = false;
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            if (eventIabPurchaseFinished != null)
                eventIabPurchaseFinished(JsonHelper.GetString(data, "sku"), JsonHelper.GetString(data, "error"));
        }

        private void OnTapjoyAddCurrency(string amount)
        {
            if (eventTapjoyAddCurrency != null)
                eventTapjoyAddCurrency(int.Parse(amount));
        }

        private void OnRewardedVideoResult(string watched)
        {
            if (eventRewardedVideoResult != null)
                eventRewardedVideoResult(watched == "true");
        }
    }
}
