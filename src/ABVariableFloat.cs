using System;

public class ABVariableFloat : ABVariable<float>
{
    public ABVariableFloat(string name, float default_value) : this(name, default_value, null, null) {}

    public ABVariableFloat(string name, float default_value, float? min_value, float? max_value) : base(name, default_value)
    {
        MinValue = min_value;
        MaxValue = max_value;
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

    public float? MinValue { get; private set; }
    public float? MaxValue { get; private set; }

    /// <summary>
    /// The served (or overridden) value kept within the bounds the variable was declared with.
    /// </summary>
    public override float Value
    {
        get { return Math.Min(Math.Max(base.Value, MinValue ?? float.MinValue), MaxValue ?? float.MaxValue); }
    }

    protected override void on_override_file_loaded_listener()
    {
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;
        apply_file_override();
    }

    private void apply_file_override()
    {
        var override_value = Singleton<ABVariableFileOverrides>.Instance.get_float_variable_override(Name);
        if (override_value != null)
        {
            OverrideEnabled = true;
            m_value = override_value.Value;
        }
    }
}
