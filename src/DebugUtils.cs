using UnityEngine;

/// <summary>
/// Plain log calls for code outside the DebugManager systems.
/// </summary>
public static class DebugUtils
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
