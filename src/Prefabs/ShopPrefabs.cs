// The shop and reward dialogs: the coin shop, buy energy, buy a booster, free coins, the card game,
// the ad notice, the message box and the flying coin.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    // The booster icons by tool id - 1, as in UI/Datas/Potions
    static readonly string[] ToolIcons = { "tool_bombLine", "tool_bombArea", "tool_bombFlask", "tool_magicWand", "tool_spade", "tool_refresh" };

    static partial void RegisterShops()
    {
        Engine.RegisterPrefab("buyCoinScenePanel", CoinShop);
        Engine.RegisterPrefab("BuyEnergyPanel", BuyEnergy);
        Engine.RegisterPrefab("buyToolPanel", BuyTool);
        Engine.RegisterPrefab("FreeCoinsPanel", FreeCoins);
        Engine.RegisterPrefab("FlopPanel", Flop);
        Engine.RegisterPrefab("ConfirmPannel", ConfirmDialog);
        Engine.RegisterPrefab("CommonPanel", CommonDialog);
        Engine.RegisterPrefab("UI/CoinEnergyFlyAnimCtrlPre", FlyCoin);
    }

    // A dialog's full-screen root with its script; hideAD hides the banner while it is open
    static T ShopDialog<T>(string name, bool hideAD = true) where T : SaDialog
    {
        // T is added to a full-screen 640x960 Img, and any SaDialog subtype can be used here.
        T d = Img(null, name, 0, 0, 640, 960).gameObject.AddComponent<T>();
        d.hideAD = hideAD;
        return d;
    }

    // The coin counter "coinBgSp" with its icon
    static void ShopCoinBar(Transform parent, string icon, float x, float y)
    {
        Transform bar = Img(parent, "coinBgSp", x, y, 200, 50).transform;
        Img(bar, icon, -80, 0, 50, 50);
        // The Coin component on the bar is given the count text placed at x 20.
        bar.gameObject.AddComponent<Coin>().numText = ArtTxt(bar, "coinNum", 20);
    }

    // A dialog's own top bar "commonTopUiPanel/commonBgLaout" with the coins
    static Transform ShopTopBar(Transform dialog)
    {
        // Placed at y 440, matching the result panel's top bar path and offset. The coins sit on
        // the right, at x 150.
        Transform bar = Ui("commonBgLaout", Ui("commonTopUiPanel", dialog, 0, 440, 640, 80).transform).transform;
        ShopCoinBar(bar, "coinIcon", 150, 0);
        return bar;
    }

    static GameObject CoinShop()
    {
        BuyCoinScenePanel shop = ShopDialog<BuyCoinScenePanel>("buyCoinScenePanel");
        // popBox is 560x800, with the coin bar at its top (y 340).
        Transform box = Ui("popBox", shop.transform, 0, 0, 560, 800).transform;
        ShopCoinBar(box, "coinIconSp", 0, 340);
        Transform list = Ui("contents", Ui("panel", box).transform).transform;
        for (int i = 0; i < 4; i++)
        {
            // Pack i calls "OnBuy"+i and sits at y 220-140i, giving 220, 80, -60 and -200.
            Transform pack = Btn(list, "buy" + i, shop, "OnBuy" + i, 0, 220 - 140 * i).transform;
            Img(pack, "image", -150, 0, 80, 80);
            // Fields are found by their built name; for example, i=2 sets button2CoinsText and
            // button2NeedMonyText. GetField(string) only sees public fields. A missing name
            // returns null, and SetValue then throws.
            typeof(BuyCoinScenePanel).GetField("button" + i + "CoinsText").SetValue(shop, ArtTxt(pack, "coins"));
            typeof(BuyCoinScenePanel).GetField("button" + i + "NeedMonyText").SetValue(shop, ArtTxt(pack, "price", 150));
        }
        shop.freeCoinsButton = Btn(box, "freeCoinsButton", shop, "OnFreeCoinsCall", 0, -340).gameObject;
        Btn(box, "closeButton", shop, "OnClose", 250, 370);
        return shop.gameObject;
    }

    static GameObject BuyEnergy()
    {
        BuyEnergyPanel p = ShopDialog<BuyEnergyPanel>("BuyEnergyPanel");
        // The bar returned by ShopTopBar gets an energy counter on its left (-150), beside the
        // coins.
        Img(Img(ShopTopBar(p.transform), "energyBgSp", -150, 0, 200, 50).transform, "energyIcon", -80, 0, 50, 50);
        Transform bg = Img(p.transform, "BuyItemBg", 0, 0, 560, 600).transform;
        // infoPannel and fullEnergyTip both sit at y 150 in bg. The tip starts hidden.
        p.infoPannel = Ui("infoPannel", bg, 0, 150).gameObject;
        p.currentenergyText = ArtTxt(p.infoPannel.transform, "energyNum", 0, 40);
        p.currentTimeText = ArtTxt(p.infoPannel.transform, "fullTime", 0, -40);
        p.fullEnergyTip = Img(bg, "fullEnergyTip", 0, 150).gameObject;
        p.fullEnergyTip.SetActive(false);
        Transform buttons = Ui("buttonLayoutPanel", bg, 0, -150, 500, 120).transform;
        // The watch button is on the left and the coin refill on the right, with the coin price as
        // its text.
        p.watchButton = Btn(buttons, "watchButton", p, "OnWatchVideo", -120).gameObject;
        p.fullEnergyButton = Btn(buttons, "fullEnergyButton", p, "onFullEnergyWithCoins", 120).gameObject;
        p.needCoinText = ArtTxt(p.fullEnergyButton.transform, "needCoin");
        Btn(bg, "closeButton", p, "ClosePanel", 250, 280);
        return p.gameObject;
    }

    static GameObject BuyTool()
    {
        buyToolPanel p = ShopDialog<buyToolPanel>("buyToolPanel");
        // ConvertAll keeps the order of ToolIcons, so tool id n uses iconSprite[n-1].
        p.iconSprite = Array.ConvertAll(ToolIcons, Art);
        ShopTopBar(p.transform);
        Transform bg = Img(p.transform, "BuyItemBg", 0, 0, 560, 600).transform;
        Transform info = Ui("Info", bg, 0, 120).transform;
        p.toolIconPic = Img(Img(info, "energyBg", 0, 0, 200, 200).transform, "toolIcon").gameObject;
        p.toolNumText = ArtTxt(info, "toolNum", 60);
        p.watchButton = Btn(bg, "watchButton", p, "OnWatchVideo", -120, -150).gameObject;
        p.buyToolButton = Btn(bg, "buyToolButton", p, "onBuyTool", 120, -150).gameObject;
        p.toolNeedCoinText = ArtTxt(p.buyToolButton.transform, "needCoin");
        // the icon that flies to the coins or to the booster
        p.starAnimationPre = Img(null, "starAnimation", 0, 0, 60, 60).gameObject;
        Btn(bg, "closeButton", p, "ClosePanel", 250, 280);
        return p.gameObject;
    }

    // Under a free-coin button: the info with the icon "coinSp", "+" and the coins
    static GameObject ShopCoinInfo(GameObject button, string name, out ArtText add, out ArtText coins)
    {
        // Through out, the texts are written straight into the caller's fields, for example
        // taskAddText and taskCoinText.
        Transform info = Ui(name, button.transform).transform;
        Img(info, "coinSp", -60, 0, 40, 40);
        add = ArtTxt(info, "add", -20);
        coins = ArtTxt(info, "coins", 30);
        return info.gameObject;
    }

    static GameObject FreeCoins()
    {
        FreeCoinsPanel p = ShopDialog<FreeCoinsPanel>("FreeCoinsPanel");
        Img(p.transform, "Bg", 0, 0, 560, 700);
        ShopCoinBar(p.transform, "coinIconSp", 0, 400);
        // The task and chest buttons sit at y 200 and -200. The video button is placed with Btn's
        // defaults.
        p.tapJoyButton = Btn(p.transform, "tapJoyButton", p, "OnTaskCall", 0, 200).gameObject;
        // The info object returned here is not stored; the video and chest infos are.
        ShopCoinInfo(p.tapJoyButton, "taskinfo", out p.taskAddText, out p.taskCoinText);
        p.videoButton = Btn(p.transform, "videoButton", p, "OnWatchVideo").gameObject;
        p.videoInfoOb = ShopCoinInfo(p.videoButton, "videoinfo", out p.videoAddText, out p.videoCoinText);
        p.watchTimeText = ArtTxt(p.videoButton.transform, "watchTime");
        p.chestButton = Btn(p.transform, "chestButton", p, "OnCardCall", 0, -200).gameObject;
        p.chestInfoOb = ShopCoinInfo(p.chestButton, "chestinfo", out p.cardAddText, out p.cardCoinText);
        p.chestTimeText = ArtTxt(p.chestButton.transform, "chestTime");
        Btn(p.transform, "closeButton", p, "ClosePanel", 250, 330);
        return p.gameObject;
    }

    static GameObject Flop()
    {
        FlopPanel p = ShopDialog<FlopPanel>("FlopPanel");
        p.cardBackSprite = Art("cardBack");
        // The array of five fronts is allocated before FlopCards fills it.
        p.cardFrontSprites = new Sprite[5];
        p.selectSound = Clip("flopSelect");
        p.coins = FlopCards(p, "coins");
        // FlopCards runs twice on the same array, so the second call assigns the same five arts
        // again.
        p.hearts = FlopCards(p, "hearts");
        p.doneGO = Btn(p.transform, "doneButton", p, "OnClose", 0, -380).gameObject;
        return p.gameObject;
    }

    // Five cards face up around the centre of a container that spins; card i pays the i-th amount
    static Transform[] FlopCards(FlopPanel p, string name)
    {
        Transform set = Ui(name, p.transform, 0, 0, 500, 500).transform;
        Transform[] cards = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // The angle a steps by 72° per card. i=0 lands at (0,180), straight up, and i=1 at
            // about (171,56).
            float a = i * Mathf.PI * 2 / 5;
            p.cardFrontSprites[i] = Art("cardFront" + (i + 1));
            // i is the extra argument given to Btn alongside OnClickCard.
            Button card = Btn(set, "card" + i, p, "OnClickCard", 180 * Mathf.Sin(a), 180 * Mathf.Cos(a), i);
            card.GetComponent<Image>().sprite = p.cardFrontSprites[i];
            Go("effect", card.transform).SetActive(false);
            cards[i] = card.transform;
        }
        return cards;
    }

    static GameObject ConfirmDialog()
    {
        ConfirmPannel p = ShopDialog<ConfirmPannel>("ConfirmPannel", false);
        p.iconSprite = Array.ConvertAll(ToolIcons, Art);
        // Each name is both the object name and a public field on ConfirmPannel, which is set by
        // reflection. All four objects start hidden at (0,100).
        foreach (string pic in new[] { "fullEnergyImage", "getToolImage", "continueGameImage", "getCoinsImage" })
        {
            GameObject go = Img(p.transform, pic, 0, 100, 300, 300).gameObject;
            go.SetActive(false);
            typeof(ConfirmPannel).GetField(pic).SetValue(p, go);
        }
        // This must run after the loop, which is what fills p.getToolImage and p.getCoinsImage.
        // Above it, these fields would be read before they were set.
        Img(p.getToolImage.transform, "giftIcon");
        ArtTxt(p.getCoinsImage.transform, "coinsNum");
        Btn(p.transform, "OKButton", p, "OnOK", 0, -200);
        p.closeButton = Btn(p.transform, "closeButton", p, "OnClose", 250, 250).gameObject;
        return p.gameObject;
    }

    static GameObject CommonDialog()
    {
        // Passing false for hideAD keeps the banner visible, as ConfirmPannel does.
        CommonPanel p = ShopDialog<CommonPanel>("CommonPanel", false);
        Txt(p.transform, "Content", "", 0, 50);
        Img(p.transform, "Image", 0, 150);
        Btn(p.transform, "OKButton", p, "OnOK", 0, -150);
        Btn(p.transform, "CloseButton", p, "OnClose", 250, 250);
        return p.gameObject;
    }

    // Resources "UI/CoinEnergyFlyAnimCtrlPre": a coin (0) or a heart (1) flying to the counter
    static GameObject FlyCoin()
    {
        Image img = Img(null, "CoinEnergyFlyAnimCtrlPre", 0, 0, 40, 40);
        // The sprites are index-aligned: "flyCoin" at index 0 and "flyEnergy" at index 1.
        img.gameObject.AddComponent<CoinFlyAni>().iconSprite = new[] { Art("flyCoin"), Art("flyEnergy") };
        return img.gameObject;
    }
}
