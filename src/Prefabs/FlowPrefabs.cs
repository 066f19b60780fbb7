// The special board elements that move things: drink bottles with their exits and the goal-8 boss,
// flower baskets, ladybirds, the river with its leaves, portals and mowers; their layout codes and keys.
// Cell codes: J a drink bottle, F a flower basket, L a river leaf (on a "river" cell, fruit on it),
// Y a ladybird spawn point (GFillRand.butterflyFrom). Keys: river R,C ... (its cells in flow order; cells without
// a leaf are marked x), door R,C>R,C ... (portal from > to), mower R,C:DIR:COLOUR:NEED ... (R,C may be off the board),
// drinkOut R,C ... (a bottle exit, usually the off-board cell under a column).
using System;
using Spine.Unity;
using UnityEngine;

public static partial class Views
{
    // Their rules' priorities (MgrGame.DoTransfer): portals and the flower rule run with gravity (200); bottle exits
    // (80), the river (60), the ladybirds' climb (50) and mowers (30) once the board has settled.
    // Sorting orders under the fruit: the river's water, then its leaves.
    const int OrderWater = 2;
    /// <summary>
    /// Leaves draw over the water (2) and under honey and meadow (5).
    /// </summary>
    const int OrderLeaf = 4;

    static void RegisterFlowPrefabs()
    {
        Engine.RegisterPrefab("Game/bottle", Bottle);
        for (int i = 0; i < 6; i++)
        {
            // k 0-5 indexes Fruits, so Fruits needs at least six entries; FlowPrefabs reads
            // exactly these six names.
            int k = i;
            Engine.RegisterPrefab("Game/ladybird" + k, () => Ladybird(k));
            Engine.RegisterPrefab("Game/boss" + k, () => Boss(k));
        }
        Engine.RegisterPrefab("Game/ladybirdUi", () =>
        {
            GameObject go = Go("ladybirdUi");
            LadyBirdUi ui = go.AddComponent<LadyBirdUi>();
            // One picture per fruit colour, in Fruits order.
            ui.eleSprite = GArts(Array.ConvertAll(Fruits, f => "ladybird_" + f));
            ui.eleKeSprite = GArts(Array.ConvertAll(Fruits, f => "wing_" + f));
            // keObj 0 and 1 are the wings, 2 the body, which alone plays the fly loop.
            ui.keObj = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                ui.keObj[i] = GSprite(i < 2 ? "wing" + i : "body", "element", 100);
                ui.keObj[i].transform.SetParent(go.transform, false);
            }
            Anim(ui.keObj[2], "ladybirdFly", 1f, true);
            ui.keObj[2].AddComponent<ElementAniCtrl>();
            return go;
        });
        // the basket spine of a hit (GFlower.FlowerBasketUpdate): at life 3 its event hua_1 makes the flowers
        Engine.RegisterPrefab("OtherElement/flowerBasket", () =>
        {
            GameObject go = GSpine("flowerBasket", 0.6f, "element_basket_1", "element_basket_2");
            go.GetComponent<SkeletonAnimation>().AddAnimation("element_basket_3", 1f, (0.5f, "hua_1"));
            go.AddComponent<FlowerBasketControl>();
            return go;
        });
        // a flower flying from the basket to a random cell, where it leaves a flower fruit
        Engine.RegisterPrefab("BaseElementSpine/cFlower", () =>
        {
            GameObject go = GSpine("cFlower", 0.4f, "basket_hua_1", "basket_hua_2", "basket_hua_3");
            // The flower fruit it leaves is a "Game/fruit".
            go.AddComponent<CreateFlowerControl>().flowerP = Engine.Prefab("Game/fruit");
            return go;
        });
        // These fill BossSpineControl.effect: 0 the hit, 1 the death.
        Engine.RegisterPrefab("Game/bossHit0", () => GSprite("bossHit", "element", 100));
        Engine.RegisterPrefab("Game/bossHit1", () => GSprite("bossDie", "element", 100));
    }

    // The game scene's fields for them: the bottle the fill makes (element id 8, index 7) and the bosses of goal 8.
    static void FlowScene(MgrGame mgr, Transform ui)
    {
        // The slot is the element id minus one.
        mgr.elementP[7] = Engine.Prefab("Game/bottle");
        // The task bar must carry MrgGameTask.
        ui.Find("taskBar").GetComponent<MrgGameTask>().bossPs = FlowPrefabs("Game/boss");
    }

    // The six prefabs prefix0..prefix5 (one a fruit colour).
    static GameObject[] FlowPrefabs(string prefix)
    {
        // prefix0..5 must be registered before this runs; RegisterFlowPrefabs does it for
        // ladybirds and bosses.
        GameObject[] prefabs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            prefabs[i] = Engine.Prefab(prefix + i);
        }
        return prefabs;
    }

    // The drink bottle (injector): its picture is a child, so the fill's hidden renderer stays out of the way.
    static GameObject Bottle()
    {
        GameObject go = Go("bottle");
        GSprite("injector", "element", OrderFruit).transform.SetParent(go.transform, false);
        go.AddComponent<GDrinkBottle>();
        // ElementParts brings the Animator the next line adds its idle state to, so it must come
        // first.
        ElementParts(go);
        go.GetComponent<Animator>().AddState("injectorIdle", 1f, true);
        return go;
    }

    // A ladybird of a colour: it matches as that fruit and climbs a row after each move.
    static GameObject Ladybird(int colour)
    {
        GameObject go = GSprite("ladybird", "element", OrderFruit);
        // The colour picks both the picture and the typeIndex it matches as.
        go.GetComponent<SpriteRenderer>().sprite = Art("ladybird_" + Fruits[colour]);
        GButterfly b = go.AddComponent<GButterfly>();
        b.typeIndex = colour;
        b.ladybirdp = Engine.Prefab("Game/ladybirdUi");
        // its wings, which the tutorials raise with it
        foreach (string side in new[] { "jiakeL", "jiakeR" })
        {
            // Each wing is a sprite under an empty jiakeL or jiakeR holder, drawn one above the
            // body.
            GSprite("chong1_2", "element", OrderFruit + 1).transform.SetParent(Go(side, go.transform).transform, false);
        }
        ElementParts(go);
        // The Animator comes from ElementParts, so these states can only be added after it.
        go.GetComponent<Animator>().AddState("ladybirdWalk", 0.2f, true);
        go.GetComponent<Animator>().AddState("ladybirdWait", 1f);
        return go;
    }

    // The goal-8 boss on the task bar: a missile from each collected bottle takes 100 of its blood.
    static GameObject Boss(int kind)
    {
        GameObject go = GSprite("boss" + kind, "element", 100);
        // Its place on the task bar, drawn at 100 over the board's elements.
        go.transform.localPosition = new Vector3(140, -150, 0);
        SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
        s.AddAnimation("daiji", 1f);
        s.AddAnimation("shouji", 0.6f);
        s.AnimationName = "daiji";
        s.loop = true;
        BossSpineControl boss = go.AddComponent<BossSpineControl>();
        boss.effect = new[] { Engine.Prefab("Game/bossHit0"), Engine.Prefab("Game/bossHit1") };
        Transform bar = Img(go.transform, "barback", 0, 60, 100, 12).transform;
        // The blood image starts at the bar's full width of 100.
        boss.bossBloodImg = Img(bar, "blood", 0, 0, 100, 12);
        return go;
    }

    // A board piece's own seat: what may rest on its cell and which sides are open.
    static GameObject FlowSeat(GameObject go, bool open)
    {
        // One flag for all: open lets fruit rest and pass every side; closed lets nothing rest and
        // shuts every side.
        go.AddComponent<GSeat>().propSeat = new GSeatProperty { deposit = open, left = open, top = open, right = open, bottom = open };
        return go;
    }

    // Local position of a "ROW,COLUMN" cell of the layout (may be off the board).
    static Vector3 FlowPos(string cell)
    {
        string[] rc = cell.Split(',');
        // A bare LevelCell only to reach Pos; a missing comma or a non-number throws, rows and
        // columns off the board are allowed.
        return new LevelCell { row = int.Parse(rc[0]), column = int.Parse(rc[1]) }.Pos;
    }

    // A fruit on the cell at start is not wanted under these pieces.
    static GameObject FlowPiece(LevelCell c, GameObject go)
    {
        // Like Block, but returns the piece; the seat needs a GSeatInfo.
        c.seat.GetComponent<GSeatInfo>().initDeposit = false;
        return c.Add(go);
    }

    static void FlowBottleCell(LevelCell c)
    {
        FlowPiece(c, Bottle());
    }

    // A flower basket (GFlower, life 0-2 pictures) and the rule that makes its flowers at life 3.
    static void FlowBasketCell(LevelCell c)
    {
        GameObject go = FlowPiece(c, GSprite("basket", "element", OrderFruit));
        go.AddComponent<GFlower>().eleSprite = GArts("basket0", "basket1", "basket2");
        // One GTrFlower per level, however many baskets there are.
        if (c.level.root.GetComponent<GTrFlower>() == null)
        {
            c.level.root.AddComponent<GTrFlower>().priority = 200;
        }
    }

    // A leaf on the river: it holds a fruit and travels with it.
    static void FlowLeafCell(LevelCell c)
    {
        GameObject leaf = FlowSeat(c.Add(GSprite("leaf", "element", OrderLeaf)), true);
        leaf.AddComponent<GLeaf>();
        // The "river" key must have been read before any L cell, else Find gives null and this
        // throws.
        GTrRiver river = c.level.root.transform.Find("riverLayer/river").GetComponent<GTrRiver>();
        // Leaves are listed in the order their cells are read, not in flow order.
        river.leafsTrans = GAppend(river.leafsTrans, leaf.transform);
    }

    // A ladybird spawn point: a ladybird of a random colour sits there at start; the climb rule comes with it.
    static void FlowLadybirdCell(LevelCell c)
    {
        GFillRand fill = c.level.root.GetComponent<GFillRand>();
        fill.butterflyFrom = GAppend(fill.butterflyFrom, c.seat.transform);
        // The first spawn point brings the colours and the single climb rule; butterflyP must
        // start as an empty array, not null.
        if (fill.butterflyP.Length == 0)
        {
            fill.butterflyP = FlowPrefabs("Game/ladybird");
            c.level.root.AddComponent<GTrButterFly>().priority = 50;
        }
    }

    // The river: water cells (no seat for fruit, sides closed) in flow order; it turns one step after each move.
    static void FlowRiver(LevelData d, string[] cells)
    {
        GameObject river = Go("river", Go("riverLayer", d.transform).transform);
        GTrRiver rule = river.AddComponent<GTrRiver>();
        rule.priority = 60;
        rule.leafsTrans = new Transform[0];
        // Indexed in flow order: waterTrans[0] is the entry.
        rule.waterTrans = new Transform[cells.Length];
        // children from the exit back to the entry: MgrGame.CreateRiverMask masks past the first one's flow
        // and before the others'
        for (int i = cells.Length - 1; i >= 0; i--)
        {
            GameObject w = FlowSeat(GSprite("water", "element", OrderWater), false);
            w.transform.SetParent(river.transform, false);
            w.transform.localPosition = FlowPos(cells[i]);
            w.AddComponent<GWater>();
            rule.waterTrans[i] = w.transform;
        }
        // an open river's ends flow in and out (its end leaf goes round to the entry); a ring has no ends
        int n = cells.Length;
        // 0.7 is just over one cell step (0.64): ends side by side make a ring, farther ends an
        // open river. A one-cell river counts as a ring, so cells[1] is never read; an empty list
        // throws.
        if (Vector3.Distance(FlowPos(cells[0]), FlowPos(cells[n - 1])) > 0.7f)
        {
            // The entry points from cell 0 towards cell 1, the exit from the last but one to the
            // last.
            rule.waterTrans[0].GetComponent<GWater>().dir = FlowDir(cells[0], cells[1]);
            rule.waterTrans[n - 1].GetComponent<GWater>().dir = FlowDir(cells[n - 2], cells[n - 1]);
        }
    }

    static GSeatPass FlowDir(string from, string to)
    {
        Vector3 d = FlowPos(to) - FlowPos(from);
        // The larger axis wins and a tie goes vertical; rows run downwards, so "1,2" to "1,3"
        // gives Right and "2,2" to "1,2" gives Up.
        return Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0 ? GSeatPass.Right : GSeatPass.Left) : (d.y > 0 ? GSeatPass.Up : GSeatPass.Down);
    }

    // Portals "FROM>TO": what reaches FROM comes out at TO (chuansongmen_U is the way in, _D the way out).
    static void FlowDoors(LevelData d, string[] pairs)
    {
        Transform layer = Go("door", d.transform).transform;
        foreach (string pair in pairs)
        {
            // A pair without '>' throws; anything after a second '>' is ignored.
            string[] ends = pair.Split('>');
            GTrDoor door = Go("portal", layer).AddComponent<GTrDoor>();
            door.priority = 200;
            // Order 6 draws just over honey and meadow (5).
            door.from = GSprite("chuansongmen_U", "element", 6).transform;
            door.to = GSprite("chuansongmen_D", "element", 6).transform;
            door.from.SetParent(door.transform, false);
            door.to.SetParent(door.transform, false);
            door.from.localPosition = FlowPos(ends[0]);
            door.to.localPosition = FlowPos(ends[1]);
        }
    }

    // Mowers "R,C:DIR:COLOUR:NEED": fed NEED fruit of COLOUR, the mower at R,C sweeps its line towards DIR.
    static void FlowMowers(LevelData d, string[] mowers)
    {
        Transform layer = Go("GeCaojiLayer", d.transform).transform;
        foreach (string m in mowers)
        {
            string[] v = m.Split(':');
            GameObject go = GSprite("mower", "element", 50);
            go.transform.SetParent(layer, false);
            go.transform.localPosition = FlowPos(v[0]);
            GTrGrassCutter cutter = go.AddComponent<GTrGrassCutter>();
            cutter.priority = 30;
            // DIR is a GSeatPass name in any case, such as "left"; an unknown name throws.
            cutter.dir = (GSeatPass)Enum.Parse(typeof(GSeatPass), v[1], true);
            cutter.colorIndex = int.Parse(v[2]);
            cutter.needEle = int.Parse(v[3]);
            cutter.eleSprite = GArts("mower_up", "mower_down", "mower_left", "mower_right");
            // The bar draws over the mower (51 over 50), and both over walls (30).
            cutter.gressBar = GSprite("mowerBar", "element", 51);
            cutter.gressBar.transform.SetParent(go.transform, false);
        }
    }

    // Bottle exits: a bottle standing on the cell above (or on) this point leaves the board for the goal.
    static void FlowDrinkOuts(LevelData d, string[] cells)
    {
        Transform layer = Go("drinkOutLayer", d.transform).transform;
        foreach (string cell in cells)
        {
            GameObject go = GSprite("drinkOut", "element", 6);
            go.transform.SetParent(layer, false);
            go.transform.localPosition = FlowPos(cell);
            // One rule for each exit point.
            go.AddComponent<GTrDrinkBottle>().priority = 80;
        }
    }
}
