/*
 * Times named code sections. Start creates and runs a Stopwatch under an id, and Stop halts it,
 * logs the elapsed milliseconds at verbose level and removes the entry. An id must therefore be
 * stopped before it can be started again. Both do nothing while logging is disabled. An empty id
 * falls back to the caller's "Type.Method" taken from the call stack, so Start and Stop pair up
 * when called from the same method.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

/*
 * Times sections of code and logs the elapsed time when stopwatch logging is enabled.
 */
public static class StopwatchHelper
{
    const string LOGGING_ENABLED_KEY = "IsStopwatchLoggingEnabled";

    /// <summary>
    /// Running stopwatches keyed by id; an entry lasts until a Stop with the same id.
    /// </summary>
    static Dictionary<string, Stopwatch> s_stopwatch_dict = new Dictionary<string, Stopwatch>();
    /// <summary>
    /// Cached answer from Automation; null means it has not been asked yet.
    /// </summary>
    static bool? s_cached_log_enabled;

    // Identifies the method that called Start or Stop.
    static string GetCallingMethodId
    {
        get
        {
            // Frame 0 is this getter and frame 1 is Start or Stop, so frame 2 is the method that
            // called them.
            MethodBase method = new StackFrame(2).GetMethod();
            return string.Format("{0}.{1}", method.DeclaringType.Name, method.Name);
        }
    }

    public static bool IsStopwatchLoggingEnabled
    {
        get
        {
            // The editor or a stored key forces true before the cache is read, so setting false in
            // the editor has no effect on reads.
            if (Application.isEditor || PlayerPrefs.HasKey(LOGGING_ENABLED_KEY))
            {
                return true;
            }

            if (s_cached_log_enabled == null)
            {
                bool is_enabled = false;
                Singleton<Automation>.Instance.game_specific_bool(LOGGING_ENABLED_KEY, out is_enabled);
                s_cached_log_enabled = is_enabled;
            }
            return s_cached_log_enabled.Value;
        }
        set
        {
            // The setting persists through the key's presence alone: true writes it, so later
            // sessions read enabled through HasKey, and false deletes it.
            s_cached_log_enabled = value;
            if (value)
            {
                PlayerPrefs.SetInt(LOGGING_ENABLED_KEY, 1);
            }
            else
            {
                PlayerPrefs.DeleteKey(LOGGING_ENABLED_KEY);
            }
        }
    }

    public static void Start(string stop_watch_id = "")
    {
        if (!IsStopwatchLoggingEnabled)
        {
            return;
        }

        if (string.IsNullOrEmpty(stop_watch_id))
        {
            stop_watch_id = GetCallingMethodId;
        }

        // A duplicate Start logs an error and leaves the running stopwatch alone, keeping the
        // first start time.
        if (s_stopwatch_dict.ContainsKey(stop_watch_id))
        {
            LoggerUtilities.log_raw(
                string.Format("StopwatchHelper: Start: stop_watch_id: '{0}' already exists.", stop_watch_id),
                string.Empty,
                LogLevel.LogError);
            return;
        }

        Stopwatch stopwatch = new Stopwatch();
        s_stopwatch_dict.Add(stop_watch_id, stopwatch);
        stopwatch.Start();
    }

    public static void Stop(string stop_watch_id = "")
    {
        if (!IsStopwatchLoggingEnabled)
        {
            return;
        }

        if (string.IsNullOrEmpty(stop_watch_id))
        {
            stop_watch_id = GetCallingMethodId;
        }

        Stopwatch stopwatch;
        if (s_stopwatch_dict.TryGetValue(stop_watch_id, out stopwatch))
        {
            stopwatch.Stop();
            LoggerUtilities.log_raw(
                string.Format("--- Stopwatch {0}, elapsed milliseconds: {1}", stop_watch_id, stopwatch.ElapsedMilliseconds),
                string.Empty,
                LogLevel.LogVerbose);
            // Removing the entry lets the same id be started again.
            s_stopwatch_dict.Remove(stop_watch_id);
        }
        else
        {
            // Also reached when logging was off at Start and turned on before Stop, since Start
            // then stored nothing.
            LoggerUtilities.log_raw(
                string.Format("StopwatchHelper: Stop: stop_watch_id: '{0}' has not been started.", stop_watch_id),
                string.Empty,
                LogLevel.LogError);
        }
    }
}
