// The in-game dialogs: goal banner, win banner, result panel (both layouts), continue offer, game over and
// the tutorial overlay. (The result panel's flying coin, UI/CoinEnergyFlyAnimCtrlPre, is the shops' prefab.)
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    static void RegisterGameDialogs()
    {
        Engine.RegisterPrefab("ShowTransitionPanelAim", GoalBanner);
        Engine.RegisterPrefab("WinTransitionPanel", () =>
        {
            GameObject root = GDialog("WinTransitionPanel");
            WinTransitionPanel p = root.AddComponent<WinTransitionPanel>();
            // The doctor gets "chuxian2" and "xuanhuan2", 1.5 s each, and starts on "chuxian2".
            p.docAnim = GDoctor(root.transform, "chuxian2", "xuanhuan2");
            p.docAnim.AnimationName = "chuxian2";
            Txt(root.transform, "title", "Level complete!", 0, 200);
            return root;
        });
        Engine.RegisterPrefab("LevelCompleteCountPanel", ResultPanel);
        Engine.RegisterPrefab("YaYiGameOverTryAgainPanel", ContinuePanel);
        Engine.RegisterPrefab("YaYiGameOverPanel", () =>
        {
            GameObject root = GDialog("YaYiGameOverPanel");
            GameOverScene p = root.AddComponent<GameOverScene>();
            // Both button sets come from OverButtons and call the same GameOverScene. Only
            // NativeMiddlePanel gets the 400x200 "nativeAd" image above its buttons.
            p.middlePanel = OverButtons(root.transform, "middlePanel", p);
            p.NativeMiddlePanel = OverButtons(root.transform, "NativeMiddlePanel", p);
            Img(p.NativeMiddlePanel, "nativeAd", 0, 150, 400, 200);
            return root;
        });
        Engine.RegisterPrefab("JIaoCheng/GameTutorial", TutorialPanel);
        // Registers five overlay pieces, "Game/semiBlackT", "B", "L", "R" and "Game/semiBlacks".
        // TutorialPanel looks them up by those exact paths.
        foreach (string side in new[] { "T", "B", "L", "R", "s" })
        {
            string name = "semiBlack" + side;
            // Only "semiBlacks" is built with Ui and has no image. Each of the four sides is a
            // full-screen 640x960 Img named after itself, for example "semiBlackT".
            Engine.RegisterPrefab("Game/" + name, () => side == "s" ? Ui(name, null, 0, 0, 640, 960) : Img(null, name, 0, 0, 640, 960).gameObject);
        }
    }

    // A full-screen dialog root.
    static GameObject GDialog(string name)
    {
        return Ui(name, null, 0, 0, 640, 960);
    }

    static SkeletonAnimation GDoctor(Transform parent, params string[] animations)
    {
        // Every doctor animation lasts 1.5 s. The caller receives the SkeletonAnimation component,
        // not the GameObject.
        GameObject go = GSpine("doctor", 1.5f, animations);
        go.transform.SetParent(parent, false);
        return go.GetComponent<SkeletonAnimation>();
    }

    static ArtText GArt(Transform parent, string name, float x = 0, float y = 0)
    {
        return Ui(name, parent, x, y, 80, 40).AddComponent<ArtText>();
    }

    // The level's goals (TaskBack/<i>/Fruit/Image|Text) and the doctor; it closes itself after 3 s or on a tap.
    static GameObject GoalBanner()
    {
        GameObject root = GDialog("ShowTransitionPanelAim");
        ShowTransitionPanelAim p = root.AddComponent<ShowTransitionPanelAim>();
        p.docAnim = GDoctor(root.transform, "x1", "x2");
        Transform back = Img(root.transform, "TaskBack", 0, 0, 400, 200).transform;
        for (int i = 0; i < 2; i++)
        {
            // Slots i=0 and i=1 are named "task1" and "task2" and sit at x -80 and 80. Each holds
            // a "Fruit" child with an 80x80 image 20 up and an art-text count 40 down.
            Transform fruit = Ui("Fruit", Ui("task" + (i + 1), back, -80 + 160 * i, 0).transform).transform;
            Img(fruit, "Image", 0, 20, 80, 80);
            GArt(fruit, "Text", 0, -40);
        }
        p.TaskBack = back.gameObject;
        p.buttonClose = Btn(root.transform, "closeButton", p, "closeAnim", 0, -200).gameObject;
        return root;
    }

    // LevelCompleteCountPanel: GameLogicPanel with its two layouts, BgPanel (an ad chest offered) and
    // VideoDismissPanel/bgImage, and the top bar the coins fly to.
    static GameObject ResultPanel()
    {
        GameObject root = GDialog("LevelCompleteCountPanel");
        GameLogicPanel p = root.AddComponent<GameLogicPanel>();
        p.uiClip = Clip("bgMusic");
        Transform bg = Img(root.transform, "BgPanel", 0, 0, 560, 760).transform;
        // The returned texts come in a fixed order: coins, hearts, level, stage. So a[0] to a[3]
        // map onto the four fields below.
        ArtText[] a = ResultLayout(bg, p);
        p.coinCountArtT = a[0];
        p.strethCountArtT = a[1];
        p.currentLevelArtT = a[2];
        p.currentStageArtT = a[3];
        Transform mid = Ui("MiddlePanel", bg, 0, -130, 400, 160).transform;
        Btn(Ui("ButtonPanel", mid).transform, "Button", p, "onWatchVideo");
        GameObject box = Img(mid, "BoxTransitionPanel", 100, 0).gameObject;
        // The chest is a SkeletonAnimation on the BoxTransitionPanel image, with animations "1"
        // and "2" of 1 s each. The hidden "box2" sits at the same spot.
        p.boxAniamton = box.AddComponent<SkeletonAnimation>();
        p.boxAniamton.AddAnimation("1", 1f);
        p.boxAniamton.AddAnimation("2", 1f);
        Img(mid, "box2", 100, 0).gameObject.SetActive(false);
        Img(mid, "FreeCoinImage", 100, 60, 60, 40);
        GameObject got = Ui("getCoinsPanel", mid, 100, -60);
        p.audioGetCoinsCountArtT = GArt(got.transform, "getCoinsNum");
        got.SetActive(false);
        Transform video = Ui("VideoDismissPanel", root.transform, 0, 0, 640, 960).transform;
        // The second layout is built the same way under VideoDismissPanel/bgImage. The array a is
        // reused, and its four texts go to the fields ending in 2.
        a = ResultLayout(Img(video, "bgImage", 0, 0, 560, 760).transform, p);
        p.coinCountArtT2 = a[0];
        p.strethCountArtT2 = a[1];
        p.currentLevelArtT2 = a[2];
        p.currentStageArtT2 = a[3];
        // The bar sits at y 440, near the top of the 960-high root. The energy icon is on the left
        // (-150) and the coin icon on the right (150).
        Transform bar = Ui("commonBgLaout", Ui("commonTopUiPanel", root.transform, 0, 440, 640, 80).transform).transform;
        Img(Ui("energyBgSp", bar, -150, 0).transform, "energyIcon", 0, 0, 40, 40);
        Img(Ui("coinBgSp", bar, 150, 0).transform, "coinIcon", 0, 0, 40, 40);
        return root;
    }

    // One layout: stars, the coins and hearts won, level and stage, and the buttons shown at the end.
    static ArtText[] ResultLayout(Transform bg, GameLogicPanel p)
    {
        Transform stars = Ui("StartsBgPanel", bg, 0, 250, 400, 120).transform;
        for (int i = 1; i <= 3; i++)
        {
            // Star backgrounds sit at x = -240+120i: i=1 gives -120, i=2 gives 0, and i=3 gives
            // 120.
            Img(stars, "starsBg" + i, -240 + 120 * i, 0, 80, 80);
            // Each StarImage starts at (0,-150) with zero scale, so it stays invisible until it is
            // scaled up.
            Img(stars, "StarImage" + i, 0, -150, 80, 80).transform.localScale = Vector3.zero;
            Go("xx_jieshu" + i, stars, -240 + 120 * i, 0).AddComponent<ParticleSystem>();
            // Find looks the particle object up among the direct children of stars, by the name
            // just given, and hides it.
            stars.Find("xx_jieshu" + i).gameObject.SetActive(false);
        }
        Transform coins = Ui("CoinsPanel", bg, 0, 60, 400, 100).transform;
        Img(coins, "CoinImage", -100, 0, 60, 60);
        Img(coins, "StrethImage", 100, 0, 60, 60);
        ArtText[] texts = { GArt(coins, "coinNum", -100, -40), GArt(coins, "heartNum", 100, -40), GArt(bg, "levelNum", 60, 340), GArt(bg, "stageNum", -60, 340) };
        foreach (string fly in new[] { "flyCoinsPanel/flyCoin", "flyStrethPanel/flyStrech" })
        {
            // Each entry splits into a panel name and an image prefix. For example,
            // "flyCoinsPanel/flyCoin" gives a panel "flyCoinsPanel" holding "flyCoin1" to
            // "flyCoin3".
            string[] part = fly.Split('/');
            GameObject panel = Ui(part[0], coins);
            for (int i = 1; i <= 3; i++)
            {
                // The three images land at x 0, 40 and 80 and y 100, scaled 1.5 in x and y.
                Img(panel.transform, part[1] + i, -40 + 40 * i, 100, 40, 40).transform.localScale = new Vector3(1.5f, 1.5f, 1);
            }
            panel.SetActive(false);
        }
        Transform bottom = Ui("BottomPanel", bg, 0, -300, 500, 100).transform;
        Btn(bottom, "HomeButton", p, "ClosePanel", -120, 0);
        // NextButton and DoneButton are placed at the same position, (120, 0).
        Btn(bottom, "NextButton", p, "NextPanel", 120, 0);
        Btn(bottom, "DoneButton", p, "DonePanel", 120, 0);
        bottom.gameObject.SetActive(false);
        return texts;
    }

    // YaYiGameOverTryAgainPanel: GameOverTryAgain on the child "GameLogicPanel", its view under "BgPanel".
    static GameObject ContinuePanel()
    {
        GameObject root = GDialog("YaYiGameOverTryAgainPanel");
        // The script sits on a child, not on root, so GetComponent on root does not return it.
        GameOverTryAgain p = Go("GameLogicPanel", root.transform).AddComponent<GameOverTryAgain>();
        Transform bg = Img(root.transform, "BgPanel", 0, 0, 560, 700).transform;
        Txt(bg, "title", "Continue?", 0, 280);
        p.timeCountDownAt = GArt(bg, "countDown", 0, 200);
        // iconSprite is ordered with moves first and time second.
        p.iconSprite = GArts("icon_moves", "icon_time");
        Transform bottom = Ui("BottomPanel", bg, 0, -150, 500, 200).transform;
        // The buy button holds the step count, the coin price and a 30x30 mode icon. The watch
        // button holds only the step count and the mode icon.
        Button buy = Btn(bottom, "BuyButton", p, "buyGetStepPanel", -120, 0);
        p.buyStepCountAt = GArt(buy.transform, "addNum", 0, 20);
        p.buyCostCoinCountAt = GArt(buy.transform, "price", 0, -30);
        p.buyButtonGameModeIcon = Img(buy.transform, "modeIcon", -40, 20, 30, 30).gameObject;
        Button watch = Btn(bottom, "WatchVideoButton", p, "watchVideoGetStepPanel", 120, 0);
        p.videoStepCountAt = GArt(watch.transform, "addNum", 0, 20);
        p.watchButtonGameModeIcon = Img(watch.transform, "modeIcon", -40, 20, 30, 30).gameObject;
        Btn(bg, "CloseButton", p, "ClosePanel", 240, 320);
        return root;
    }

    static Transform OverButtons(Transform root, string name, GameOverScene p)
    {
        // Returns the panel so callers can add to it, as the NativeMiddlePanel does.
        Transform panel = Img(root, name, 0, 0, 560, 600).transform;
        Txt(panel, "title", "Level failed", 0, 250);
        Btn(panel, "CloseButton", p, "ClosePanel", -120, -200);
        Btn(panel, "TryAgainButton", p, "TryAgainPanel", 120, -200);
        return panel;
    }

    // The tutorial overlay (GUtils.CreateTutorialObj puts it under "Canvas"): text bubble, doctor, picture,
    // close button, and the dimming pieces of the move/time counter step.
    static GameObject TutorialPanel()
    {
        GameObject root = GDialog("GameTutorial");
        GameTutorial t = root.AddComponent<GameTutorial>();
        t.textBgObj = Img(root.transform, "textBg", 0, -250, 500, 160).gameObject;
        // The text bubble's animator has "normalT" plus a "germT" state, 0.5 s each.
        Anim(t.textBgObj, "normalT", 0.5f, false).AddState("germT", 0.5f);
        t.tutorialText = Txt(t.textBgObj.transform, "tutorialText").gameObject;
        // Resources.Load returns null when nothing is found under that name, and the cast then
        // leaves enFont null.
        t.enFont = (Font)Resources.Load("enFont", typeof(Font));
        t.doctorObj = GDoctor(root.transform, "YD1", "YD2").gameObject;
        t.doctorObj.transform.localPosition = new Vector3(-220, -330, 0);
        t.IconBg = Img(root.transform, "IconBg", 0, -100, 200, 150).gameObject;
        t.button = Btn(root.transform, "closeButton", t, "onClickCloseButton", 200, -330).gameObject;
        // There is one sprite per GData.tutorialLeve entry, in the same order. Each is
        // "tutorial_level" followed by the entry, so an entry of 5 loads "tutorial_level5".
        t.tutorialSprite = new Sprite[GData.tutorialLeve.Length];
        for (int i = 0; i < t.tutorialSprite.Length; i++)
        {
            t.tutorialSprite[i] = Art("tutorial_level" + GData.tutorialLeve[i]);
        }
        // These lookups use the paths that RegisterGameDialogs registers.
        t.prefabSemiBlackT = Engine.Prefab("Game/semiBlackT");
        t.prefabSemiBlackB = Engine.Prefab("Game/semiBlackB");
        t.prefabSemiBlackL = Engine.Prefab("Game/semiBlackL");
        t.prefabSemiBlackR = Engine.Prefab("Game/semiBlackR");
        t.prefabSemiBlacks = Engine.Prefab("Game/semiBlacks");
        return root;
    }
}
