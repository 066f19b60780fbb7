// Stand-in for Unity's player loop internals: messages by name, Awake/OnEnable/OnDisable/OnDestroy, Destroy, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int buildingScene, buildingPrefab;
        internal static bool BuildingPrefab => buildingPrefab > 0;

        // ---- messages: the most-derived method of that name, any visibility, 0 or 1 parameter.
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methodCache.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    int n = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters().Length : -1;
                    if (n == (withArg ? 1 : 0)) { found = m; break; }
                    if (n == 0 || n == 1) found = m;
                }
            return methodCache[(type, name, withArg)] = found;
        }

        static object Call(Component c, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        // Calls the method and returns its result (StartCoroutine(string), Invoke).
        internal static object CallByName(Component c, string name, object value, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg);
            if (m != null) return Call(c, m, value);
            Debug.LogError($"Trying to call method {c.GetType().Name}.{name}, which doesn't exist.");
            return null;
        }

        // Sends a message; false when the component has no such method. An IEnumerator result runs as a coroutine.
        internal static bool SendTo(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, value != null);
            if (m == null) return false;
            // Any message whose method returns an IEnumerator is run as a coroutine here, Awake
            // and Update included. Unity does this for Start but rejects Awake, Update and
            // LateUpdate as coroutines.
            if (Call(c, m, value) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            return true;
        }

        internal static void LogException(Exception e)
        {
            ErrorCount++;
            LastError = e.ToString();
            Debug.LogError(LastError);
        }

        // ---- activation
        static bool Pending(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.m_Parent) if (t.m_GameObject.pendingDestroy) return true;
            return false;
        }
        // Whether the object takes part in the scene's messages now.
        internal static bool Runs(GameObject go) => go != null && !go.template && !go.destroyed && go.activeInHierarchy && !Pending(go);
        static bool Enabled(Component c) => c.awoken && !c.destroyed && !c.pendingDestroy && (!(c is Behaviour b) || b.m_Enabled) && Runs(c.m_GameObject);

        // Awake once, then OnEnable when enabled (deferred while a scene builder runs).
        internal static void ActivateComponent(Component c)
        {
            // Unlike Unity, where AddComponent or Instantiate on an active object sends Awake at
            // once, nothing wakes while a builder runs; LoadScene's Activate pass after the
            // builder sends Awake and OnEnable.
            if (buildingScene > 0 || c.destroyed || !Runs(c.m_GameObject)) return;
            if (!c.awoken)
            {
                c.awoken = true;
                SendTo(c, "Awake", null);
                if (c.destroyed || !Runs(c.m_GameObject)) return;
            }
            if (!c.enabledState && (!(c is Behaviour b) || b.m_Enabled))
            {
                c.enabledState = true;
                SendTo(c, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) ActivateComponent(c);
            foreach (Transform t in go.transform.m_Children.ToArray()) if (t.m_GameObject.m_Active) Activate(t.m_GameObject);
        }

        internal static void DisableComponent(Component c)
        {
            if (!c.enabledState) return;
            c.enabledState = false;
            SendTo(c, "OnDisable", null);
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DisableComponent(c);
                if (c is MonoBehaviour mb) StopCoroutines(co => co.owner == mb);
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) Deactivate(t.m_GameObject);
        }

        // ---- scene traversal
        internal static IEnumerable<GameObject> LiveObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) CollectTree(root, all);
            return all;
        }
        static void CollectTree(GameObject go, List<GameObject> all)
        {
            if (go.destroyed || go.pendingDestroy) return;
            all.Add(go);
            foreach (Transform t in go.transform.m_Children) CollectTree(t.m_GameObject, all);
        }
        static void Subtree(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform t in go.transform.m_Children) Subtree(t.m_GameObject, all);
        }
        static void CollectRunning(GameObject go, List<Component> list)
        {
            if (go.destroyed || go.pendingDestroy || !go.m_Active) return;
            list.AddRange(go.components);
            foreach (Transform t in go.transform.m_Children) CollectRunning(t.m_GameObject, list);
        }

        // ---- destroy
        sealed class DestroyEntry { public Object obj; public double time; }
        static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();

        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (t <= 0) obj.pendingDestroy = true;
            destroys.Add(new DestroyEntry { obj = obj, time = Time.now + t });
        }

        static void ProcessDestroys()
        {
            List<DestroyEntry> due;
            while ((due = destroys.FindAll(d => d.time <= Time.now)).Count > 0)
            {
                destroys.RemoveAll(d => d.time <= Time.now);
                foreach (DestroyEntry d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                Subtree(go, all);
                foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) DisableComponent(c);
                foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c.awoken && !c.destroyed) SendTo(c, "OnDestroy", null);
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.name); return; }
                DisableComponent(c);
                if (c.awoken) SendTo(c, "OnDestroy", null);
                c.m_GameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(co => co.owner == mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        // ---- coroutines
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.FindAll(match)) co.done = true;
            coroutines.RemoveAll(match);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            if (y is IEnumerator inner) y = StartCoroutine(co.owner, inner, null);
            co.wait = y;
            if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
        }

        // A finished routine resumes the routines that waited for it.
        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine outer in coroutines.ToArray()) if (outer.wait == co && !outer.done) Advance(outer);
        }

        static bool Ready(Coroutine co)
        {
            bool nextFrame = Time.frameCount > co.yieldFrame;
            switch (co.wait)
            {
                case WaitForSeconds _: return nextFrame && Time.now >= co.until;
                case Coroutine inner: return nextFrame && inner.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: www.WaitForResponse(); return true;
                default: return nextFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !co.owner.pendingDestroy && !Pending(co.owner.m_GameObject) && Ready(co)) Advance(co);
        }

        // ---- Invoke
        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double time; }
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.now + delay });

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.time > Time.now || !invokes.Contains(i) || i.owner.pendingDestroy) continue;
                invokes.Remove(i);
                CallByName(i.owner, i.method, null, false);
            }
        }
    }
}
