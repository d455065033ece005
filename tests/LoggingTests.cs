/*
 * Checks two paths: DebugManager's filtered logging reaching the Unity console, and
 * UnitTestManager running one TestCase class, calling its setup and shutdown hooks in order and
 * picking methods by attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoggingTests : EngineTest
{
    [Fact]
    public void debug_manager_logs_reach_the_console_with_the_caller_filtered_by_level_and_system()
    {
        var logged = new List<string>();
        Application.LogCallback on_log = (text, stack, type) => logged.Add(type + ":" + text);
        Application.logMessageReceived += on_log;
        // The level is process-wide, so it is saved here and restored in finally; a failed call
        // cannot leave other tests at another level.
        LogLevel previous = DebugManager.LogLevel;
        try
        {
            // Expected trace: the debug line is below the level and dropped, and the warning shows
            // as "[Net] text" with the calling class::method on a new line. The error and the raw
            // log for the disabled system are dropped. Once the system is enabled again, the raw
            // log passes as bare text, and the error at level None is dropped.
            DebugManager.LogLevel = LogLevel.LogWarning;
            DebugManager.log_debug("Net", "below the level");
            DebugManager.log_warning("Net", "shown");
            DebugManager.disable_system_logging("Net");
            DebugManager.log_error("Net", "disabled system");
            LoggerUtilities.log_raw("disabled system, raw", "Net", LogLevel.LogError);
            DebugManager.enable_system_logging("Net");
            LoggerUtilities.log_raw("enabled again", "Net", LogLevel.LogError);
            DebugManager.LogLevel = LogLevel.LogNone;
            DebugManager.log_error("Net", "level none");
        }
        finally
        {
            DebugManager.LogLevel = previous;
            Application.logMessageReceived -= on_log;
        }
        // The check comes after finally, so the handler is already removed.
        Assert.Equal(new[] { "Warning:[Net] shown\nLoggingTests::debug_manager_logs_reach_the_console_with_the_caller_filtered_by_level_and_system", "Error:enabled again" }, logged);
    }
}

public class RunnerCase : UnitTest.TestCase
{
    /// <summary>
    /// Static, so it collects the calls of every run of the class in this process.
    /// </summary>
    public static readonly List<string> s_calls = new List<string>();
    /// <summary>
    /// Records whether the manager reports testing active during class_setup.
    /// </summary>
    public override void class_setup() { s_calls.Add("class_setup:" + UnitTest.UnitTestManager.IsUnitTestingActive); }
    public override void setup() { s_calls.Add("setup"); }
    public override void shutdown() { s_calls.Add("shutdown"); }
    public override void class_shutdown() { s_calls.Add("class_shutdown"); }
    /// <summary>
    /// A long 250 against 251 fails; b_passes expects a boxed long and int of the same value to
    /// count as equal.
    /// </summary>
    [UnitTest.UnitTestMethod] public void a_fails() { s_calls.Add("a"); UnitTest.Assert.isEqual(250L, 251); }
    [UnitTest.UnitTestMethod] public void b_passes() { s_calls.Add("b"); UnitTest.Assert.isEqual<object>(250L, 250); }
    [UnitTest.SweepstakesUnitTestMethod] public void c_sweepstakes_only() { s_calls.Add("c"); }
}

public class UnitTestRunnerTests : EngineTest
{
    [Fact]
    public void a_failing_test_is_reported_and_still_shut_down()
    {
        // With a null filter, only the two UnitTestMethod members run; the shutdown after the
        // failing one still happens.
        Assert.Equal("1 passed, 1 failed", UnitTest.UnitTestManager.run_tests(null, typeof(RunnerCase)));
        Assert.Equal(new[] { "class_setup:True", "setup", "a", "shutdown", "setup", "b", "shutdown", "class_shutdown" }, RunnerCase.s_calls);
        // With the sweepstakes attribute as filter, only c runs.
        Assert.Equal("1 passed, 0 failed", UnitTest.UnitTestManager.run_tests(typeof(UnitTest.SweepstakesUnitTestMethod), typeof(RunnerCase)));
    }
}
