// The elements that move things, each played in its level from the booted game: the mowers (63), the
// flower basket (64), ladybirds (65), drink bottles and the boss (66), bomb fruit (67); then the rules of the river
// step (62), the portal transfer (61) and the ladybird's climb and loss.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Board;

public class FlowTests
{
    // A player entering `level` through the loader (as every route does), the board seeded, past the goal banner.
    static GameRun Play(int level, int seed = 1, int latest = 1) => Board.Play(level, seed, g => g.Set("keyLatestLevel", latest), 5.5f);

    static dynamic Task(GameRun game) => game.Call("Game", "MrgGameTask", "get_Instance");

    // Plays a swap and waits until the board settles and waits for the player again (or the level ends).
    static string[,] Move(GameRun game, (int, int) a, (int, int) b)
    {
        game.Do(Drag(a, b), "wait 1");
        return Settle(game);
    }

    static string[,] Settle(GameRun game)
    {
        // Stops when paused in state 1 (waiting for the player) or at state 2 or more (level
        // over); at most 40 waits, 10 s.
        for (int i = 0; i < 40 && !((bool)Mgr(game).bPaused && (int)Mgr(game).GameState == 1) && (int)Mgr(game).GameState < 2; i++)
        {
            game.Do("wait 0.25");
        }
        return Pieces(game);
    }

