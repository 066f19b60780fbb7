// The special board elements: each played in its level (70-77) until it does its part, the
// element goals counted down to a win; then the rules of walls, caps and colour boxes.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Board;

public class BlockTests
{
    /// <summary>
    /// Indexed by GElement.typeIndex, so the order must match the game's: 0 is a carrot, 5 a
    /// flower.
    /// </summary>
    static readonly string[] Fruits = { "carrot", "pea", "grape", "tomato", "blueberry", "flower" };

    // A player entering `level` through LoadingScene, the board seeded; the goal banner has gone.
    static GameRun Play(int level, int seed = 1) => Board.Play(level, seed, wait: 5);

    // What the board holds on a cell (MgrGame.elements), top first: a fruit as its colour, others as their class.
    static List<string> At(GameRun game, int row, int column)
    {
        List<string> kinds = new List<string>();
        // A cell off the board holds a null list, on which this foreach throws; Count checks for
        // that first.
        foreach (dynamic e in Mgr(game).elements[row][column])
        {
            string kind = e.GetType().Name;
            kinds.Add(kind == "GElement" ? Fruits[e.typeIndex] : kind);
        }
        return kinds;
    }

    /// <summary>
    /// Life of the top element only; the cell must exist and hold something.
    /// </summary>
    static int Life(GameRun game, int row, int column) => (int)Mgr(game).elements[row][column][0].life;

    // Cells holding an element of a class.
    static int Count(GameRun game, string kind) =>
        Enumerable.Range(0, 90).Count(i => Mgr(game).elements[i / 9][i % 9] != null && At(game, i / 9, i % 9).Contains(kind));

    // Waits until the win panel shows (the goal reached); returns the screen.
    static string Won(GameRun game)
    {
        string s = game.Do("show");
        // At most 20 waits of half a second (10 s of play) before the assertion fails.
        for (int i = 0; i < 20 && !s.Contains("WinTransitionPanel"); i++)
        {
            s = game.Do("wait 0.5", "show");
        }
        Assert.Contains("Canvas/WinTransitionPanel(Clone)", s);
        return s;
    }

