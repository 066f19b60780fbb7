// Stand-in for the iTween library: MoveTo/MoveBy/ScaleTo/RotateTo/FadeTo add an iTween component that eases the value over time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each static call lower-cases the Hashtable keys, turns numbers into floats, and adds an iTween
/// component that holds them. That component's Update waits out the delay, takes the start values,
/// and replaces a running tween of the same kind. It then eases position, scale, Euler angles or
/// colour alpha over the given time, and loops or removes itself. Unlike iTween, only these four
/// kinds of tween exist here, along with a subset of its ease types. An easetype named outside that
/// subset falls back to easeOutExpo rather than being used.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuint, easeInOutSine, easeOutExpo, easeInOutExpo, easeOutElastic, easeInOutBack }
    public enum LoopType { none, loop, pingPong }
    public enum NamedValueColor { _Color }

    // Runtime state only: a copy made by Instantiate has no tween and removes itself.
    [NonSerialized] Dictionary<string, object> args;
    [NonSerialized] string type, method;
    [NonSerialized] EaseType ease;
    [NonSerialized] LoopType loop;
    [NonSerialized] float time, delay, delayLeft, runningTime;
    [NonSerialized] bool isLocal, realTime, started, running, reverse, done;
    [NonSerialized] Vector3 from, to, last;
    [NonSerialized] Color fromColor, toColor;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Clean(args), "move", "to"); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Clean(args), "move", "by"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Clean(args), "scale", "to"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Clean(args), "rotate", "to"); }

    // Fades the colour alpha ("alpha" or "amount") of the object and, unless "includechildren" is false, of its children.
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Dictionary<string, object> a = Clean(args);
        object alpha;
        if (a.Remove("amount", out alpha) || a.Remove("alpha", out alpha)) a["a"] = alpha;
        a.TryAdd("easetype", EaseType.linear);
        Fade(target, a);
    }

    static void Fade(GameObject target, Dictionary<string, object> args)
    {
        if (!args.TryGetValue("includechildren", out object all) || (bool)all)
        {
            foreach (Transform child in target.transform)
            {
                // children tween along but never call back
                Fade(child.gameObject, new Dictionary<string, object>(args) { ["ischild"] = true });
            }
        }
        Launch(target, args, "color", "to");
    }

    // Lower-case keys; ints and doubles become floats.
    static Dictionary<string, object> Clean(Hashtable args)
    {
        Dictionary<string, object> clean = new Dictionary<string, object>();
        foreach (DictionaryEntry e in args)
        {
            object v = e.Value;
            if (v is int || v is double || v is long) v = Convert.ToSingle(v);
            clean[e.Key.ToString().ToLowerInvariant()] = v;
        }
        return clean;
    }

    static void Launch(GameObject target, Dictionary<string, object> args, string type, string method)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.type = type;
        tween.method = method;
        tween.time = tween.Float("time", 1);
        tween.delay = tween.delayLeft = tween.Float("delay", 0);
        tween.ease = Parse("easetype", EaseType.easeOutExpo);
        tween.loop = Parse("looptype", LoopType.none);
        tween.isLocal = args.TryGetValue("islocal", out object local) && (bool)local;
        tween.realTime = args.TryGetValue("ignoretimescale", out object real) && (bool)real;

        // an enum, or its name in any case with spaces around
        T Parse<T>(string key, T def) where T : struct
        {
            if (!args.TryGetValue(key, out object v)) return def;
            if (v is T t) return t;
            return Enum.TryParse(v.ToString().Trim(), true, out T parsed) ? parsed : def;
        }
    }

    float Float(string key, float def)
    {
        return args.TryGetValue(key, out object v) ? (float)v : def;
    }

    // A whole Vector3 (or a Transform's value) under key, else single axes "x"/"y"/"z" over baseValue.
    Vector3 Target(string key, Vector3 baseValue, Func<Transform, Vector3> ofTransform)
    {
        if (args.TryGetValue(key, out object v)) return v is Transform t ? ofTransform(t) : (Vector3)v;
        return new Vector3(Float("x", baseValue.x), Float("y", baseValue.y), Float("z", baseValue.z));
    }

    void Update()
    {
        if (args == null)
        {
            Destroy(this);
            return;
        }
        if (done) return;
        float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            delayLeft -= dt;
            if (delayLeft > 0) return;
            if (!started) Begin();
            if (done) return;
            running = true;
            dt = -delayLeft; // the part of this frame after the delay
        }
        runningTime += dt;
        float p = time > 0 ? Mathf.Clamp01(runningTime / time) : 1;
        Apply(reverse ? 1 - p : p);
        if (p >= 1) Complete();
    }

    // Takes the start values when the delay is over, and replaces a running tween of the same kind, as iTween does.
    void Begin()
    {
        started = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || !other.running || other.done || other.type != type || other.method != method) continue;
            if (SameArgs(other.args)) Dispose();
            else other.Dispose();
            if (done) return;
        }
        Transform t = transform;
        switch (type)
        {
            case "move":
                if (method == "by")
                {
                    to = t.rotation * Target("amount", Vector3.zero, null);
                    break;
                }
                from = isLocal ? t.localPosition : t.position;
                to = Target("position", from, x => x.position);
                break;
            case "scale":
                from = t.localScale;
                to = Target("scale", from, x => x.localScale);
                break;
            case "rotate":
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 end = Target("rotation", from, x => x.eulerAngles);
                to = new Vector3(Shortest(from.x, end.x), Shortest(from.y, end.y), Shortest(from.z, end.z));
                break;
            case "color":
                fromColor = toColor = GetColor();
                toColor.a = Float("a", fromColor.a);
                break;
        }
    }

    bool SameArgs(Dictionary<string, object> other)
    {
        if (other.Count != args.Count) return false;
        foreach (KeyValuePair<string, object> pair in args)
        {
            if (pair.Key == "id") continue;
            if (!other.TryGetValue(pair.Key, out object v) || !Equals(v, pair.Value)) return false;
        }
        return true;
    }

    // The end angle reached the short way round, as iTween's clerp.
    static float Shortest(float start, float end)
    {
        if (end - start < -180) return end + 360;
        if (end - start > 180) return end - 360;
        return end;
    }

    void Apply(float p)
    {
        float e = p >= 1 ? 1 : Ease(ease, p);
        Vector3 v = from + (to - from) * e;
        Transform t = transform;
        switch (type)
        {
            case "move":
                if (method == "by")
                {
                    t.position += v - last;
                    last = v;
                }
                else if (isLocal) t.localPosition = v;
                else t.position = v;
                break;
            case "scale":
                t.localScale = v;
                break;
            case "rotate":
                if (isLocal) t.localEulerAngles = v;
                else t.eulerAngles = v;
                break;
            case "color":
                Color c = fromColor;
                c.a = fromColor.a + (toColor.a - fromColor.a) * e;
                SetColor(c);
                break;
        }
    }

    // The colour of the SpriteRenderer, else of the UI Graphic, on this object (the engine's Material holds no colour).
    Color GetColor()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        Graphic graphic = GetComponent<Graphic>();
        return sprite != null ? sprite.color : graphic != null ? graphic.color : Color.white;
    }

    void SetColor(Color c)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        Graphic graphic = GetComponent<Graphic>();
        if (sprite != null) sprite.color = c;
        else if (graphic != null) graphic.color = c;
    }

    // The end of a run: stop, or start the next loop (after the delay again); oncomplete each time.
    void Complete()
    {
        running = false;
        if (loop == LoopType.none) Dispose();
        else
        {
            runningTime = 0;
            delayLeft = delay;
            if (loop == LoopType.loop) Apply(0);
            else reverse = !reverse;
        }
        CallBack("oncomplete");
    }

    void Dispose()
    {
        done = true;
        running = false;
        Destroy(this);
    }

    /// <summary>
    /// Only oncomplete is ever passed here, so onstart and onupdate keys are ignored in this stub,
    /// unlike iTween, which sends them too.
    /// </summary>
    void CallBack(string name)
    {
        if (!args.TryGetValue(name, out object message) || args.ContainsKey("ischild")) return;
        GameObject target = args.TryGetValue(name + "target", out object t) ? t as GameObject : gameObject;
        args.TryGetValue(name + "params", out object param);
        if (target != null) target.SendMessage((string)message, param, SendMessageOptions.DontRequireReceiver);
    }

    // Robert Penner's easing equations over 0..1.
    static float Ease(EaseType type, float t)
    {
        const float pi = Mathf.PI;
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1 + (t - 1) * (t - 1) * (t - 1);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(pi * t) - 1);
            case EaseType.easeOutExpo: return 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeInOutExpo: return t < 0.5f ? 0.5f * Mathf.Pow(2, 20 * t - 10) : 1 - 0.5f * Mathf.Pow(2, 10 - 20 * t);
            case EaseType.easeOutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * 2 * pi / 0.3f) + 1;
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s) : 0.5f * ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2);
        }
        return t;
    }
}
