/// <summary>
/// An int A/B variable that ABVariableRanged keeps within its optional bounds.
/// </summary>
public class ABVariableInt : ABVariableRanged<int>
{
    public ABVariableInt(string name, int default_value) : this(name, default_value, null, null) {}

    public ABVariableInt(string name, int default_value, int? min_value, int? max_value) : base(name, default_value, min_value, max_value) {}

    protected override int? get_file_override()
    {
        // Null when the file lacks Name or its text, e.g. "2.5", isn't an integer.
        return Singleton<ABVariableFileOverrides>.Instance.get_int_variable_override(Name);
    }
}
