// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: calls go to the .NET type registered with Engine.RegisterJava.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly object target; // the .NET object behind a Java object, if any

        internal AndroidJavaObject(string className, object target)
        {
            this.className = className;
            this.target = target;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args)
        {
            if (target == null)
            {
                Debug.Log($"[java] {className}.{methodName}({string.Join(", ", args)})");
                return default;
            }
            return Invoke<T>(target.GetType(), target, methodName, args);
        }

        // Static method or field of that name (matched by name and argument count) on the registered type.
        protected T Invoke<T>(Type type, object instance, string name, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                {
                    object result;
                    try { result = m.Invoke(instance, args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); throw; }
                    return Convert<T>(result, name);
                }
            FieldInfo f = type.GetField(name, flags);
            if (f != null && args.Length == 0) return Convert<T>(f.GetValue(instance), name);
            PropertyInfo p = type.GetProperty(name, flags);
            if (p != null && args.Length == 0) return Convert<T>(p.GetValue(instance), name);
            Debug.Log($"[java] {type.Name} has no {name}/{args.Length}");
            return default;
        }

        T Convert<T>(object value, string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + name, value);
            if (value == null) return default;
            return value is T t ? t : (T)System.Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Unity's Dispose releases the Java object reference; here it does nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null) { }

        Type Registered => Engine.javaClasses.TryGetValue(className, out Type t) ? t : null;

        public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Static<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Static<T>(fieldName, new object[0]);

        T Static<T>(string name, object[] args)
        {
            if (Registered != null) return Invoke<T>(Registered, null, name, args);
            Debug.Log($"[java] {className}.{name}({string.Join(", ", args)}): no such class here");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + name, null) : default;
        }
    }
}
