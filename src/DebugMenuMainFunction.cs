/*
 * Declares a single-use method attribute holding a label, a priority and allowed state names.
 */
using System;
using System.Collections.Generic;
using System.Linq;


[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class DebugMenuMainFunction : Attribute
{
    public DebugMenuMainFunction(string label, int priority, params string[] allowed_states)
    {
        Priority = priority;
        Label = label;
        // When is_null_or_empty holds, AllowedStates starts as a new empty list; otherwise it
        // copies the passed states.
        AllowedStates = allowed_states.is_null_or_empty() ? new List<string>() : allowed_states.ToList();
    }
    
    public string Label { get; set; }
    public int Priority { get; set; }
    public List<string> AllowedStates { get; set; }
}
