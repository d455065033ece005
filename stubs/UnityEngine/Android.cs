// Engine stand-in: Unity's Android bridges (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJNI). There is no Java side: they stand for the device, record each call in Calls and
// return default values (a Java object returned by a call is a new stand-in object).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: every call made into Java, in order, e.g. "com.x.Plugin.init(key, user)".</summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>Stand-in only: the proxies handed to Java, so a host can call back through them.</summary>
        public static readonly List<AndroidJavaProxy> Proxies = new List<AndroidJavaProxy>();

        protected readonly string m_class_name;

        public AndroidJavaObject(string className, params object[] args) { m_class_name = className; }

        public void Call(string methodName, params object[] args) { record(m_class_name + "." + methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return answer<T>(m_class_name + "." + methodName, args); }
        public void CallStatic(string methodName, params object[] args) { record(m_class_name + "." + methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return answer<T>(m_class_name + "." + methodName, args); }
        public T GetStatic<T>(string fieldName) { return answer<T>(m_class_name + "." + fieldName, null); }
        public void SetStatic<T>(string fieldName, T val) { record(m_class_name + "." + fieldName + " = " + val, null); }
        public void Dispose() { }
        public override string ToString() { return m_class_name; }

        internal static void record(string what, object[] args)
        {
            foreach (var p in (args ?? new object[0]).OfType<AndroidJavaProxy>()) { Proxies.Add(p); }
            Calls.Add(what + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")"));
            Console.WriteLine("[Android] " + Calls[Calls.Count - 1]);
        }

        private static T answer<T>(string what, object[] args)
        {
            record(what, args);
            if (typeof(T) == typeof(AndroidJavaObject)) { return (T)(object)new AndroidJavaObject(what, null); }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object implementing a Java interface; Java calls its methods by name through Invoke.</summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object r = m.Invoke(this, args);
            return r as AndroidJavaObject;
        }

        public override string ToString() { return "proxy " + javaInterface; }
    }

    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity) { AndroidJavaObject.record("AndroidJNI.PushLocalFrame", new object[] { capacity }); return 0; }
        public static IntPtr PopLocalFrame(IntPtr ptr) { AndroidJavaObject.record("AndroidJNI.PopLocalFrame", new object[] { ptr }); return IntPtr.Zero; }
    }
}
