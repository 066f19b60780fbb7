// The screens outside the board: start, stage select, level map, pre-level dialog, coming back, audio.
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Drives the game through its menu screens with GameRun: scripted steps (clicks, waits and "show"
/// dumps of the object tree) run, then the tests assert on the active scene, saved keys and the
/// dumped text. Most tests start from Later, which leaves the run on the stage select, and Map
/// reloads LevelPanel with a chosen keyLevelPanelType to reproduce how the game's exits enter the
/// map. End invokes a SaUIMgr panel method by reflection and Play clicks into a level past its goal
/// banner, so wins and losses can be staged without playing. The audio test gives two runs one
/// folder so saved toggles survive a restart.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Start holds a whole "click" step rather than a path, so it can be passed straight to Do.
    /// </summary>
    const string Start = "click Canvas/bg/MiddlePanel/startButton";
    /// <summary>
    /// Stage has no number: tests append one, as in Stage + "1", to name a stage button.
    /// </summary>
    const string Stage = "Canvas/MiddlePanel/StageButton";
    const string Task = "Canvas/GameTaskPanel(Clone)";
    /// <summary>
    /// Slot ends in a slash so a slot index and booster path can follow, as in Slot +
    /// "1/Panel/bombArea/Button".
    /// </summary>
    const string Slot = Task + "/Bg/ItemBack/";

    // A player who has started once before and sits on the stage select.
    static GameRun Later(string folder = null)
    {
        // Passing an earlier run's folder lets this run see what that run saved, as the audio test
        // does with two runs.
        GameRun game = new GameRun(folder);
        // With playGameTimes at 1 the start button leads to the stage select rather than straight
        // into level one, as the first-start test shows.
        game.Set("playGameTimes", 1);
        // The 1.5 second wait comes before the click so the start screen has loaded, and the 0.2
        // second wait lets the stage select open.
        game.Do("wait 1.5", Start, "wait 0.2");
        return game;
    }

    /// <summary>
    /// The call returns object, so dynamic is used to read the scene's name.
    /// </summary>
    static string Scene(GameRun game) => ((dynamic)game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "GetActiveScene")).name;

    /// <summary>
    /// Reads levelIndex from the GGlobeVarible instance; the tests compare it with the level whose
    /// button or dialog started play.
    /// </summary>
    static int LevelIndex(GameRun game) => ((dynamic)game.Static("Game", "GGlobeVarible", "Instance")).levelIndex;

    /// <summary>
    /// Returns the AudioSource of the named GameObject as dynamic so isPlaying and lastPlayed can
    /// be read without a cast.
    /// </summary>
    static dynamic Audio(GameRun game, string name) => ((dynamic)game.Call("UnityEngine", "UnityEngine.GameObject", "Find", name)).GetComponent("AudioSource");

    // The map entered as the game's exits enter it, with this keyLevelPanelType.
    static string Map(GameRun game, int type)
    {
        // The type is stored before the load so the map reads it when it opens; type 0 gives the
        // plain map, and types 1, 2 and 3 open the pre-level dialog.
        game.Set("keyLevelPanelType", type);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "LevelPanel");
        // The one second wait lets the map and any dialog appear before the whole screen is dumped
        // and returned.
        return game.Do("wait 1", "show");
    }

    [Fact]
    public void StartScreenOffersMorePrivacyAndRestart()
    {
        using GameRun game = new GameRun();
        // Coins are given a value first so that restart has something to erase.
        game.Set("keyCoins", 300);
        string screen = game.Do("wait 1.5", "show Canvas/bg");
        // A dump line lists the object's name, its position, its sprite and its kind in brackets.
        Assert.Contains("startButton (320,330) sprite=startButton [button]", screen);
        game.Do("click Canvas/bg/BottomPanel/moreButton", "click Canvas/bg/BottomPanel/privacyButton");
        // DDJni.Calls records each native request; joining the entries into one string lets
        // Contains look for each request name.
        string calls = string.Join(" ", ((IEnumerable)game.Static("Native", "Native.DDJni", "Calls")).Cast<object>());
        Assert.Contains("showMore", calls);
        Assert.Contains("showPrivacyPolicy", calls);
        game.Do("click Canvas/bg/BottomPanel/restartButton");
        // Restart sets the coins back to 0, and the next assert checks that the key is also gone
        // from prefs.json on disk, not only from memory.
        Assert.Equal(0, game.Int("keyCoins"));
        Assert.DoesNotContain("keyCoins", File.ReadAllText(Path.Combine(game.Folder, "prefs.json")));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FirstStartPlaysLevelOneForFiveHeartsLaterStartsPickAStage()
    {
        using GameRun first = new GameRun();
        // A fresh run has no playGameTimes, so start goes straight into a level; after 0.5 seconds
        // the run may still be on LoadingScene or already on game, and either is accepted.
        first.Do("wait 1.5", Start, "wait 0.5");
        Assert.Contains(Scene(first), new[] { "LoadingScene", "game" });
        Assert.Equal(1, first.Int("playGameTimes"));
        Assert.Equal(1, first.Int("keyLevel"));
        Assert.Equal(1, first.Int("keyStage"));
        // 20 is the full 25 hearts less the five that starting a level costs.
        Assert.Equal(20, first.Int("keyHearts"));
        Assert.Equal(1, LevelIndex(first));

        using GameRun later = new GameRun(first.Folder);
        later.Do("wait 1.5", Start);
        Assert.Equal("SelectStageScene", Scene(later));
        // The space after "1" matches StageButton1 alone and not a longer name such as
        // StageButton10.
        Assert.Contains(Stage + "1 ", later.Do("show"));
    }

    [Fact]
    public void StageSelectOpensMapsSettingsAndGoesBack()
    {
        using GameRun game = Later();
        game.Do("click Canvas/settingButton");
        Assert.Contains("Canvas/StopAndSettingsPanel(Clone)/Bg/musicToggle", game.Do("show"));
        // The settings panel's startButton goes back to StartScene.
        game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/startButton", "wait 0.2");
        Assert.Equal("StartScene", Scene(game));
        game.Do("wait 1.5", Start, "wait 0.2", "click " + Stage + "1", "wait 0.2");
        Assert.Equal("LevelPanel", Scene(game));
        Assert.Equal(1, game.Int("keyStage"));
        // Entering the map from a stage button leaves keyLevelPanelType at 0, the plain map with
        // no dialog.
        Assert.Equal(0, game.Int("keyLevelPanelType"));
        // The stage select is loaded directly so its backButton can be checked on its own.
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "SelectStageScene");
        game.Do("wait 0.2", "click Canvas/backButton", "wait 0.2");
        Assert.Equal("StartScene", Scene(game));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void StagesUnlockFromTheFurthestStageReached()
    {
        using GameRun game = Later();
        string screen = game.Do("show Canvas/MiddlePanel");
        // With no keyLatestStage set, stage 2 appears only as a locked image and not as a button.
        Assert.DoesNotContain(Stage + "2", screen);
        Assert.Contains("StageButtonImage2", screen);
        game.Do("click Canvas/MiddlePanel/StageButtonImage2");
        // Clicking the locked image opens RemindPanel instead of a map.
        Assert.Contains("Canvas/RemindPanel", game.Do("show Canvas/RemindPanel"));

        // keyLatestStage 4 unlocks stages up to 4, so after a reload no locked images remain.
        game.Set("keyLatestStage", 4);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "SelectStageScene");
        screen = game.Do("wait 0.2", "show Canvas/MiddlePanel");
        Assert.DoesNotContain("StageButtonImage", screen);
        // Stage 3 does not open a map: it shows RemindCommingPanel. Stage 4 stays on the stage
        // select and only stores 4 in keyStage.
        game.Do("click " + Stage + "3");
        Assert.Contains("Canvas/RemindCommingPanel", game.Do("show Canvas/RemindCommingPanel"));
        game.Do("click Canvas/RemindCommingPanel/closeButton", "click " + Stage + "4", "wait 0.2");
        Assert.Equal("SelectStageScene", Scene(game));
        Assert.Equal(4, game.Int("keyStage"));
        // Stage 2 opens its map and stores 2 in keyStage.
        game.Do("click " + Stage + "2", "wait 0.2");
        Assert.Equal("LevelPanel", Scene(game));
        Assert.Equal(2, game.Int("keyStage"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void LevelMapShowsHeartsCoinsAndPlaysALevelOfItsStage()
    {
        using GameRun game = Later();
        game.Set("keyCoins", 120);
        game.Call("Game", "UIUserDatasMgr", "SetHeart", 12, true);
        string screen = game.Do("click " + Stage + "1", "wait 1.2", "show Canvas");
        // The text reads current hearts over the maximum, here 12 of 25.
        Assert.Contains("energyText (160,900) \"12/25\"", screen);
        // The timer text must read between 00:00 and 04:59.
        Assert.Matches("energyTime \\(\\d+,\\d+\\) \"0[0-4]:[0-5][0-9]\"", screen);
        Assert.Contains("coinText (460,900) \"120\"", screen);
        // Buttons count from 0, so button6 carries "Level 7".
        Assert.Contains("Canvas/levelPanel/content/button6/Text (220,540) \"Level 7\"", screen);
        Assert.Contains("freeCoinButton", screen);
        // a stage holds 40 levels
        Assert.Contains("content/button39/Text", screen);
        Assert.DoesNotContain("content/button40", screen);
        // Clicking button6 sets both keyLevel and levelIndex to 7, and hearts stay at 12 after
        // this click from the map.
        game.Do("click Canvas/levelPanel/content/button6", "wait 0.2");
        Assert.Contains(Scene(game), new[] { "LoadingScene", "game" });
        Assert.Equal(7, game.Int("keyLevel"));
        Assert.Equal(7, LevelIndex(game));
        Assert.Equal(12, game.Int("keyHearts"));
        // stage 2's map lists Level 1-40 again, and its last button plays level 80
        game.Set("keyLatestStage", 2);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "SelectStageScene");
        screen = game.Do("wait 0.2", "click " + Stage + "2", "wait 1.2", "show Canvas/levelPanel");
        // Labels start again at 1 on each stage, so button39 reads "Level 40" while it plays level
        // (2 - 1) * 40 + 39 + 1 = 80.
        Assert.Contains("content/button39/Text (420,-740) \"Level 40\"", screen);
        Assert.DoesNotContain("content/button40", screen);
        game.Do("click Canvas/levelPanel/content/button39", "wait 2");
        Assert.Equal("game", Scene(game));
        Assert.Equal(80, LevelIndex(game));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void PreLevelDialogStartsTheLevelWithABooster()
    {
        using GameRun game = Later();
        game.Set("keyLevel", 3);
        game.Set("bombArea", 2);
        // Tests that skip the help set kPromptMoveTask to 0 first;
        // FirstDialogShowsTheHelpThatLeadsToStart leaves it unset and gets the help layers.
        game.Set("kPromptMoveTask", 0);
        string screen = Map(game, 2);
        Assert.Contains(Task + "/Bg/levelNum (470,810) \"3\"", screen);
        Assert.Contains("modeBgObj/modeIcon (220,720) sprite=modeIconMove", screen);
        Assert.Contains("TaskBack/0/Fruit/Text (320,530) \"13\"", screen);
        // Slot 1 shows the saved bombArea count of 2 on its button.
        Assert.Contains("1/Panel/bombArea/Button/Text (355,287) \"2\"", screen);
        // The booster is selected before the dialog's StartButton is pressed.
        game.Do("click " + Slot + "1/Panel/bombArea/Button", "click " + Task + "/Bg/StartButton", "wait 1");
        Assert.Contains(Scene(game), new[] { "LoadingScene", "game" });
        // Starting costs five hearts: 25 - 5 = 20.
        Assert.Equal(20, game.Int("keyHearts"));
        // Starting with the booster selected spends one: 2 - 1 = 1.
        Assert.Equal(1, game.Int("bombArea"));
        Assert.Equal(3, LevelIndex(game));
        // The type the map was entered with stays at 2 after the start.
        Assert.Equal(2, game.Int("keyLevelPanelType"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void StartCostsFiveHeartsAndFewerOpenTheEnergyShop()
    {
        using GameRun game = Later();
        game.Set("kPromptMoveTask", 0);
        game.Call("Game", "UIUserDatasMgr", "SetHeart", 4, true);
        // With 4 hearts, one short of a start, entering with type 2 opens BuyEnergyPanel and no
        // dialog.
        Assert.Contains("Canvas/BuyEnergyPanel(Clone)", Map(game, 2));
        Assert.DoesNotContain(Task, game.Do("show"));

        game.Call("Game", "UIUserDatasMgr", "SetHeart", 5, true);
        Assert.Contains(Task, Map(game, 2));
        // Hearts are dropped to 4 while the dialog is open, so pressing start opens the energy
        // shop, stays on LevelPanel and takes nothing.
        game.Call("Game", "UIUserDatasMgr", "SetHeart", 4, true);
        game.Do("click " + Task + "/Bg/StartButton", "wait 1");
        Assert.Contains("Canvas/BuyEnergyPanel(Clone)", game.Do("show"));
        Assert.Equal("LevelPanel", Scene(game));
        Assert.Equal(4, game.Int("keyHearts"));

        // With exactly 5 hearts the start goes through and leaves 0.
        game.Call("Game", "UIUserDatasMgr", "SetHeart", 5, true);
        game.Do("click " + Task + "/Bg/StartButton", "wait 1");
        Assert.Equal(0, game.Int("keyHearts"));
        Assert.Contains(Scene(game), new[] { "LoadingScene", "game" });
    }

    [Fact]
    public void BoostersAreChosenBoughtOrWonAndSpentOnlyOnStart()
    {
        using GameRun game = Later();
        game.Set("kPromptMoveTask", 0);
        game.Set("bombLine", 1);
        Map(game, 2);
        // Clicking a booster toggles it: the slot's Bg shows after the first click and is gone
        // after the second.
        string line = "click " + Slot + "0/Panel/bombLine/Button";
        game.Do(line);
        Assert.Contains(Slot + "0/Bg", game.Do("show " + Slot + "0/Bg"));
        game.Do(line);
        Assert.DoesNotContain(Slot + "0/Bg", game.Do("show " + Slot + "0/Bg"));
        // No bombFlask is owned, so clicking that slot opens buyToolPanel instead of selecting it;
        // bombLine keeps its count of 1.
        game.Do("click " + Slot + "2/Panel/bombFlask/Button");
        Assert.Contains("Canvas/buyToolPanel(Clone)", game.Do("show"));
        Assert.Equal(1, game.Int("bombLine"));

        // the chest gives one booster for this level
        game.Do("click " + Task + "/Bg/baoXiangButton", "wait 0.5", "click Canvas/ConfirmPannel(Clone)/OKButton");
        Assert.Contains(Task + "/ToolIcon", game.Do("show " + Task + "/ToolIcon"));
        game.Do(line, "click " + Task + "/Bg/StartButton", "wait 1");
        // bombLine drops from 1 to 0 on start, and bombFlask still reads 0 afterwards.
        Assert.Equal(0, game.Int("bombLine"));
        Assert.Equal(0, game.Int("bombFlask"));
        Assert.Contains(Scene(game), new[] { "LoadingScene", "game" });
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void TheMapOpensTheDialogUnlessTypeIsZeroAndClosingUndoesNext()
    {
        using GameRun game = Later();
        game.Set("kPromptMoveTask", 0);
        game.Set("keyLevel", 5);
        // Type 0 gives the plain map with no dialog.
        Assert.DoesNotContain(Task, Map(game, 0));
        foreach (int type in new[] { 2, 3 })
        {
            Assert.Contains(Task, Map(game, type));
            // Closing the dialog for types 2 and 3 keeps keyLevel at 5 and sets the type back to
            // 0.
            game.Do("click " + Task + "/Bg/closeButton", "wait 0.5");
            Assert.Equal(5, game.Int("keyLevel"));
            Assert.Equal(0, game.Int("keyLevelPanelType"));
            Assert.DoesNotContain(Task, game.Do("show"));
        }
        // "next" after a win advanced the level: closing its dialog goes back
        game.Set("keyLevel", 6);
        Assert.Contains("levelNum (470,810) \"6\"", Map(game, 1));
        game.Do("click " + Task + "/Bg/closeButton", "wait 0.5");
        Assert.Equal(5, game.Int("keyLevel"));
        Assert.Equal(0, game.Int("keyLevelPanelType"));
        Assert.Equal("LevelPanel", Scene(game));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FirstDialogShowsTheHelpThatLeadsToStart()
    {
        using GameRun game = Later();
        string screen = Map(game, 2);
        // On this first dialog a mask layer (zhaozhao1) and a speech bubble on the doctor
        // animation lead the player.
        Assert.Contains(Task + "/Mask layer/zhaozhao1", screen);
        Assert.Contains(Task + "/docAnim/yishengAnimation/moveQiPao", screen);
        Assert.Equal(0, game.Int("kPromptMoveTask"));
        // bottomButton moves the help on to its second mask, zhaozhao2.
        game.Do("click " + Task + "/bottomButton");
        Assert.Contains(Task + "/Mask layer/zhaozhao2", game.Do("show"));
        // The help's touchStartButton starts the level and takes five hearts, leaving 20.
        game.Do("click " + Task + "/touchStartButton", "wait 1");
        Assert.Equal(20, game.Int("keyHearts"));
        Assert.Contains(Scene(game), new[] { "LoadingScene", "game" });
    }

    // Ends the level as MgrGame does, with SaUIMgr's result or loss panel.
    static void End(GameRun game, string panel, params object[] args)
    {
        // get_Current is the getter of SaUIMgr's Current property, called as a method.
        object ui = game.Call("Game", "SaUIMgr", "get_Current");
        // The panel method is looked up by name on the instance's type, so a test can pass the
        // method name and its arguments through.
        ui.GetType().GetMethod(panel).Invoke(ui, args);
    }

    // Clicks into a level and skips its goal banner.
    static void Play(GameRun game, string click) => game.Do(click, "wait 2", "click Canvas/ShowTransitionPanelAim(Clone)/closeButton", "wait 0.5");

    [Fact]
    public void ComingBackFromALevelOpensTheDialogOfTheRightLevel()
    {
        using GameRun game = Later();
        game.Set("kPromptMoveTask", 0);
        game.Do("click " + Stage + "1", "wait 0.2");
        Play(game, "click Canvas/levelPanel/content/button1");
        Assert.Equal("game", Scene(game));
        // button1 plays level 2.
        Assert.Equal(2, LevelIndex(game));
        // the pause menu's quit
        game.Do("click uiCanvas/taskBar/pauseButton", "click Canvas/StopAndSettingsPanel(Clone)/Bg/startButton", "wait 0.2");
        // Quitting from the pause menu first asks through AskContinuePanel.
        Assert.Contains("Canvas/AskContinuePanel(Clone)/Bg/TaskBack/0/NumText", game.Do("show"));
        game.Do("click Canvas/AskContinuePanel(Clone)/Bg/quitButton", "wait 1");
        Assert.Equal("LevelPanel", Scene(game));
        Assert.Contains("levelNum (470,810) \"2\"", game.Do("show"));
        // Quitting counts as a loss of level 2, stored in a key suffixed with the level number,
        // and returns to the map with level 2's dialog open.
        Assert.Equal(1, game.Int("kLevelLoseTimes2"));
        // a loss, then "try again"
        Play(game, "click " + Task + "/Bg/StartButton");
        End(game, "showbYaYiGameOverPanel");
        // After the loss panel, "try again" reopens the dialog of the same level 2.
        game.Do("wait 0.2", "click Canvas/YaYiGameOverPanel(Clone)/NativeMiddlePanel/TryAgainButton", "wait 1");
        Assert.Contains("levelNum (470,810) \"2\"", game.Do("show"));
        // a win, then "next"
        Play(game, "click " + Task + "/Bg/StartButton");
        Assert.Equal(2, LevelIndex(game));
        // 3 is passed through unchanged to showCompleteCountPanel.
        End(game, "showCompleteCountPanel", 3);
        // The three second wait lets the result panel settle before NextButton; "next" opens level
        // 3's dialog with keyLevelPanelType 1.
        game.Do("wait 3", "click Canvas/LevelCompleteCountPanel(Clone)/BgPanel/BottomPanel/NextButton", "wait 1");
        Assert.Contains("levelNum (470,810) \"3\"", game.Do("show"));
        Assert.Equal(1, game.Int("keyLevelPanelType"));
        Assert.Equal(20, game.Int("keyHearts"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void MusicAndSoundFollowTheSavedTogglesAcrossScenesAndRestarts()
    {
        // A temporary folder of its own lets both runs share saves; it is removed at the end.
        string folder = Directory.CreateTempSubdirectory("menu-test").FullName;
        using (GameRun game = Later(folder))
        {
            // Music plays by default.
            Assert.True(Audio(game, "AudioMgr").isPlaying);
            game.Do("click Canvas/settingButton");
            // Clicking the settings button plays buttonSound on AudioSound.
            Assert.Equal("buttonSound", Audio(game, "AudioSound").lastPlayed.name);
            game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/musicToggle", "click Canvas/StopAndSettingsPanel(Clone)/Bg/soundToggle");
            // The toggles save the string "false" under keyAudio and keySound, and the music stops
            // at once.
            Assert.Equal("false", game.Str("keyAudio"));
            Assert.Equal("false", game.Str("keySound"));
            Assert.False(Audio(game, "AudioMgr").isPlaying);
            game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/closeButton", "click " + Stage + "1", "wait 0.2");
            // Music stays off after moving to the map.
            Assert.False(Audio(game, "AudioMgr").isPlaying);
        }
        using (GameRun game = Later(folder))
        {
            // The second run reads the saved toggles: no music, and no sound has played even
            // though Later clicked start.
            Assert.False(Audio(game, "AudioMgr").isPlaying);
            Assert.Null(Audio(game, "AudioSound").lastPlayed);
            string screen = game.Do("click Canvas/settingButton", "show Canvas/StopAndSettingsPanel(Clone)");
            Assert.Contains("musicToggle (420,600) sprite=musicToggle [toggle on]", screen);
            Assert.Contains("soundToggle (220,600) sprite=soundToggle [toggle on]", screen);
            // Turning music on again restarts it, and it keeps playing on the map.
            game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/musicToggle");
            Assert.True(Audio(game, "AudioMgr").isPlaying);
            game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/closeButton", "click " + Stage + "1", "wait 0.2");
            Assert.True(Audio(game, "AudioMgr").isPlaying);
            Assert.Equal(0, game.Errors);
        }
        Directory.Delete(folder, true);
    }
}
