/*
 * Defines a bool Leanplum variable, applies any file override that is already loaded, and listens
 * for value changes; an override file loaded later is applied through the listener.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class ABVariableBool : ABVariable<bool>
{
    public ABVariableBool(string name, bool default_value) : base(name, default_value)
    {
        // Set internal variable and update value when variables are defined
        try
        {
            // Any exception in this block is swallowed; if Define throws, m_internal_variable
            // stays null and RawValue falls back to DefaultValue.
            m_internal_variable = LeanplumSDK.Var.Define(name, default_value);
            var override_value = Singleton<ABVariableFileOverrides>.Instance.get_bool_variable_override(name);
            if (override_value != null)
            {
                // With OverrideEnabled set, Value no longer reloads RawValue, so m_value keeps the
                // override.
                OverrideEnabled = true;
                m_value = (bool)override_value;
            }
            
            m_internal_variable.ValueChanged += var_value_changed_listener;
        }
        catch (Exception)
        {
        }
    }

    // To be called by reflection of ab test manager debug commands
    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public static void debug_set_value(string name, bool val)
    {
        // Unknown names and variables of another type fall through, and the call does nothing.
        var ab_variable_base = find(name);
        if (ab_variable_base != null && ab_variable_base is ABVariableBool)
        {
            ((ABVariableBool)ab_variable_base).debug_set_value(val);
        }
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    public void debug_set_value(bool val)
    {
        OverrideEnabled = true;
        m_value = val;
    }

    protected override void on_override_file_loaded_listener()
    {
        // Unsubscribes first, so this subscription handles only the first load event.
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;

        var override_value = Singleton<ABVariableFileOverrides>.Instance.get_bool_variable_override(Name);
        if (override_value != null)
        {
            OverrideEnabled = true;
            m_value = (bool)override_value;
        }
    }
}
