/*
 * Declares two marker attributes, each usable once per class; neither carries data, and both have
 * empty constructors.
 */
using System;


// For internal CyleBex use only.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class DebugMenuMainFunctionClass : Attribute
{
    public DebugMenuMainFunctionClass()
    {
        
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class DebugMenuCyleBexFunctionClass : Attribute
{
    public DebugMenuCyleBexFunctionClass()
    {
        
    }
}
