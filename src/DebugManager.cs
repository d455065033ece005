using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using System.Reflection;

/// <summary>
///    <para>Attempts to seperate the highly situational needs of internal debug logging and the standard usage of Unity logging methods.</para>
/// </summary>
public class DebugManager
{
    public const string CYLEBEX_IDENTIFIER = "CyleBex";
    public const string SYSTEM_IDENTIFIER = "CyleBex.DebugManager";
    public const string DEFAULT_SYSTEM_IDENTIFIER = "Default"; // Doing 'seperation of concerns' for debug topics. Since this boils down to different 'classes' of debug logs.
    private static readonly string[] INVALID_SYSTEM_IDS = new string[] { string.Empty, null }; // These should not be added to the collection.

    //
    // Static Methods
    //

    /// <summary>
    ///    <para>Seperation of power DebugLogType variables so code to code logging of DebugLog types does not effect indevidual project needs.</para>
    /// </summary>
    static DebugManager()
    {
        LogLevel = LogLevel.LogError;

        if (Debug.isDebugBuild){
            LogLevel = LogLevel.LogVerbose;
        }
    }

    //
    // Public Properties
    //
    public static LogLevel LogLevel
    {
        get
        {
            // Repurposed Log Level Setter & Getter for easy replacement of Debug Log Type.
            return s_log_level;
        }
        set
        {
            s_log_level = value;
            LoggerUtilities.set_log_level(s_log_level);
        }
    }

    //
    // Events
    //
    public static event Action<LogLevel, string> OnLogEvent
    {
        add { s_on_log_event += value; }
        remove { s_on_log_event -= value; }
    }

    //
    // Public Methods
    //

    /// <summary>
    ///    <para>Log a message with a Log Level and Context object for default systems (if they are enabled).</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log(LogLevel level, string message, UnityEngine.Object context = null)
    {
        internal_log(level, DEFAULT_SYSTEM_IDENTIFIER, message, context);
    }

    /// <summary>
    ///    <para>Log a message with a Log Level and Context object for a certain system (if that system is enabled).</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log(LogLevel level, string system_id, string message, UnityEngine.Object context = null)
    {
        internal_log(level, system_id, message, context);
    }

    /// <summary>
    ///    <para>Non unity release version of a DebugLogType method.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    private static void internal_log(LogLevel level, string system_id, string message, UnityEngine.Object context = null, int stack_unwinds = 2)
    {
        if (!is_system_enabled(system_id))
        {
            return;
        }

        // Default behavior (from experienced debugging issues.) - show the calling function too.
        message = message + "\n" + get_qualified_function_name(stack_unwinds);

        if (s_on_log_event != null)
        {
            s_on_log_event(level, message);
        }

        LoggerUtilities.log_msg(level, system_id, message, context);
    }

