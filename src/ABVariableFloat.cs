/// <summary>
/// A float A/B variable that ABVariableRanged keeps within its optional bounds.
/// </summary>
public class ABVariableFloat : ABVariableRanged<float>
{
    public ABVariableFloat(string name, float default_value) : this(name, default_value, null, null) {}

    public ABVariableFloat(string name, float default_value, float? min_value, float? max_value) : base(name, default_value, min_value, max_value) {}

    protected override float? get_file_override()
    {
        // Null when the file lacks Name or its text won't parse as an invariant-culture float.
        return Singleton<ABVariableFileOverrides>.Instance.get_float_variable_override(Name);
    }
}
