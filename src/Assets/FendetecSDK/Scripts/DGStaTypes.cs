// The statistics SDK's kinds and ad ids.

public enum DGStaAdType
{
    Interstitial,
    Rewardedvideo,
    Native,
}

public enum DGStaGameConsume
{
    Hp,
}

// Ad ids passed to DGSta.GetToken/OnAdPresent
public static class DGStaGameParam
{
    public const int Level = 2;         // the banner in a level
}

public static class DGStaShowAdPoint
{
    public const int PassInter = 3;         // interstitial after a won level
    public const int YellowChestVideo = 11; // the yellow chest: rewarded video
    public const int YellowChestInter = 12; // the yellow chest: interstitial
}
