// A dialog that may show a native ad; checks for the native ads the dialogs offer.
public class SaNativeDlg : SaDialog
{
    // A native ad is ready; with spread, a cross-promotion native ad counts too.
    public static bool HasNativeAd(bool spread)
    {
        return DDJni.HasNativeAd() || (spread && DDJni.HasNativeAdSpread());
    }

    // Records that a native ad X could be shown here, and whether one was ready.
    public static void CheckNativeAdXPresent(string token)
    {
        DGSta.OnAdPresent(token, DGStaAdType.Native, DDJni.HasNativeAdX());
    }
}
