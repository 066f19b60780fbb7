// The "game" scene: the board manager with its prefab fields, the pools it finds by name, the HUD (uiCanvas)
// and the dialog root (Canvas). The level itself is the prefab GuanKa/guankaNNNN (LevelViews.cs).
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    // Fruit colours by GElement.typeIndex (task ids 1-6 are these plus one).
    static readonly string[] Fruits = { "carrot", "pea", "grape", "tomato", "blueberry", "flower" };

    /// <summary>
    /// Registers the "game" scene builder, then the prefab groups that the scene and its levels
    /// take from Engine.Prefab.
    /// </summary>
    static partial void RegisterGame()
    {
        Engine.RegisterScene("game", GameScene);
        RegisterBoardPrefabs();
        RegisterFlowPrefabs();
        RegisterBlocks();
        RegisterGameDialogs();
        RegisterLevels();
    }

    /// <summary>
    /// Builds the board scene. MgrGame is created first so the HUD's pause button can target it,
    /// and the objects made along the way (spade cover, reset banner, mouth) are handed to it at
    /// the end. Three canvases are made: uiCanvas for the HUD, Canvas for dialogs, and an empty
    /// ADCanvas.
    /// </summary>
    static void GameScene()
    {
        MgrGame mgr = Go("GameMgr").AddComponent<MgrGame>();
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<GameCamera>();
        GSprite("gameBg", "Default", 0).AddComponent<GameBgSet>();

        Transform ui = Canvas("uiCanvas");
        GameHud(ui, mgr);
        Transform canvas = Canvas();
        // The shuffle banner starts hidden; it is handed to mgr.resetBg below.
        GameObject resetBg = Img(canvas, "resetBg", 0, 0, 640, 200).gameObject;
        Txt(resetBg.transform, "resetText", "No more moves! Shuffle...");
        resetBg.SetActive(false);
        Canvas("ADCanvas");

        GameObject data = Go("StageData");
        // The first six sprites follow the Fruits order, so task ids 1-6 land on indexes 0-5. The
        // map scene fills the same field with task1..task17 instead.
        data.AddComponent<StageData>().taskSprite = GArts("task_carrot", "task_pea", "task_grape", "task_tomato", "task_blueberry",
            "task_flower", "task_hazelnut", "task_bottle", "task_tooth", "task_peanut", "task_bee", "task_box", "task_ladybird",
            "task_honey", "task_bomb0", "task_bomb1", "task_bomb2");
        data.AddComponent<MgrVanishAudio>();

        // These object names are how the pools are found, so they stay exactly as written,
        // "collectPoll" included.
        GPool("candyPool", "Game/fruit");
        GPool("candyEffectPool", "Game/candyEffect");
        GPool("collectPoll", "Game/collectIcon");
        GPool("particlePool", "Game/particle");
        GPool("germPool", "Game/germ");
        // GPools appends 0..n-1: numPools gets Game/num0 to Game/num8, and bombPools gets
        // BombSpine/bomb0 to bomb3.
        GPools("numPools", "Game/num", 9);
        GPools("bombPools", "BombSpine/bomb", 4);
        GPools("bombEffectPools", "Game/bombEffect", 9);

        // the dark cover under the cells a booster or tutorial step raises (MgrGame.UseSpadeEffect: +81/+82)
        GameObject cover = GSprite("spadeCover", "element", 80);
        cover.SetActive(false);

        // The mouth is not under a canvas, so -0.9 is in world units, not pixels.
        GameObject mouth = Go("mouthSpine", null, 0, -0.9f);
        SkeletonAnimation teeth = mouth.AddComponent<SkeletonAnimation>();
        for (int i = 1; i <= 4; i++)
        {
            // Each growth animation fires its events at the quarters; for example, shengzhang2
            // fires "2" at 0.5 s.
            teeth.AddAnimation("shengzhang" + i, 1f, (0.25f, "1"), (0.5f, "2"), (0.75f, "3"), (1f, "4"));
        }
        teeth.AddAnimation("faguang", 1f);
        teeth.AddAnimation("daiji", 1f);
        teeth.AddSlots("ya1", "ya2", "ya3", "ya4");
        mouth.AddComponent<MouthSpineCtrl>();

        // element kinds the fill creates: 0-5 the fruit; 6 hazelnut and 7 drink bottle come with the special elements
        mgr.elementP = new GameObject[8];
        // All six fruit slots share the one Game/fruit prefab. Indexes 6 and 7 are not set by this
        // loop.
        for (int i = 0; i < 6; i++)
        {
            mgr.elementP[i] = Engine.Prefab("Game/fruit");
        }
        // FlowScene gets the HUD canvas as well as mgr.
        FlowScene(mgr, ui);
        BlockParts(mgr);
        mgr.maskBlockP = Engine.Prefab("Game/maskBlock");
        mgr.sBombEffectP = Engine.Prefab("Game/serialBomb");
        mgr.missileObj = Engine.Prefab("Game/missile");
        mgr.fengmiP = Engine.Prefab("Game/honey");
        mgr.coinP = Engine.Prefab("Game/particle");
        mgr.candyNorM = GMat("Default");
        mgr.candyM = GMat("Mask");
        mgr.backClip = Clip("gameMusic");
        mgr.uiClip = Clip("bgMusic");
        // Seven textures, effect_colour0 to effect_colour6, are loaded by name from Resources.
        mgr.materialD = new Texture[7];
        for (int i = 0; i < 7; i++)
        {
            mgr.materialD[i] = (Texture)Resources.Load("effect_colour" + i, typeof(Texture));
        }
        mgr.shineP = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Indexes 0-4 all take Game/shine0 and only index 5 takes Game/shine5; for example,
            // i=3 gives shine0 and i=5 gives shine5.
            mgr.shineP[i] = Engine.Prefab("Game/shine" + (i < 5 ? 0 : 5));
        }
        mgr.spadeCover = cover;
        mgr.resetBg = resetBg;
        mgr.mouthSpine = mouth;
    }

    // A pool of copies of one registered prefab.
    static void GPool(string name, string prefab)
    {
        // The pool is a root object named after its lookup name, holding one prefab.
        Go(name).AddComponent<ObjectPool>().prefab = Engine.Prefab(prefab);
    }

    // Pools of the prefabs prefix0..prefix(n-1).
    static void GPools(string name, string prefix, int n)
    {
        ObjectPools pools = Go(name).AddComponent<ObjectPools>();
        pools.prefabs = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            pools.prefabs[i] = Engine.Prefab(prefix + i);
        }
    }

    /// <summary>
    /// The sprites come back in the order of the names given, and a missing name leaves a null
    /// entry.
    /// </summary>
    static Sprite[] GArts(params string[] names)
    {
        return System.Array.ConvertAll(names, Art);
    }

    static Material GMat(string name)
    {
        // Resources.Load gives null when no material has this name, and the cast keeps it null.
        return (Material)Resources.Load(name, typeof(Material));
    }

    // The task bar: counter, goals, score ring, boosters and the pause button.
    static void GameHud(Transform ui, MgrGame mgr)
    {
        // The task bar's own Image is also MrgGameTask's background.
        Transform top = Img(ui, "taskBar", 0, 400, 640, 160).transform;
        MrgGameTask task = top.gameObject.AddComponent<MrgGameTask>();
        task.taskbg = top.GetComponent<Image>();
        GameObject timeBg = Img(top, "timeBg", -230, 0).gameObject;
        timeBg.AddComponent<TimeAndCollectShakeCtrl>();
        task.timeBg = timeBg;
        task.countImage = Img(timeBg.transform, "countImage", 0, 30, 60, 40);
        // countSprite index 0 is the step counter and index 1 is the timer.
        task.countSprite = GArts("count_step", "count_time");
        task.timeText = Txt(timeBg.transform, "timeText", "", 0, -10).gameObject;
        // ScaleText sits on the timer text's spot and starts hidden. Its 0.5-second one-shot state
        // calls SetCounterEffectEnd when it ends.
        Text scale = Txt(timeBg.transform, "ScaleText", "", 0, -10);
        scale.gameObject.AddComponent<CounterEffect>();
        Anim(scale.gameObject, "counterEff", 0.5f, false, new AnimatorEvent(0.5f, "SetCounterEffectEnd"));
        scale.gameObject.SetActive(false);
        task.ScaleText = scale.gameObject;
        task.CollectEffectObj = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The two goal slots sit at x = -60 + 120i, giving -60 for slot 0 and 60 for slot 1,
            // with names numbered i+1.
            Transform bg = Ui("taskTextBg" + (i + 1), top, -60 + i * 120, 0).transform;
            Image icon = Img(bg, "taskImage" + (i + 1), 0, 20, 80, 80);
            icon.gameObject.AddComponent<TimeAndCollectShakeCtrl>();
            GameObject text = Txt(bg, "taskText" + (i + 1), "", 0, -40).gameObject;
            Image finish = Img(bg, "taskFinish" + (i + 1), 0, -40, 40, 40);
            GameObject effect = Go("collectEffect" + (i + 1), bg);
            GParticle(effect, 0.5f);
            // The index tells the particle control which goal slot it belongs to.
            effect.AddComponent<ParticlePlayControl>().index = i;
            effect.SetActive(false);
            // Slot 0 fills the ...1 fields and slot 1 fills the ...2 fields. Both effects go into
            // CollectEffectObj by index.
            if (i == 0)
            {
                task.taskTextBg1 = bg.gameObject;
                task.taskImage1 = icon;
                task.taskText1 = text;
                task.taskFinish1 = finish;
            }
            else
            {
                task.taskTextBg2 = bg.gameObject;
                task.taskImage2 = icon;
                task.taskText2 = text;
                task.taskFinish2 = finish;
            }
            task.CollectEffectObj[i] = effect;
        }
        Image ring = Img(top, "scoreRing", 200, 0, 120, 120);
        // The ring starts with a fill amount of 0.135.
        ring.fillAmount = 0.135f;
        Text score = Txt(ring.transform, "scoreText", "0");
        ScoreProcess sp = score.gameObject.AddComponent<ScoreProcess>();
        sp.progressbar = ring.gameObject;
        sp.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The three stars all start at the ring's centre. Each shares the ring as its progress
            // bar and holds its own index.
            Image star = Img(ring.transform, "star" + (i + 1), 0, 0, 30, 30);
            StarProcess st = star.gameObject.AddComponent<StarProcess>();
            st.index = i;
            st.progressbar = ring.gameObject;
            st.starSpr = Art("starLit");
            sp.stars[i] = star.gameObject;
        }
        task.scoreTextObj = score.gameObject;
        // The pause button calls into mgr, which is why MgrGame is built before the HUD.
        Btn(top, "pauseButton", mgr, "onClickPauseButton", 280, 40);

        string[] props = { "spadeProp", "magicProp", "refreshProp" };
        task.PropObj = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The boosters hang from uiCanvas, not the task bar, at x = -150, 0 and 150.
            GameObject prop = Ui(props[i], ui, -150 + 150 * i, -360).gameObject;
            PropSet ps = prop.AddComponent<PropSet>();
            // The click passes i to onClickUseProp, and propIndex holds the same i.
            Btn(prop.transform, "propButton", ps, "onClickUseProp", 0, 0, i);
            ps.propIndex = i;
            // The count badge and the add badge share one corner at (35, 35).
            ps.numbgObj = Img(prop.transform, "numBg", 35, 35, 40, 40).gameObject;
            ps.numText = Txt(ps.numbgObj.transform, "num");
            ps.addObj = Img(prop.transform, "add", 35, 35, 40, 40).gameObject;
            ps.particleObj = Go("using", prop.transform);
            ps.particleObj.SetActive(false);
            task.PropObj[i] = prop;
        }
    }
}
