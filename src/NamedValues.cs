/*
 * Holds named, observable values of several kinds and a registry that finds them by name. Each
 * value class wraps one serialized field behind a Value property that raises on_changed_event only
 * when the stored value changes, and offers on_changed_listener so one instance can mirror
 * another. The extension classes make get, set and time-tracked set tolerate a null instance by
 * returning a default or doing nothing. NamedValueRegistry keeps one dictionary per kind plus one
 * for any NamedValueBase; its setters create an entry on first use and update it in place
 * afterwards, and lookup by name searches the dictionaries in a fixed order. NamedValueUtility
 * adds array resizing and validity checks that log warnings.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class NamedValueIntExtensions
{
	/// <summary>
	/// A null source reads as 0, the same as a stored 0, so callers can't tell them apart.
	/// </summary>
	public static int get_value(this NamedValueInt source)
    {
        if (source != null)
            return source.Value;
        else
            return 0;
    }
    public static void set_value(this NamedValueInt source, int new_value)
    {
        // Writing through a null reference is silently dropped.
        if (source != null)
            source.Value = new_value;
    }
    
    // Sets the value and records the time of the change
    public static void set_time_tracked_value(this NamedValueInt source, int new_value)
    {
        // A null source is ignored, so no time is recorded either.
        if (source != null)
            source.set_time_tracked_value_internal(new_value);
    }
}

/// <summary>
/// The SerializeField backing field lets Unity store the GameObject reference; the name, change
/// event and last change time come from NamedValueBase.
/// </summary>
[Serializable]
public class NamedValueObject : NamedValueBase
{
	public NamedValueObject(string name, GameObject initial_value = null)
    {
        Name = name;
        // Assigned through the setter, so the change check applies; a null initial value matches
        // the null field and raises nothing.
        Value = initial_value;
    }

    [SerializeField]
    private GameObject m_value = null;

    public GameObject Value
    {
        get
        {
            return m_value;
        }

        set
        {
            // Uses UnityEngine.Object equality, under which a destroyed object equals null.
            // Raising only on a real change also ends the chain when two values mirror each other
            // through on_changed_listener: the second write finds the value already equal and
            // stops.
            if (m_value != value)
            {
                m_value = value;
                
                // Send the event for this named value since it has a new value
                if (on_changed_event != null)
                    on_changed_event(this);
            }
        }
    }
    
    // Can be overriden in dervived classes to help with the UI
    public override System.Type Type
    {
        get { return typeof(GameObject); }
    }

    public static implicit operator GameObject(NamedValueObject cast_from)
    {
        // Throws a NullReferenceException for a null instance, unlike the get_value extension,
        // which returns null.
        return cast_from.Value;
    }

	/// <summary>
	/// Reads update_from.Value directly, so a null sender throws.
	/// </summary>
	public void on_changed_listener(NamedValueObject update_from)
    {
        // A NamedValue of the same type has been updated, update this guys value too
        Value = update_from.Value;
    }
    
    // Sets the value and records the time of the change
    public void set_time_tracked_value_internal(GameObject new_value)
    {
        Value = new_value;
        // The time is recorded even when the setter found the same value and raised no event, so
        // it marks the last write, not the last change.
        m_last_change_time = Time.time;
    }
}

public static class NamedValueObjectExtensions
{
	public static GameObject get_value(this NamedValueObject source)
    {
        if (source != null)
            return source.Value;
        else
            return null;
    }
    public static void set_value(this NamedValueObject source, GameObject new_value)
    {
        if (source != null)
            source.Value = new_value;
    }
    
    // Sets the value and records the time of the change
    public static void set_time_tracked_value(this NamedValueObject source, GameObject new_value)
    {
        if (source != null)
            source.set_time_tracked_value_internal(new_value);
    }
}

// This singleton class is the entry point to the NamedValueRegistry system
public class NamedValueRegistry
{
    /// <summary>
    /// Public, so separate registries can exist beside Root; they share no entries with it.
    /// </summary>
    public NamedValueRegistry()
    {

    }

    // Singleton root
    private static NamedValueRegistry s_root = new NamedValueRegistry();
    /// <summary>
    /// Created once by the static initializer, so Root is never null.
    /// </summary>
    public static NamedValueRegistry Root
    {
        get { return s_root; }
    }
    
    private const string ROOT_REGISTRY_NAME = "RootNamedValueRegistry";

    /// <summary>
    /// Each kind has its own dictionary, so one name may be held in several of them at once;
    /// get_named_value then returns whichever it checks first.
    /// </summary>
    private Dictionary<string, NamedValueInt> m_int_values = new Dictionary<string, NamedValueInt>();
    private Dictionary<string, NamedValueFloat> m_float_values = new Dictionary<string, NamedValueFloat>();
    private Dictionary<string, NamedValueString> m_string_values = new Dictionary<string, NamedValueString>();
    private Dictionary<string, NamedValueObject> m_object_values = new Dictionary<string, NamedValueObject>();
    private Dictionary<string, NamedValueTexture> m_texture_values = new Dictionary<string, NamedValueTexture>();
    private Dictionary<string, NamedValueBool> m_bool_values = new Dictionary<string, NamedValueBool>();
    
    // Any class that derives from NamedValueBase can get written this way
    private Dictionary<string, NamedValueBase> m_named_values = new Dictionary<string, NamedValueBase>();
    
    //+ Int    
    public int get_int(string name)
    {
        NamedValueInt found_name_value = null;
        
        // A missing name returns 0, indistinguishable from a stored 0.
        if (m_int_values.TryGetValue(name, out found_name_value))
            return found_name_value.get_value();
        else
            return 0;
    }
    
    // Sets a value in the Registry, returns the reference getting written to
    public NamedValueInt set_int(string name, int value_in = 0)
    {
        NamedValueInt found_name_value = null;
        
        // An existing entry is updated in place, so references returned earlier, and listeners on
        // them, stay valid and see the change event. Calling set_int(name) with no value resets an
        // existing entry to 0.
        if (m_int_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueInt(name, value_in);
            m_int_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_int(string name)
    {
        // Only drops the registry's reference; code already holding the returned NamedValueInt
        // keeps using it, detached from the registry.
        return m_int_values.Remove(name);
    }

    //+ Bool    
    public bool get_bool(string name)
    {
        NamedValueBool found_name_value = null;

        if (m_bool_values.TryGetValue(name, out found_name_value))
            return found_name_value.get_value();
        else
            return false;
    }
    
    // Sets a value in the Registry, returns the reference getting written to
    public NamedValueBool set_bool(string name, bool value_in = false)
    {
        NamedValueBool found_name_value = null;
        
        if (m_bool_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueBool(name, value_in);
            m_bool_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_bool(string name)
    {
        return m_bool_values.Remove(name);
    }

    //+ Float    
    public float get_float(string name)
    {
        NamedValueFloat found_name_value = null;
        
        if (m_float_values.TryGetValue(name, out found_name_value))
            return found_name_value.get_value();
        else
            return 0.0f;
    }
    
    // Sets a value in the Registry, returns the reference getting written to
    public NamedValueFloat set_float(string name, float value_in = 0.0f)
    {
        NamedValueFloat found_name_value = null;
        
        if (m_float_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueFloat(name, value_in);
            m_float_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_float(string name)
    {
        return m_float_values.Remove(name);
    }

    //+ String    
    public string get_string(string name)
    {
        NamedValueString found_name_value = null;
        
        // A missing name gives string.Empty, while a stored null comes back as null.
        if (m_string_values.TryGetValue(name, out found_name_value))
            return found_name_value.get_value();
        else
            return string.Empty;
    }
    
    // Sets a value in the Registry, returns the reference getting written to
    public NamedValueString set_string(string name, string value_in = "")
    {
        NamedValueString found_name_value = null;
        
        // The string setter treats a null current value as changed, so writing null over null
        // still raises the change event.
        if (m_string_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueString(name, value_in);
            m_string_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_string(string name)
    {
        return m_string_values.Remove(name);
    }

    //+ GameObject    
    public GameObject get_object(string name)
    {
        NamedValueObject found_name_value = null;
        
        // A destroyed GameObject still comes back as the stored reference, which compares equal to
        // null under Unity's equality.
        if (m_object_values.TryGetValue(name, out found_name_value))
            return found_name_value.get_value();
        else
            return null;
    }
    
    // Sets a value in the Registry, returns the reference getting written to
    public NamedValueObject set_object(string name, GameObject value_in = null)
    {
        NamedValueObject found_name_value = null;
        
        if (m_object_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueObject(name, value_in);
            m_object_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_object(string name)
    {
        return m_object_values.Remove(name);
    }
    
    //+ Texture    
    public NamedValueTexture set_texture(string name, Texture value_in = null)
    {
        NamedValueTexture found_name_value = null;
        
        if (m_texture_values.TryGetValue(name, out found_name_value))
            found_name_value.set_value(value_in);
        else
        {
            found_name_value = new NamedValueTexture(name, value_in);
            m_texture_values[name] = found_name_value; 
        }
            
        return found_name_value;
    }

    public bool remove_texture(string name)
    {
        return m_texture_values.Remove(name);
    }

    //+ NamedValue<T>    
    public NamedValueBase set_named_value(NamedValueBase value_in)
    {
        // When setting using this way, force override.
        m_named_values[value_in.Name] = value_in;
            
        // Replaces any entry with the same name, so the earlier instance leaves the registry; a
        // null value_in throws on reading Name. The lookup hands back value_in itself.
        return m_named_values[value_in.Name];
    }
    //+ NamedValueBase    
    public bool remove_named_value(string name)
    {
        return m_named_values.Remove(name);
    }
    
    /// <summary>
    /// Always creates a fresh NamedValue&lt;T&gt; holding default(T) and replaces any entry of that
    /// name, so earlier references and their listeners are cut off, whereas the typed setters
    /// update in place.
    /// </summary>
    public NamedValue<T> set_named_value<T>(string name) where T: IComparable
    {
        return (NamedValue<T>)set_named_value(new NamedValue<T>(name, default(T)));
    }
    
    /// <summary>
    /// Search order is generic, int, bool, float, string, GameObject, texture; the first dictionary
    /// holding the name wins, so a generic entry hides a typed one with the same name. Returns null
    /// when no dictionary has it.
    /// </summary>
    public NamedValueBase get_named_value(string name)
    {
        NamedValueBase found_name_value = null;
        
        // First check the generic values dictionary
        if (m_named_values.TryGetValue(name, out found_name_value))
            return found_name_value;

        // Check the specialized values...
        
        // Int
        NamedValueInt found_int_value = null;

        if (m_int_values.TryGetValue(name, out found_int_value))
            return found_int_value;
            
        // Bool
        NamedValueBool found_bool_value = null;
        
        if (m_bool_values.TryGetValue(name, out found_bool_value))
            return found_bool_value;

        // Float
        NamedValueFloat found_float_value = null;
        
        if (m_float_values.TryGetValue(name, out found_float_value))
            return found_float_value;

        // String
        NamedValueString found_string_value = null;
        
        if (m_string_values.TryGetValue(name, out found_string_value))
            return found_string_value;
        
        // GameObject
        NamedValueObject found_go_value = null;
        
        if (m_object_values.TryGetValue(name, out found_go_value))
            return found_go_value;
        
        // Texture
        NamedValueTexture found_tex_value = null;
        
        if (m_texture_values.TryGetValue(name, out found_tex_value))
            return found_tex_value;

        return null;
    }
    
    public T get_named_value<T>(string name) where T: IComparable
    {
        NamedValueBase found_base_named_value = get_named_value(name);
        
        if (found_base_named_value != null)
        {
            // The as cast yields null when the entry is not a NamedValue<T>, so a missing name and
            // a type mismatch both give default(T).
            NamedValue<T> found_t_value = found_base_named_value as NamedValue<T>;
            
            if (found_t_value != null)
                return found_t_value.get_value();
        }
        
        return default(T);
    }
    
    /// <summary>
    /// Returns null for a missing name, for a null or destroyed GameObject or texture, and for any
    /// entry that is none of the six kinds checked below.
    /// </summary>
    public string get_named_value_data_as_string(string name)
    {
        NamedValueBase found_base_named_value = get_named_value(name);
        
        if (found_base_named_value == null)
            return null;
        
        // Float
        NamedValueFloat found_float_value = found_base_named_value as NamedValueFloat;
        
        // float.ToString uses the current culture, so 1.5 may come out as 1,5.
        if (found_float_value != null)
            return found_float_value.get_value().ToString();

        // Int
        NamedValueInt found_int_value = found_base_named_value as NamedValueInt;
        
        if (found_int_value != null)
            return found_int_value.get_value().ToString();
    
        // String
        NamedValueString found_string_value = found_base_named_value as NamedValueString;
        
        if (found_string_value != null)
            return found_string_value.get_value();
                
        // Bool
        NamedValueBool found_bool_value = found_base_named_value as NamedValueBool;
        
        if (found_bool_value != null)
            return found_bool_value.get_value().ToString();
        
        // GameObject
        NamedValueObject found_object_value = found_base_named_value as NamedValueObject;
        
        if (found_object_value != null)
            return found_object_value.get_value()?found_object_value.get_value().ToString():null;
        
        // Texture
        NamedValueTexture found_texture_value = found_base_named_value as NamedValueTexture;
        
        if (found_texture_value != null)
            return found_texture_value.get_value()?found_texture_value.get_value().ToString():null;

        // Ugh fell through, user will have to find it themselves    
        return null;
    }
    
    // Enumerates the names of all registered values, generic ones first
    public IEnumerable<string> get_named_value_names()
    {
        // A lazy iterator: changing the registry while a caller is still enumerating makes the
        // next step throw InvalidOperationException. A name held in several dictionaries is
        // yielded once for each.
        foreach (KeyValuePair<string, NamedValueBase> kvp in m_named_values) 
        {
            yield return kvp.Key;
        }
        
        foreach (KeyValuePair<string, NamedValueInt> kvp in m_int_values) 
        {
            yield return kvp.Key;
        }

        foreach (KeyValuePair<string, NamedValueBool> kvp in m_bool_values) 
        {
            yield return kvp.Key;
        }
        
        foreach (KeyValuePair<string, NamedValueFloat> kvp in m_float_values) 
        {
            yield return kvp.Key;
        }
        
        foreach (KeyValuePair<string, NamedValueString> kvp in m_string_values) 
        {
            yield return kvp.Key;
        }
        
        foreach (KeyValuePair<string, NamedValueObject> kvp in m_object_values) 
        {
            yield return kvp.Key;
        }
        
        foreach (KeyValuePair<string, NamedValueTexture> kvp in m_texture_values) 
        {
            yield return kvp.Key;
        }
    }
}

/// <summary>
/// Same shape as NamedValueObject, but its setter compares string contents instead of Unity object
/// identity.
/// </summary>
[Serializable]
public class NamedValueString : NamedValueBase
{
	public NamedValueString(string name, string initial_value = null)
    {
        Name = name;
        Value = initial_value;
    }

    [SerializeField]
    private string m_value = null;

    public string Value
    {
        get
        {
            return m_value;
        }

        set
        {
            // Equals compares contents ordinally, so an equal string in another instance raises
            // nothing. A null current value always counts as a change, so the constructor's
            // assignment and any write over null raise the event even when the new value is null
            // too.
            if (m_value == null || !m_value.Equals(value))
            {
                m_value = value;
                
                // Send the event for this named value since it has a new value
                if (on_changed_event != null)
                    on_changed_event(this);
            }
        }
    }
    
    // Can be overriden in dervived classes to help with the UI
    public override System.Type Type
    {
        get { return typeof(string); }
    }

    public static implicit operator string(NamedValueString cast_from)
    {
        return cast_from.Value;
    }

	public void on_changed_listener(NamedValueString update_from)
    {
        // A NamedValue of the same type has been updated, update this guys value too
        Value = update_from.Value;
    }
    
    // Sets the value and records the time of the change
    public void set_time_tracked_value_internal(string new_value)
    {
        Value = new_value;
        m_last_change_time = Time.time;
    }
}

public static class NamedValueStringExtensions
{
	public static string get_value(this NamedValueString source)
    {
        // A null source reads as string.Empty, unlike a stored null, which reads as null.
        if (source != null)
            return source.Value;
        else
            return string.Empty;
    }
    public static void set_value(this NamedValueString source, string new_value)
    {
        if (source != null)
            source.Value = new_value;
    }
    
    // Sets the value and records the time of the change
    public static void set_time_tracked_value(this NamedValueString source, string new_value)
    {
        if (source != null)
            source.set_time_tracked_value_internal(new_value);
    }
}

/// <summary>
/// Texture counterpart of NamedValueObject, with the same Unity equality in its setter and the same
/// null handling.
/// </summary>
[Serializable]
public class NamedValueTexture : NamedValueBase
{
	public NamedValueTexture(string name, Texture initial_value = null)
    {
        Name = name;
        Value = initial_value;
    }

    [SerializeField]
    private Texture m_value = null;

    public Texture Value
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
                
                // Send the event for this named value since it has a new value
                if (on_changed_event != null)
                    on_changed_event(this);
            }
        }
    }
    
    // Can be overriden in dervived classes to help with the UI
    public override System.Type Type
    {
        get { return typeof(Texture); }
    }

    public static implicit operator Texture(NamedValueTexture cast_from)
    {
        return cast_from.Value;
    }

	public void on_changed_listener(NamedValueTexture update_from)
    {
        // A NamedValue of the same type has been updated, update this guys value too
        Value = update_from.Value;
    }
    
    // Sets the value and records the time of the change
    public void set_time_tracked_value_internal(Texture new_value)
    {
        Value = new_value;
        // Recorded even if the setter raised nothing, as in the other value classes.
        m_last_change_time = Time.time;
    }
}

public static class NamedValueTextureExtensions
{
	public static Texture get_value(this NamedValueTexture source)
    {
        if (source != null)
            return source.Value;
        else
            return null;
    }
    public static void set_value(this NamedValueTexture source, Texture new_value)
    {
        if (source != null)
            source.Value = new_value;
    }
    
    // Sets the value and records the time of the change
    public static void set_time_tracked_value(this NamedValueTexture source, Texture new_value)
    {
        if (source != null)
            source.set_time_tracked_value_internal(new_value);
    }
}

/// <summary>
/// Static helpers only; the class holds no state.
/// </summary>
public class NamedValueUtility
{
    // Resizes the array by delta (positive or negative), keeping the existing
    // entries that still fit; the size never goes below 0
    public static void resize_array<T>(ref T[] array, int delta)
    {
        // array must not be null. With 5 entries, delta -2 gives 3 that keep indices 0 to 2; delta
        // +2 gives 7, with indices 5 and 6 set to default(T); delta -9 gives an empty array.
        int old_size = array.Length;
        int new_size = Mathf.Max(0, old_size + delta);

        T[] new_array = new T[new_size];

        for (int old_index = 0; old_index < Mathf.Min(new_size, old_size); old_index++)
        {
            new_array[old_index] = array[old_index];
        }
        
        // The ref parameter lets the caller's variable point at the new array; other references to
        // the old array still see the old one.
        array = new_array;
    }

    // Check that the array is not null, not empty and that every entry is not null
    public static bool validity_check_array<T>(T[] array, UnityEngine.Object context = null, bool output_debug_logs = true) where T: class
    {
        // context goes to each warning so the Unity editor can highlight that object when the log
        // entry is selected.
        if (array == null)
        {
            if (output_debug_logs)
                UnityEngine.Debug.LogWarning("array is null!", context);
            return false;
        }
        
        if (array.Length == 0)
        {
            if (output_debug_logs)
                UnityEngine.Debug.LogWarning("array.Length == 0!", context);
            return false;
        }

        // Stops at the first null and reports only its index.
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == null)
            {
                if (output_debug_logs)
                    UnityEngine.Debug.LogWarning("array[" + i.ToString() + "] is null", context);

                return false;
            }
        }
        
        return true;
    }
    
    // Check that the array is not null, not empty and that every entry is at least min_value
    public static bool validity_check_array<T>(T[] array, T min_value, UnityEngine.Object context = null, bool output_debug_logs = true) where T: struct, IComparable
    {
        if (array == null)
        {
            if (output_debug_logs)
                UnityEngine.Debug.LogWarning("array is null!", context);
            return false;
        }
        
        if (array.Length == 0)
        {
            if (output_debug_logs)
                UnityEngine.Debug.LogWarning("array.Length == 0!", context);
            return false;
        }

        for (int i = 0; i < array.Length; i++)
        {
            // With logging on, a failing element logs twice: the general warning from
            // validity_check, then this one with its index. For [3, -1, 5] with min 0, the check
            // stops at index 1 and logs array[1] < 0.
            if (validity_check(array[i], min_value, context, output_debug_logs) == false)
            {
                if (output_debug_logs)
                    UnityEngine.Debug.LogWarning("array[" + i.ToString() + "] < " + min_value.ToString(), context);

                return false;                
            }
        }
        
        return true;
    }
    
    // Check that the value is not below min_value
    public static bool validity_check<T>(T value, T min_value, UnityEngine.Object context = null, bool output_debug_logs = true) where T: struct, IComparable
    {
        // Only strictly smaller values fail, so a value equal to min_value passes; a float NaN
        // compared with a non-NaN minimum sorts below it in CompareTo and fails.
        if (value.CompareTo(min_value) < 0)
        {
            if (output_debug_logs)
                UnityEngine.Debug.LogWarning("Value is below min_value!", context);
            return false;
        }
        
        return true;
    }
        
}