    // The board as the game holds it, each cell's top piece: "0"-"5" a fruit, "L3" a ladybird of colour 3, else the
    // class (GBombs, GDrinkBottle, GFlower); "" an empty cell, null no cell. Water and leaves lie under it.
    static string[,] Pieces(GameRun game)
    {
        dynamic mgr = Mgr(game);
        string[,] board = new string[10, 9];
        for (int r = 0; r < 10; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                dynamic list = mgr.elements[r][c];
                if (list == null)
                {
                    continue;
                }
                board[r, c] = "";
                foreach (dynamic e in list)
                {
                    string type = e.GetType().Name;
                    // Water and leaves are skipped so the piece lying on them shows; a cell
                    // holding only them stays "".
                    if (type != "GWater" && type != "GLeaf")
                    {
                        board[r, c] = type == "GElement" ? ((int)e.typeIndex).ToString() : type == "GButterfly" ? "L" + (int)e.typeIndex : type;
                        break;
                    }
                }
            }
        }
        return board;
    }

    static IEnumerable<(int r, int c)> Where(string[,] b, Func<string, bool> what) => Enumerable.Range(0, 90).Select(k => (k / 9, k % 9)).Where(p => b[p.Item1, p.Item2] != null && what(b[p.Item1, p.Item2]));

    /// <summary>
    /// "3" and "L3" both give 3, so ladybirds make lines as fruit; null, "" and class names give
    /// -1.
    /// </summary>
    static int Colour(string piece) => string.IsNullOrEmpty(piece) ? -1 : char.IsDigit(piece[0]) ? piece[0] - '0' : piece.Length == 2 && piece[0] == 'L' ? piece[1] - '0' : -1;

    static bool Swappable(string piece) => Colour(piece) >= 0 || piece == "GDrinkBottle";

    // Cells in lines of three or more of one colour.
    static HashSet<(int, int)> Lines(string[,] b)
    {
        HashSet<(int, int)> found = new HashSet<(int, int)>();
        foreach ((int r, int c) in Where(b, p => Colour(p) >= 0))
        {
            int v = Colour(b[r, c]);
            // c < 7 and r < 8 keep c + 2 and r + 2 on the board; a line of four is found as two
            // triples, which the set joins.
            if (c < 7 && Colour(b[r, c + 1]) == v && Colour(b[r, c + 2]) == v)
            {
                found.UnionWith(new[] { (r, c), (r, c + 1), (r, c + 2) });
            }
            if (r < 8 && Colour(b[r + 1, c]) == v && Colour(b[r + 2, c]) == v)
            {
                found.UnionWith(new[] { (r, c), (r + 1, c), (r + 2, c) });
            }
        }
        return found;
    }

    // The swaps that make a line, best first by `score` (of the board before and after the swap and its line), then
    // fewest cells.
    static List<((int, int) a, (int, int) b)> Moves(string[,] b, Func<string[,], string[,], HashSet<(int, int)>, int> score = null)
    {
        var moves = new List<(int s, (int, int) a, (int, int) o)>();
        foreach ((int r, int c) in Where(b, Swappable))
        {
            foreach ((int r2, int c2) in new[] { (r, c + 1), (r + 1, c) })
            {
                // Only the right and lower neighbours, so each pair is tried once; a pair with no
                // colour on either side (two bottles) can make no line.
                if (r2 > 9 || c2 > 8 || !Swappable(b[r2, c2]) || Colour(b[r, c]) < 0 && Colour(b[r2, c2]) < 0)
                {
                    continue;
                }
                string[,] s = (string[,])b.Clone();
                (s[r, c], s[r2, c2]) = (b[r2, c2], b[r, c]);
                HashSet<(int, int)> line = Lines(s);
                if (line.Count > 0)
                {
                    // A point of score counts 100 and the line's cells, at most 90, subtract, so
                    // score leads and fewer cells break ties: score 1 with 3 cells is 97, score 0
                    // with 5 cells is -5.
                    moves.Add(((score?.Invoke(b, s, line) ?? 0) * 100 - line.Count, (r, c), (r2, c2)));
                }
            }
        }
        return moves.OrderByDescending(m => m.s).Select(m => (m.a, m.o)).ToList();
    }

    // Plays the best move by `score` until `done` (or the moves run out); a board without a move waits for its
    // reshuffle or fires a bomb.
    static string[,] PlayUntil(GameRun game, Func<string[,], bool> done, Func<string[,], string[,], HashSet<(int, int)>, int> score, int moves = 25)
    {
        string[,] b = Pieces(game);
        // Stops after `moves` moves, once `done` holds, or when GameState leaves 1.
        for (int i = 0; i < moves && !done(b) && (int)Mgr(game).GameState == 1; i++)
        {
            var best = Moves(b, score);
            var bomb = Where(b, p => p == "GBombs").Select(p => Cell(p.r, p.c)).FirstOrDefault();
            if (best.Count > 0)
            {
                b = Move(game, best[0].a, best[0].b);
            }
            else
            {
                // Two taps fire the bomb; with no bomb on the board FirstOrDefault gives (0,0) and
                // the taps land there.
                game.Do($"tap {bomb.x} {bomb.y}", $"tap {bomb.x} {bomb.y}", "wait 3");
                b = Pieces(game);
            }
        }
        return b;
    }

    /// <summary>
    /// Neighbours outside rows 0-9 or columns 0-8 are skipped before the board is read.
    /// </summary>
    static bool Near(string[,] b, (int r, int c) p, string piece) => new[] { (0, 1), (1, 0), (0, -1), (-1, 0) }.Any(d => p.r + d.Item1 is >= 0 and < 10 && p.c + d.Item2 is >= 0 and < 9 && b[p.r + d.Item1, p.c + d.Item2] == piece);

    // Screen x of each leaf on the river.
    static List<int> Leaves(GameRun game) => Regex.Matches(game.Do("show"), @"/leaf \((\d+),94\)").Select(m => int.Parse(m.Groups[1].Value)).OrderBy(x => x).ToList();

    // Level 66: the two bottles dropped onto the bottom row leave through their exits, each firing a missile that
    // takes a third of the boss's blood; the third bottle comes with the refill; the goal counts 3, 2, 1 to the win.
    [Fact]
    public void DrinkBottlesLeaveThroughTheExitsAndBeatTheBoss()
    {
        using GameRun game = Play(66, 10);
        dynamic boss = Task(game).BossObj.GetComponent("BossSpineControl");
        Assert.Equal(2, Where(Pieces(game), p => p == "GDrinkBottle").Count());
        Assert.Equal(3, Number(game.Do("show"), "taskText1"));
        Move(game, (9, 2), (9, 3));
        Assert.Equal(2, Number(game.Do("wait 1", "show"), "taskText1"));
        // One bottle of three took a third: 2/3 is 0.667 to three places.
        Assert.Equal(0.667, (double)boss.bossBloodImg.fillAmount, 3);
        string[,] b = Move(game, (9, 5), (9, 6));
        Assert.Equal(1, Number(game.Do("wait 1", "show"), "taskText1"));
        // the third bottle came with the refill: lines under it (the bottle swapped down best) take it to an exit
        Assert.Single(Where(b, p => p == "GDrinkBottle"));
        // Counts a line's cells below each bottle in its column, plus 3 when a bottle stood one
        // row higher before the swap (it was swapped down); at 100 a point these moves come first.
        PlayUntil(game, x => false, (before, s, line) => Where(s, p => p == "GDrinkBottle").Sum(p => line.Count(q => q.Item2 == p.c && q.Item1 > p.r) + (p.r > 0 && before[p.r - 1, p.c] == "GDrinkBottle" ? 3 : 0)));
        string screen = game.Do("wait 3", "show");
        Assert.Equal(0, (double)boss.bossBloodImg.fillAmount);
        Assert.DoesNotContain("/barback", screen);
        Assert.True((int)Mgr(game).GameState >= 2);
        Assert.Equal(0, game.Errors);
    }

    // Level 64: each match next to the basket fills it (pictures basket0-2); the third makes five flowers that turn
    // random cells into flower fruit (the goal; the refill brings none); the basket starts again.
    [Fact]
    public void FlowerBasketFillsWithHitsAndMakesFlowerFruit()
    {
        using GameRun game = Play(64);
        Func<string[,], string[,], HashSet<(int, int)>, int> nearBasket = (before, s, line) => line.Count(p => Near(s, p, "GFlower"));
        string[,] b = Pieces(game);
        for (int life = 0; life < 3; life++)
        {
            Assert.Contains($"elementLayer/fruits/basket (320,427) sprite=basket{life}", game.Do("show"));
            Assert.Empty(Where(b, p => p == "5"));
            // At most three moves for each fill, stopping when the basket's life changes.
            b = PlayUntil(game, x => (int)Mgr(game).flowerList[0].life != life, nearBasket, 3);
        }
        Assert.InRange(Where(b, p => p == "5").Count(), 3, 5);
        Assert.Contains("sprite=basket0", game.Do("show"));
        Assert.DoesNotContain("cFlower", game.Do("show"));
        Assert.Equal(0, game.Errors);
    }

    // Level 65: three ladybirds start on the bottom row; matched as fruit of their colour they fly to the goal, which
    // counts down to the win.
    [Fact]
    public void LadybirdsMatchedFlyToTheGoalToAWin()
    {
        using GameRun game = Play(65);
        string[,] b = Pieces(game);
        // Where walks the board row by row, so the three come in column order.
        Assert.Equal(new[] { (9, 1), (9, 4), (9, 7) }, Where(b, p => p.StartsWith("L")));
        int left = 3;
        while ((int)Mgr(game).GameState == 1 && (int)Task(game).totleCount > 0)
        {
            // 10 for each ladybird in the line plus the line's cells, so lines through ladybirds
            // come first; one move a round.
            b = PlayUntil(game, x => false, (before, s, line) => 10 * line.Count(p => s[p.Item1, p.Item2].StartsWith("L")) + line.Count, 1);
            left = Where(b, p => p.StartsWith("L")).Count();
            string screen = game.Do("wait 1.5", "show");
            // After each move the goal shown equals the ladybirds still on the board, until none
            // is left.
            Assert.True(left == 0 || left == Number(screen, "taskText1"));
        }
        Assert.Equal(0, left);
        Assert.Contains("WinTransitionPanel", game.Do("show"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: a ladybird that lands when the goal is already met (another landed first) still ends its flight, so the
    // level can end.
    [Fact]
    public void ALadybirdLandingAfterTheGoalIsMetIsPutAway()
    {
        using GameRun game = Play(65);
        string s = "";
        for (int i = 0; i < 8 && !s.Contains("ladybirdUi(Clone)"); i++)
        {
            var move = Moves(Settle(game), (before, b, line) => 10 * line.Count(p => b[p.Item1, p.Item2].StartsWith("L")) + line.Count)[0];
            s = game.Do(Drag(move.a, move.b), "wait 0.5", "show");
        }
        Assert.Contains("ladybirdUi(Clone)", s);
        // Marks the goal met (3 of 3) while the ladybird is still in flight.
        Task(game).getTaskElementNum[0] = 3;
        Task(game).getTaskElementNumFlag[0] = 3;
        Assert.DoesNotContain("ladybirdUi(Clone)", game.Do("wait 1.5", "show"));
        // No collect flight is still counted, so nothing holds up the level's end.
        Assert.Equal(0, (int)Mgr(game).collectAinmationNum);
        Assert.Equal(0, game.Errors);
    }

    // Level 63: the mowers (the carrot one under column 4, the pea one left of row 5) count only fruit of their colour;
    // fed four, each sweeps every piece of its line and leaves, and the board refills and plays on.
    [Fact]
    public void MowersCountTheirColourThenSweepTheirLines()
    {
        using GameRun game = Play(63);
        // (-13, 360) is left of the board on row 5: Cell(5, 0) = (54, 360).
        Assert.Contains("GeCaojiLayer/mower (-13,360) sprite=mower_right", game.Do("show"));
        dynamic mower = Mgr(game).cutters[0];
        string[,] b = Pieces(game);
        // Score 1 for a line with no carrot (0) or pea (1), so the first move feeds neither mower.
        var other = Moves(b, (_, s, line) => line.All(p => s[p.Item1, p.Item2] != "0" && s[p.Item1, p.Item2] != "1") ? 1 : 0)[0];
        b = Move(game, other.a, other.b);
        Assert.Equal(0, (int)mower.getElemNum);
        string[,] swept = null;
        while (swept == null)
        {
            int fed = mower.getElemNum;
            // Carrots count 1 each and peas -9, so the carrot mower is fed and the pea one is not.
            var carrots = Moves(b, (_, s, line) => line.Count(p => s[p.Item1, p.Item2] == "0") - 9 * line.Count(p => s[p.Item1, p.Item2] == "1"))[0];
            game.Do(Drag(carrots.a, carrots.b));
            // the sweep starts once the board settles; the board waits for it, so its column stays empty until it ends
            for (int i = 0; i < 80 && swept == null && !(bool)Mgr(game).bPaused; i++)
            {
                string[,] now = Pieces(game);
                // The mower has risen above y -4.4 and all of column 4 is empty: the sweep is
                // under way.
                swept = mower.transform.position.y > -4.4f && Enumerable.Range(0, 10).All(r => now[r, 4] == "") ? now : null;
                game.Do("wait 0.05");
            }
            // Each round must either see the sweep or raise the mower's count.
            Assert.True(swept != null || (int)mower.getElemNum > fed);
            b = Settle(game);
        }
        // x 320 is column 4: no mower is left over it.
        Assert.DoesNotContain("mower (320,", game.Do("show"));
        // Pea lines now, up to 12 moves, until both mowers are gone.
        b = PlayUntil(game, x => (int)Mgr(game).cutters.Count == 0, (_, s, line) => line.Count(p => s[p.Item1, p.Item2] == "1"), 12);
        Assert.DoesNotContain("GeCaojiLayer/mower", game.Do("wait 2", "show"));
        // All 90 cells exist and hold a piece after the refill.
        Assert.Equal(90, Where(b, p => p != "").Count());
        Assert.NotEmpty(Moves(Move(game, Moves(b)[0].a, Moves(b)[0].b)));
        Assert.Equal(0, game.Errors);
    }

    // Level 67 (freshBombP 100): from the fourth move on, a refill brings a bomb (GFillRand used to make a plain fruit).
    [Fact]
    public void BombFruitComesWithTheRefill()
    {
        using GameRun game = Play(67);
        string[,] b = Pieces(game);
        for (int i = 0; i < 4; i++)
        {
            // The first four boards hold no bomb; the refill after the fourth move brings one.
            Assert.Empty(Where(b, p => p == "GBombs"));
            b = Move(game, Moves(b)[0].a, Moves(b)[0].b);
        }
        Assert.Single(Where(b, p => p == "GBombs"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: the river moves once a move, and only after a match: a swap back leaves it; water holds no fruit.
    [Fact]
    public void RiverStepsOnlyAfterAMatchAndWrapsAtItsEnd()
    {
        using GameRun game = Play(62);
        string[,] b = Pieces(game);
        // The first horizontal pair of fruit whose swap makes no line; the swap is taken back.
        var none = Where(b, p => Colour(p) >= 0).Where(p => p.c < 8 && Colour(b[p.r, p.c + 1]) >= 0).First(p => !Lines(Swap(b, p, (p.r, p.c + 1))).Any());
        b = Move(game, none, (none.r, none.c + 1));
        // The leaves at columns 0, 3 and 6: 53.76, 253.44 and 453.12 rounded.
        Assert.Equal(new[] { 54, 253, 453 }, Leaves(game));
        for (int i = 1; i <= 3; i++)
        {
            // the leaves carry their fruit
            string[] fruit = new[] { 0, 3, 6 }.Select(c => b[9, (c + i - 1) % 9]).ToArray();
            // Prefers the line whose lowest cell is highest, away from the river row.
            var move = Moves(b, (before, s, line) => -line.Max(p => p.Item1))[0];
            b = Move(game, move.a, move.b);
            Assert.Equal(fruit, new[] { 0, 3, 6 }.Select(c => b[9, (c + i) % 9]));
            Assert.Equal(new[] { 0, 3, 6 }.Select(c => Cell(9, (c + i) % 9).x).OrderBy(x => x), Leaves(game));
            // Only the three cells with a leaf hold fruit; the other six cells of row 9 are water.
            Assert.Equal(6, Enumerable.Range(0, 9).Count(c => b[9, c] == ""));
        }
    }

    static string[,] Swap(string[,] b, (int r, int c) p, (int r, int c) q)
    {
        string[,] s = (string[,])b.Clone();
        (s[p.r, p.c], s[q.r, q.c]) = (b[q.r, q.c], b[p.r, p.c]);
        return s;
    }

    // Rule: a portal takes what reaches the bottom of a top column to the top of its (mirrored) bottom column, in order.
    [Fact]
    public void PortalsPassTheTopColumnsFruitInOrder()
    {
        using GameRun game = Play(61);
        string[,] b = Pieces(game);
        // Score 1 for a line down one column wholly below row 4, so such a move is played first.
        var move = Moves(b, (before, s, line) => line.All(p => p.Item1 > 4 && p.Item2 == line.First().Item2) ? 1 : 0)[0];
        string[,] s1 = Swap(b, move.a, move.b);
        var line1 = Lines(s1);
        int c = line1.First().Item2, n = line1.Count;
        Assert.True(line1.All(p => p.Item1 > 4 && p.Item2 == c));
        string[,] a = Move(game, move.a, move.b);
        // With n = 3 and c = 2: rows 1-3 of column 6 come out in rows 5-7 of column 2.
        Assert.Equal(Enumerable.Range(4 - n, n).Select(r => b[r, 8 - c]), Enumerable.Range(5, n).Select(r => a[r, c]));
        // The rest of column 6 (row 0 when n = 3) falls to row n and on.
        Assert.Equal(Enumerable.Range(0, 4 - n).Select(r => b[r, 8 - c]), Enumerable.Range(n, 4 - n).Select(r => a[r, 8 - c]));
        Assert.Equal(0, game.Errors);
    }

    // Level 68 (timed, five wanted): while more are wanted than are on the board, a new ladybird comes up at a spawn
    // point after a move; the fifth collected wins.
    [Fact]
    public void LadybirdSpawnPointsBringNewOnesInTimedPlay()
    {
        using GameRun game = Play(68);
        Assert.Contains("countImage (90,910) sprite=count_time", game.Do("show"));
        string[,] b = Pieces(game);
        int seen = 3;
        for (int i = 0; i < 20 && (int)Mgr(game).GameState == 1; i++)
        {
            b = PlayUntil(game, x => false, (_, s, line) => 10 * line.Count(p => s[p.Item1, p.Item2].StartsWith("L")) + line.Count, 1);
            // A ladybird on row 9 after a move counts as a new one; three were there at the start.
            seen += Where(b, p => p.StartsWith("L")).Count(q => q.r == 9);
        }
        Assert.Equal(5, seen);
        Assert.Contains("WinTransitionPanel", game.Do("wait 1", "show"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: after each move every ladybird climbs a row (the piece above takes its place); one that climbs off the top
    // loses the level: the game-over panel, no star saved and the next level not opened.
    [Fact]
    public void LadybirdsClimbEachMoveAndLoseAtTheTop()
    {
        using GameRun game = Play(65, 1, 65);
        string[,] b = Pieces(game);
        for (int i = 0; i < 6; i++)
        {
            var birds = Where(b, p => p.StartsWith("L")).ToList();
            // Scores a move by its line's distance to the nearest ladybird, farthest first, so no
            // ladybird is matched.
            var move = Moves(b, (before, s, line) => line.Min(p => birds.Min(q => Math.Abs(p.Item1 - q.r) + Math.Abs(p.Item2 - q.c))))[0];
            string[,] a = Move(game, move.a, move.b);
            var climbed = Where(a, p => p.StartsWith("L")).ToList();
            Assert.NotEmpty(climbed);
            // Each ladybird came up from the row below, and the piece above it went down into its
            // old cell.
            Assert.All(climbed, q => Assert.Equal(a[q.r, q.c], b[q.r + 1, q.c]));
            Assert.All(climbed, q => Assert.Equal(b[q.r, q.c], a[q.r + 1, q.c]));
            b = a;
        }
        // Six climbs from row 9 leave them all on row 3.
        Assert.All(Where(b, p => p.StartsWith("L")), q => Assert.Equal(3, q.r));
        // The fewest cells and no ladybird in the line, so the climb, not a match, ends the level.
        var last = Moves(b, (before, s, line) => -10 * line.Count(p => s[p.Item1, p.Item2].StartsWith("L")) - line.Count)[0];
        game.Do(Drag(last.a, last.b), "wait 8");
        string screen = game.Do("show Canvas");
        Assert.Contains("YaYiGameOverPanel(Clone)/NativeMiddlePanel/title (320,730) \"Level failed\"", screen);
        Assert.True((bool)Mgr(game).gameOverByButterfly);
        // No star saved for level 65, and keyLatestLevel stays at the 65 that Play set.
        Assert.Equal(0, game.Int("keyStage1keyLevel65"));
        Assert.Equal(65, game.Int("keyLatestLevel"));
        Assert.Equal(0, game.Errors);
    }
}
