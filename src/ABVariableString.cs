/*
 * A string A/B variable bound to Leanplum whose QA file entry, once present, replaces the served
 * value and sets OverrideEnabled.
 */
using System;

public class ABVariableString : ABVariable<string>
{
    public ABVariableString(string name, string default_value) : base(name, default_value)
    {
        try
        {
            // As ABVariableBool: defined after the base constructor registered the variable.
            m_internal_variable = LeanplumSDK.Var.Define(name, default_value);
            apply_file_override();
            m_internal_variable.ValueChanged += var_value_changed_listener;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Detaches itself before applying, so a later load event doesn't apply the override again.
    /// </summary>
    protected override void on_override_file_loaded_listener()
    {
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;
        apply_file_override();
    }

    private void apply_file_override()
    {
        // An empty string in the file still overrides; only a name the file lacks gives null.
        var override_value = Singleton<ABVariableFileOverrides>.Instance.get_string_variable_override(Name);
        if (override_value != null)
        {
            OverrideEnabled = true;
            m_value = override_value;
        }
    }
}
