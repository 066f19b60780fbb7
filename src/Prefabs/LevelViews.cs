// The level prefabs GuanKa/guankaNNNN (levels 1-180), built by one builder from plain text layouts.
//
// Resources/Levels/levels.txt maps levels to layouts, one line each: "FIRST[-LAST] LAYOUT". In both kinds of file a
// line starting with # is a comment.
// A layout, Resources/Levels/LAYOUT.txt, has three parts:
//   KEY VALUES...      LevelData and fill values (LevelKeys): create / createP / fresh / freshP (element ids,
//                      1-6 = the fruit colours, all six when not given; P = each element's percent, which GFillRand
//                      adds up),
//                      freshBombP, tutorialCount, winCoin, bossId, drinkJiageNum, steps PLAYCOUNT:FILE ...
//                      (StepData/FILE, the scripted refill of levels 1-6), rules FROM-TO:R1,R2,... (stepRules)
//   grid               then 10 rows of 9 cells, top row first: cells apart by spaces, or one character each
//   tutorial           then one line a marked cell: "STEP ROW,COL [up|down|left|right] [finger]"
// A cell is a string of codes applied in order (CellCodes; add codes there for new elements):
//   -  no cell          .  a seat, random fruit at start          0-5  a fruit (carrot pea grape tomato blueberry flower)
//   A-D  a bomb (GBombs.typeIndex 0 area, 1 cross, 2 flask, 3 first-aid kit)
//   v  a spawn cell (GIFill.fillFrom; with none marked, the top seat of each column)
//   x  no fruit at start (GSeatInfo.initDeposit = false: a seat under a blocker)
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static partial class Views
{
    // What a layout cell is being built into.
    public class LevelCell
    {
        public int row;
        public int column;
        public GameObject seat;
        public Transform elements;
        public LevelLayout level;

        // Local position of the cell in the level (MgrGame.InitBasePos).
        public Vector3 Pos
        {
            // Row 0 is the top row, so y falls as row grows; column 2, row 1 sits at x = -2.56 + 2
            // × eleLength, y = 3.2 - eleLength.
            get { return new Vector3(-2.56f + GData.eleLength * column, 3.2f - GData.eleLength * row, 0); }
        }

        // An element object placed on this cell.
        public GameObject Add(GameObject element)
        {
            // The local parent position is kept (false), so the position set next is relative to
            // the element layer.
            element.transform.SetParent(elements, false);
            element.transform.localPosition = Pos;
            return element;
        }
    }

    public class LevelLayout
    {
        public Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
        /// <summary>
        /// A layout must give exactly GData.rows grid lines. More overflow this array, and fewer
        /// leave null rows that LevelPrefab still reads.
        /// </summary>
        public string[][] grid = new string[GData.rows][];
        public List<string[]> tutorial = new List<string[]>();
        /// <summary>
        /// Seats marked 'v', in grid order (row by row). LevelPrefab fills it with the top seats
        /// itself when it stays empty.
        /// </summary>
        public List<Transform> fill = new List<Transform>();
        // The level root: codes of elements that need rule components or layers of their own add them here.
        public GameObject root;
    }

    // Cell codes (one character each) and what they add to a cell.
    public static readonly Dictionary<char, Action<LevelCell>> CellCodes = new Dictionary<char, Action<LevelCell>>
    {
        { '.', c => { } },
        { '0', c => c.Add(Fruit(0)) },
        { '1', c => c.Add(Fruit(1)) },
        { '2', c => c.Add(Fruit(2)) },
        { '3', c => c.Add(Fruit(3)) },
        { '4', c => c.Add(Fruit(4)) },
        { '5', c => c.Add(Fruit(5)) },
        { 'A', c => c.Add(Bomb(0)) },
        { 'B', c => c.Add(Bomb(1)) },
        { 'C', c => c.Add(Bomb(2)) },
        { 'D', c => c.Add(Bomb(3)) },
        { 'v', c => c.level.fill.Add(c.seat.transform) },
        { 'x', c => c.seat.GetComponent<GSeatInfo>().initDeposit = false },
        // the elements that move things (FlowPrefabs.cs): J drink bottle, F flower basket, L river leaf, Y ladybird spawn
        { 'J', FlowBottleCell }, { 'F', FlowBasketCell }, { 'L', FlowLeafCell }, { 'Y', FlowLadybirdCell },
        // the special elements (BlockPrefabs.cs, added by RegisterBlocks): l i w t n q s h m G g k K p z ^ _ [ ] +
    };

    // Layout keys and how they set LevelData.
    public static readonly Dictionary<string, Action<LevelData, string[]>> LevelKeys = new Dictionary<string, Action<LevelData, string[]>>
    {
        { "create", (d, v) => d.createElementId = GInts(v) },
        { "createP", (d, v) => d.cEleProbability = GFloats(v) },
        { "fresh", (d, v) => d.freshElementId = GInts(v) },
        { "freshP", (d, v) => d.fEleProbability = GFloats(v) },
        { "freshBombP", (d, v) => d.freshBombP = GFloats(v)[0] },
        { "tutorialCount", (d, v) => d.tutorialCount = GInts(v)[0] },
        { "winCoin", (d, v) => d.winCoin = GInts(v)[0] },
        { "bossId", (d, v) => d.bossId = GInts(v)[0] },
        { "drinkJiageNum", (d, v) => d.drinkJiageNum = GInts(v) },
        { "steps", (d, v) => d.stepFilenames = Array.ConvertAll(v, s => new StepFilename { playCount = int.Parse(s.Split(':')[0]), fileName = s.Split(':')[1] }) },
        { "rules", (d, v) => d.stepRules = Array.ConvertAll(v, GRule) },
        // FlowPrefabs.cs: the river, portals, mowers and bottle exits
        { "river", FlowRiver }, { "door", FlowDoors }, { "mower", FlowMowers }, { "drinkOut", FlowDrinkOuts },
    };

    /// <summary>
    /// Built on the first LayoutOf call and kept for every later level.
    /// </summary>
    static Dictionary<int, string> levelLayouts;

    static void RegisterLevels()
    {
        // The loop copies i into level so that each factory captures its own number, not the
        // shared loop variable.
        for (int i = 1; i <= GData.levelNum; i++)
        {
            int level = i;
            // Level 7 registers "GuanKa/guanka0007". The layout is read inside the factory, not
            // here.
            Engine.RegisterPrefab("GuanKa/guanka" + level.ToString("0000"), () => LevelPrefab(level));
        }
    }

    // The layout name of a level (Levels/levels.txt).
    static string LayoutOf(int level)
    {
        if (levelLayouts == null)
        {
            levelLayouts = new Dictionary<int, string>();
            foreach (string[] line in GLines("Levels/levels"))
            {
                // "12" splits into one part, so first and last are both 12. "1-6" covers 1 through
                // 6.
                string[] range = line[0].Split('-');
                for (int i = int.Parse(range[0]); i <= int.Parse(range[range.Length - 1]); i++)
                {
                    // A level named on two lines takes the layout of the later line.
                    levelLayouts[i] = line[1];
                }
            }
        }
        // A level missing from levels.txt throws KeyNotFoundException.
        return levelLayouts[level];
    }

    // The words of each line of a text resource, without comment lines (# first) and blank lines.
    static List<string[]> GLines(string path)
    {
        List<string[]> lines = new List<string[]>();
        TextAsset text = (TextAsset)Resources.Load(path, typeof(TextAsset));
        foreach (string raw in text.text.Split('\n'))
        {
            // Trimming drops the '\r' that files with CRLF endings leave after splitting on '\n'.
            // It also lets indented # lines count as comments.
            string line = raw.Trim();
            if (line.StartsWith("#") || line.Length == 0)
            {
                continue;
            }
            // Runs of spaces and tabs count as one separator, so columns can be aligned freely.
            lines.Add(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return lines;
    }

    /// <summary>
    /// Lines before the first "grid" or "tutorial" marker are keys. A key given twice keeps its
    /// later values.
    /// </summary>
    public static LevelLayout ReadLayout(string name)
    {
        LevelLayout layout = new LevelLayout();
        string part = "keys";
        int row = 0;
        foreach (string[] line in GLines("Levels/" + name))
        {
            // A marker counts only as a line by itself. There is no marker back to keys, so keys
            // must come first.
            if (line.Length == 1 && (line[0] == "grid" || line[0] == "tutorial"))
            {
                part = line[0];
            }
            else if (part == "keys")
            {
                // A key with no values gets an empty array.
                layout.keys[line[0]] = line[1..];
            }
            else if (part == "grid")
            {
                // A one-word row is split into one-character cells, so a cell with several codes
                // ("1v") needs the spaced form.
                layout.grid[row++] = line.Length == 1 ? Array.ConvertAll(line[0].ToCharArray(), ch => ch.ToString()) : line;
            }
            else
            {
                layout.tutorial.Add(line);
            }
        }
        return layout;
    }

    // The level prefab: tag "Stage", LevelData, the fill rule, the transfer and vanish rules, and its layers.
    static GameObject LevelPrefab(int level)
    {
        LevelLayout layout = ReadLayout(LayoutOf(level));
        GameObject root = Go("guanka" + level.ToString("0000"));
        layout.root = root;
        root.tag = "Stage";
        LevelData data = root.AddComponent<LevelData>();
        // Defaults come before the keys, so a layout without rules, steps or create gets empty
        // arrays and all six colours.
        data.stepRules = new StepRule[0];
        data.stepFilenames = new StepFilename[0];
        data.createElementId = new[] { 1, 2, 3, 4, 5, 6 };
        foreach (KeyValuePair<string, string[]> k in layout.keys)
        {
            // A key not in LevelKeys throws KeyNotFoundException.
            LevelKeys[k.Key](data, k.Value);
        }
        GFillRand fill = root.AddComponent<GFillRand>();
        // The butterfly arrays are set to empty arrays, not null.
        fill.butterflyFrom = new Transform[0];
        fill.butterflyP = new GameObject[0];
        root.AddComponent<GTrGravity>().priority = 200;
        // vanish rules, highest priority first: the flask bombs, the matches of 7 down to 3, the bombs
        root.AddComponent<GVanishMagicBottle>().priority = 40;
        root.AddComponent<GVanishSeven>().priority = 30;
        root.AddComponent<GVanishSix>().priority = 25;
        root.AddComponent<GVanishFive>().priority = 20;
        root.AddComponent<GVanishFour>().priority = 15;
        root.AddComponent<GVanishThree>().priority = 10;
        root.AddComponent<GVanishBomb>().priority = 5;
        Transform frames = Go("frameLayer", root.transform).transform;
        Transform elements = Go("fruits", Go("elementLayer", root.transform).transform).transform;
        Go("maskLayer", root.transform);
        Go("boundaryLayer", root.transform);
        // Cells are keyed "ROW,COL" with no space, which is the form a tutorial mark line must
        // use, e.g. "3,4".
        Dictionary<string, LevelCell> cells = new Dictionary<string, LevelCell>();
        for (int r = 0; r < GData.rows; r++)
        {
            for (int c = 0; c < GData.columns; c++)
            {
                // Each grid row must have at least GData.columns cells.
                string code = layout.grid[r][c];
                if (code == "-")
                {
                    continue;
                }
                LevelCell cell = new LevelCell { row = r, column = c, elements = elements, level = layout };
                cell.seat = GSprite("seat", "frame", 0);
                cell.seat.transform.SetParent(frames, false);
                cell.seat.transform.localPosition = cell.Pos;
                GSeatInfo info = cell.seat.AddComponent<GSeatInfo>();
                // These start empty so that the tutorial pass can extend them with GAppend.
                info.tutorialId = new int[0];
                info.isFinger = new bool[0];
                info.moveDir = new GSeatPass[0];
                // Codes run left to right. An unknown character throws KeyNotFoundException.
                foreach (char ch in code)
                {
                    CellCodes[ch](cell);
                }
                cells[r + "," + c] = cell;
            }
        }
        // The fallback applies only when no cell has 'v'. Each column gets its first non '-' cell
        // from the top, and an all '-' column gets no spawn.
        if (layout.fill.Count == 0)
        {
            for (int c = 0; c < GData.columns; c++)
            {
                for (int r = 0; r < GData.rows; r++)
                {
                    if (cells.TryGetValue(r + "," + c, out LevelCell top))
                    {
                        layout.fill.Add(top.seat.transform);
                        break;
                    }
                }
            }
        }
        fill.fillFrom = layout.fill.ToArray();
        foreach (string[] mark in layout.tutorial)
        {
            // mark[1] must name a built cell. A '-' cell or a malformed key throws.
            GSeatInfo info = cells[mark[1]].seat.GetComponent<GSeatInfo>();
            info.isTutorial = true;
            // The three arrays run in parallel, one entry per mark on this seat, at the same
            // index.
            info.tutorialId = GAppend(info.tutorialId, int.Parse(mark[0]));
            // The check uses > 0 so that the step word at index 0 is never taken as "finger".
            info.isFinger = GAppend(info.isFinger, Array.IndexOf(mark, "finger") > 0);
            // The direction is the third word unless that word is "finger". Parsing ignores case,
            // and a word not in GSeatPass throws.
            string dir = mark.Length > 2 && mark[2] != "finger" ? mark[2] : "none";
            info.moveDir = GAppend(info.moveDir, (GSeatPass)Enum.Parse(typeof(GSeatPass), dir, true));
        }
        return root;
    }

    /// <summary>
    /// Allocates a new array one longer on every call.
    /// </summary>
    static T[] GAppend<T>(T[] array, T item)
    {
        T[] result = new T[array.Length + 1];
        array.CopyTo(result, 0);
        result[array.Length] = item;
        return result;
    }

    static int[] GInts(string[] v)
    {
        return Array.ConvertAll(v, int.Parse);
    }

    static float[] GFloats(string[] v)
    {
        // The invariant culture makes "0.5" parse the same on devices whose locale uses a decimal
        // comma.
        return Array.ConvertAll(v, s => float.Parse(s, CultureInfo.InvariantCulture));
    }

    // "FROM-TO:R1,R2,..." -> a step rule (element id i+1 weighs Ri).
    static StepRule GRule(string s)
    {
        // "5-10:3,1,1" gives fromStep 5, toStep 10, elemRatio {3,1,1}. Both ends of the range are
        // required.
        string[] part = s.Split(':');
        string[] steps = part[0].Split('-');
        return new StepRule { fromStep = int.Parse(steps[0]), toStep = int.Parse(steps[1]), elemRatio = GInts(part[1].Split(',')) };
    }
}
