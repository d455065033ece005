/*
 * Parses the comma-delimited unparsed string into an int array, returning DefaultValue itself when
 * that string is null or empty.
 */
using System;
using UnityEngine;

public class ABVariableArrayInt : ABVariableArray<int>
{
    public ABVariableArrayInt(string name, params int[] default_value) : base(name, default_value) {}

    protected override int[] parse_values()
    {
        var str = UnparsedValue;
        var parsed_value = DefaultValue;
        if (!string.IsNullOrEmpty(str))
        {
            var val_substrings = str.Split(',');
            parsed_value = new int[val_substrings.Length];
            for (var i = 0; i < val_substrings.Length; ++i)
            {
                // Entries that int.TryParse rejects become 0, so "3,a,5" gives [3, 0, 5].
                int.TryParse(val_substrings[i], out parsed_value[i]);
            }
        }
        return parsed_value;
    }
}
