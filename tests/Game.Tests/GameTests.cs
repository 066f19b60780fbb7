// The game scene: a level from the transition to the result, played with drags and taps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Board;

public class GameTests
{
    // The settled board read from `show`: the sprite of each cell's element (a hint nudges one by 12 px).
    static Dictionary<(int, int), string> Board(string screen)
    {
        Dictionary<(int, int), string> board = new Dictionary<(int, int), string>();
        // Matches fruits and bombs, whether or not they are under fruits/ and whether or not they
        // are clones.
        foreach (Match m in Regex.Matches(screen, @"elementLayer/(?:fruits/)?(?:fruit|bomb\d)(?:\(Clone\))? \((-?\d+),(-?\d+)\) sprite=(\w+)"))
        {
            int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
            // Column 0 is centred at x 53.76 and row 0 at y 692.8, with 66.56 px between cells.
            // Rows count downwards. For example, (187,426) gives column 2 and row 4.
            int c = (int)Math.Round((x - 53.76) / 66.56), r = (int)Math.Round((692.8 - y) / 66.56);
            // The board is 10 rows by 9 columns. The 14 px tolerance keeps an element nudged 12 px
            // by a hint, and drops elements that are still falling between cells.
            if (r >= 0 && r < 10 && c >= 0 && c < 9 && Math.Abs(Cell(r, c).x - x) < 14 && Math.Abs(Cell(r, c).y - y) < 14)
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
                // Bombs never form lines. Looking only right and down from each cell finds every
                // triple, and a longer line is the union of its overlapping triples.
                if (!v.StartsWith("bomb") && b.GetValueOrDefault(p1) == v && b.GetValueOrDefault(p2) == v)
                {
                    found.UnionWith(new[] { (r, c), p1, p2 });
                }
            }
        }
        return found;
    }

    // The swaps that make a line, best first: the most cells of `fruits`, then the longest line.
    static List<((int, int) a, (int, int) b)> Moves(Dictionary<(int, int), string> b, string[] fruits = null)
    {
        // The score is goal cells × 10 plus line length, so one goal cell outranks any length. For
        // example, 2 goal cells in a line of 3 score 23, and a line of 5 with no goal cells scores
        // 5.
        List<(int score, (int, int) a, (int, int) o)> moves = new List<(int, (int, int), (int, int))>();
        foreach ((int r, int c) in b.Keys)
        {
            // Only the right and lower neighbours are tried, so each pair is tried once; a
            // neighbour missing from the board is skipped.
            foreach ((int, int) o in new[] { (r, c + 1), (r + 1, c) })
            {
                if (!b.ContainsKey(o))
                {
                    continue;
                }
                // The swap is tried on a copy, so `b` stays the settled board for the next pair.
                Dictionary<(int, int), string> s = new Dictionary<(int, int), string>(b);
                (s[(r, c)], s[o]) = (b[o], b[(r, c)]);
                HashSet<(int, int)> line = Lines(s);
                if (line.Count > 0)
                {
                    // With no `fruits`, hits is 0 and moves rank by line length alone.
                    int hits = line.Count(p => fruits != null && fruits.Contains(s[p]));
                    moves.Add((hits * 10 + line.Count, (r, c), o));
                }
            }
        }
        // The sort is stable, so equal scores keep the order of the board's keys.
        return moves.OrderByDescending(m => m.score).Select(m => (m.a, m.o)).ToList();
    }

    // Plays the best move for `fruit` until `until` shows (or no move is left); returns the screen.
    static string PlayUntil(GameRun game, string until, string[] fruits = null, int moves = 40)
    {
        string screen = game.Do("show");
        for (int i = 0; i < moves && !screen.Contains(until); i++)
        {
            var best = Moves(Board(screen), fruits);
            // With no line to make, it waits and reads again, since the board may still be
            // settling or reshuffling.
            screen = best.Count > 0 ? game.Do(Drag(best[0].a, best[0].b), "wait 1.5", "show") : game.Do("wait 1", "show");
        }
        return screen;
    }

    // Boosters chosen before the level (Potions ids 1-3), as the pre-level dialog adds them.
    static void Boosters(GameRun game, params int[] ids)
    {
        // dynamic, because UIDatasMgr lives in the run's load context and the test cannot name its
        // type.
        dynamic data = game.Call("Game", "UIDatasMgr", "GetInstance");
        data.GetAllPotion();
        foreach (int id in ids)
        {
            data.AddPotionById(id);
        }
    }

    const string Win = "Canvas/LevelCompleteCountPanel(Clone)/BgPanel/";
    const string Offer = "Canvas/YaYiGameOverTryAgainPanel(Clone)/BgPanel/";

    // Waits (up to `seconds`) until `what` shows; returns the screen.
    static string WaitFor(GameRun game, string what, int seconds = 30) => WaitFor(game, s => s.Contains(what), seconds, 1);

    static string WaitFor(GameRun game, Func<string, bool> done, float seconds, float step)
    {
        string screen = game.Do("show");
        // `t` sums the planned waits, not real time. For example, 6 s in 0.5 s steps is at most 12
        // waits after the first read.
        for (float t = 0; t < seconds && !done(screen); t += step)
        {
            screen = game.Do("wait " + step, "show");
        }
        return screen;
    }

    // The magic wand on the top fruit until the moves run out: each use costs a move and collects nothing.
    static string WandUntil(GameRun game, string until)
    {
        string screen = game.Do("show");
        for (int i = 0; i < 40 && !screen.Contains(until); i++)
        {
            // Tuples order by row and then column, so Min picks the lowest row; row 0 has the
            // largest y. An empty board makes Min throw.
            var cell = Board(screen).Where(k => !k.Value.StartsWith("bomb")).Select(k => k.Key).Min();
            screen = game.Do("click uiCanvas/magicProp/propButton", Tap(cell.Item1, cell.Item2), "wait 0.8", "show");
        }
        return screen;
    }

    // Job 1: the transition ends, the goal banner shows and closes, the board is full with no line, the counter shows.
    [Fact]
    public void StartShowsTheGoalsThenAFullBoardWithoutLines()
    {
        using GameRun game = Play(8);
        string s = game.Do("show");
        Assert.Contains("ShowTransitionPanelAim(Clone)/TaskBack/task1/Fruit/Text (240,432) \"18\"", s);
        Assert.Contains("ShowTransitionPanelAim(Clone)/TaskBack/task2/Fruit/Image (400,492) sprite=task_tomato", s);
        s = game.Do("wait 3.5", "show");
        Assert.DoesNotContain("ShowTransitionPanelAim", s);
        Assert.Equal(90, Board(s).Count);
        Assert.Empty(Lines(Board(s)));
        Assert.Contains("timeText (90,870) \"26\"", s);
        Assert.Contains("countImage (90,910) sprite=count_step", s);
        Assert.Equal(1, (int)Mgr(game).GameState);
        Assert.Equal(0, game.Errors);
    }

    // Jobs 1, 2 and 7 on level 1 from the start button: its tutorial steps, drags to the win, the moves left turned
    // into bombs, the result with the stars of the score; coins, hearts and the next level saved; the chest; next.
    [Fact]
    public void Level1PlaysThroughItsTutorialToTheResult()
    {
        using GameRun game = new GameRun();
        // The fixed seed fixes the board, so the tutorial's drags and the finger positions
        // asserted below repeat on every run.
        game.Call("UnityEngine", "UnityEngine.Random", "InitState", 1);
        string s = game.Do("wait 2", "click Canvas/bg/MiddlePanel/startButton", "wait 5.5", "show");
        Assert.Contains("fingerBg(Clone) (370,212)", s);
        Assert.Contains("taskText1 (380,840) \"11\"", s);
        s = game.Do(Drag((8, 4), (7, 4)), "wait 1", "show");
        Assert.Contains("fingerBg(Clone) (370,212)", s);
        s = game.Do(Drag((7, 4), (8, 4)), "wait 2", "show");
        Assert.Contains("fingerBg(Clone) (237,212)", s);
        Assert.Contains("taskText1 (380,840) \"8\"", s);
        s = game.Do(Drag((7, 2), (8, 2)), "wait 2", "show");
        Assert.Contains("Canvas/semiBlacks(Clone)", s);
        Assert.Contains("timeText (90,870) \"20\"", s);
        s = game.Do("click Canvas/GameTutorial(Clone)/closeButton", "wait 1", "show");
        Assert.DoesNotContain("GameTutorial", s);
        Assert.Equal(1, game.Int("tutorial1"));
        s = PlayUntil(game, "WinTransitionPanel", new[] { "carrot" });
        Assert.True(Number(s, "timeText") > 0);
        Assert.Contains("timeText (90,870) \"0\"", WaitFor(game, "timeText (90,870) \"0\""));
        s = WaitFor(game, Win + "BottomPanel/NextButton", 40);
        game.Do("wait 1");  // the coins and hearts are credited 2.5 s after the result opens
        int stars = game.Int("keyStage1keyLevel1"), score = Mgr(game).gameScore;
        // Stars count the thresholds the score reaches. For example, 2500 reaches 1020 and 2040,
        // so 2 stars and 20 coins.
        Assert.Equal(new[] { 1020, 2040, 3060 }.Count(t => score >= t), stars);
        Assert.InRange(stars, 1, 3);
        Assert.Equal(new[] { 0, 10, 20, 30 }[stars], Number(s, "coinNum"));
        Assert.Equal(Number(s, "coinNum"), game.Int("keyCoins"));
        Assert.Equal(25, game.Int("keyHearts"));
        Assert.Equal(2, game.Int("keyLatestLevel"));
        s = game.Do("click " + Win + "MiddlePanel/ButtonPanel/Button", "wait 3", "show");
        Assert.Contains("getCoinsNum (420,290) \"50\"", s);
        // The chest's 50 coins are added on top of the result's coins.
        Assert.Equal(Number(s, "coinNum") + 50, game.Int("keyCoins"));
        Assert.Equal(0, game.Errors);
        game.Do("click " + Win + "BottomPanel/NextButton", "wait 0.5");
        Assert.Equal("LevelPanel", ((dynamic)game.Call("UnityEngine", "UnityEngine.SceneManagement.SceneManager", "GetActiveScene")).name);
        Assert.Equal(2, game.Int("keyLevel"));
    }

    // A bomb tutorial (level 3): each step takes only its finger's move; the last step is tapping the bomb twice.
    [Fact]
    public void BombTutorialStepsEndWithTappingTheBomb()
    {
        using GameRun game = Play(3);
        string s = game.Do("wait 3.5", Drag((0, 0), (0, 1)), "wait 1", "show");
        Assert.Contains("fingerBg(Clone) (237,79)", s);
        Assert.Equal(26, Number(s, "timeText"));
        s = game.Do(Drag((9, 2), (8, 2)), "wait 2", "show");
        Assert.Equal("bomb1", Board(s)[(8, 2)]);
        s = game.Do(Drag((8, 7), (9, 7)), "wait 2", Drag((6, 8), (7, 8)), "wait 2", "show");
        Assert.Contains("fingerBg(Clone) (237,145)", s);
        s = game.Do(Tap(8, 2), "wait 0.5", Tap(8, 2), "wait 2", "show");
        Assert.DoesNotContain("GameTutorial", s);
        Assert.Equal(1, game.Int("tutorial3"));
        Assert.Equal(22, Number(s, "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: on a board with cells cut off, every column refills from its top seat after each move.
    [Fact]
    public void ShapedBoardsRefillEveryColumn()
    {
        using GameRun game = Play(20);
        string s = game.Do("wait 3", "show");
        // The shaped board has 84 of the 90 cells, and (0,0) is one of the cut-off cells.
        Assert.Equal(84, Board(s).Count);
        Assert.False(Board(s).ContainsKey((0, 0)));
        for (int i = 0; i < 6; i++)
        {
            var best = Moves(Board(s))[0];
            s = game.Do(Drag(best.a, best.b), "wait 2");
            // Waits up to 6 s in 0.5 s steps until every seat is filled again.
            s = WaitFor(game, x => Board(x).Count == 84, 6, 0.5f);
            Assert.Equal(84, Board(s).Count);
        }
        Assert.Equal(0, game.Errors);
    }

    // Job 2: a swap that matches vanishes, the fruit above fall and new fruit fill; one with no match swaps back.
    [Fact]
    public void SwapsMatchFallAndRefillOrSwapBack()
    {
        using GameRun game = Play(2);
        string s = game.Do("wait 2.5", "show");
        var before = Board(s);
        // Row 10 is off the board, so that drag and the swap back must both leave the board as it
        // was.
        s = game.Do(Drag((6, 0), (6, 1)), "wait 1", Drag((9, 0), (9, 1)), Drag((9, 0), (10, 0)), "wait 1", "show");
        Assert.Equal(before, Board(s));
        Assert.Equal(24, Number(s, "timeText"));
        s = game.Do(Drag((5, 6), (6, 6)), "wait 1.5", "show");
        var after = Board(s);
        Assert.Equal(90, after.Count);
        // After the match in column 6, these are the fruit read down rows 3 to 8 once the fruit
        // above have fallen and new fruit have filled in.
        Assert.Equal(new[] { "grape", "tomato", "pea", "tomato", "tomato", "blueberry" }, Enumerable.Range(3, 6).Select(r => after[(r, 6)]));
        Assert.Equal(23, Number(s, "timeText"));
        Assert.Equal(0, game.Errors);
    }

    // Rule: 4 in a line, an L, 5 in a line and 5+2 crossing make the area, cross, flask and first-aid bombs.
    [Fact]
    public void MatchShapesMakeTheirBombs()
    {
        // Each entry holds the drag's start, its end, the cell where the bomb must appear, and the
        // bomb's sprite. Each shape needs level 2's first board, so every shape gets a fresh run.
        var shapes = new[] { ((8, 2), (9, 2), (9, 2), "bomb0"), ((9, 7), (9, 6), (9, 6), "bomb1"), ((4, 2), (5, 2), (5, 2), "bomb2"), ((1, 6), (2, 6), (4, 6), "bomb3") };
        foreach (((int, int) a, (int, int) b, (int, int) at, string bomb) in shapes)
        {
            using GameRun game = Play(2);
            string s = game.Do("wait 2.5", Drag(a, b), "wait 1.2", "show");
            Assert.Equal(bomb, Board(s)[at]);
            Assert.Equal(0, game.Errors);
        }
    }

    // Job 3: two bombs of a kind swapped make one of the next level (no move used); a bomb fires on its second tap;
    // two first-aid kits swapped take every fruit.
    [Fact]
    public void BombsFireOnTheSecondTapAndCombineWhenSwapped()
    {
        using (GameRun game = Play(2))
        {
            string s = game.Do("wait 2.5", Drag((0, 0), (0, 1)), "wait 1", "show");
            Assert.Equal("bomb1", Board(s)[(0, 1)]);
            Assert.Equal(24, Number(s, "timeText"));
            // The first tap only selects the bomb: the sprite and the move count stay as they are.
            s = game.Do(Tap(0, 8), "wait 0.5", "show");
            Assert.Equal("bomb1", Board(s)[(0, 8)]);
            Assert.Equal(24, Number(s, "timeText"));
            game.Do(Tap(0, 8));
            // The board dropping below 85 elements within 1 s shows the second tap fired the bomb.
            Assert.True(Board(WaitFor(game, x => Board(x).Count < 85, 1, 0.1f)).Count < 85);
            s = game.Do("wait 3", "show");
            Assert.Equal(23, Number(s, "timeText"));
            Assert.Equal(90, Board(s).Count);
        }
        using (GameRun game = Play(2))
        {
            string s = game.Do("wait 2.5", Drag((0, 3), (0, 4)), "wait 4");
            s = WaitFor(game, x => Board(x).Count == 90, 6, 0.5f);
            // Swapping the two first-aid kits takes every fruit, and that clear pushes the score
            // past 5000.
            Assert.True((int)Mgr(game).gameScore > 5000);
            Assert.Equal(90, Board(s).Count);
            Assert.Equal(0, game.Errors);
        }
    }

    // Job 4: a stuck start is reshuffled under the reset banner; a move from the edge is hinted, not reshuffled.
    [Fact]
    public void StuckBoardsAreReshuffledAndIdleBoardsHinted()
    {
        using (GameRun game = Play(12))
        {
            string s = WaitFor(game, "Canvas/resetBg (320,480) sprite=resetBg", 3);
            Assert.Contains("resetBg", s);
            s = game.Do("wait 3", "show");
            Assert.DoesNotContain("resetBg", s);
            Assert.NotEmpty(Moves(Board(s)));
            Assert.Empty(Lines(Board(s)));
        }
        using (GameRun game = Play(13))
        {
            string s = game.Do("wait 1", "show");
            // A grape at x 60-69 is off its column-0 centre of 53.76 by the hint's nudge. Up to 30
            // polls of 0.1 s are made for it.
            for (int i = 0; i < 30 && !Regex.IsMatch(s, @"fruits/fruit \(6\d,160\) sprite=grape"); i++)
            {
                s = game.Do("wait 0.1", "show");
            }
            Assert.Matches(@"fruits/fruit \(6\d,160\) sprite=grape", s);
            Assert.DoesNotContain("resetBg", s);
            s = game.Do("wait 1", Drag((8, 0), (8, 1)), "wait 1.5", "show");
            Assert.Equal(25, Number(s, "timeText"));
        }
    }

    // Job 5: spade breaks the tapped cell, the wand turns it into a bomb, refresh reshuffles; each uses one saved;
    // at 0 the shop opens. Boosters chosen before the level turn fruit into bombs 0-2.
    [Fact]
    public void BoostersActOnTheBoardAndAreCounted()
    {
        using (GameRun game = Play(8, 1, g => { g.Set("spade", 1); g.Set("magicWand", 1); g.Set("refresh", 1); }))
        {
            string s = game.Do("wait 2.5", "show");
            var before = Board(s);
            s = game.Do("click uiCanvas/spadeProp/propButton", Tap(5, 4), "wait 1.5", "show");
            // The spade empties (5,4), so the fruit that was above it falls into that cell.
            Assert.Equal(before[(4, 4)], Board(s)[(5, 4)]);
            Assert.Equal(25, Number(s, "timeText"));
            s = game.Do("click uiCanvas/magicProp/propButton", Tap(5, 4), "wait 1", "show");
            Assert.StartsWith("bomb", Board(s)[(5, 4)]);
            before = Board(s);
            s = game.Do("click uiCanvas/refreshProp/propButton", "wait 1.5", "show");
            Assert.NotEqual(before, Board(s));
            Assert.Equal(24, Number(s, "timeText"));
            // Each booster was saved once and each was used once, so all three counts are now 0.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { "spade", "magicWand", "refresh" }.Select(game.Int));
            s = game.Do("click uiCanvas/spadeProp/propButton", "show");
            Assert.Contains("Canvas/buyToolPanel(Clone)", s);
        }
        using (GameRun game = Play(8, 1, g => Boosters(g, 1, 2, 3)))
        {
            var bombs = Board(game.Do("wait 3.5", "show")).Values.Where(v => v.StartsWith("bomb")).OrderBy(v => v);
            Assert.Equal(new[] { "bomb0", "bomb1", "bomb2" }, bombs);
        }
    }

    // Job 6: pause opens the in-game settings and stops the clock; closing them, or going on from the quit question,
    // runs it again.
    [Fact]
    public void PauseStopsTheClockUntilClosed()
    {
        using GameRun game = Play(7);
        string s = game.Do("wait 2.5", "show");
        var best = Moves(Board(s))[0];
        s = game.Do(Drag(best.a, best.b), "wait 2", "click uiCanvas/taskBar/pauseButton", "wait 3", "show");
        Assert.Contains("Canvas/StopAndSettingsPanel(Clone)", s);
        int left = Number(s, "timeText");
        Assert.InRange(left, 85, 89);
        s = game.Do("click Canvas/StopAndSettingsPanel(Clone)/Bg/closeButton", "wait 3", "show");
        Assert.DoesNotContain("StopAndSettingsPanel", s);
        // With the clock running again, a 3 s wait takes off 2-4 seconds, allowing for rounding.
        Assert.InRange(Number(s, "timeText"), left - 4, left - 2);
        left = Number(s, "timeText");
        // the pause menu's quit asks first; going on from there runs the clock again
        s = game.Do("click uiCanvas/taskBar/pauseButton", "click Canvas/StopAndSettingsPanel(Clone)/Bg/startButton", "wait 3", "show");
        int paused = Number(s, "timeText");
        // While the quit question is open the clock stays where the pause left it.
        Assert.InRange(paused, left - 1, left);
        s = game.Do("click Canvas/AskContinuePanel(Clone)/Bg/continueButton", "wait 3", "show");
        Assert.DoesNotContain("AskContinuePanel", s);
        Assert.InRange(Number(s, "timeText"), paused - 3, paused - 1);
    }

    // Tutorial and timed mode (level 26): a banner about the clock; the clock runs from the first move; at 0 the
    // offer is +25 seconds.
    [Fact]
    public void TimedLevelShowsItsTutorialAndCountsDown()
    {
        using GameRun game = Play(26, 1, g => g.Set("keyCoins", 1000));
        string s = game.Do("wait 3.5", "show");
        Assert.Contains("Canvas/GameTutorial(Clone)/closeButton", s);
        Assert.Contains("countImage (90,910) sprite=count_time", s);
        s = game.Do("click Canvas/GameTutorial(Clone)/closeButton", "wait 1", "show");
        Assert.Equal(60, Number(s, "timeText"));
        var best = Moves(Board(s))[0];
        s = game.Do(Drag(best.a, best.b), "wait 5", "show");
        Assert.InRange(Number(s, "timeText"), 54, 56);
        s = WaitFor(game, "YaYiGameOverTryAgainPanel", 70);
        Assert.Contains(Offer + "BottomPanel/BuyButton/addNum (200,350) \"25\"", s);
        Assert.Contains("modeIcon (160,350) sprite=icon_time", s);
        s = game.Do("click " + Offer + "BottomPanel/BuyButton", "wait 2", "show");
        Assert.Equal(25, Number(s, "timeText"));
        // The +25 seconds cost 300 of the 1000 coins.
        Assert.Equal(700, game.Int("keyCoins"));
        Assert.Equal(0, game.Errors);
    }

    // Job 8: out of moves, the continue offer: +5 moves for 300 coins, then 450; its countdown leads to game over.
    [Fact]
    public void OutOfMovesOffersTheContinueThenGameOver()
    {
        using GameRun game = Play(6, 1, g => { g.Set("magicWand", 40); g.Set("keyCoins", 1000); });
        string s = WandUntil(game, "YaYiGameOverTryAgainPanel");
        Assert.Contains(Offer + "BottomPanel/BuyButton/price (200,300) \"300\"", s);
        Assert.Contains(Offer + "BottomPanel/BuyButton/addNum (200,350) \"5\"", s);
        s = game.Do("click " + Offer + "BottomPanel/BuyButton", "wait 0.5", "show");
        Assert.Equal(5, Number(s, "timeText"));
        // The first continue cost 300 of the 1000 coins, and the next offer asks 450.
        Assert.Equal(700, game.Int("keyCoins"));
        s = WandUntil(game, "YaYiGameOverTryAgainPanel");
        Assert.Contains(Offer + "BottomPanel/BuyButton/price (200,300) \"450\"", s);
        // Letting the offer's countdown run out for 11 s leads to the game over panel.
        s = game.Do("wait 11", "show Canvas");
        Assert.Contains("Canvas/YaYiGameOverPanel(Clone)", s);
        Assert.DoesNotContain("YaYiGameOverTryAgainPanel", s);
        Assert.Equal(0, game.Errors);
    }

    // Job 9: germs of the goal fruit float over the mouth and drop dirt, also after a tutorial (GermSpineControl
    // used to stop for good when its timer came during one); a collected goal fruit bursts one.
    [Fact]
    public void GermsDropDirtAndBurstWhenTheirFruitIsCollected()
    {
        using GameRun game = Play(26);
        string s = game.Do("wait 10", "show");
        // All 8 germs must be in the band y 730-959.
        Assert.Equal(8, Regex.Matches(s, @"elementLayer/germ\(Clone\) \(\d+,(7[3-9]\d|8\d\d|9[0-5]\d)\)").Count);
        Assert.DoesNotContain("filth", s);
        s = game.Do("click Canvas/GameTutorial(Clone)/closeButton", "wait 10", "show");
        Assert.Contains("elementLayer/filth(Clone)", s);
        var best = Moves(Board(s), new[] { "carrot", "pea" })[0];
        s = game.Do(Drag(best.a, best.b), "wait 0.6");
        // dynamic, because the germ types live in the run's load context.
        IEnumerable<dynamic> germs = Enumerable.Cast<dynamic>(Mgr(game).germListInGame);
        Assert.Contains(germs, g => ((string)g.germAnim.state.GetCurrent(0).Animation.Name).StartsWith("baozha"));
        Assert.Equal(0, game.Errors);
    }
}