    /// <summary>
    ///    <para>Quick verbose level log helper that can act as a replacement for Debug.Log and is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_verbose(string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogVerbose, message, context);
    }

    /// <summary>
    ///    <para>Quick verbose level log helper that can act as a replacement for Debug.Log and is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_verbose(string system_id, string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogVerbose, system_id, message, context);
    }

    /// <summary>
    ///    <para>Quick debug level log helper that can be used for general code debug logging that is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_debug(string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogDebug, message, context);
    }

    /// <summary>
    ///    <para>Quick debug level log helper that can be used for general code debug logging that is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_debug(string system_id, string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogDebug, system_id, message, context);
    }

    /// <summary>
    ///    <para>Quick warning level log helper that can take the place of Debug.LogWarning calls. The method is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_warning(string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogWarning, message, context);
    }

    /// <summary>
    ///    <para>Quick warning level log helper that can take the place of Debug.LogWarning calls. The method is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_warning(string system_id, string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogWarning, system_id, message, context);
    }

    /// <summary>
    ///    <para>Quick error level log helper that can take the place of Debug.LogError calls. The method is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_error(string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogError, message, context);
    }

    /// <summary>
    ///    <para>Quick error level log helper that can take the place of Debug.LogError calls. The method is removed in release.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void log_error(string system_id, string message, UnityEngine.Object context = null)
    {
        log(LogLevel.LogError, system_id, message, context);
    }

    /// <summary>
    ///    <para>Automation related logging that can be called to log through the terminal.</para>
    /// </summary>
    public static void log_automation(string message)
    {
        #if !CORE_ONLY
        try
        {
            // Automation.log() is not visible from this assembly - use reflection to find it at runtime.
            if (!s_automation_log_method_load_attempted)
            {
                s_automation_log_method_load_attempted = true;
                Type automationType = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType("Automation")).FirstOrDefault(type => type != null);
                if (automationType == null) return;

                s_automation_log_method = automationType.GetMethod("log", BindingFlags.Public | BindingFlags.Static);
                if (s_automation_log_method == null) return;
            }

            if (s_automation_log_method != null)
            {
                s_automation_log_method.Invoke(null, new object[] { message, null });
            }
        }
        catch (Exception exception)
        {
            // In case the code ever gets stripped...
            log_error("log_automation fails when system is stripped. " + exception.ToString());
        }
        #endif
    }

    /// <summary>
    ///    <para>Process a debug assertion.</para>
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void assert(bool test_value, object error_message = null, UnityEngine.Object context_object = null)
    {
        if (!test_value)
        {
            string message = null;

            if (error_message != null)
            {
                message = error_message.ToString();
            }

            if (string.IsNullOrEmpty(message))
            {
                message = "Debug Assertion Failed!";
            }

            #if !CORE_ONLY

            if (UnitTest.UnitTestManager.IsUnitTestingActive)
            {
                return;
            }

            #endif

            DeviceUtilities.fatal_assert(message);
        }
    }

    /// <summary>
    ///    <para>Enables debug logging for the systems in the passed in array. Passing in an empty array will enable all systems for logging.</para>
    /// </summary>
    public static void enable_system_logging(params string[] system_ids)
    {
        if (system_ids == null) { system_ids = new string[0]; }

        bool enable_all_systems = system_ids.Length == 0 || system_ids.Length == 1 && string.IsNullOrEmpty(system_ids[0]);
        if (enable_all_systems)
        {
            s_disabled_systems.Clear();
        }
        else
        {
            s_disabled_systems.ExceptWith(system_ids);
        }

        LoggerUtilities.enable_system_logging(system_ids);
    }

    /// <summary>
    ///    <para>Disables debug logging for the systems in the passed in array. Passing in an empty array does nothing.</para>
    /// </summary>
    public static void disable_system_logging(params string[] system_ids)
    {
        if (system_ids == null || system_ids.Length == 0) { return; }

        s_disabled_systems.UnionWith(system_ids);
        s_disabled_systems.ExceptWith(INVALID_SYSTEM_IDS); // No null or empty string systems should be in the ignored collection.

        LoggerUtilities.disable_system_logging(system_ids);
    }

    /// <summary>
    ///    <para>Whether or not a given system will log. All systems are enabled by default. Note that allowed states
    ///    for logging still need to be configured properly in the LoggerSetup.</para>
    /// </summary>
    public static bool is_system_enabled(string system_id)
    {
        return !s_disabled_systems.Any((string x) => { return system_string_comparison(x, system_id); });
    }

    //
    // Private Methods
    //
    private static bool system_string_comparison(string disabled_system, string system_id)
    {
        bool start_wildcard = disabled_system.StartsWith("*");
        bool end_wildcard = disabled_system.EndsWith("*");
        string disabled_sys = disabled_system.Trim(new char[] { '*' });

        if (start_wildcard && end_wildcard)
        {
            return system_id.Contains(disabled_sys);
        }
        else if (start_wildcard)
        {
            return system_id.EndsWith(disabled_sys);
        }
        else if (end_wildcard)
        {
            return system_id.StartsWith(disabled_sys);
        }

        return disabled_sys == system_id;
    }

    private static string get_function_name(int num_stack_rewinds = 0)
    {
        string function_name = string.Empty;

        MethodBase method = get_method_base(num_stack_rewinds);
        if (method != null)
        {
            function_name = method.Name;
        }
        
        return function_name;
    }

    private static string get_qualified_function_name(int num_stack_rewinds = 0)
    {
        string function_name = string.Empty;

        MethodBase method = get_method_base(num_stack_rewinds);
        if (method != null)
        {
            function_name = method.DeclaringType.Name + "::" + method.Name;
        }
        
        return function_name;
    }

    private static MethodBase get_method_base(int num_stack_rewinds)
    {
        MethodBase method = null;

        var stack = new StackTrace();
        int frame = 2 + num_stack_rewinds;
        // The log_xxx helpers add frames of their own: the caller is the first frame outside DebugManager.
        while (stack.GetFrame(frame) != null && stack.GetFrame(frame).GetMethod().DeclaringType == typeof(DebugManager)) { ++frame; }
        var stack_frame = stack.GetFrame(frame);
        if (stack_frame != null)
        {
            method = stack_frame.GetMethod();
        }
        
        return method;
    }

    public static string get_current_stack_trace(int num_stack_rewinds = 1)
    {
        var sb = new StringBuilder();
        var stack = new StackTrace(num_stack_rewinds, true);
        for (int i = 0; i < stack.FrameCount; ++i)
        {
            var stack_frame = stack.GetFrame(i);
            var method = stack_frame.GetMethod();

            sb.Append("  ");
            sb.Append(method.DeclaringType);
            sb.Append("::");
            sb.Append(method.Name);
            sb.Append(" in ");
            sb.Append(stack_frame.GetFileName());
            sb.Append(":");
            sb.Append(stack_frame.GetFileLineNumber());
            sb.Append("\n");
        }

        return sb.ToString();
    }

    //
    // Fields
    //
    private static LogLevel s_log_level;
    private static Action<LogLevel, string> s_on_log_event = null;
    private static bool s_automation_log_method_load_attempted = false;
    private static MethodInfo s_automation_log_method = null;
    private static readonly HashSet<string> s_disabled_systems = new HashSet<string>();
}
