// Shops, rewards and ads: the coin shop, buy energy, boosters and free coins, opened from the
// level map's top bar and the pre-level dialog; the phone's side answers after about a second.
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Checks the shops and rewards reached from stage 1's level map: coin packs, heart refills,
/// boosters, free coins and a card game. Map builds a run on that map with chosen coins and hearts,
/// and TaskPanel reloads LevelPanel with type 2 so the pre-level dialog opens. Calls joins a Native
/// class's recorded requests to show what the phone's side was asked. Waits of a second or more
/// after purchases and videos let the phone's answer arrive before saved keys are read. A purchase
/// grants coins only after Native.UnityIap.PayNext is given that pack's sku.
/// </summary>
public class ShopTests
{
    const string Top = "Canvas/topPanel/commonTopUiPanel";
    const string AddCoins = "click " + Top + "/commonBgLaout/coinBgSp/addCoinButton";
    const string AddEnergy = "click " + Top + "/commonBgLaout/energyBgSp/addEnergyButton";
    const string Shop = "Canvas/buyCoinScenePanel(Clone)/popBox";
    const string Energy = "Canvas/BuyEnergyPanel(Clone)/BuyItemBg";
    const string FullWithCoins = "click " + Energy + "/buttonLayoutPanel/fullEnergyButton";
    const string Tool = "Canvas/buyToolPanel(Clone)/BuyItemBg";
    const string Free = "Canvas/FreeCoinsPanel(Clone)";
    const string Flop = "Canvas/FlopPanel(Clone)";
    /// <summary>
    /// Ends in a slash so a slot index and booster path can be appended.
    /// </summary>
    const string Slot = "Canvas/GameTaskPanel(Clone)/Bg/ItemBack/";

    /// <summary>
    /// The index counts from 0 and the sku suffix from 1, so Sku(2) ends in "coins3".
    /// </summary>
    static string Sku(int i) => "com.example.crazydentist2match3game.coins" + (i + 1);

    // A player on the level map of stage 1 with these coins and hearts.
    static GameRun Map(int coins, int hearts = 25)
    {
        GameRun game = new GameRun();
        game.Set("playGameTimes", 1);
        Coins(game, coins);
        game.Call("Game", "UIUserDatasMgr", "SetHeart", hearts, true);
        // Start leads to the stage select because playGameTimes is 1, then StageButton1 opens
        // stage 1's map.
        game.Do("wait 1.5", "click Canvas/bg/MiddlePanel/startButton", "wait 0.2", "click Canvas/MiddlePanel/StageButton1", "wait 0.5");
        return game;
    }

    static void Coins(GameRun game, int coins) => game.Call("Game", "UIUserDatasMgr", "SetCoin", coins, true);

