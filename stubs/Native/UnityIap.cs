// Stand-in for the Java class com.cocos2d.fendetec.template.UnityIap (in-app billing): billing is supported,
// every purchase answers "unpaid" after a moment and Restore finds nothing. Only a test's own call
// (PayNext) makes a purchase paid; a paid purchase removes the ads, as the game tells the player.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Native
{
    public static class UnityIap
    {
        public static readonly List<string> Calls = new List<string>();
        static readonly List<string> payNext = new List<string>();
        static bool noAd;

        // Test-only: the next purchase of this sku is paid. Nothing in the game or the host calls it.
        public static void PayNext(string sku)
        {
            payNext.Add(sku);
        }

        internal static void Reset()
        {
            Calls.Clear();
            payNext.Clear();
            noAd = false;
        }

        public static bool isIAPSupported() { return true; }
        public static bool isIAPNoAD() { return noAd; }

        // Answers OnIabPurchaseFinished with {"sku"} when paid, {"sku","error"} otherwise.
        public static void purchase(string sku)
        {
            Natives.Record(Calls, "purchase", new object[] { sku });
            JsonObject result = new JsonObject { ["sku"] = sku };
            if (payNext.Remove(sku))
                noAd = true;
            else
                result["error"] = "unpaid";
            Console.Error.WriteLine("[phone] Purchase " + sku + ": " + (result["error"] == null ? "paid" : "not paid, no payment was made"));
            Natives.SendLater("OnIabPurchaseFinished", result.ToJsonString());
        }

        public static void restore()
        {
            Natives.Record(Calls, "restore", new object[0]);
            Console.Error.WriteLine("[phone] Restore: no purchases found");
        }
    }
}
