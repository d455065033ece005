/*
 * Splits the unparsed string on commas, returning DefaultValue itself when it is null or empty;
 * entries keep their spaces, so "a, b" gives "a" and " b".
 */
using System;
using UnityEngine;

public class ABVariableArrayString : ABVariableArray<string>
{
    public ABVariableArrayString(string name, params string[] default_value) : base(name, default_value) {}

    protected override string[] parse_values()
    {
        var str = UnparsedValue;
        var parsed_value = DefaultValue;
        if (!string.IsNullOrEmpty(str))
        {
            parsed_value = str.Split(',');
        }
        return parsed_value;
    }
}