    // The map entered after a lost level: the pre-level dialog of the next try opens.
    static void TaskPanel(GameRun game)
    {
        game.Set("kPromptMoveTask", 0);
        // Type 2 is how the map is entered after a loss, and it opens the dialog; kPromptMoveTask
        // is set to 0 first.
        game.Set("keyLevelPanelType", 2);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "LevelPanel");
        game.Do("wait 1");
    }

    // What the phone's side was asked, e.g. "purchase(sku)".
    static string Calls(GameRun game, string type) => string.Join(" ", (IEnumerable<string>)game.Static("Native", "Native." + type, "Calls"));

    /// <summary>
    /// A timeScale of 0 means the game is paused.
    /// </summary>
    static float TimeScale(GameRun game) => (float)game.Static("UnityEngine", "UnityEngine.Time", "timeScale");

    /// <summary>
    /// Reads the visibility of the DDJni banner.
    /// </summary>
    static bool Banner(GameRun game) => ((dynamic)game.Static("Native", "Native.DDJni", "Banner")).Visible;

    [Fact]
    public void CoinShopSellsFourPacksAndOnlyAPaidOneGrantsItsCoins()
    {
        using GameRun game = Map(0);
        Assert.True(Banner(game));
        string shop = game.Do(AddCoins, "show " + Shop);
        // The banner shown on the map is hidden while the coin shop is open.
        Assert.False(Banner(game));
        Assert.Contains("contents/buy0/coins (320,700) \"300\"", shop);
        Assert.Contains("contents/buy0/price (470,700) \"0.99$\"", shop);
        Assert.Contains("contents/buy3/coins (320,280) \"6000\"", shop);
        Assert.Contains("contents/buy3/price (470,280) \"9.99$\"", shop);

        // Without PayNext the purchase is only requested: coins stay 0 and no thank-you panel
        // appears.
        game.Do("click " + Shop + "/panel/contents/buy0", "wait 1.5");
        Assert.Contains("purchase(" + Sku(0) + ")", Calls(game, "UnityIap"));
        Assert.Equal(0, game.Int("keyCoins"));
        Assert.DoesNotContain("CommonPanel", game.Do("show"));

        // PayNext for Sku(2) makes pack buy2 succeed, and it grants 2500 coins.
        game.Call("Native", "Native.UnityIap", "PayNext", Sku(2));
        game.Do("click " + Shop + "/panel/contents/buy2", "wait 1.5");
        Assert.Equal(2500, game.Int("keyCoins"));
        Assert.Contains("\"Thanks for your purchase! Play with no ads.\"", game.Do("show Canvas/CommonPanel(Clone)"));
        // After a second the shop's own coin count also shows 2500.
        Assert.Contains("coinBgSp/coinNum (340,820) \"2500\"", game.Do("wait 1", "show " + Shop));

        game.Do("click Canvas/CommonPanel(Clone)/OKButton", "click " + Shop + "/freeCoinsButton");
        Assert.Contains(Free, game.Do("show"));
        game.Do("click " + Free + "/closeButton", "click " + Shop + "/closeButton", "wait 0.1");
        Assert.DoesNotContain("Panel(Clone)", game.Do("show"));
        // paid: no more ads
        Assert.False(Banner(game));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void BuyEnergyShowsPriceAndTimeAndRefillsForCoinsOrOpensTheShop()
    {
        using GameRun game = Map(100, 10);
        string panel = game.Do(AddEnergy, "wait 1", "show " + Energy);
        Assert.Contains("infoPannel/energyNum (320,670) \"10/25\"", panel);
        // The full refill is priced at 150 coins.
        Assert.Contains("fullEnergyButton/needCoin (440,330) \"150\"", panel);
        // The time to full must read between 70:00 and 75:59.
        Assert.Matches("infoPannel/fullTime \\(320,590\\) \"7[0-5]:[0-5][0-9]\"", panel);
        // The top bar dumps as empty while this panel is open.
        Assert.Equal("", game.Do("show " + Top));

        // 100 coins is short of 150, so the coin shop opens and neither hearts nor coins change.
        game.Do(FullWithCoins);
        Assert.Contains(Shop, game.Do("show " + Shop));
        Assert.Equal(10, game.Int("keyHearts"));
        Assert.Equal(100, game.Int("keyCoins"));

        game.Do("click " + Shop + "/closeButton");
        Coins(game, 200);
        // With 200 coins the refill goes through: hearts reach 25 and 200 - 150 = 50 coins are
        // left.
        game.Do(FullWithCoins, "wait 1.5");
        Assert.Equal(25, game.Int("keyHearts"));
        Assert.Equal(50, game.Int("keyCoins"));
        Assert.DoesNotContain("BuyEnergyPanel", game.Do("show"));
        Assert.Contains("energyBgSp/energyText (160,900) \"25/25\"", game.Do("show " + Top));
        // full: nothing to buy
        string full = game.Do(AddEnergy, "show " + Energy);
        Assert.Contains("fullEnergyTip", full);
        Assert.DoesNotContain("buttonLayoutPanel", full);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void AVideoRefillsTheHeartsForFree()
    {
        using GameRun game = Map(0, 3);
        game.Do(AddEnergy, "click " + Energy + "/buttonLayoutPanel/watchButton", "wait 0.5");
        // Half a second after the video is asked for, hearts are still 3; the refill to 25 arrives
        // after the further 1.5 second wait, and no coins are spent.
        Assert.Equal(3, game.Int("keyHearts"));
        game.Do("wait 1.5");
        Assert.Contains("showVideoOnly(14_-1)", Calls(game, "DDJni"));
        Assert.Equal(25, game.Int("keyHearts"));
        Assert.Equal(0, game.Int("keyCoins"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void ABoosterCostsItsPriceAndAVideoGivesFiftyCoins()
    {
        using GameRun game = Map(300);
        TaskPanel(game);
        // No bombFlask is owned, so its slot opens buyToolPanel.
        game.Do("click " + Slot + "2/Panel/bombFlask/Button");
        string tool = game.Do("show " + Tool);
        Assert.Contains("Info/energyBg/toolIcon (320,603) sprite=tool_bombFlask", tool);
        Assert.Contains("buyToolButton/needCoin (440,330) \"200\"", tool);

        // Buying takes 200 of 300 coins, leaving 100, and the owned count becomes 1.
        game.Do("click " + Tool + "/buyToolButton", "wait 1");
        Assert.Equal(1, game.Int("bombFlask"));
        Assert.Equal(100, game.Int("keyCoins"));
        Assert.Contains("Info/toolNum (380,600) \"x1\"", game.Do("show " + Tool));

        // A video adds 50 coins: 100 + 50 = 150, and the booster count is untouched.
        game.Do("click " + Tool + "/watchButton", "wait 1.7");
        Assert.Equal(150, game.Int("keyCoins"));
        Assert.Equal(1, game.Int("bombFlask"));
        // 150 coins is short of 200, so the coin shop opens instead of a purchase.
        game.Do("click " + Tool + "/buyToolButton");
        Assert.Contains(Shop, game.Do("show " + Shop));
        Assert.Equal(1, game.Int("bombFlask"));

        // closed while the video's star flies: the 50 coins are still given and the star goes
        game.Do("click " + Shop + "/closeButton", "click " + Tool + "/watchButton", "wait 1.2", "click " + Tool + "/closeButton", "wait 1");
        Assert.Equal(200, game.Int("keyCoins"));
        Assert.DoesNotContain("starAnimation", game.Do("show Canvas"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void ABoosterBoughtInALevelPausesTheGameWhileOpen()
    {
        using GameRun game = new GameRun();
        Coins(game, 100);
        // A fresh run's start goes into a level, and the 8 second wait lets it load before the
        // spade prop's button is clicked.
        game.Do("wait 1.5", "click Canvas/bg/MiddlePanel/startButton", "wait 8", "click uiCanvas/spadeProp/propButton");
        Assert.Contains("toolIcon (320,603) sprite=tool_spade", game.Do("show " + Tool));
        // The game is paused while the buy panel is open and stays paused after buying.
        Assert.Equal(0f, TimeScale(game));
        game.Do("click " + Tool + "/buyToolButton", "wait 1");
        Assert.Equal(1, game.Int("spade"));
        // The spade takes 80 of 100 coins, leaving 20.
        Assert.Equal(20, game.Int("keyCoins"));
        Assert.Equal(0f, TimeScale(game));
        game.Do("click " + Tool + "/closeButton");
        // Closing the panel sets timeScale back to 1, and the prop shows the new count of 1.
        Assert.Equal(1f, TimeScale(game));
        Assert.Contains("spadeProp/numBg/num (205,55) \"1\"", game.Do("show uiCanvas/spadeProp"));
    }

    [Fact]
    public void FreeCoinsByVideoThenACoolDownAndByTheOfferWall()
    {
        using GameRun game = Map(0);
        string panel = game.Do("click " + Top + "/freeCoinButton", "show " + Free);
        // The panel offers 200 coins for the offer wall, 50 for a video and 50 for the chest.
        Assert.Contains("tapJoyButton/taskinfo/coins (350,680) \"200\"", panel);
        Assert.Contains("videoButton/videoinfo/coins (350,480) \"50\"", panel);
        Assert.Contains("chestButton/chestinfo/coins (350,280) \"50\"", panel);

        game.Do("click " + Free + "/videoButton", "wait 1.5");
        Assert.Equal(50, game.Int("keyCoins"));
        panel = game.Do("show " + Free);
        // After the video pays 50, its button turns off and shows a cooldown between 04:00 and
        // 05:59.
        Assert.Contains("videoButton (320,480) sprite=videoButton [button off]", panel);
        Assert.Matches("videoButton/watchTime \\(320,480\\) \"0[45]:[0-5][0-9]\"", panel);

        game.Do("click " + Free + "/tapJoyButton", "wait 1.5");
        Assert.Contains("showTapjoyRewards()", Calls(game, "DDJni"));
        // The offer wall's amount is not fixed, so only a gain above the earlier 50 is checked;
        // the panel then closes.
        Assert.True(game.Int("keyCoins") > 50);
        Assert.DoesNotContain(Free, game.Do("show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void TheCardGamePaysThePickedCard()
    {
        using GameRun game = Map(0);
        game.Do("click " + Top + "/freeCoinButton", "click " + Free + "/chestButton", "wait 1");
        // Opening the chest stores a non-empty keyCoinChestTime.
        Assert.NotEqual("", game.Str("keyCoinChestTime"));
        Assert.Contains("coins/card3 ", game.Do("show " + Flop));
        // The cards show their backs and cannot be clicked at first; the test waits 4.5 seconds
        // more before picking card3.
        Assert.Contains("sprite=cardBack [button off]", game.Do("wait 1.5", "show " + Flop + "/coins/card3"));
        game.Do("wait 4.5", "click " + Flop + "/coins/card3", "wait 5");
        string cards = game.Do("show " + Flop);
        Assert.Contains("coins/card3/effect", cards);
        // The picked card3 shows cardFront4 and card0 shows cardFront1.
        Assert.Matches("coins/card3 \\(\\d+,\\d+\\) sprite=cardFront4 ", cards);
        Assert.Matches("coins/card0 \\(\\d+,\\d+\\) sprite=cardFront1 ", cards);
        Assert.Contains("doneButton", cards);
        // Coins stay 0 until doneButton is pressed, then 40 are added.
        Assert.Equal(0, game.Int("keyCoins"));
        game.Do("click " + Flop + "/doneButton", "wait 0.1");
        Assert.Equal(40, game.Int("keyCoins"));
        // The chest button is off after the card game.
        Assert.Contains("chestButton (320,280) sprite=chestButton [button off]", game.Do("show " + Free));
        Assert.Equal(0, game.Errors);
    }
}
