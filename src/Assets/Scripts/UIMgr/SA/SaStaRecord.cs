// Statistics records: each forwards to DGSta (and DDJni for the banner) as its name says.

// Statistic ids of the free-coin panel's UI
public enum SaTokenType
{
    StaIdTextBoard = 15,        // the Tapjoy coin task
    StaIdTalkingBubble = 16,    // the free-coin video
}

// Which banner network a banner belongs to (DDJni's tracker).
public enum SaStaBannerTracker
{
    Banner = 0,
}

public static class SaStaRecord
{
    // Shows or hides the banner, after recording it.
    public static void ShowAD(bool show, bool top, string token, SaStaBannerTracker tracker)
    {
        if (show)
            DGSta.OnShowBanner(token);
        else
            DGSta.OnHideBanner();
        DDJni.ShowAD(show, top, token, (int)tracker);
    }

    public static void OnPay(float money)
    {
        DGSta.OnPay(money);
    }

    public static void OnUIShow(SaTokenType type, int levelId)
    {
        DGSta.OnShowUI((int)type, levelId);
    }

    public static void OnUIClick(SaTokenType type, int levelId)
    {
        DGSta.OnClickUI((int)type, levelId);
    }

    public static void OnFBSpread(string code)
    {
        DGSta.OnFBSpread(code);
    }
}
