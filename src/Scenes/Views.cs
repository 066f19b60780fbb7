// The views: what the Unity editor's scene and prefab files held, written as plain builders. Each makes
// only the objects, components and field values that the scripts look up; all art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Views
{
    public const string BootScene = "Init";

    public static void Register()
    {
        Engine.RegisterScene(BootScene, Boot);
        Engine.RegisterScene("StartScene", StartScene);
        Engine.RegisterScene("LoadingScene", LoadingScene);
        Engine.RegisterPrefab("zhuagnChangAnimation", CutScene);
        RegisterMenus();
        RegisterGame();
        RegisterShops();
        RegisterSocial();
    }

    // Each part of the views registers its own scenes and prefabs.
    static partial void RegisterMenus();
    static partial void RegisterGame();
    static partial void RegisterShops();
    static partial void RegisterSocial();

    // A plain object under parent at local (x, y).
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // A UI object (RectTransform) of size w x h pixels at (x, y) pixels in its parent.
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        GameObject go = Go(name, parent, x, y);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return go;
    }

    static Sprite Art(string name)
    {
        return (Sprite)Resources.Load(name, typeof(Sprite));
    }

    static AudioClip Clip(string name)
    {
        return (AudioClip)Resources.Load(name, typeof(AudioClip));
    }

    static Image Img(Transform parent, string name, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        Image image = Ui(name, parent, x, y, w, h).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    static Text Txt(Transform parent, string name, string text = "", float x = 0, float y = 0)
    {
        Text t = Ui(name, parent, x, y, 200, 40).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button whose click calls target.method(arg), as the inspector's OnClick list does.
    static Button Btn(Transform parent, string name, Object target, string method, float x = 0, float y = 0, object arg = null)
    {
        Button b = Img(parent, name, x, y).gameObject.AddComponent<Button>();
        if (target != null)
        {
            b.onClick.AddPersistentListener(target, method, arg);
        }
        return b;
    }

    static Toggle Tgl(Transform parent, string name, Object target, string method, float x = 0, float y = 0, object arg = null)
    {
        Toggle t = Img(parent, name, x, y).gameObject.AddComponent<Toggle>();
        t.onValueChanged.AddPersistentListener(target, method, arg);
        return t;
    }

    // The UI root: 100 px a unit, the screen's centre at the world origin.
    static Transform Canvas(string name = "Canvas")
    {
        GameObject go = Ui(name, null, 0, 0, Screen.width, Screen.height);
        go.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        go.AddComponent<Canvas>();
        return go.transform;
    }

    static Camera MainCamera()
    {
        GameObject go = Go("Main Camera", null, 0, 0);
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    // An Animator playing one state of `length` seconds that calls `events` at their times.
    static Animator Anim(GameObject go, string state, float length, bool loop, params AnimatorEvent[] events)
    {
        Animator a = go.AddComponent<Animator>();
        a.AddState(state, length, loop, events);
        return a;
    }
}
