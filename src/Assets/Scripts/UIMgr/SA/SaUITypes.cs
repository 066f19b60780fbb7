// Callbacks and kinds shared by SaUIMgr and the dialogs it opens

public delegate void Func0();
// A purchase, a revive or an offer succeeded
public delegate void Succeed();
// A dialog was closed
public delegate void CloseCall();
public delegate void CloseCallFun();
// A transition panel went away
public delegate void Disappear();
// The card game ended with this many coins or hearts
public delegate void OnFlopFinish(int resultNum);

public enum RefreshUIType
{
    Coins,
    Hearts,
    Stars,
    Potions
}

public enum FlopType
{
    Coin,
    Heart
}

// What the level map ("LevelPanel") is entered for, saved as "keyLevelPanelType".
// 0: the map as usual; 1: "Next" after a win advanced keyLevel (closing the next
// level's task panel undoes it). A loss never advances keyLevel, so its kinds are not 1.
public static class LevelPanelType
{
    public const int NextLevel = 0;
    public const int Retry = 2;
    public const int lptEnd = 3;
}

// Picture of the ConfirmPannel: 1 full energy, 2 a tool, 3 continue the game, 4 coins
public static class SaConfirmType
{
    public const int Video = 3;
}
