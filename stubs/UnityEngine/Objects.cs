// Engine stand-in: Unity's object model (Object, GameObject, Component, MonoBehaviour, ScriptableObject)
// as a plain in-process registry. It draws nothing; EngineLoop drives the per-frame messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        internal bool m_destroyed;
        public string name { get; set; }

        public Object() { name = GetType().Name; }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.m_destroyed;
            bool b_null = ReferenceEquals(b, null) || b.m_destroyed;
            if (a_null || b_null) { return a_null && b_null; }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && this == null); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        /// <summary>
        /// The delay t is ignored here and the object is destroyed at once; Unity waits t seconds
        /// and destroys it at the end of that frame.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) { return; }
            if (obj is GameObject go) { go.destroy_internal(); }
            else if (obj is Component c) { c.gameObject?.remove_component(c); c.destroy_component(); }
            else { obj.m_destroyed = true; }
        }
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) { return go.clone(); }
            if (original is ScriptableObject so) { return ScriptableObject.clone(so); }
            // A Component throws here, where Unity clones the component's whole GameObject and
            // returns the copy's matching component.
            throw new NotSupportedException("Instantiate of " + original.GetType());
        }

        internal static object copy_fields(object from, object to)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // As Unity: a script's private field without [SerializeField] keeps the new object's own value.
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && t.Assembly != typeof(Object).Assembly) { continue; }
                    object value = f.GetValue(from);
                    // Serialized lists and arrays are copied, not shared, as Unity does.
                    if (value is Array array) { value = array.Clone(); }
                    else if (value is IList && value.GetType().IsGenericType) { value = Activator.CreateInstance(value.GetType(), value); }
                    // Any reference other than these, such as a nested [Serializable] class
                    // instance, is shared with the original here; Unity gives the copy its own.
                    f.SetValue(to, value);
                }
            }
            return to;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        internal virtual void destroy_component() { m_destroyed = true; }
    }

    public class Transform : Component { }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) { return; }
                m_enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
                {
                    EngineLoop.send(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { throw new ArgumentNullException(nameof(routine)); }
            var c = new Coroutine(this, routine);
            m_coroutines.Add(c);
            c.step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.stop(); } }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) { c.stop(); } }
        internal override void destroy_component()
        {
            if (gameObject != null && gameObject.activeInHierarchy && enabled) { EngineLoop.send(this, "OnDisable"); }
            EngineLoop.send(this, "OnDestroy");
            StopAllCoroutines();
            base.destroy_component();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.awake();
            return so;
        }
        internal static ScriptableObject clone(ScriptableObject original)
        {
            var so = (ScriptableObject)copy_fields(original, Activator.CreateInstance(original.GetType(), true));
            so.name = original.name + "(Clone)";
            so.awake();
            return so;
        }
        internal void awake() { EngineLoop.send(this, "Awake"); EngineLoop.send(this, "OnEnable"); }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        private readonly List<Component> m_components = new List<Component>();
        internal bool m_is_prefab;

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) { AddComponent(t); }
        }
        internal GameObject(string name, bool is_prefab)
        {
            this.name = name;
            m_is_prefab = is_prefab;
            var t = new Transform();
            t.gameObject = this;
            m_components.Add(t);
            if (!is_prefab) { s_all.Add(this); }
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        /// <summary>
        /// Only being a prefab decides this here; there is no SetActive or parent chain as in
        /// Unity.
        /// </summary>
        public bool activeInHierarchy { get { return !m_is_prefab; } }
        /// <summary>
        /// Any string is accepted here, where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public static GameObject Find(string name)
        {
            foreach (var go in s_all) { if (go.name == name && !go.m_destroyed) { return go; } }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            m_components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                EngineLoop.send(mb, "Awake");
                if (mb.enabled && !mb.m_destroyed) { EngineLoop.send(mb, "OnEnable"); }
            }
            return c;
        }
        internal void add_prefab_component(Component c) { c.gameObject = this; c.name = name; m_components.Add(c); }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) { if (c is T t && !c.m_destroyed) { return t; } }
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components) { if (c is T t && !c.m_destroyed) { list.Add(t); } }
            return list.ToArray();
        }
        internal Component[] components { get { return m_components.ToArray(); } }
        internal void remove_component(Component c) { m_components.Remove(c); }

        public void SendMessage(string method_name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed) { received |= EngineLoop.send(mb, method_name, value, true); }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method_name + " has no receiver!");
            }
        }

        internal void destroy_internal()
        {
            foreach (var c in m_components.ToArray()) { c.destroy_component(); }
            m_components.Clear();
            m_destroyed = true;
            s_all.Remove(this);
        }

        internal GameObject clone()
        {
            // A prefab's copy keeps its name here, while Unity's Instantiate appends (Clone) to a
            // prefab's name too.
            var go = new GameObject(m_is_prefab ? name : name + "(Clone)", false);
            var map = new Dictionary<Component, Component>();
            var added = new List<Component>();
            foreach (var c in m_components)
            {
                if (c is Transform) { continue; }
                var copy = (Component)copy_fields(c, Activator.CreateInstance(c.GetType(), true));
                copy.gameObject = go;
                copy.name = go.name;
                go.m_components.Add(copy);
                map[c] = copy;
                added.Add(copy);
            }
            foreach (var copy in added)
            {
                for (var t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(copy) is Component r && map.TryGetValue(r, out var mapped)) { f.SetValue(copy, mapped); }
                    }
                }
            }
            foreach (var copy in added)
            {
                if (copy is MonoBehaviour mb) { EngineLoop.send(mb, "Awake"); if (mb.enabled) { EngineLoop.send(mb, "OnEnable"); } }
            }
            return go;
        }
    }
}
