/*
 * Wraps single named values, a generic IComparable T plus dedicated int, bool and float types, so
 * game code can react through on_changed_event. That event fires only when an assignment actually
 * changes the stored value. set_time_tracked_value_internal also records the change time, read
 * back through SecondsSinceLastChange. on_changed_listener copies another instance's value through
 * the same change check. The extension classes make get, set and timed set calls on a null
 * reference do nothing or return the type's default.
 */
using System;

/// <summary>
/// NamedValueGenericExtensions
/// </summary>
public static class NamedValueGenericExtensions
{
    /// <summary>
    /// On a null NamedValue&lt;T&gt;, these setters do nothing and get_value returns default(T).
    /// </summary>
    public static void set_time_tracked_value<T>(this NamedValue<T> source, T new_value) where T : IComparable
    {
        if (source != null)
        {
            source.set_time_tracked_value_internal(new_value);
        }
    }

    public static T get_value<T>(this NamedValue<T> source) where T : IComparable
    {
        if (source != null)
        {
            return source.Value;
        }

        return default(T);
    }

    public static void set_value<T>(this NamedValue<T> source, T new_value) where T : IComparable
    {
        if (source != null)
        {
            source.Value = new_value;
        }
    }
}

/// <summary>
/// NamedValueBase
/// </summary>
[Serializable]
public abstract class NamedValueBase
{
    public delegate void NamedValueAction(NamedValueBase named_value);

    public string Name
    {
        get { return m_name; }
        protected set { m_name = value; }
    }

    public virtual Type Type
    {
        get { return null; }
    }

    /// <summary>
    /// This only raises on_disconnect_event and unhooks nothing itself, so any detaching is left to
    /// the handlers.
    /// </summary>
    public void disconnect()
    {
        if (on_disconnect_event != null)
        {
            on_disconnect_event(this);
        }
    }

    /// <summary>
    /// Only set_time_tracked_value_internal stamps m_last_change_time; plain Value assignments
    /// don't. Stamped at 10.0 and read at 12.5, it returns 2.5, and if never stamped it equals
    /// Time.time.
    /// </summary>
    public float SecondsSinceLastChange
    {
        get
        {
            return (UnityEngine.Time.time - m_last_change_time);
        }
    }

    protected float m_last_change_time;
    /// <summary>
    /// These are plain public delegate fields, so assigning with = replaces every earlier handler.
    /// </summary>
    public NamedValueAction on_changed_event;
    public NamedValueAction on_disconnect_event;
    protected NamedValueBase()
    {
    }

    [UnityEngine.SerializeField]
    private string m_name = string.Empty;
}

/// <summary>
/// NamedValue
/// Generic named in game value, with events for game code to hook into.
/// </summary>
[Serializable]
public class NamedValue<T> : NamedValueBase where T : IComparable
{
    [UnityEngine.SerializeField]
    private T m_value = default(T);

    /// <summary>
    /// Assigning through Value here reaches no handler, since none can be attached yet.
    /// </summary>
    public NamedValue(string name, T default_value = default(T))
    {
        Name = name;
        Value = default_value;
    }

    public T Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // Change detection uses Equals. When the stored value is null, which is possible only
            // for a reference T, every assignment counts as a change and fires the event,
            // including assigning null again.
            if (m_value == null || m_value.Equals(value) == false)
            {
                m_value = value;

                if (on_changed_event != null)
                {
                    on_changed_event(this);
                }
            }
        }
    }

    public void set_time_tracked_value_internal(T new_value)
    {
        Value = new_value;
        m_last_change_time = UnityEngine.Time.time;
    }

    public static implicit operator T(NamedValue<T> cast_from)
    {
        return cast_from.Value;
    }

    /// <summary>
    /// The value is copied through the setter, so on_changed_event fires here only if it differs.
    /// </summary>
    public void on_changed_listener(NamedValue<T> update_from)
    {
        Value = update_from.Value;
    }

    // NamedValue
    public override Type Type
    {
        get
        {
            // This reports the runtime type of the current value, which may be a subtype of T,
            // unlike the fixed typeof results of the concrete classes.
            return Value.GetType();
        }
    }
}

/// <summary>
/// NamedValueInt
/// </summary>
[Serializable]
public class NamedValueInt : NamedValueBase
{
    [UnityEngine.SerializeField]
    private int m_value;

