// The board's prefabs: fruit and bombs, the pooled effects, score numbers and collect icons, germs,
// the spade and wand strikes, the tutorial finger and the clear spine.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    // Sorting order of fruit and bombs on the "element" layer; GIElement.Awake takes the priority in a cell from it,
    // so ground layers go below it (e.g. 5), chains and ice above (20), walls on top (30).
    public const int OrderFruit = 10;

    static void RegisterBoardPrefabs()
    {
        Engine.RegisterPrefab("Game/fruit", () => Fruit(0));
        for (int i = 0; i < 4; i++)
        {
            // This copy exists for the lambda. A C# for-loop shares one i across all iterations,
            // so without the copy every bomb factory would read i after the loop had ended (4) and
            // build Bomb(4).
            int type = i;
            Engine.RegisterPrefab("BombSpine/bomb" + i, () => Bomb(type));
        }
        Engine.RegisterPrefab("Game/maskBlock", () => GSprite("maskBlock", "element", 90));
        Engine.RegisterPrefab("Game/missile", () => GSprite("missile", "element", 100));
        Engine.RegisterPrefab("Game/particle", () => GSprite("particle", "element", 100));
        // Filth is drawn at order 3, below germs (4) and fruit (10) on the same layer, so it shows
        // underneath them.
        Engine.RegisterPrefab("Game/filth", () => GSprite("filth", "element", 3).AddComponent<GermFilthControl>().gameObject);
        Engine.RegisterPrefab("Game/serialBomb", () =>
        {
            GameObject go = GSprite("serialBomb", "element", 100);
            // The effect's sprite list keeps the order of the names given: serial1, serial2,
            // serial3.
            go.AddComponent<SerialBombEffect>().effectSprite = GArts("serial1", "serial2", "serial3");
            return go;
        });
        Engine.RegisterPrefab("Game/shine0", () => GSprite("shine", "element", 100));
        Engine.RegisterPrefab("Game/shine5", () =>
        {
            GameObject go = Go("balloon");
            SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
            s.AddAnimation("animation", 1.5f, (1f, "1"));
            s.AnimationName = "animation";
            go.AddComponent<BalloonSpineCtrl>();
            return go;
        });
        Engine.RegisterPrefab("Game/candyEffect", () =>
        {
            GameObject go = Go("candyEffect");
            // The particle system runs for 0.5 s without looping. ParticleControl is added after
            // it, on the same object.
            GParticle(go, 0.5f);
            go.AddComponent<ParticleControl>();
            GSprite("E_bomb_candy_D", "element", 100).transform.SetParent(go.transform, false);
            return go;
        });
        Engine.RegisterPrefab("Game/collectIcon", () =>
        {
            GameObject go = Img(null, "collectIcon", 0, 0, 60, 60).gameObject;
            ElememtUi ui = go.AddComponent<ElememtUi>();
            ui.uiSprite = new Sprite[22];
            // The 22 slots are filled by index. Indices 0 to 5 get "icon_" plus a fruit name and
            // the rest get "icon" plus the index. For example, i=2 gives "icon_"+Fruits[2] and
            // i=14 gives "icon14". Fruits must therefore hold at least six names.
            for (int i = 0; i < 22; i++)
            {
                ui.uiSprite[i] = Art(i < 6 ? "icon_" + Fruits[i] : "icon" + i);
            }
            ui.uiToothSprite = GArts("icon_tooth1", "icon_tooth2", "icon_tooth3", "icon_tooth4");
            return go;
        });
        Engine.RegisterPrefab("Game/germ", () =>
        {
            // At order 4 the germ draws just above filth (3) and below fruit (10).
            GameObject go = GSprite("germ", "element", 4);
            SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
            // Each of the seven colours gets a 1.5 s "daiji_" animation and a 0.6 s "baozha_"
            // animation, 14 in all.
            foreach (string c in new[] { "Orange", "green", "purple", "red", "blue", "yellow", "black" })
            {
                s.AddAnimation("daiji_" + c, 1.5f);
                s.AddAnimation("baozha_" + c, 0.6f);
            }
            // Uses the "Game/filth" path that this method registers above, and hands the result to
            // GermSpineControl as filthP.
            go.AddComponent<GermSpineControl>().filthP = Engine.Prefab("Game/filth");
            return go;
        });
        for (int i = 0; i < 9; i++)
        {
            // This is a per-iteration copy for the closure, as with type above. The loop yields
            // "Game/num0" to "Game/num8", whose objects are named "score0" to "score8".
            int kind = i;
            Engine.RegisterPrefab("Game/num" + i, () =>
            {
                GameObject go = Go("score" + kind);
                go.AddComponent<ScoreEffectCtrl>().scoreText = go.AddComponent<Text>();
                return go;
            });
        }
        // The array is indexed by pool kind, and BombEffect branches on that same index.
        // Reordering it changes which effect gets particles, a line or the double-kit control.
        string[] effects = { "E_bomb_area", "E_bomb_cross", "E_line_star", "E_line", "E_line_end", "E_line_star2", "E_line2", "E_line_end2", "E_bomb_double" };
        for (int i = 0; i < 9; i++)
        {
            int kind = i;
            // The lambda captures effects, and kind picks the name. For example, kind 3 builds
            // "E_line" with a LineRenderer child.
            Engine.RegisterPrefab("Game/bombEffect" + i, () => BombEffect(effects[kind], kind));
        }
        foreach (string tool in new[] { "langtou", "mobang" })
        {
            string name = tool;
            Engine.RegisterPrefab("ActionPrefab/" + name, () =>
            {
                GameObject go = Go(name);
                // For example, "langtou" yields a root named "langtou" with a child sprite
                // "langtouHit" at order 100 that carries HammerAniCtrl.
                GSprite(name + "Hit", "element", 100).AddComponent<HammerAniCtrl>().transform.SetParent(go.transform, false);
                return go;
            });
        }
        Engine.RegisterPrefab("BaseElementSpine/carrot", () => GSpine("carrot", 0.5f, "clear"));
        Engine.RegisterPrefab("JIaoCheng/fingerBg", () =>
        {
            GameObject go = GSpine("fingerBg", 1f, "finger_an", "finger_up", "finger_down", "finger_left", "finger_right");
            go.AddComponent<SpriteRenderer>().sprite = Art("finger");
            return go;
        });
    }

    // A sprite object on a sorting layer.
    static GameObject GSprite(string name, string layer, int order)
    {
        // The name is both the object name and the art key, so every sprite prefab needs art
        // stored under that same name.
        GameObject go = Go(name);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Art(name);
        sr.sortingLayerName = layer;
        // Effects use order 100 so they draw over walls at 30, on the scale described at
        // OrderFruit.
        sr.sortingOrder = order;
        return go;
    }

    // A Spine object declaring its animations (all `length` seconds long).
    static GameObject GSpine(string name, float length, params string[] animations)
    {
        GameObject go = Go(name);
        SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
        foreach (string a in animations)
        {
            // Every animation gets the same length. Callers that need different lengths call
            // AddAnimation directly, as the germ does.
            s.AddAnimation(a, length);
        }
        return go;
    }

    /// <summary>
    /// Adds a non-looping particle system that lasts duration seconds and whose particles each live
    /// 0.2 s.
    /// </summary>
    static ParticleSystem GParticle(GameObject go, float duration)
    {
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        // MainModule is a struct handle into the system, so setting properties on this local copy
        // still changes ps.
        ParticleSystem.MainModule main = ps.main;
        main.loop = false;
        main.duration = duration;
        main.startLifetime = 0.2f;
        return ps;
    }

    // The element animator states ElementAniCtrl plays, and the mover every falling element needs.
    static void ElementParts(GameObject go)
    {
        Animator a = Anim(go, "Idle", 1f, true);
        // Besides the "Idle" state set up by Anim (1 s), ElementAniCtrl gets "vanish" (0.4 s) and
        // "lineShake" (0.3 s, with the same true flag as Idle).
        a.AddState("vanish", 0.4f);
        a.AddState("lineShake", 0.3f, true);
        go.AddComponent<ElementAniCtrl>().animator = a;
        go.AddComponent<ElementMoveCtrl>();
    }

    // A fruit of a colour (GElement.typeIndex): the candy pool's prefab and the fruit placed in layouts.
    static GameObject Fruit(int colour)
    {
        GameObject go = GSprite("fruit", "element", OrderFruit);
        // GSprite loaded Art("fruit"); this line replaces it with the colour's art. For example,
        // colour 2 shows Art(Fruits[2]).
        go.GetComponent<SpriteRenderer>().sprite = Art(Fruits[colour]);
        GElement e = go.AddComponent<GElement>();
        e.typeIndex = colour;
        // eleSprite holds the whole Fruits art list, not just the art for this colour.
        e.eleSprite = GArts(Fruits);
        e.candy = go;
        ElementParts(go);
        return go;
    }

    // Bomb of a type (GBombs.typeIndex 0 area, 1 cross, 2 flask, 3 double first-aid kit). GBombs.Awake skips
    // GIElement.Awake, so the priority is set here.
    static GameObject Bomb(int type)
    {
        GameObject go = GSprite("bomb" + type, "element", OrderFruit);
        go.tag = "bombProp";
        GBombs b = go.AddComponent<GBombs>();
        b.typeIndex = type;
        b.priority = OrderFruit;
        b.candy = go;
        b.eleSprite = GArts(Fruits);
        // The idle Spine child is built hidden and parented without keeping world position, so it
        // sits at the bomb's local origin.
        b.idleSpine = GSpine("idleSpine", 1f, "idle");
        b.idleSpine.transform.SetParent(go.transform, false);
        b.idleSpine.SetActive(false);
        ElementParts(go);
        return go;
    }

    // bombEffectPools kinds: 0 area and 1 cross blasts, 2-7 the flask lines (LineControl finds them by name),
    // 8 the double first-aid kit.
    static GameObject BombEffect(string name, int kind)
    {
        GameObject go = GSprite(name, "element", 100);
        // Kinds 0 and 1 get a 0.5 s particle system and ParticleLifeControl. For example, kind 1
        // ends up with those plus CrossBombAniCtrl, while kind 4 ("E_line_end") stays a bare
        // sprite.
        if (kind < 2)
        {
            GParticle(go, 0.5f);
            go.AddComponent<ParticleLifeControl>();
        }
        if (kind == 1)
        {
            go.AddComponent<CrossBombAniCtrl>();
        }
        // Only kinds 3 and 6 ("E_line" and "E_line2") get a child named "line" with a
        // LineRenderer, which LineControl holds.
        if (kind == 3 || kind == 6)
        {
            GameObject line = Go("line", go.transform);
            line.AddComponent<LineRenderer>();
            go.AddComponent<LineControl>().line = line;
        }
        if (kind == 8)
        {
            go.AddComponent<DoubleFAKBombCtrl>();
        }
        return go;
    }
}
