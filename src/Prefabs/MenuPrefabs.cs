// The menus' prefabs: the level button, the pre-level dialog, the pause/settings menu and the quit question.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    static GameObject LevelButton()
    {
        // The button is built with no target or method. The click listener is attached after
        // LevelBUtton exists, because the listener has to point at that component.
        Button button = Btn(null, "LevelBUtton", null, null);
        LevelBUtton level = button.gameObject.AddComponent<LevelBUtton>();
        button.onClick.AddPersistentListener(level, "onClickButton");
        level.levelText = Txt(button.transform, "Text");
        return button.gameObject;
    }

    // A toggle whose change calls target.method(its own GameObject).
    static GameObject SelfTgl(Transform parent, string name, Object target, string method, float x, float y)
    {
        Toggle t = Img(parent, name, x, y).gameObject.AddComponent<Toggle>();
        t.onValueChanged.AddPersistentListener(target, method, t.gameObject);
        return t.gameObject;
    }

    static GameObject StopAndSettings()
    {
        GameObject go = Ui("StopAndSettingsPanel", null, 0, 0, 640, 960);
        StopAndSettingsPanel p = go.AddComponent<StopAndSettingsPanel>();
        Transform bg = Img(go.transform, "Bg", 0, 0, 500, 600).transform;
        // The sound toggle is on the left and the music toggle on the right, both 120 above the
        // centre of Bg.
        p.soundObj = SelfTgl(bg, "soundToggle", p, "IsSoundButton", -100, 120);
        p.musicObj = SelfTgl(bg, "musicToggle", p, "IsAudioOnButton", 100, 120);
        // startButton calls onClickStart and refreshButton calls onClickResume. The panel keeps
        // their objects as homeObj and refreshObj.
        p.homeObj = Btn(bg, "startButton", p, "onClickStart", -100, -120).gameObject;
        p.refreshObj = Btn(bg, "refreshButton", p, "onClickResume", 100, -120).gameObject;
        Btn(bg, "closeButton", p, "ClosePanel", 220, 270);
        p.adNativeObj = Img(go.transform, "adNativeObj", 0, -380, 600, 150).gameObject;
        return go;
    }

    static GameObject AskContinue()
    {
        GameObject go = Ui("AskContinuePanel", null, 0, 0, 640, 960);
        AskContinuePanel p = go.AddComponent<AskContinuePanel>();
        Transform bg = Img(go.transform, "Bg", 0, 0, 500, 600).transform;
        // TaskBack holds goal slots named "0" and "1" at x -100 and 100. Each slot has a fruit
        // icon and an art-text count.
        p.TaskBack = Ui("TaskBack", bg, 0, 60, 400, 160).gameObject;
        for (int i = 0; i < 2; i++)
        {
            Transform task = Ui(i.ToString(), p.TaskBack.transform, -100 + 200 * i, 0).transform;
            Img(task, "FruitIcon", 0, 20, 80, 80);
            ArtTxt(task, "NumText", 0, -50);
        }
        // continueButton (right) calls onClickContinue, and quitButton (left) calls
        // onClickGameOver.
        Btn(bg, "continueButton", p, "onClickContinue", 100, -180);
        Btn(bg, "quitButton", p, "onClickGameOver", -100, -180);
        Btn(bg, "closeButton", p, "ClosePanel", 220, 270);
        return go;
    }

    // The pre-level dialog: level, mode, goals, three booster slots, the free-booster chest and the first-time help.
    static GameObject TaskPanel()
    {
        GameObject go = Ui("GameTaskPanel", null, 0, 0, 640, 960);
        GameTaskPanel p = go.AddComponent<GameTaskPanel>();
        // the dialog pops in, then offers the first-time help
        Anim(go, "taskPanelIn", 0.5f, false, new AnimatorEvent(0.5f, "showPrompt"));
        Transform panel = go.transform;
        Transform bg = Img(panel, "Bg", 0, 0, 560, 760).transform;
        p.titleObj = Img(bg, "title", -60, 330, 200, 60).gameObject;
        p.stageNumText = ArtTxt(bg, "stageNum", 80, 330);
        p.levelNumText = ArtTxt(bg, "levelNum", 160, 330);
        p.modeBgObj = Img(bg, "modeBgObj", 0, 240, 300, 80).gameObject;
        Img(p.modeBgObj.transform, "modeIcon", -100, 0, 60, 60);
        Img(p.modeBgObj.transform, "modeName", 40, 0, 160, 50);
        // Both sprite pairs are ordered time first, move second, so one mode index selects from
        // both arrays.
        p.modeIconSprite = new[] { Art("modeIconTime"), Art("modeIconMove") };
        p.modeNameSprite = new[] { Art("modeNameTime"), Art("modeNameMove") };
        p.TaskBack = Ui("TaskBack", bg, 0, 100, 400, 140).gameObject;
        for (int i = 0; i < 2; i++)
        {
            // As in the goal banner, each slot "0" or "1" holds a "Fruit" child with an image and
            // a count.
            Transform fruit = Ui("Fruit", Ui(i.ToString(), p.TaskBack.transform, -100 + 200 * i, 0).transform).transform;
            Img(fruit, "Image", 0, 10, 80, 80);
            ArtTxt(fruit, "Text", 0, -50);
        }

        // booster slots 0..2 hold the potions 1..3 (Potions.json)
        string[] potions = { "bombLine", "bombArea", "bombFlask" };
        // The three booster-slot states, in the order count, buy, selected.
        p.iconSprite = new[] { Art("toolCount"), Art("toolBuy"), Art("toolSelected") };
        p.toolIconSprite = potions.Select(n => Art("tool_" + n)).ToArray();
        p.itemBack = Ui("ItemBack", bg, 0, -158, 480, 140).gameObject;
        for (int i = 0; i < 3; i++)
        {
            // Slot i sits at x -160+160i (-160, 0, 160) and gets id i+1. So slot 0 is potion 1,
            // with the "bombLine" icon.
            Potion slot = Ui(i.ToString(), p.itemBack.transform, -160 + 160 * i, 0, 140, 140).AddComponent<Potion>();
            slot.id = i + 1;
            Img(slot.transform, "Bg", 0, 0, 130, 130).gameObject.SetActive(false);
            slot.itemIcon = Img(Ui("Panel", slot.transform).transform, potions[i], 0, 0, 100, 100).gameObject;
            // A Button at (35,-35) on the icon carries the count text and calls the slot's
            // OnClick.
            ArtTxt(Btn(slot.itemIcon.transform, "Button", slot, "OnClick", 35, -35).transform, "Text");
            Img(slot.transform, "Lock").gameObject.SetActive(false);
        }
        Img(bg, "FreeToolSp", 200, -60, 80, 80);
        Img(Btn(bg, "StartButton", p, "onClickStart", 0, -290).transform, "energyIcon", -70, 0, 50, 50);
        Btn(bg, "closeButton", p, "ClosePanel", 250, 350);
        p.flyEnergySp = Img(panel, "flyEnergySp", 0, 0, 50, 50).gameObject;
        p.uiClip = Clip("gameMusic");

        // the free-booster chest: idle "1", opening "2"; the tool shows in the glow, then under the mask
        p.baoXiangButton = Btn(bg, "baoXiangButton", p, "OnWatchVideoGetTool", 200, -60).gameObject;
        // presentAnim loops "1" at the chest button's position, (200,-60).
        p.presentAnim = Go("presentAnim", panel, 200, -60).AddComponent<SkeletonAnimation>();
        p.presentAnim.AddAnimation("1", 1);
        p.presentAnim.AddAnimation("2", 1);
        p.presentAnim.AnimationName = "1";
        p.presentAnim.loop = true;
        GameObject box = Spr(panel, "box1");
        Spr(box.transform, "2");
        // BoxOpenFinish served an older chest ("baoxiang"): its flag stays off, as this panel gives the tool itself
        box.AddComponent<BoxOpenFinish>().iconSprite = p.toolIconSprite;
        // "open" runs for 0.5 s and fires openfinishCall at its end.
        Anim(box, "open", 0.5f, false, new AnimatorEvent(0.5f, "openfinishCall"));
        Spr(panel, "guangSp").AddComponent<baoXiangGuangAnimation>();
        Spr(panel, "ToolIcon");
        Transform mask = Ui("baoXiangZheZhao", panel).transform;
        // The mask holds a second ToolIcon under its own "guangSp" and starts hidden.
        Img(Ui("guangSp", mask).transform, "ToolIcon", 0, 0, 80, 80);
        mask.gameObject.SetActive(false);

        // the first-time help: the mode explained, then the start button under a hole in the mask
        Img(panel, "t", 0, 330, 400, 80).gameObject.SetActive(false);
        // A full-screen mask layer with two hidden highlights, one at the mode row (y 240) and one
        // at the start button (y -290). The layer itself also starts hidden.
        Transform layer = Img(panel, "Mask layer", 0, 0, 640, 960).transform;
        Img(layer, "zhaozhao1", 0, 240, 320, 100).gameObject.SetActive(false);
        Img(layer, "zhaozhao2", 0, -290, 240, 100).gameObject.SetActive(false);
        layer.gameObject.SetActive(false);
        // The doctor sprite sits under a "docAnim" holder at (-150,-330). Hiding the holder hides
        // the doctor and both speech bubbles.
        GameObject doctor = Spr(Go("docAnim", panel, -150, -330).transform, "yishengAnimation");
        Img(doctor.transform, "timeQiPao", 150, 120, 260, 120).gameObject.SetActive(false);
        Img(doctor.transform, "moveQiPao", 150, 120, 260, 120).gameObject.SetActive(false);
        doctor.transform.parent.gameObject.SetActive(false);
        // bottomButton, at y -420, calls closePrompt and carries the hidden promptClick hint.
        Button bottom = Btn(panel, "bottomButton", p, "closePrompt", 0, -420);
        p.promptClickObj = Img(bottom.transform, "promptClick", 40, -30, 60, 60).gameObject;
        p.promptClickObj.SetActive(false);
        bottom.gameObject.SetActive(false);
        // touchStartButton sits on StartButton's spot (0,-290) and calls touchStartPrompt. It
        // starts hidden.
        Btn(panel, "touchStartButton", p, "touchStartPrompt", 0, -290).gameObject.SetActive(false);
        return go;
    }

    // A hidden world sprite (SpriteRenderer) under parent.
    static GameObject Spr(Transform parent, string name)
    {
        // The art key is the same as the object name.
        GameObject go = Go(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = Art(name);
        go.SetActive(false);
        return go;
    }
}
