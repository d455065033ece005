using System;
using System.Diagnostics;
using UnityEngine;

// The abstract interface for ABVariable to allow a virtual properties for Value
public abstract class ABVariable<T> : ABVariableBase
{
    /// <summary>
    /// Stays null when the subclass's Define call throws; RawValue then falls back to DefaultValue.
    /// </summary>
    protected LeanplumSDK.Var<T> m_internal_variable;
    protected T m_value = default(T);
    protected bool m_value_is_dirty = true;
    protected Action m_on_value_changed;

    protected ABVariable(string name, T default_value)
    {
        // When the override file is not loaded yet, the variable waits for it; the subclass reads
        // any override itself.
        if (!Singleton<ABVariableFileOverrides>.Instance.Loaded)
        {
            ABVariableFileOverrides.on_override_file_loaded_event += on_override_file_loaded_listener;
        }

        ABTestManager.instantiate();
        Name = name;
        DefaultValue = default_value;
        m_value_is_dirty = true;

        // Registry keys must be unique; a second variable with the same name throws here.
        ABVariableBase.add(this);
    }

    public T DefaultValue { get; private set; }
    public bool OverrideEnabled { get; protected set; }
    
    public virtual T Value
    {
        get
        {
            // An override fixes m_value; otherwise it is re-read from RawValue only after a change
            // marks it dirty.
            if (!OverrideEnabled && m_value_is_dirty)
            {
                m_value = RawValue;
                m_value_is_dirty = false;
            }

            ABVariableFileOverrides.internal_log($"ABVariable<{typeof(T).ToString()}>: {Name} value request returning value: {m_value}, override enabled: {OverrideEnabled}", true);
            return m_value;
        }
    }

    public T RawValue
    {
        get
        {
            // This win32 bug is delayed type init and it's depending on this (for some reason) using error
            // It may or may not be possible to fix this bug by default overloading in ABVariables constructor
            // or whatever else is allowing this delayed expression - if you successfully fix it then 
            // please refactor the type init to not rely on errors
            if (m_internal_variable != null)
            {
                try
                {
                    // The SDK can throw while its types are not yet ready; any failure falls back
                    // to the code default.
                    return m_internal_variable.Value;
                }
                catch (Exception)
                {
                }
            }
            return DefaultValue;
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

    protected virtual void var_value_changed_listener()
    {
        m_value_is_dirty = true;
        if (m_on_value_changed != null)
            m_on_value_changed();
    }

    public override string ToString()
    {
        return string.Format("ABVariable: {0}\nType: <{1}>\nValue: {2}\nInternal: {3}\nDefault: {4}",
            Name,
            typeof(T).ToString(),
            Value,
            m_internal_variable != null ? RawValue.ToString() : "(null)",
            DefaultValue);
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public void debug_set_value(T val)
    {
        OverrideEnabled = true;
        m_value = val;
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public virtual void debug_clear_set_value()
    {
        // The next Value read pulls the Leanplum value again.
        OverrideEnabled = false;
        m_value_is_dirty = true;
    }

    protected abstract void on_override_file_loaded_listener();
}
