// The lives and social views: the Facebook friend picker (SendFB), the mail box, the settings and lives
// panels, and their entries on the level map.
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    static partial void RegisterSocial()
    {
        Engine.RegisterPrefab("SendFB", SendFB);
        Engine.RegisterPrefab("FriendCell", FriendCell);
        Engine.RegisterPrefab("MailBox", MailBox);
        Engine.RegisterPrefab("MailBoxCell", MailBoxCell);
        Engine.RegisterPrefab("SettingPanel", SettingPanel);
        Engine.RegisterPrefab("LifePanel", LifePanel);
    }

    // The level map's entries: settings beside the top bar (a fresh panel each time: its close destroys it), lives
    // on the top bar's hearts, the mail box.
    static partial void AddLevelPanelSocial(Transform canvas, Transform topBar)
    {
        Btn(canvas, "settingButton", null, null, -250, 330).onClick.AddListener(() => Object.Instantiate(Engine.Prefab("SettingPanel")).GetComponent<SettingPanel>().Show(null));
        Btn(canvas, "mailButton", SaUIMgr.Current, "ShowMailBox", -250, 220);
        Btn(topBar, "lifeButton", Panel("LifePanel", canvas), "SetActive", -260, 0, true);
    }

    // A hidden copy of a panel prefab under the Canvas, shown by its entry and hidden by its close button.
    static GameObject Panel(string prefab, Transform canvas)
    {
        GameObject go = Object.Instantiate(Engine.Prefab(prefab));
        go.SetActive(false);
        go.transform.SetParent(canvas, false);
        return go;
    }

    // A dialog's root with a background and a title.
    static GameObject Dialog(string name, out Text title)
    {
        GameObject go = Ui(name, null, 0, 0, 560, 800);
        Img(go.transform, "bg", 0, 0, 560, 800);
        title = Txt(go.transform, "title", "", 0, 350);
        return go;
    }

    // A toggle that calls target.method(isOn), or target.method(its own object) when self.
    static Toggle Check(Transform parent, string name, Object target, string method, float x, float y, bool on, bool self = false)
    {
        Toggle t = Img(parent, name, x, y, 60, 60).gameObject.AddComponent<Toggle>();
        t.isOn = on;
        t.onValueChanged.AddPersistentListener(target, method, self ? t.gameObject : null);
        return t;
    }

    static UITableView Table(Transform parent, float h)
    {
        return Ui("table", parent, 0, 20, 500, h).AddComponent<UITableView>();
    }

    static UIWebImage Avatar(Transform parent, float x)
    {
        GameObject go = Ui("avatar", parent, x, 0, 90, 90);
        UIWebImage web = go.AddComponent<UIWebImage>();
        web.image = go.AddComponent<RawImage>();
        return web;
    }

    static GameObject SendFB()
    {
        Text title;
        GameObject go = Dialog("SendFB", out title);
        SendFB fb = go.AddComponent<SendFB>();
        fb.title = title;
        fb.description = Txt(go.transform, "description", "", 0, 20);
        fb.tableview = Table(go.transform, 560);
        fb.prefabCell = Engine.Prefab("FriendCell");
        fb.toggle = Check(go.transform, "checkAll", fb, "OnCheckAll", -150, -330, true);
        fb.send = Btn(go.transform, "send", fb, "OnSend", 150, -330);
        Btn(go.transform, "close", fb, "OnClose", 240, 360);
        return go;
    }

    // A row of two friends, each with an avatar, a name and a check box.
    static GameObject FriendCell()
    {
        GameObject go = Ui("FriendCell", null, 0, 0, 500, 112);
        FriendCell cell = go.AddComponent<FriendCell>();
        cell.names = new Text[2];
        cell.toggles = new Toggle[2];
        cell.avatars = new UIWebImage[2];
        cell.subCells = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject sub = Ui(i == 0 ? "left" : "right", go.transform, i * 250 - 125, 0, 240, 112);
            cell.subCells[i] = sub;
            cell.avatars[i] = Avatar(sub.transform, -75);
            cell.names[i] = Txt(sub.transform, "name", "", 15, 0);
            cell.toggles[i] = Check(sub.transform, "check", cell, "OnCheckValue", 90, 0, false);
        }
        return go;
    }

    static GameObject MailBox()
    {
        Text title;
        GameObject go = Dialog("MailBox", out title);
        title.text = "Mail";
        MailBox box = go.AddComponent<MailBox>();
        box.title = title;
        box.tableview = Table(go.transform, 600);
        box.prefabCell = Engine.Prefab("MailBoxCell");
        box.allButton = Btn(go.transform, "all", box, "OnAll", 0, -330);
        box.stateAll = State("mail_all");
        box.stateSendAll = State("mail_send_all");
        box.stateAcceptAll = State("mail_accept_all");
        Btn(go.transform, "close", box, "OnClose", 240, 360);
        return go;
    }

    static ButtonState State(string name)
    {
        ButtonState s = new ButtonState();
        s.normalSprite = Art(name);
        s.pressedSprite = Art(name + "_pressed");
        s.disabledSprite = Art(name + "_disabled");
        return s;
    }

    // A mail: the sender's avatar, what the mail says and its answer button.
    static GameObject MailBoxCell()
    {
        GameObject go = Ui("MailBoxCell", null, 0, 0, 500, 120);
        MailBoxCell cell = go.AddComponent<MailBoxCell>();
        cell.avatar = Avatar(go.transform, -190);
        cell.content = Txt(go.transform, "content", "", -20, 0);
        cell.button = Btn(go.transform, "button", cell, "OnButton", 180, 0);
        return go;
    }

    // Sound and music switches (on = muted) and the Facebook connect / log out button.
    static GameObject SettingPanel()
    {
        Text title;
        GameObject go = Dialog("SettingPanel", out title);
        title.text = "Settings";
        SettingPanel panel = go.AddComponent<SettingPanel>();
        Txt(go.transform, "soundLabel", "Sound", -100, 120);
        panel.sound = Check(go.transform, "sound", panel, "IsSoundButton", 100, 120, false, true).gameObject;
        Txt(go.transform, "musicLabel", "Music", -100, 0);
        panel.audios = Check(go.transform, "music", panel, "IsAudioOnButton", 100, 0, false, true).gameObject;
        Button facebook = Btn(go.transform, "facebook", panel, "OnFacebook", 0, -150);
        FBButton fb = facebook.gameObject.AddComponent<FBButton>();
        fb.fbButton = facebook.gameObject;
        fb.stateLogin = State("fb_logout");
        fb.stateLogout = State("fb_connect");
        panel.fbLogo = fb.gameIcon = Img(facebook.transform, "fbLogo", -120, 0, 60, 60).gameObject;
        panel.fbtext = fb.text = Txt(facebook.transform, "fbText", "", 30, 0);
        panel.fbAward = fb.moneyLogo = Img(facebook.transform, "fbAward", 150, 60, 80, 50).gameObject;
        panel.fbAward.AddComponent<ScaleAction>();
        Btn(go.transform, "close", panel, "SetSettingPanelClose", 240, 360);
        return go;
    }

    // The time to the next life, and asking, sending and buying lives.
    static GameObject LifePanel()
    {
        Text title;
        GameObject go = Dialog("LifePanel", out title);
        LifePanel panel = go.AddComponent<LifePanel>();
        Transform bg = Img(go.transform, "LifeBg", 0, 150, 500, 300).transform;
        title.text = "Lives";
        Txt(bg, "LifeTitle", "", 0, 110);
        Txt(Img(bg, "LifeImage", 0, 0, 120, 120).transform, "NextLifeTime", "", 0, -90);
        Btn(go.transform, "askButton", panel, "OnGetLife", 0, -80);
        Btn(go.transform, "sendButton", panel, "OnSendLife", 0, -200);
        Btn(go.transform, "buyButton", panel, "OnBuyLife", 0, -320);
        Btn(go.transform, "close", go, "SetActive", 240, 360, false);
        return go;
    }
}
