using System;

/// <summary>
/// An A/B number kept within the bounds it was declared with (ABVariableInt, ABVariableFloat); the
/// served value comes from Leanplum, or from the QA override file when that names it.
/// </summary>
public abstract class ABVariableRanged<T> : ABVariable<T> where T : struct, IComparable<T>
{
    protected ABVariableRanged(string name, T default_value, T? min_value, T? max_value) : base(name, default_value)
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

    public T? MinValue { get; private set; }
    public T? MaxValue { get; private set; }

    /// <summary>
    /// The served (or overridden) value kept within the bounds the variable was declared with.
    /// </summary>
    public override T Value
    {
        get
        {
            T value = base.Value;
            if (MinValue.HasValue && value.CompareTo(MinValue.Value) < 0)
            {
                value = MinValue.Value;
            }
            if (MaxValue.HasValue && value.CompareTo(MaxValue.Value) > 0)
            {
                value = MaxValue.Value;
            }
            return value;
        }
    }

    /// <summary> The override file's value for this variable, null when it names none. </summary>
    protected abstract T? get_file_override();

    protected override void on_override_file_loaded_listener()
    {
        ABVariableFileOverrides.on_override_file_loaded_event -= on_override_file_loaded_listener;
        apply_file_override();
    }

    private void apply_file_override()
    {
        T? override_value = get_file_override();
        if (override_value != null)
        {
            OverrideEnabled = true;
            m_value = override_value.Value;
        }
    }
}
