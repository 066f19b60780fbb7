// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): serialized (persistent) calls by target and method name, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Unity's enum also has a Void mode for a call that takes no argument. This stub has no such
    /// mode, so InvokePersistent retries an EventDefined call with no arguments when no method
    /// takes the event's value.
    /// </summary>
    public enum PersistentListenerMode
    {
        EventDefined,
        Object,
        Int,
        Float,
        String,
        Bool
    }

    // One serialized call: plain fields, so a prefab copy remaps target and objectArgument into the copy.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal object[] Arguments(object[] eventArgs)
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return new object[] { objectArgument };
                case PersistentListenerMode.Int: return new object[] { intArgument };
                case PersistentListenerMode.Float: return new object[] { floatArgument };
                case PersistentListenerMode.String: return new object[] { stringArgument };
                case PersistentListenerMode.Bool: return new object[] { boolArgument };
                default: return eventArgs;
            }
        }
    }

    public abstract class UnityEventBase
    {
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Stand-in builder: what the Inspector wires. No argument: the method takes the event's value or nothing.
        // With an argument (Object, int, float, string or bool) the method takes that fixed value.
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            PersistentCall call = new PersistentCall { target = target, methodName = methodName };
            if (argument is Object) { call.mode = PersistentListenerMode.Object; call.objectArgument = (Object)argument; }
            else if (argument is int) { call.mode = PersistentListenerMode.Int; call.intArgument = (int)argument; }
            else if (argument is float) { call.mode = PersistentListenerMode.Float; call.floatArgument = (float)argument; }
            else if (argument is string) { call.mode = PersistentListenerMode.String; call.stringArgument = (string)argument; }
            else if (argument is bool) { call.mode = PersistentListenerMode.Bool; call.boolArgument = (bool)argument; }
            else if (argument != null) throw new ArgumentException("Unsupported persistent argument " + argument.GetType());
            m_PersistentCalls.Add(call);
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                    continue;
                object[] args = call.Arguments(eventArgs);
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args);
                if (method == null && call.mode == PersistentListenerMode.EventDefined && args.Length > 0)
                {
                    args = new object[0];
                    method = FindMethod(call.target.GetType(), call.methodName, args);
                }
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.target.GetType().Name + "." + call.methodName);
                    continue;
                }
                ParameterInfo[] ps = method.GetParameters();
                for (int i = 0; i < args.Length; i++)
                    args[i] = Convert(args[i], ps[i].ParameterType);
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        // Any visibility, declared on the run-time type or a base class.
        private static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length)
                        continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++)
                        fits &= Convert(args[i], ps[i].ParameterType) != null || (args[i] == null && !ps[i].ParameterType.IsValueType);
                    if (fits)
                        return m;
                }
            }
            return null;
        }

        // A GameObject parameter takes a Component argument's gameObject.
        private static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg))
                return arg;
            if (type == typeof(GameObject) && arg is Component)
                return ((Component)arg).gameObject;
            return null;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private UnityAction m_Calls;

        public void AddListener(UnityAction call) { m_Calls += call; }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            if (m_Calls != null)
                m_Calls();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private UnityAction<T0> m_Calls;

        public void AddListener(UnityAction<T0> call) { m_Calls += call; }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            if (m_Calls != null)
                m_Calls(arg0);
        }
    }
}
