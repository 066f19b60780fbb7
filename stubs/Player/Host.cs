// The host's part (what the phone and Unity's player do): starts the game and turns the player's
// commands into frames, touches, clicks and a text picture of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    const int FramesAfterCommand = 5;

    // Registers the views and the phone's side, then loads the boot scene.
    public static void Boot()
    {
        Native.Natives.Register();
        Views.Register();
        Engine.Boot(Views.BootScene);
        Frames(FramesAfterCommand);
    }

    // Runs one command line; returns what it prints.
    public static string Do(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return "";
        }
        string result = "";
        switch (a[0])
        {
            case "show":
                result = Show(a.Length > 1 ? a[1] : null);
                break;
            case "click":
                result = Click(a.Length > 1 ? string.Join(" ", a, 1, a.Length - 1) : "");
                break;
            case "tap":
                Touch(Num(a[1]), Num(a[2]), Num(a[1]), Num(a[2]));
                break;
            case "drag":
                Touch(Num(a[1]), Num(a[2]), Num(a[3]), Num(a[4]));
                break;
            case "wait":
                Engine.Run(Num(a[1]));
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "quit":
                Engine.Quit();
                return "";
            default:
                return "unknown command: " + a[0];
        }
        Frames(FramesAfterCommand);
        return result;
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    // A finger down at (x1,y1), moved to (x2,y2) over a few frames, then lifted.
    static void Touch(float x1, float y1, float x2, float y2)
    {
        Vector2 from = new Vector2(x1, y1);
        Vector2 to = new Vector2(x2, y2);
        // A drag here is always six equal Moved steps of one frame each, whatever its length.
        Engine.SetTouch(from, TouchPhase.Began);
        Engine.Step();
        if (from != to)
        {
            for (int i = 1; i <= 6; i++)
            {
                Engine.SetTouch(Vector2.Lerp(from, to, i / 6f), TouchPhase.Moved);
                Engine.Step();
            }
        }
        Engine.SetTouch(to, TouchPhase.Ended);
        Engine.Step();
        Engine.ClearTouch();
    }

    static string Click(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            return "no active object " + path;
        }
        IPointerClickHandler target = (IPointerClickHandler)go.GetComponent<Button>() ?? go.GetComponent<Toggle>();
        if (target == null)
        {
            return path + " takes no click";
        }
        // The click goes straight to the component's handler, with no raycast. Unlike a real tap
        // through Unity's EventSystem, an object covered by another UI element still receives it.
        target.OnPointerClick(new PointerEventData(EventSystem.current));
        return "";
    }

    // The screen as text: each active object with its path, screen position, text and picture.
    public static string Show(string under)
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots)
        {
            Dump(root.transform, root.name, under, sb);
        }
        return sb.ToString();
    }

    static void Dump(Transform t, string path, string under, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        if (under == null || path == under || path.StartsWith(under + "/"))
        {
            sb.Append(path).Append(' ').Append(ScreenPos(t.position)).Append(Describe(t.gameObject)).Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            Dump(c, path + "/" + c.name, under, sb);
        }
    }

    static string ScreenPos(Vector3 world)
    {
        // With no main camera, the position is a fixed scaling of world coordinates around the
        // screen centre, not a camera projection as Unity would make.
        Vector3 p = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world * 100 + new Vector3(Screen.width / 2, Screen.height / 2, 0);
        return "(" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) + ")";
    }

    // Text of any component with a string `text`, the picture of renderers and images, and what takes a click.
    static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled || c is Renderer r && !r.enabled)
            {
                continue;
            }
            if (c is Button bt)
            {
                sb.Append(bt.interactable ? " [button]" : " [button off]");
            }
            else if (c is Toggle tg)
            {
                sb.Append(tg.isOn ? " [toggle on]" : " [toggle off]");
            }
            else if (c is SpriteRenderer sr && sr.sprite != null)
            {
                sb.Append(" sprite=").Append(sr.sprite.name);
            }
            else if (c is Image im && im.sprite != null)
            {
                sb.Append(" sprite=").Append(im.sprite.name);
            }
            else
            {
                MemberInfo m = (MemberInfo)c.GetType().GetProperty("text") ?? c.GetType().GetField("text");
                object v = m is PropertyInfo p ? p.GetValue(c) : (m as FieldInfo)?.GetValue(c);
                if (v is string s && s.Length > 0)
                {
                    sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
                }
            }
        }
        return sb.ToString();
    }
}
