using UnityEngine;

/// <summary>
/// Debug-build logging: the calls are compiled out of builds without DEBUG.
/// </summary>
public static class Debugging
{
    [System.Diagnostics.Conditional("DEBUG")]
    public static void log(string message)
    {
        Debug.Log(message);
    }
}