    // GChain: the chained fruit can't be moved; a match taking it breaks one layer and leaves the fruit.
    [Fact]
    public void ChainsLockTheirFruitUntilMatchesBreakThem()
    {
        using GameRun game = Play(70);
        // The chained carrot can't be dragged, so no move is spent and the counter stays 20.
        string s = game.Do(Drag(5, 4, 6, 4), "wait 1", "show");
        Assert.Equal(new[] { "GChain", "carrot" }, At(game, 5, 4));
        Assert.Equal(20, Number(s, "timeText"));
        game.Do(Drag(4, 3, 5, 3), "wait 2");
        Assert.Equal(new[] { "carrot" }, At(game, 5, 4));
        Assert.Contains("chain/child", game.Do("show"));
        s = game.Do(Drag(4, 8, 5, 8), "wait 2", "show");
        Assert.Equal(new[] { "GChain", "tomato" }, At(game, 5, 6));
        Assert.Equal(1, Life(game, 5, 6));
        Assert.DoesNotContain("chain/child", s);
        // Only the two swaps that made lines cost a move: 20 - 2 = 18.
        Assert.Equal(18, Number(s, "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // GWoodIceSoil: wood loses a life a match next to it (1 -> gone, 3 -> 2); ice breaks in a match over its fruit;
    // ice and the two-layer box fall; the trans box breaks next to a match, the life-3 block does not.
    [Fact]
    public void BoxesLoseTheirLivesAndFall()
    {
        using GameRun game = Play(71, 2);
        game.Do(Drag(1, 4, 2, 4), "wait 2");
        Assert.DoesNotContain("GWoodIceSoil", At(game, 2, 2));
        Assert.Equal(2, Life(game, 2, 6));
        Assert.Equal(new[] { "GWoodIceSoil", "grape" }, At(game, 4, 3));
        game.Do(Drag(3, 5, 4, 5), "wait 2");
        Assert.DoesNotContain("GWoodIceSoil", At(game, 4, 3));
        Assert.Equal(new[] { "GWoodIceSoil", "tomato" }, At(game, 5, 7));
        game.Do(Drag(5, 8, 6, 8), "wait 2");
        Assert.Equal(new[] { "GWoodIceSoil", "tomato" }, At(game, 6, 7));
        game.Do(Drag(7, 2, 8, 2), "wait 2");
        Assert.Equal(new[] { "GWoodIceSoil" }, At(game, 8, 1));
        Assert.Equal(1, Life(game, 8, 1));
        game.Do(Drag(9, 7, 9, 6), "wait 2");
        Assert.DoesNotContain("GWoodIceSoil", At(game, 8, 6));
        Assert.Equal(3, Life(game, 8, 5));
        Assert.Equal(17, Number(game.Do("show"), "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // Peanuts (goal 10): one hit each under the carrots; each flies to the goal, which counts down to the win. The
    // two-life one over the line loses one and falls.
    [Fact]
    public void PeanutGoalCountsDownToAWin()
    {
        using GameRun game = Play(72);
        string s = game.Do("show");
        Assert.Contains("taskImage1 (380,900) sprite=task_peanut", s);
        // The goal count as the screen shows it; taskText1 must be on the screen.
        Assert.Equal("3", Regex.Match(s, @"taskText1 \(\d+,\d+\) ""(\d+)""").Groups[1].Value);
        s = game.Do(Drag(4, 5, 5, 5), "wait 0.5", "show");
        // Half a second after the match the three peanuts are still in flight as icons.
        Assert.Equal(3, Regex.Matches(s, @"collectIcon\(Clone\) \(\d+,\d+\) sprite=icon9").Count);
        Assert.Equal(new[] { "GWoodIceSoil" }, At(game, 6, 3));
        Assert.Equal(1, Life(game, 6, 3));
        Won(game);
        Assert.Equal(0, game.Errors);
    }

    // Honey (goal 14): a move that breaks none spreads it under a fruit next to it, a refused swap is no move; the
    // line over three of them clears them and the goal is won.
    [Fact]
    public void HoneySpreadsUntilClearedForTheGoal()
    {
        using GameRun game = Play(73);
        Assert.Equal(3, Count(game, "GHoney"));
        // A refused swap keeps all 26 moves and spreads no honey.
        Assert.Equal(26, Number(game.Do(Drag(9, 7, 9, 8), "wait 2", "show"), "timeText"));
        Assert.Equal(3, Count(game, "GHoney"));
        game.Do(Drag(8, 8, 9, 8), "wait 2");
        Assert.Equal(4, Count(game, "GHoney"));
        Assert.Contains("GHoney", At(game, 4, 2));
        string s = game.Do(Drag(4, 4, 5, 4), "wait 0.5", "show");
        Assert.Equal(3, Regex.Matches(s, @"collectIcon\(Clone\) \(\d+,\d+\) sprite=icon21").Count);
        Won(game);
        Assert.Equal(1, Count(game, "GHoney"));
        Assert.Equal(0, game.Errors);
    }

    // Meadow over a 2x2 dwarf (goal 9): lines clear the meadow; the dwarf comes out, its tooth flies to the goal,
    // the mouth's tooth grows and the level is won.
    [Fact]
    public void ClearedMeadowLetsTheDwarfToothFlyToTheGoal()
    {
        using GameRun game = Play(74);
        dynamic teeth = Mgr(game).mouthCtrl.toothAnim.state;
        Assert.Equal("shengzhang2", (string)teeth.GetCurrent(0).Animation.Name);
        // TimeScale 0 holds the tooth animation still until the win sets it to 1.
        Assert.Equal(0f, (float)teeth.TimeScale);
        game.Do(Drag(7, 2, 7, 3), "wait 2");
        // Skip(1) drops the fruit the cell holds on top.
        Assert.Equal(new[] { "GDwarf" }, At(game, 5, 3).Skip(1));
        Assert.Equal(new[] { "GMeadow", "GMeadow" }, new[] { At(game, 5, 4), At(game, 6, 4) }.Select(k => k[1]));
        Assert.Equal(2, (int)Mgr(game).dwarfList.Count);
        string s = game.Do(Drag(7, 5, 7, 4), "wait 1.2", "show");
        Assert.Equal(1, (int)Mgr(game).dwarfList.Count);
        Assert.Contains("sprite=icon_tooth2", s);
        Won(game);
        Assert.Equal(1f, (float)teeth.TimeScale);
        Assert.True((float)teeth.GetCurrent(0).TrackTime > 0);
        Assert.Equal(0, game.Errors);
    }

    // Colour boxes (goal 12): carrots next to the two carrot boxes break both; the goal is won.
    [Fact]
    public void ColourBoxGoalIsWonByItsColour()
    {
        using GameRun game = Play(75);
        Assert.Equal(3, Count(game, "GColorBox"));
        string s = game.Do(Drag(7, 5, 6, 5), "wait 0.5", "show");
        Assert.Equal(2, Regex.Matches(s, @"collectIcon\(Clone\) \(\d+,\d+\) sprite=icon11").Count);
        Assert.Contains("fruits/colorBox (120,160) sprite=box_tomato1", s);
        Won(game);
        Assert.Equal(1, Count(game, "GColorBox"));
        Assert.Equal(0, game.Errors);
    }

    // Hazelnuts (goal 7): a line next to them breaks them for the goal; the refill brings new ones (element id 7).
    [Fact]
    public void HazelnutGoalIsWonAndTheRefillBringsMore()
    {
        using GameRun game = Play(76, 2);
        Assert.Equal(3, Count(game, "GZhenzi"));
        string s = game.Do(Drag(4, 5, 5, 5), "wait 0.5", "show");
        Assert.Equal(3, Regex.Matches(s, @"collectIcon\(Clone\) \(\d+,\d+\) sprite=icon6").Count);
        s = game.Do("wait 0.5", "show");
        Assert.Contains("elementLayer/hazelnut(Clone)", s);
        Won(game);
        // the refill's shares (freshP 12 13 12 13 12 13 25, hazelnut last): a hazelnut a quarter of the time
        int nuts = Enumerable.Range(0, 1000).Count(i => (int)game.Call("Game", "GFillRand", "CreateElementIndex", false) == 6);
        Assert.InRange(nuts, 200, 300);
        Assert.Equal(0, game.Errors);
    }

    // Board edges (GBoundry from GBoundryCreate): pieces round the board; at the win each one shines.
    [Fact]
    public void EdgesRoundTheBoardShineAtTheWin()
    {
        using GameRun game = Play(76);
        string s = game.Do("show guanka0076(Clone)/boundaryLayer");
        MatchCollection edges = Regex.Matches(s, @"boundaryLayer/boundry\(Clone\) \((\d+),(\d+)\) sprite=edge\d+");
        Assert.Equal(80, edges.Count);
        // Edges lie outside the span of the cell centres, x 54-586 and y 94-693, with about 24 px
        // to spare.
        Assert.All(edges, m => Assert.True(int.Parse(m.Groups[1].Value) < 30 || int.Parse(m.Groups[1].Value) > 610 || int.Parse(m.Groups[2].Value) < 70 || int.Parse(m.Groups[2].Value) > 715));
        game.Do(Drag(4, 5, 5, 5));
        Won(game);
        // The first check reads the screen from before the win; up to 12 waits, 6 s, for all 80
        // shines.
        for (int i = 0; i < 12 && Regex.Matches(s, @"boundry\(Clone\)/shine\(Clone\)").Count < 80; i++)
        {
            s = game.Do("wait 0.5", "show guanka0076(Clone)/boundaryLayer");
        }
        Assert.Equal(80, Regex.Matches(s, @"boundry\(Clone\)/shine\(Clone\)").Count);
        Assert.Equal(0, game.Errors);
    }

    // GWall: the fruit over a wall stays there while the cell under it is refilled from the side.
    [Fact]
    public void NothingFallsThroughAWall()
    {
        using GameRun game = Play(77);
        game.Do(Drag(6, 4, 5, 4), "wait 2");
        Assert.Equal(new[] { "GWall", "pea" }, At(game, 4, 4));
        // The refill brought a single fruit into the cell under the wall and nothing more.
        Assert.Single(At(game, 5, 4));
        Assert.Equal(19, Number(game.Do("show"), "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: no swap across a walled side, from either cell (no move spent); across an open side of the same cell a
    // swap is made.
    [Fact]
    public void WallsStopSwapsOnlyOnTheirSides()
    {
        using GameRun game = Play(77);
        // Each walled side is tried from both of its cells; the cells and the counter (20) stay as
        // they were.
        foreach ((int, int, int, int) d in new[] { (4, 4, 5, 4), (5, 4, 4, 4), (7, 1, 7, 2), (7, 2, 7, 1) })
        {
            string before = string.Join(",", At(game, d.Item1, d.Item2)), to = string.Join(",", At(game, d.Item3, d.Item4));
            string s = game.Do(Drag(d.Item1, d.Item2, d.Item3, d.Item4), "wait 1", "show");
            Assert.Equal(before, string.Join(",", At(game, d.Item1, d.Item2)));
            Assert.Equal(to, string.Join(",", At(game, d.Item3, d.Item4)));
            Assert.Equal(20, Number(s, "timeText"));
        }
        // The same cell swaps across its open left side and costs one move: 20 -> 19.
        string end = game.Do(Drag(4, 4, 4, 3), "wait 2", "show");
        Assert.Equal(19, Number(end, "timeText"));
        Assert.Equal(new[] { "GWall", "carrot" }, At(game, 4, 4));
        Assert.Equal(0, game.Errors);
    }

    // GCap, worth 3 moves: swapped like a fruit; the line its swap makes next to it breaks it: one move spent, three
    // added.
    [Fact]
    public void CapSwapsLikeAFruitAndAddsItsMovesWhenBroken()
    {
        using GameRun game = Play(70);
        Assert.Contains("cap/capNum (320,227) sprite=cap3", game.Do("show"));
        // Caught mid-swap: the cap has moved from column 4's centre (x 320) to column 5's (386.56,
        // so 387); y 227 is row 7.
        string s = game.Do(Drag(7, 4, 7, 5), "wait 0.3", "show");
        Assert.Contains("cap/capNum (387,227)", s);
        s = game.Do("wait 2", "show");
        Assert.Equal(0, Count(game, "GCap"));
        // 20 moves, one spent on the swap and three added by the cap: 22.
        Assert.Equal(22, Number(s, "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: a goal box breaks only for a line of its colour next to it (peas leave the carrot box); a box that gives
    // its fruit breaks for any colour (blueberries break the tomato box, a tomato takes its place).
    [Fact]
    public void ColourBoxesBreakForTheirColourOnly()
    {
        using GameRun game = Play(75);
        game.Do(Drag(3, 5, 4, 5), "wait 2");
        Assert.Equal(new[] { "GColorBox" }, At(game, 5, 4));
        // Peas next to the carrot box leave the goal at 2.
        Assert.Equal("2", Regex.Match(game.Do("show"), @"taskText1 \(\d+,\d+\) ""(\d+)""").Groups[1].Value);
        game.Do(Drag(8, 2, 9, 2), "wait 2");
        // Of the three boxes only the tomato one broke.
        Assert.Equal(2, Count(game, "GColorBox"));
        Assert.DoesNotContain("GColorBox", At(game, 8, 1));
        Assert.Equal(new[] { "tomato" }, At(game, 9, 1));
        Assert.Equal(0, game.Errors);
    }
}
