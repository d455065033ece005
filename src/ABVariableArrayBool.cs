/*
 * Parses the comma-delimited unparsed string into a bool array, returning DefaultValue itself when
 * that string is null or empty.
 */
using System;
using UnityEngine;

public class ABVariableArrayBool : ABVariableArray<bool>
{
    public ABVariableArrayBool(string name, params bool[] default_value) : base(name, default_value) {}

    protected override bool[] parse_values()
    {
        var str = UnparsedValue;
        var parsed_value = DefaultValue;
        if (!string.IsNullOrEmpty(str))
        {
            var val_substrings = str.Split(',');
            parsed_value = new bool[val_substrings.Length];
            for (var i = 0; i < val_substrings.Length; ++i)
            {
                // Entries that bool.TryParse rejects stay false, so "true,x" gives [true, false].
                bool.TryParse(val_substrings[i], out parsed_value[i]);
            }
        }
        return parsed_value;
    }
}
