// The screens outside the board: the stage select and the level map (with its top bar and StageData).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    /// <summary>
    /// "LevelBUtton" is kept with this exact casing because SelectLevel's prefab is fetched by that
    /// same string.
    /// </summary>
    static partial void RegisterMenus()
    {
        Engine.RegisterScene("SelectStageScene", SelectStageScene);
        Engine.RegisterScene("LevelPanel", LevelPanel);
        Engine.RegisterPrefab("LevelBUtton", LevelButton);
        Engine.RegisterPrefab("GameTaskPanel", TaskPanel);
        Engine.RegisterPrefab("StopAndSettingsPanel", StopAndSettings);
        Engine.RegisterPrefab("AskContinuePanel", AskContinue);
    }

    // The social part adds the map's settings, lives and mail-box entries.
    static partial void AddLevelPanelSocial(Transform canvas, Transform topBar);

    /// <summary>
    /// Builds the stage select. All its buttons call methods on the SelectStage component on the
    /// Canvas.
    /// </summary>
    static void SelectStageScene()
    {
        MainCamera();
        Transform canvas = Canvas();
        SelectStage stage = canvas.gameObject.AddComponent<SelectStage>();
        Transform middle = Ui("MiddlePanel", canvas, 0, 0, 640, 800).transform;
        for (int i = 1; i <= 4; i++)
        {
            // The stages step down 180 px from y 300, giving 300, 120, -60 and -240.
            float y = 300 - 180 * (i - 1);
            // Only StageButton1 starts active. For stages 2-4 the image button added at the same y
            // is what shows.
            Btn(middle, "StageButton" + i, stage, "clickSelectStage" + i, 0, y).gameObject.SetActive(i == 1);
            if (i > 1)
            {
                // the locked stage: tells the player to finish the stage before
                Btn(middle, "StageButtonImage" + i, stage, "clickUnStage2", 0, y);
            }
        }
        // Each reminder gets its own close method on SelectStage.
        Remind(canvas, "RemindPanel", stage, "closeRemindPanel", "Finish the stage before to unlock it");
        Remind(canvas, "RemindCommingPanel", stage, "closeCommingRemindPanel", "Coming soon");
        Btn(canvas, "backButton", stage, "preSceneClick", -250, 420);
        Btn(canvas, "settingButton", stage, "settingPanel", 250, 420);
    }

    static void Remind(Transform canvas, string name, SelectStage stage, string close, string text)
    {
        // The panel is 500 by 300 with its close button near the top-right corner, and it starts
        // hidden.
        Transform panel = Img(canvas, name, 0, 0, 500, 300).transform;
        Txt(panel, "Text", text);
        Btn(panel, "closeButton", stage, close, 200, 100);
        panel.gameObject.SetActive(false);
    }

    static void LevelPanel()
    {
        MainCamera();
        Transform canvas = Canvas();
        canvas.gameObject.AddComponent<LevelMap>();
        // Index k holds "task" + (k + 1), so task id n reads taskSprite[n - 1].
        Go("StageData").AddComponent<StageData>().taskSprite = Enumerable.Range(1, 17).Select(i => Art("task" + i)).ToArray();
        SelectLevel select = canvas.gameObject.AddComponent<SelectLevel>();
        select.levelButtonP = Engine.Prefab("LevelBUtton");
        // the scroll content: its first row shows near the top
        select.content = Ui("content", Ui("levelPanel", canvas, 0, 0, 640, 960).transform, 0, -3380, 640, 7360).transform;

        // The Energy component on the bar is the click target of the add-energy, add-coin and
        // free-coin buttons.
        Transform top = Ui("commonTopUiPanel", Ui("topPanel", canvas, 0, 420, 640, 120).transform).transform;
        Energy energy = top.gameObject.AddComponent<Energy>();
        Transform bar = Ui("commonBgLaout", top).transform;
        Transform hearts = Img(bar, "energyBgSp", -160, 0, 220, 60).transform;
        Img(hearts, "energyIcon", -100, 0, 60, 60);
        energy.energy = ArtTxt(hearts, "energyText");
        energy.TimeBg = Img(hearts, "TimeBg", 0, -45, 120, 30);
        energy.energyTime = ArtTxt(energy.TimeBg.transform, "energyTime");
        Btn(hearts, "addEnergyButton", energy, "onAddEnergyClickButton", 100, 0);
        Transform coins = Img(bar, "coinBgSp", 140, 0, 220, 60).transform;
        Img(coins, "coinIcon", -100, 0, 60, 60);
        coins.gameObject.AddComponent<Coin>().numText = ArtTxt(coins, "coinText");
        Btn(coins, "addCoinButton", energy, "onAddCoinsClickButton", 100, 0);
        energy.freeCoinButton = Btn(top, "freeCoinButton", energy, "onFreeCoinsClickButton", 250, -90).gameObject;
        energy.freeCoinsLightOb = Img(energy.freeCoinButton.transform, "freeCoinsLight").gameObject;
        // The top bar is passed on as the parent of the lives button.
        AddLevelPanelSocial(canvas, top);
    }

    // A bitmap-number label.
    static ArtText ArtTxt(Transform parent, string name, float x = 0, float y = 0)
    {
        // The label is 120 by 40 and starts with no text set.
        return Ui(name, parent, x, y, 120, 40).AddComponent<ArtText>();
    }
}
