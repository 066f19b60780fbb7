// The special board elements and their cell codes: chains, boxes/ice/peanuts (GWoodIceSoil),
// honey, meadow over dwarfs, colour boxes, caps, hazelnuts, walls (GWall with its GSeat) and the board edges
// (GBoundry, put round the seats by GBoundryCreate when the level loads; layout key "edges").
// Cell codes (added to CellCodes by RegisterBlocks; a cell's codes apply in order):
//   l chain over the cell's fruit      i ice over the cell's fruit       w wood box        t two-layer box
//   n peanut (the "green stone")       q the life-3 block                s the "trans" box
//   h honey under the fruit            m meadow under the fruit          G a 2x2 dwarf (this cell top left), g a 1x2 one
//   k colour box that gives its fruit  K colour box goal (both take the colour of the fruit code before them: "3K")
//   p cap (its moves: 1 + the +s)      z hazelnut                        ^ _ [ ] a wall on the top/bottom/left/right side
//   + one more life (layer, hit, move) for the element just placed
// Boxes, peanuts, colour boxes, caps and hazelnuts fill their seat, so no fruit is put there at start.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Views
{
    // Sorting orders (GIElement.Awake takes the priority in a cell from them): the dwarf under the meadow and honey,
    // those under the fruit, chains and ice over it, walls on top.
    const int OrderDwarf = 3, OrderGround = 5, OrderCover = 20, OrderWall = 30;

    /// <summary>
    /// The hit effects, each registered under "ActionPrefab/" plus its name; every call builds a
    /// fresh one.
    /// </summary>
    static void RegisterBlocks()
    {
        foreach (string effect in new[] { "E_tielian", "E_hezi1", "E_hezi2", "E_hezi3", "E_bingkuai", "E_nailao", "E_nailao2", "E_banli" })
        {
            string name = effect;
            Engine.RegisterPrefab("ActionPrefab/" + name, () => LifeEffect(name));
        }
        Engine.RegisterPrefab("Game/hazelnut", Hazelnut);
        Engine.RegisterPrefab("Game/honey", Honey);
        Engine.RegisterPrefab("Game/boundry", () => Edge(true));
        Engine.RegisterPrefab("Game/waterBoundry", () => Edge(false));
        // Chains, ice, honey, meadow, dwarfs and walls are added without Block, so their seat
        // still gets a fruit at start.
        Dictionary<char, Action<LevelCell>> codes = new Dictionary<char, Action<LevelCell>>
        {
            { 'l', c => c.Add(Chain()) },
            { 'i', c => c.Add(Box(1, 1)) },
            { 'w', c => Block(c, Box(0, 1)) },
            { 't', c => Block(c, Box(2, 2)) },
            { 'n', c => Block(c, Box(3, 1)) },
            { 'q', c => Block(c, Box(4, 3)) },
            { 's', c => Block(c, Box(5, 1)) },
            { 'h', c => c.Add(Honey()) },
            { 'm', c => c.Add(Meadow()) },
            { 'G', c => Dwarf(c, 2, 2) },
            { 'g', c => Dwarf(c, 1, 2) },
            { 'k', c => ColorBox(c, 0) },
            { 'K', c => ColorBox(c, 1) },
            { 'p', c => Block(c, Cap()) },
            { 'z', c => Block(c, Hazelnut()) },
            { '^', c => Wall(c, 0) },
            { '_', c => Wall(c, 1) },
            { '[', c => Wall(c, 2) },
            { ']', c => Wall(c, 3) },
            { '+', c => AddLife(GLast(c)) },
        };
        // The indexer replaces a code already in CellCodes under the same key instead of throwing.
        foreach (KeyValuePair<char, Action<LevelCell>> code in codes)
        {
            CellCodes[code.Key] = code.Value;
        }
        // The "edges" key only adds BoardEdges; the edge pieces themselves are made in its Start.
        LevelKeys["edges"] = (d, v) => d.gameObject.AddComponent<BoardEdges>();
    }

    // The board's fields for these elements: the hazelnut the fill makes (element id 7), the edge pieces
    // (GBoundryCreate: 0 board, 1 river). The honey that spreads (fengmiP) is "Game/honey".
    static void BlockParts(MgrGame mgr)
    {
        // The slot is the element id minus one: the hazelnut is id 7.
        mgr.elementP[6] = Engine.Prefab("Game/hazelnut");
        // Indices as GBoundryCreate reads them: 0 the board's edge (Edge(true)), 1 the river's.
        mgr.boundryP = new[] { Engine.Prefab("Game/boundry"), Engine.Prefab("Game/waterBoundry") };
    }

    // An element of kind T with its sprite on the "element" layer; falling kinds get the animator and mover of fruit.
    static T GBlock<T>(string name, int order, bool falls) where T : GIElement
    {
        GameObject go = GSprite(name, "element", order);
        if (falls)
        {
            ElementParts(go);
        }
        // T goes on last, so its Awake finds the sprite whose order it reads and, for falling
        // kinds, the fruit parts.
        return go.AddComponent<T>();
    }

    static GameObject Honey()
    {
        return GBlock<GHoney>("honey", OrderGround, false).gameObject;
    }

    static GameObject Hazelnut()
    {
        // Unlike honey, the hazelnut falls, so it gets the fruit parts.
        return GBlock<GZhenzi>("hazelnut", OrderFruit, true).gameObject;
    }

    // A blocker filling its seat: no fruit is put there at start.
    static void Block(LevelCell c, GameObject element)
    {
        c.Add(element);
        // The cell's seat needs a GSeatInfo.
        c.seat.GetComponent<GSeatInfo>().initDeposit = false;
    }

    // The element placed last in the cell (null if none).
    static GameObject GLast(LevelCell c)
    {
        // Scans from the newest child back, taking only those at this cell's own position; a dwarf
        // is moved off c.Pos when placed, so it is never the one returned.
        for (int i = c.elements.childCount - 1; i >= 0; i--)
        {
            Transform e = c.elements.GetChild(i);
            if (e.localPosition == c.Pos)
            {
                return e.gameObject;
            }
        }
        return null;
    }

    static void AddLife(GameObject element)
    {
        // '+' needs an element placed earlier in the cell whose GIElement has a public int field
        // "life"; "t+" gives a two-layer box of life 3.
        GIElement e = element.GetComponent<GIElement>();
        System.Reflection.FieldInfo life = e.GetType().GetField("life");
        life.SetValue(e, (int)life.GetValue(e) + 1);
    }

    // A hit effect (GIElement.AddLifeChangeAnimation): a short particle that removes itself.
    static GameObject LifeEffect(string name)
    {
        GameObject go = GSprite(name, "element", 100);
        GParticle(go, 0.4f);
        go.AddComponent<ParticleControl>();
        Anim(go, "play", 0.4f, false, new AnimatorEvent(0f, "DestoryParticle"));
        return go;
    }

    // A chain of one layer; '+' keeps its second chain ("child").
    static GameObject Chain()
    {
        GChain chain = GBlock<GChain>("chain", OrderCover, false);
        chain.life = 1;
        GameObject child = GSprite("child", "element", OrderCover);
        child.GetComponent<SpriteRenderer>().sprite = Art("chain2");
        // With worldPositionStays false the child keeps local zero, on top of the chain wherever
        // that is placed later.
        child.transform.SetParent(chain.transform, false);
        // Chain and child get an Animator and ElementAniCtrl each, so each plays "tielian" on its
        // own.
        foreach (GameObject go in new[] { chain.gameObject, child })
        {
            Animator a = Anim(go, "Idle", 1f, true);
            a.AddState("tielian", 0.3f);
            go.AddComponent<ElementAniCtrl>().animator = a;
        }
        return chain.gameObject;
    }

    // GWoodIceSoil of a type (0 wood, 1 ice, 2 two-layer, 3 peanut, 4 life-3 block, 5 trans) with a sprite a life.
    static GameObject Box(int type, int life)
    {
        // The type must be 0-5, else this lookup throws; four pictures name1..name4 are taken
        // whatever the life.
        string name = new[] { "wood", "ice", "twoLayer", "peanut", "block", "trans" }[type];
        // Ice draws over the fruit; types 1, 2, 3 and 5 get the fruit parts, wood (0) and the
        // life-3 block (4) do not.
        GWoodIceSoil box = GBlock<GWoodIceSoil>(name, type == 1 ? OrderCover : OrderFruit, type > 0 && type != 4);
        box.type = type;
        box.life = life;
        box.eleSprite = GArts(name + "1", name + "2", name + "3", name + "4");
        return box.gameObject;
    }

    static GameObject Meadow()
    {
        GMeadow meadow = GBlock<GMeadow>("meadow", OrderGround, false);
        meadow.life = 1;
        meadow.eleSprite = GArts("meadow1", "meadow2", "meadow3");
        return meadow.gameObject;
    }

    // A dwarf over rows x columns cells from this one (dwarfFrom: one point a cell, this cell first). Its "yachi"
    // animation ends with the event that sends its tooth to the goal (GDwarf.CollectTooth).
    static void Dwarf(LevelCell c, int rows, int columns)
    {
        GDwarf dwarf = GBlock<GDwarf>("dwarf", OrderDwarf, false);
        Animator a = Anim(dwarf.gameObject, "Idle", 1f, true);
        a.AddState("yachi1", 1f, false, new AnimatorEvent(1f, "CollectTooth"));
        a.AddState("yachi2", 1f, false, new AnimatorEvent(1f, "CollectTooth"));
        dwarf.gameObject.AddComponent<ElementAniCtrl>().animator = a;
        // True only for a shape taller than wide; 'G' (2x2) and 'g' (1x2) never are.
        dwarf.isNeedRotate = rows > columns;
        // Moves the dwarf to the middle of its cells: half a cell step (0.32, cells being 0.64
        // apart) per extra column right and per extra row down; for 'G' that is (0.32, -0.32).
        c.Add(dwarf.gameObject).transform.localPosition += new Vector3(0.32f * (columns - 1), -0.32f * (rows - 1), 0);
        dwarf.dwarfFrom = new Transform[rows * columns];
        for (int i = 0; i < dwarf.dwarfFrom.Length; i++)
        {
            // Row-major from the top left: for 'G', cell 0 lies at (-0.32, 0.32) from the middle,
            // which is this cell, and cell 3 at (0.32, -0.32).
            int r = i / columns, col = i % columns;
            dwarf.dwarfFrom[i] = Go("cell" + i, dwarf.transform, 0.64f * col - 0.32f * (columns - 1), 0.32f * (rows - 1) - 0.64f * r).transform;
        }
    }

    // A colour box of a type (0 gives a fruit of its colour when broken, 1 is a goal); its colour is that of the
    // fruit code before it in the cell, which it takes the place of.
    static void ColorBox(LevelCell c, int type)
    {
        // Only a GElement before it is taken out of the cell's elements; anything else stays, and
        // the colour falls back to Fruits[0].
        GameObject fruit = GLast(c);
        GElement e = fruit != null ? fruit.GetComponent<GElement>() : null;
        if (e != null)
        {
            fruit.transform.SetParent(null);
        }
        // Only the giving box (type 0) falls; the goal box stays put.
        GColorBox box = GBlock<GColorBox>("colorBox", OrderFruit, type == 0);
        box.cType = type;
        box.cIndex = e != null ? e.typeIndex : 0;
        box.life = 1;
        string name = "box_" + Fruits[box.cIndex];
        box.eleSprite = GArts(name + "1", name + "2", name + "3");
        // Shows the first picture from the start.
        box.GetComponent<SpriteRenderer>().sprite = box.eleSprite[0];
        Block(c, box.gameObject);
    }

    // A cap worth one move; its number is a sprite child.
    static GameObject Cap()
    {
        GCap cap = GBlock<GCap>("cap", OrderFruit, true);
        cap.life = 1;
        // The number draws just over the cap.
        cap.numObj = GSprite("capNum", "element", OrderFruit + 1);
        cap.numObj.transform.SetParent(cap.transform, false);
        cap.numSprite = GArts("cap1", "cap2", "cap3", "cap4", "cap5");
        return cap.gameObject;
    }

    // A wall on one side of the cell (GWall.wallObj: 0 top, 1 bottom, 2 left, 3 right); the cell's GSeat has that side
    // shut. Walls of one cell share one object.
    static void Wall(LevelCell c, int side)
    {
        // The last GWall at this cell's position is reused, so "^]" makes one wall with two shut
        // sides.
        GWall wall = null;
        foreach (Transform e in c.elements)
        {
            wall = e.localPosition == c.Pos && e.GetComponent<GWall>() != null ? e.GetComponent<GWall>() : wall;
        }
        if (wall == null)
        {
            wall = Go("wall").AddComponent<GWall>();
            // A new wall's seat starts open on every side; each wall code shuts one.
            wall.gameObject.AddComponent<GSeat>().propSeat = new GSeatProperty { deposit = true, left = true, top = true, right = true, bottom = true };
            wall.wallObj = new GameObject[4];
            string[] names = { "wallTop", "wallBottom", "wallLeft", "wallRight" };
            for (int i = 0; i < 4; i++)
            {
                wall.wallObj[i] = GSprite(names[i], "element", OrderWall);
                wall.wallObj[i].transform.SetParent(wall.transform, false);
            }
            c.Add(wall.gameObject);
        }
        GSeat seat = wall.GetComponent<GSeat>();
        GSeatProperty p = seat.propSeat;
        // Sides only ever close here; a side outside 0-3 shuts nothing.
        p.top &= side != 0;
        p.bottom &= side != 1;
        p.left &= side != 2;
        p.right &= side != 3;
        seat.propSeat = p;
    }

    // An edge piece (GBoundry): the board's, which shines at the win, or the river's.
    static GameObject Edge(bool board)
    {
        GameObject go = GSprite("boundry", "frame", 1);
        GBoundry b = go.AddComponent<GBoundry>();
        b.isMapBoundry = board;
        // Twenty pictures, edge0-19 or riverEdge0-19.
        b.boundrySprite = new Sprite[20];
        for (int i = 0; i < 20; i++)
        {
            b.boundrySprite[i] = Art((board ? "edge" : "riverEdge") + i);
        }
        return go;
    }
}

// Stands in for the level editor baking the board edges: when the level loads, GBoundryCreate puts the edge pieces
// round its seats into boundaryLayer.
public class BoardEdges : MonoBehaviour
{
    void Start()
    {
        // Needs "boundaryLayer" and "frameLayer" under this object; Find gives null otherwise and
        // this throws.
        GameObject layer = transform.Find("boundaryLayer").gameObject;
        Transform frames = transform.Find("frameLayer");
        for (int i = 0; i < frames.childCount; i++)
        {
            GBoundryCreate.CreateBlockBoundry(frames.GetChild(i).gameObject, layer);
        }
    }
}
