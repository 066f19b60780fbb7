using System;
using System.Diagnostics;
using Xunit;
using Xunit.Abstractions;
public class ZScratchMenus
{
    readonly ITestOutputHelper o;
    public ZScratchMenus(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Time()
    {
        Stopwatch w = Stopwatch.StartNew();
        using GameRun game = new GameRun();
        o.WriteLine("boot " + w.ElapsedMilliseconds);
        game.Call("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", "playGameTimes", 1);
        game.Call("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", "kPromptMoveTask", 0);
        foreach (string c in new[] { "wait 1.5", "click Canvas/bg/MiddlePanel/startButton", "wait 0.2", "click Canvas/MiddlePanel/StageButton1", "wait 0.2", "click Canvas/levelPanel/content/button1", "wait 4.5", "click uiCanvas/taskBar/pauseButton", "click Canvas/StopAndSettingsPanel(Clone)/Bg/startButton", "wait 0.2", "click Canvas/AskContinuePanel(Clone)/Bg/quitButton", "wait 1", "click Canvas/GameTaskPanel(Clone)/Bg/StartButton", "wait 4.5" })
        {
            game.Do(c);
            o.WriteLine(c + " " + w.ElapsedMilliseconds);
        }
    }
}
