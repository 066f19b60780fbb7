/*
 * Boots a fresh game, waits two seconds, then checks the printed start screen for its buttons and
 * that no engine error was counted.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsTheStartScreen()
    {
        using GameRun game = new GameRun();
        string screen = game.Do("wait 2", "show");
        Assert.Contains("Canvas/bg/MiddlePanel/startButton", screen);
        Assert.Contains("moreButton", screen);
        Assert.Contains("privacyButton", screen);
        // The start button must print a position, its own sprite and the button tag.
        Assert.Matches(@"startButton \(\d+,\d+\) sprite=startButton \[button\]", screen);
        Assert.Equal(0, game.Errors);
    }
}
