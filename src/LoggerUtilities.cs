using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The log sink: writes a message through Debug.Log/LogWarning/LogError when its level is within the
/// current log level and its system is not disabled.
/// </summary>
public static class LoggerUtilities
{
    private static LogLevel s_log_level = Debug.isDebugBuild ? LogLevel.LogVerbose : LogLevel.LogError;
    private static readonly HashSet<string> s_disabled_systems = new HashSet<string>();

    public static void set_log_level(LogLevel level)
    {
        s_log_level = level;
    }

    /// <summary> Logs the message with its system's name in front. </summary>
    public static void log_msg(LogLevel level, string system_id, string msg, Object ctx)
    {
        write(level, system_id, "[" + system_id + "] " + msg, ctx);
    }

    /// <summary> Logs the message as it is. </summary>
    public static void log_raw(string msg, string system_id, LogLevel level)
    {
        write(level, system_id, msg, null);
    }

    /// <summary> An empty list, or one holding only an empty name, enables every system. </summary>
    public static void enable_system_logging(string[] system_ids)
    {
        if (system_ids == null || system_ids.Length == 0 || system_ids.Length == 1 && string.IsNullOrEmpty(system_ids[0]))
        {
            s_disabled_systems.Clear();
            return;
        }
        s_disabled_systems.ExceptWith(system_ids);
    }

    public static void disable_system_logging(string[] system_ids)
    {
        foreach (string system_id in system_ids ?? new string[0])
        {
            if (!string.IsNullOrEmpty(system_id)) { s_disabled_systems.Add(system_id); }
        }
    }

    private static void write(LogLevel level, string system_id, string text, Object ctx)
    {
        if (level == LogLevel.LogNone || level > s_log_level || s_disabled_systems.Contains(system_id ?? string.Empty))
        {
            return;
        }

        if (level == LogLevel.LogError) { Debug.LogError(text, ctx); }
        else if (level == LogLevel.LogWarning) { Debug.LogWarning(text, ctx); }
        else { Debug.Log(text, ctx); }
    }
}