    public NamedValueInt(string name, int initial_value = 0)
    {
        Name = name;
        Value = initial_value;
    }

    public int Value
    {
        get
        {
            return m_value;
        }
        set
        {
            if (m_value != value)
            {
                m_value = value;
                if (on_changed_event != null)
                {
                    on_changed_event(this);
                }
            }
        }
    }

    public void set_time_tracked_value_internal(int new_value)
    {
        Value = new_value;
        m_last_change_time = UnityEngine.Time.time;
    }

    public static implicit operator int(NamedValueInt cast_from)
    {
        return cast_from.Value;
    }

    public void on_changed_listener(NamedValueInt update_from)
    {
        Value = update_from.Value;
    }

    // NamedValue
    public override Type Type
    {
        get
        {
            return typeof(int);
        }
    }
}

/// <summary>
/// NamedValueBool
/// </summary>
[Serializable]
public class NamedValueBool : NamedValueBase
{
    [UnityEngine.SerializeField]
    private bool m_value;

    public NamedValueBool(string name, bool initial_value = false)
    {
        Name = name;
        Value = initial_value;
    }

    public bool Value
    {
        get
        {
            return m_value;
        }
        set
        {
            if (m_value != value)
            {
                m_value = value;

                if (on_changed_event != null)
                {
                    on_changed_event(this);
                }
            }
        }
    }

    public void set_time_tracked_value_internal(bool new_value)
    {
        Value = new_value;
        m_last_change_time = UnityEngine.Time.time;
    }

    /// <summary>
    /// This goes through the null-safe extension, so a null NamedValueBool converts to false, and a
    /// null NamedValueFloat likewise converts to 0.
    /// </summary>
    public static implicit operator bool(NamedValueBool cast_from)
    {
        return cast_from.get_value();
    }

    public void on_changed_listener(NamedValueBool update_from)
    {
        Value = update_from.get_value();
    }

    // NamedValue
    public override Type Type
    {
        get
        {
            return typeof(bool);
        }
    }
}

/// <summary>
/// NamedValueBoolExtensions
/// </summary>
public static class NamedValueBoolExtensions
{
    public static void set_time_tracked_value(this NamedValueBool source, bool new_value)
    {
        if (source != null)
        {
            source.set_time_tracked_value_internal(new_value);
        }
    }

    public static bool get_value(this NamedValueBool source)
    {
        if (source != null)
        {
            return source.Value;
        }

        return false;
    }

    public static void set_value(this NamedValueBool source, bool new_value)
    {
        if (source != null)
        {
            source.Value = new_value;
        }
    }
}

/// <summary>
/// NamedValueFloat
/// </summary>
[Serializable]
public class NamedValueFloat : NamedValueBase
{
    [UnityEngine.SerializeField]
    private float m_value;

    public NamedValueFloat(string name, float initial_value = 0.0f)
    {
        Name = name;
        Value = initial_value;
    }

    public float Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // The comparison is exact, so tiny differences still fire the event; NaN never equals
            // itself, so assigning NaN fires every time.
            if (m_value != value)
            {
                m_value = value;

                if (on_changed_event != null)
                {
                    on_changed_event(this);
                }
            }
        }
    }

    public void set_time_tracked_value_internal(float new_value)
    {
        Value = new_value;
        m_last_change_time = UnityEngine.Time.time;
    }

    public static implicit operator float(NamedValueFloat cast_from)
    {
        return cast_from.get_value();
    }

    public void on_changed_listener(NamedValueFloat update_from)
    {
        Value = update_from.get_value();
    }

    // NamedValue
    public override Type Type
    {
        get
        {
            return typeof(float);
        }
    }
}

/// <summary>
/// NamedValueFloatExtensions
/// </summary>
public static class NamedValueFloatExtensions
{
    public static void set_time_tracked_value(this NamedValueFloat source, float new_value)
    {
        if (source != null)
        {
            source.set_time_tracked_value_internal(new_value);
        }
    }

    public static float get_value(this NamedValueFloat source)
    {
        if (source != null)
        {
            return source.Value;
        }

        return 0f;
    }

    public static void set_value(this NamedValueFloat source, float new_value)
    {
        if (source != null)
        {
            source.Value = new_value;
        }
    }
}
