using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

// This class is abstract since is only used to get specific derived classes for specific
// variable types.
// Leanplum stores the value as a comma delimited string, which is parsed to an array of T.
public abstract class ABVariableArray<T> : ABVariableBase
{
    /// <summary>
    /// Every element type is stored in Leanplum as one comma-joined string.
    /// </summary>
    protected LeanplumSDK.Var<string> m_internal_variable;
    protected T[] m_value_array;
    protected string m_unparsed_value;
    protected string m_unparsed_default_value;
    protected bool m_parse_is_dirty = true; // m_value_array needs to be reparsed
    protected bool m_value_is_dirty = true; // m_unparsed_value needs to be updated
    protected Action m_on_value_changed;

    public ABVariableArray(string name, T[] default_value)
    {
        if (!Singleton<ABVariableFileOverrides>.Instance.Loaded)
        {
            ABVariableFileOverrides.on_override_file_loaded_event += on_override_file_loaded_listener;
        }

        ABTestManager.instantiate();
        Name = name;
        DefaultValue = default_value;
        // Example: {1,2,3} becomes "1,2,3". A null default_value throws here, before the try.
        m_unparsed_default_value = string.Join(",", default_value.Select(x => x.ToString()).ToArray());
        m_parse_is_dirty = true;
        m_value_is_dirty = true;
        try
        {
            // On failure the variable stays unbound and reports its default string.
            m_internal_variable = LeanplumSDK.Var.Define(name, m_unparsed_default_value);

            var variable_override = Singleton<ABVariableFileOverrides>.Instance.get_string_variable_override(name);
            if (variable_override != null)
            {
                OverrideEnabled = true;
                m_unparsed_value = variable_override;
            }

            m_internal_variable.ValueChanged += var_value_changed_listener;
        }
        catch (Exception)
        {
        }

        ABVariableBase.add(this);
    }

    public T[] DefaultValue { get; private set; }
    public bool OverrideEnabled { get; protected set; }
    
    // Array bound values are required - we need size for assignment and this can and will only be set inside of this class
    public T[] Value
    {
        get
        {
            // Also reparses when the array is null, which covers a parse that returned null.
            if (m_parse_is_dirty || m_value_array == null)
            {
                m_parse_is_dirty = false;
                m_value_array = parse_values();
            }

            ABVariableFileOverrides.internal_log($"ABVariableArray<{typeof(T).ToString()}>: {Name} value request returning parsed value of: {UnparsedValue}, override enabled: {OverrideEnabled}", true);
            return m_value_array;
        }
    }

    public event Action OnValueChanged
    {
        add
        {
            m_on_value_changed += value;
        }

        remove
        {
            m_on_value_changed -= value;
        }
    }

    protected string UnparsedDefaultValue
    {
        get
        {
            return m_unparsed_default_value;
        }
    }

    protected string UnparsedValue
    {
        get
        {
            if (!OverrideEnabled && m_value_is_dirty)
            {
                m_unparsed_value = RawValue;
                m_value_is_dirty = false;
            }
            return m_unparsed_value;
        }
    }

    public string RawValue
    {
        get
        {
            //! This win32 bug is delayed type init and it's depending on this (for some reason) using error
            //! It may or may not be possible to fix this bug by default overloading in ABVariables constructor
            //! or whatever else is allowing this delayed expression - if you successfully fix it then 
            //! please refactor the type init to not rely on errors
            if (m_internal_variable != null)
            {
                try
                {
                    return m_internal_variable.Value;
                }
                catch (Exception)
                {
                }
            }
            return m_unparsed_default_value;
        }
    }

    /// <summary>
    /// With an override active, the parsed array is kept, so Leanplum changes don't replace it.
    /// </summary>
    protected void var_value_changed_listener()
    {
        m_value_is_dirty = true;
        if (!OverrideEnabled)
        {
            m_parse_is_dirty = true;
        }
        if (m_on_value_changed != null)
            m_on_value_changed();
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public void debug_set_value(object[] vals)
    {
        OverrideEnabled = true;
        m_unparsed_value = string.Join(",", vals.Select(x => x.ToString()).ToArray());
        m_parse_is_dirty = true;
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public void debug_clear_set_value()
    {
        OverrideEnabled = false;
        m_value_is_dirty = true;
        m_parse_is_dirty = true;
    }

    protected void on_override_file_loaded_listener()
    {
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;

        var variable_override = Singleton<ABVariableFileOverrides>.Instance.get_string_variable_override(Name);
        if (variable_override != null)
        {
            OverrideEnabled = true;
            m_unparsed_value = variable_override;
            m_value_is_dirty = true;
            m_parse_is_dirty = true;
        }
    }

    //Public virtual function so that the type can define how the string is parsed into the value
    //type
    protected abstract T[] parse_values();
}
