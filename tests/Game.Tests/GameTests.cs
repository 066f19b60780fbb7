// The game scene (issue 4): a level from the transition to the result, played with drags and taps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;

public class GameTests
{
    readonly ITestOutputHelper output;

    public GameTests(ITestOutputHelper output)
    {
        this.output = output;
    }

    static void Set(GameRun game, string key, int value) => game.Call("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", key, value);

    // A player entering `level` the way every route does (LoadingScene), the board seeded.
    static GameRun Play(int level, int seed = 1, Action<GameRun> before = null)
    {
        GameRun game = new GameRun();
        Set(game, "playGameTimes", 1);
        Set(game, "keyLevel", level);
        before?.Invoke(game);
        game.Call("UnityEngine", "UnityEngine.Random", "InitState", seed);
        game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "LoadScene", "LoadingScene");
        game.Do("wait 2");
        return game;
    }

    // Screen position of a board cell (row 0 at the top): the level sits at (0,-1.2) scaled 1.04, cells 0.64 apart.
    static (int x, int y) Cell(int row, int column) => ((int)Math.Round(53.76 + 66.56 * column), (int)Math.Round(692.8 - 66.56 * row));

    static string Drag((int r, int c) a, (int r, int c) b) => $"drag {Cell(a.r, a.c).x} {Cell(a.r, a.c).y} {Cell(b.r, b.c).x} {Cell(b.r, b.c).y}";

    static string Tap(int row, int column) => $"tap {Cell(row, column).x} {Cell(row, column).y}";

    // The settled board read from `show`: the sprite of each cell's element.
    static Dictionary<(int, int), string> Board(string screen)
    {
        Dictionary<(int, int), string> board = new Dictionary<(int, int), string>();
        foreach (Match m in Regex.Matches(screen, @"elementLayer/(?:fruits/)?\w+(?:\(Clone\))? \((-?\d+),(-?\d+)\) sprite=(\w+)"))
        {
            int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
            int c = (int)Math.Round((x - 53.76) / 66.56), r = (int)Math.Round((692.8 - y) / 66.56);
            if (r >= 0 && r < 10 && c >= 0 && c < 9 && Math.Abs(Cell(r, c).x - x) < 3 && Math.Abs(Cell(r, c).y - y) < 3)
            {
                board[(r, c)] = m.Groups[3].Value;
            }
        }
        return board;
    }

    // Cells in a line of three or more of the same fruit.
    static HashSet<(int, int)> Lines(Dictionary<(int, int), string> b)
    {
        HashSet<(int, int)> found = new HashSet<(int, int)>();
        foreach (((int r, int c), string v) in b)
        {
            for (int d = 0; d < 2; d++)
            {
                (int, int) p1 = d == 0 ? (r, c + 1) : (r + 1, c), p2 = d == 0 ? (r, c + 2) : (r + 2, c);
                if (!v.StartsWith("bomb") && b.GetValueOrDefault(p1) == v && b.GetValueOrDefault(p2) == v)
                {
                    found.UnionWith(new[] { (r, c), p1, p2 });
                }
            }
        }
        return found;
    }

    // The swaps that make a line, best first: the most cells of `fruits` (or the fewest, when avoid), then the longest.
    static List<((int, int) a, (int, int) b)> Moves(Dictionary<(int, int), string> b, string[] fruits = null, bool avoid = false)
    {
        List<(int score, (int, int) a, (int, int) o)> moves = new List<(int, (int, int), (int, int))>();
        foreach ((int r, int c) in b.Keys)
        {
            foreach ((int, int) o in new[] { (r, c + 1), (r + 1, c) })
            {
                if (!b.ContainsKey(o))
                {
                    continue;
                }
                Dictionary<(int, int), string> s = new Dictionary<(int, int), string>(b);
                (s[(r, c)], s[o]) = (b[o], b[(r, c)]);
                HashSet<(int, int)> line = Lines(s);
                if (line.Count > 0)
                {
                    int hits = line.Count(p => fruits != null && fruits.Contains(s[p]));
                    moves.Add(((avoid ? -hits : hits) * 10 + line.Count, (r, c), o));
                }
            }
        }
        return moves.OrderByDescending(m => m.score).Select(m => (m.a, m.o)).ToList();
    }

    static int Number(string screen, string name) => int.Parse(Regex.Match(screen, name + @" \(\d+,\d+\) ""(\d+)""").Groups[1].Value);

    // Plays the best move for `fruit` until `until` shows (or no move is left); returns the screen.
    static string PlayUntil(GameRun game, string until, string[] fruits = null, bool avoid = false, int moves = 40)
    {
        string screen = game.Do("show");
        for (int i = 0; i < moves && !screen.Contains(until); i++)
        {
            var best = Moves(Board(screen), fruits, avoid);
            screen = best.Count > 0 ? game.Do(Drag(best[0].a, best[0].b), "wait 1.5", "show") : game.Do("wait 1", "show");
        }
        return screen;
    }

    static string Hud(string s) => string.Join(" ", Regex.Matches(s, @"(timeText|taskText1|taskText2|scoreText) \(\d+,\d+\) ""(\d+)""").Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value));

    static string Rows(Dictionary<(int, int), string> b) => string.Join("\n", Enumerable.Range(0, 10).Select(r => string.Concat(Enumerable.Range(0, 9).Select(c => b.TryGetValue((r, c), out string v) ? (v.StartsWith("bomb") ? v.Substring(4, 1) : v.Substring(0, 1)) : "?"))));

    // Boosters chosen before the level (Potions ids 1-3), as the pre-level dialog adds them.
    static void Boosters(GameRun game, params int[] ids)
    {
        dynamic data = game.Call("Game", "UIDatasMgr", "GetInstance");
        data.GetAllPotion();
        foreach (int id in ids)
        {
            data.AddPotionById(id);
        }
    }

    [Fact]
    public void Explore()
    {
        foreach (int level in new[] { 12, 13 })
        {
            using GameRun game = Play(level, 1);
            string s = game.Do("wait 2.6", "show");
            output.WriteLine(level + " " + Hud(s) + "\n" + Rows(Board(s)) + "\n" + string.Join("\n", s.Split('\n').Where(l => l.Contains("resetBg"))));
            s = game.Do("wait 1", "show");
            output.WriteLine(Hud(s) + "\n" + Rows(Board(s)) + "\n" + string.Join("\n", s.Split('\n').Where(l => l.Contains("resetBg"))));
            s = game.Do("wait 3", "show");
            output.WriteLine(Hud(s) + "\n" + Rows(Board(s)) + "\nerrors " + game.Errors);
        }
    }
}
