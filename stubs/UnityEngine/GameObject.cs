// Stand-in for Unity's UnityEngine.GameObject: active state, tag, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool template;       // made by a prefab builder: no scene, no messages
        [NonSerialized] internal bool dontDestroy;
        /// <summary>
        /// A plain field here, so any string can be assigned; in Unity, tag is a property, and
        /// assigning a tag that is not defined throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool register)
        {
            m_Name = name;
            template = Engine.BuildingPrefab;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            components.Add(t);
            if (register && !template) Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy == was) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        // Required components come first; a RectTransform replaces the plain Transform.
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return RectTransform.Replace(transform);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        // By class name (the run-time type or one of its bases).
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        // Components of active objects only, this one first, depth first.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t) found.Add(t);
            foreach (Transform child in go.transform.m_Children) Collect(child.m_GameObject, found);
        }

        // Calls the named method (any visibility, most-derived) on every component of an active object.
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy || destroyed) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && Engine.SendTo(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver! ({name})");
        }

        // "name" searches every active scene object; "a/b" matches an object b whose parent is a ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && PathMatches(go, parts, rooted)) return go;
            return null;
        }
        static bool PathMatches(GameObject go, string[] parts, bool rooted)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--)
            {
                if (t == null || t.m_GameObject.m_Name != parts[i]) return false;
                t = t.m_Parent;
            }
            return !rooted || t == null;
        }

        /// <summary>
        /// Any tag string is accepted here, and a tag that no active object carries gives null (or
        /// an empty array from FindGameObjectsWithTag), whereas Unity throws when the tag is not
        /// defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
