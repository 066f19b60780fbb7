// The boot scene (kept objects: Global, the audio objects) and the start screen.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Views
{
    /// <summary>
    /// Builds the objects the first scene starts with. The same two audio objects are handed to
    /// both SaUIMgr and InitScene, so both scripts drive the one music source and the one sound
    /// source.
    /// </summary>
    static void Boot()
    {
        // The music source loops bgMusic. The sound source below gets no clip here.
        GameObject music = Go("AudioMgr");
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = Clip("bgMusic");
        source.loop = true;
        GameObject sound = Go("AudioSound");
        sound.AddComponent<AudioSource>();

        // Every manager component is added to this one object.
        GameObject global = Go("Global");
        // SaIServer first: SaUIMgr.OnEnable subscribes to login and logout only when it is there
        global.AddComponent<SaIServer>();
        SaUIMgr ui = global.AddComponent<SaUIMgr>();
        ui.AudioMgr = music;
        ui.AudioMgr2 = sound;
        ui.buttonSound = Clip("buttonSound");
        ui.closeSound = Clip("closeSound");
        ui.popSound = Clip("popSound");
        ui.loadingSound = Clip("loadingSound");
        // one clip per GData.Sound* index, named after it
        ui.gameSound = typeof(GData).GetFields().Where(f => f.Name.StartsWith("Sound")).OrderBy(f => (int)f.GetValue(null)).Select(f => Clip(f.Name)).ToArray();
        // Engine.Prefab looks each prefab up by its registered name, so each string must match a
        // RegisterPrefab call exactly; for example, "GameTaskPanel" is registered by RegisterMenus
        // with its TaskPanel builder.
        ui.prefabCommonPanel = Engine.Prefab("CommonPanel");
        ui.prefabSendFB = Engine.Prefab("SendFB");
        ui.prefabMailBox = Engine.Prefab("MailBox");
        ui.prefabTaskPanel = Engine.Prefab("GameTaskPanel");
        ui.prefabBuyItemPanel = Engine.Prefab("buyToolPanel");
        ui.prefabWinTransitPanel = Engine.Prefab("WinTransitionPanel");
        ui.prefabShowTransitPanel = Engine.Prefab("ShowTransitionPanelAim");
        ui.prefabStopAndSettingsPanel = Engine.Prefab("StopAndSettingsPanel");
        ui.prefabCompleteCountScenePanel = Engine.Prefab("LevelCompleteCountPanel");
        ui.prefabGameOverTryAgainPanel = Engine.Prefab("YaYiGameOverTryAgainPanel");
        ui.prefabYaYiGameOverPanel = Engine.Prefab("YaYiGameOverPanel");
        ui.buyCoinScenePanel = Engine.Prefab("buyCoinScenePanel");
        ui.BuyEnergyPanel = Engine.Prefab("BuyEnergyPanel");
        ui.ContinueAskPanel = Engine.Prefab("AskContinuePanel");
        ui.prefabFreeCoinsPanel = Engine.Prefab("FreeCoinsPanel");
        ui.prefabConfirmPannel = Engine.Prefab("ConfirmPannel");
        // The timer and recovery managers sit beside SaUIMgr on the same Global object.
        global.AddComponent<SaTimerMgr>();
        global.AddComponent<SaRecovery>();
        // The messenger is a child of Global rather than a root object of its own.
        Go("UnityMessenger", global.transform).AddComponent<Platform.UnityMessenger>();

        // InitScene gets the same music and sound objects as SaUIMgr above.
        InitScene init = Go("InitScene").AddComponent<InitScene>();
        init.AudioMgr = music;
        init.AudioMgr2 = sound;
    }

    /// <summary>
    /// Builds the start screen. The StartScene component on the Canvas is the click target of the
    /// start, more, privacy and restart buttons, and it also holds the RectTransforms of the more
    /// and privacy buttons.
    /// </summary>
    static void StartScene()
    {
        MainCamera();
        Transform canvas = Canvas();
        StartScene start = canvas.gameObject.AddComponent<StartScene>();
        Transform bg = Img(canvas, "bg", 0, 0, 640, 960).transform;
        bg.gameObject.AddComponent<StartBgAni>();
        Transform middle = Ui("MiddlePanel", bg).transform;
        GameObject logo = Img(middle, "startBgImage", 0, 200, 500, 300).gameObject;
        GameObject particle = Go("logoParticle", logo.transform);
        particle.AddComponent<ParticleSystem>();
        // The particle object starts hidden; LogoAni gets only its transform.
        particle.SetActive(false);
        logo.AddComponent<LogoAni>().transLogoParticle = particle.transform;
        logo.AddComponent<startSceneBrethAnimationCallBack>();
        // The logo's breathing state is 2 seconds long and loops, calling playLogoBreathAnimation
        // at 1 s, its midpoint.
        Anim(logo, "logoBreath", 2, true, new AnimatorEvent(1, "playLogoBreathAnimation"));

        Button startButton = Btn(middle, "startButton", start, "onStartPanel", 0, -150);
        // The button starts non-interactable and nothing in this builder enables it. Its one-shot
        // 1-second intro calls stopAnimation at 0.9 s and getClickStatus at its end.
        startButton.interactable = false;
        startButton.gameObject.AddComponent<StartButtonAni>();
        startButton.gameObject.AddComponent<startClickStatusControl>();
        Anim(startButton.gameObject, "startButtonIn", 1, false, new AnimatorEvent(0.9f, "stopAnimation"), new AnimatorEvent(1, "getClickStatus"));

        // The bottom strip sits at y -400 inside the 960-pixel-high background.
        Transform bottom = Ui("BottomPanel", bg, 0, -400, 640, 100).transform;
        Button more = Btn(bottom, "moreButton", start, "onMore", -100, 0);
        more.gameObject.AddComponent<MoreAni>();
        Anim(more.gameObject, "moreIn", 1, true);
        Button privacy = Btn(bottom, "privacyButton", start, "onPrivacy", 100, 0);
        privacy.gameObject.AddComponent<PrivacyAni>();
        Anim(privacy.gameObject, "privacyIn", 1, true);
        Btn(bottom, "restartButton", start, "onRestart", 250, 0);
        start.transMore = more.GetComponent<RectTransform>();
        start.transPrivacy = privacy.GetComponent<RectTransform>();
    }

    static void LoadingScene()
    {
        MainCamera();
        Transform canvas = Canvas();
        Img(canvas, "loadingBg", 0, 0, 640, 960);
        // This name is the one Register maps to CutScene, so the loading screen holds a
        // builder-made copy of that transition.
        canvas.gameObject.AddComponent<LoadingScene>().cutScene = Engine.Prefab("zhuagnChangAnimation");
    }

    // The transition into a level: it pauses at its event "1" outside "game" and starts play when complete.
    static GameObject CutScene()
    {
        GameObject go = Go("zhuagnChangAnimation");
        SkeletonAnimation spine = go.AddComponent<SkeletonAnimation>();
        // The animation lasts 1.2 s, and its event "1" falls at 0.6 s, halfway through.
        spine.AddAnimation("animation", 1.2f, (0.6f, "1"));
        spine.AnimationName = "animation";
        go.AddComponent<CutSceneSpineCtrl>();
        return go;
    }
}
