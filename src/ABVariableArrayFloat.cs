using System;
using System.Globalization;
using UnityEngine;

public class ABVariableArrayFloat : ABVariableArray<float>
{
    public ABVariableArrayFloat(string name, params float[] default_value) : base(name, default_value) {}

    /// <summary>
    /// An empty or null string gives DefaultValue itself. Entries that fail to parse become 0;
    /// parsing uses the invariant culture.
    /// </summary>
    protected override float[] parse_values()
    {
        var str = UnparsedValue;
        var parsed_value = DefaultValue;
        if (!string.IsNullOrEmpty(str))
        {
            var val_substrings = str.Split(',');
            parsed_value = new float[val_substrings.Length];
            for (var i = 0; i < val_substrings.Length; ++i)
            {
                float.TryParse(val_substrings[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed_value[i]);
            }
        }
        return parsed_value;
    }
}
