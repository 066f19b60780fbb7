// The switches, rates and delays that decide which ad a dialog offers. Each holds one plain working
// value set; nothing is fetched. Every switch is on, videos are offered whenever one is ready.

public static class SaAppConfig
{
    // Share of interstitials shown by Chartboost rather than the plain network.
    public static float GetCBInterstitialRate()
    {
        return 0.5f;
    }

    public static bool GetIsStartInterstitial()
    {
        return true;
    }
}

public static class SaGameConfig
{
    // Told the level being played; these values are the same for every level.
    public static void OnPlayLevel(int levelId)
    {
    }

    public static bool IsBanner() { return true; }
    public static bool IsBannerGame() { return true; }
    public static bool IsNativeX() { return true; }
    public static bool IsNativeOver() { return true; }
    public static bool IsFullAdWin() { return true; }
    public static bool IsFullAdBox() { return true; }
    public static bool IsFullAdGift() { return true; }
    public static bool IsTapjoyFreeCoin() { return true; }
    public static bool IsVideoFreeCoin() { return true; }
    public static bool IsVideoWinCoin() { return true; }
    public static bool IsVideoFullEnergy() { return true; }
    public static bool IsVideoContinueGame() { return true; }

    // Chance of a rewarded video rather than an interstitial.
    public static float GetVideoWinCoinRate() { return 1f; }
    public static float GetVideoFullEnergyRate() { return 1f; }
    public static float GetVideContinueGameRate() { return 1f; }
}

// Delays (seconds) before an interstitial and the free-coin cool-down.
public static class SaS3
{
    public static float GetDelayFullAdWin() { return 1f; }
    public static float GetDelayFullAdWinOpenBox() { return 0.5f; }
    public static float GetDelayFullAdBox() { return 0.5f; }
    public static float GetDelayFullAdFullEnergy() { return 0.5f; }
    public static float GetDelayFullAdContinueGame() { return 0.5f; }
    public static float GetDelayFullAdGift() { return 0.5f; }

    // Seconds between two free-coin videos or chests.
    public static int GetCdFullAdBox() { return 300; }
}
