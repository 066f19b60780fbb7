// The board helpers of the tests that play a level: entering it, the screen pixels of its cells, drags and taps on
// them, a number shown, and the game's MgrGame.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public static class Board
{
    // A player entering `level` the way every route does (LoadingScene), the board seeded; `before` sets up the
    // player before the load, then `wait` seconds pass.
    public static GameRun Play(int level, int seed = 1, Action<GameRun> before = null, float wait = 2)
    {
        GameRun game = new GameRun();
        game.Set("playGameTimes", 1);
        game.Set("keyLevel", level);
        before?.Invoke(game);
        // Seeded before the load so each run gets the same board.
        game.Call("UnityEngine", "UnityEngine.Random", "InitState", seed);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "LoadingScene");
        game.Do("wait " + wait.ToString(CultureInfo.InvariantCulture));
        return game;
    }

    public static dynamic Mgr(GameRun game) => game.Call("Game", "MgrGame", "get_Instance");

    // Screen pixel of a board cell (row 0 at the top), also off the board: the level sits at (0,-1.2) scaled 1.04,
    // cells 0.64 apart.
    public static (int x, int y) Cell(int row, int column) => ((int)Math.Round(53.76 + 66.56 * column), (int)Math.Round(692.8 - 66.56 * row));

    public static string Drag((int r, int c) a, (int r, int c) b) => $"drag {Cell(a.r, a.c).x} {Cell(a.r, a.c).y} {Cell(b.r, b.c).x} {Cell(b.r, b.c).y}";

    public static string Drag(int r1, int c1, int r2, int c2) => Drag((r1, c1), (r2, c2));

    public static string Tap(int row, int column) => $"tap {Cell(row, column).x} {Cell(row, column).y}";

    // The number shown by the object `name` on the screen.
    public static int Number(string screen, string name) => int.Parse(Regex.Match(screen, name + @" \(\d+,\d+\) ""(\d+)""").Groups[1].Value);
}
