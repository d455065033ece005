using System;

public class ABVariableInt : ABVariable<int>
{
    public ABVariableInt(string name, int default_value) : this(name, default_value, null, null) {}

    public ABVariableInt(string name, int default_value, int? min_value, int? max_value) : base(name, default_value)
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

    public int? MinValue { get; private set; }
    public int? MaxValue { get; private set; }

    /// <summary>
    /// The served (or overridden) value kept within the bounds the variable was declared with.
    /// </summary>
    public override int Value
    {
        get { return Math.Min(Math.Max(base.Value, MinValue ?? int.MinValue), MaxValue ?? int.MaxValue); }
    }

    protected override void on_override_file_loaded_listener()
    {
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;
        apply_file_override();
    }

    private void apply_file_override()
    {
        var override_value = Singleton<ABVariableFileOverrides>.Instance.get_int_variable_override(Name);
        if (override_value != null)
        {
            OverrideEnabled = true;
            m_value = override_value.Value;
        }
    }
}
