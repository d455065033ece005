/*
 * Exercises the static DebugManager through its OnLogEvent event. Each test attaches one of the
 * private listeners, makes a log call, detaches it, and then asserts on the instance field that
 * listener wrote. DebugManager's level and system filter are static and outlive a single test, so
 * each test puts back what it changed: the level is saved and restored, and every disabled name or
 * pattern is enabled again before the test ends. The filter tests cover empty, null, duplicate and
 * wildcard entries. The last tests check the delivered message text, one event per call, and the
 * stack trace helper.
 */
using System;
using System.Collections.Generic;
using CyleBex.Logging;
using UnitTest;
using System.Reflection;

public class DebugManager_UnitTest : TestCase
{
    /// <summary>
    /// Counts listener calls and is reset to zero right before the log call it measures, so no
    /// earlier value can leak into the count.
    /// </summary>
    private int m_log_activation_count = 0;
    /// <summary>
    /// Set only by on_debug_log_event_check_listener and cleared before every check, so a true
    /// value afterwards proves the event fired for that one log call.
    /// </summary>
    private bool m_activated = false;
    /// <summary>
    /// Holds the last message passed to a capturing listener; it is cleared before each capture so
    /// the text checks cannot pass on an older message.
    /// </summary>
    private string m_received_log = string.Empty;
    
    [UnitTestMethod]
    public void test_log_level_set()
    {
        // Saved so the global level is left as it was found for the other tests.
        LogLevel prev_log_level = DebugManager.LogLevel;
        // Enum.GetValues yields every defined LogLevel member, so the loop round-trips each level
        // through the setter and the getter.
        List<LogLevel> log_level = new List<LogLevel>((LogLevel[])Enum.GetValues(typeof(LogLevel)));
        foreach (LogLevel log_level_to_test in log_level)
        {
            DebugManager.LogLevel = log_level_to_test;
            Assert.isTrue(DebugManager.LogLevel == log_level_to_test);
        }

        // Reset to previous log level
        DebugManager.LogLevel = prev_log_level;
    }

	[UnitTestMethod]
	public void test_log_event_sent()
	{
		m_activated = false;

		// The delegate removed below wraps the same method on the same instance, so it compares
		// equal to this one and -= finds it.
		DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
		DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");

		// Detached before the assert; the event is static and would otherwise keep calling this
		// instance during later tests.
		DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
		Assert.isTrue(m_activated);
	}

    [UnitTestMethod]
    public void test_disabled_system_unusual_values()
    {
        // An empty disable list changes nothing: the log call right after it still reaches the
        // listener.
        DebugManager.disable_system_logging(new string[] { });

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);


        // Try disable and enable empty system list
        DebugManager.disable_system_logging(new string[]
            {
              "DebugManagerUnitTest",
              "DebugManagerUnitTest1",
              "DebugManagerUnitTest2"
            }
        );
        // An empty enable list enables every system again, the ones disabled just above included.
        DebugManager.enable_system_logging(new string[] { });
        // One subscription covers the next three log calls, and only the flag is reset between
        // them.
        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest2", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);

        m_activated = false;
        // Try disable name and system names with null or empty string
        DebugManager.disable_system_logging(new[] { "DebugManagerUnitTest" });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        // With DebugManagerUnitTest disabled the event is not raised, so the flag stays false.
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        // An empty string next to a real name is tolerated, and DebugManagerUnitTest1 is still
        // disabled.
        DebugManager.disable_system_logging(new string[] { "DebugManagerUnitTest1", string.Empty });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        // A null entry next to a real name is tolerated in the same way.
        DebugManager.disable_system_logging(new string[] { "DebugManagerUnitTest2", null });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest2", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        // A null list is accepted. DebugManagerUnitTest is still disabled from above, which shows
        // that a null disable does not clear the disabled set.
        DebugManager.disable_system_logging(null);
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);


        // Try enable name and system names with null or empty string
        m_activated = false;
        // Unlike a null disable, a null enable acts like the empty list: it re-enables all three
        // systems disabled above, as the next three asserts require.
        DebugManager.enable_system_logging(null);
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest2", "DebugManager unit test log");
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);


        m_activated = false;
        // Try enable name with several system names and empty string
        DebugManager.disable_system_logging(new string[]
            {
              "DebugManagerUnitTest",
              "DebugManagerUnitTest1",
              "DebugManagerUnitTest2"
            }
        );
        // When a real name is present, the empty string does not mean enable all.
        // DebugManagerUnitTest logs again, while DebugManagerUnitTest1 and DebugManagerUnitTest2
        // stay disabled.
        DebugManager.enable_system_logging(new string[] { "DebugManagerUnitTest", string.Empty });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        Assert.isTrue(m_activated);
        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);
        m_activated = false;

        // Try enable with only an empty string
        DebugManager.disable_system_logging(new string[]
            {
              "DebugManagerUnitTest",
              "DebugManagerUnitTest1",
              "DebugManagerUnitTest2"
            }
        );
        // A list holding only an empty string counts as empty and enables every system, so all
        // three log calls below fire and nothing stays disabled for the next test.
        DebugManager.enable_system_logging(new string[] { string.Empty });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        Assert.isTrue(m_activated);
        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        Assert.isTrue(m_activated);
        m_activated = false;
        DebugManager.log_debug("DebugManagerUnitTest2", "DebugManager unit test log");
        Assert.isTrue(m_activated);
        m_activated = false;
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
    }

    [UnitTestMethod]
    public void test_log_event_sent_disabled_system()
    {
        m_activated = false;
        // Disabling one exact name silences it, and enabling the same name further down restores
        // it.
        DebugManager.disable_system_logging(new string[]
            {
              "DebugManagerUnitTest"
            }
        );
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.enable_system_logging(new string[]
            {
              "DebugManagerUnitTest"
            }
        );
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);

        // Test wild card at the end
        DebugManager.disable_system_logging(new string[] { "DebugManagerUnitTest*" });
        // A trailing * matches by prefix: DebugManagerUnitTest and DebugManagerUnitTest1 are
        // blocked, while TestDebugManagerUnitTest, which has the text only in its middle and end,
        // still logs.
        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("TestDebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);

        // Test wild card at the beginning
        DebugManager.enable_system_logging(new string[] { "DebugManagerUnitTest*" });
        // The prefix pattern was lifted by enabling the identical string just before this. A
        // leading * now blocks names that end in DebugManagerUnitTest, so TestDebugManagerUnitTest
        // is silent while DebugManagerUnitTest1 and DebugManagerUnitTest2 log.
        DebugManager.disable_system_logging(new string[] { "*DebugManagerUnitTest" });

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("TestDebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest2", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);

        // Test wild card at the beginning and end
        DebugManager.enable_system_logging(new string[] { "*DebugManagerUnitTest" });
        // With the suffix pattern lifted first, * at both ends blocks any name containing
        // DebugManagerUnitTest, so all three names checked below stay silent.
        DebugManager.disable_system_logging(new string[] { "*DebugManagerUnitTest*" });

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManagerUnitTest1", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("TestDebugManagerUnitTest", "DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        // Lifting this last pattern leaves no wildcard entry behind for the Default checks or for
        // later tests.
        DebugManager.enable_system_logging(new string[] { "*DebugManagerUnitTest*" });

        // Test "Default"
        m_activated = false;
        // log_debug called with only a message is filtered under the system name Default, so
        // disabling Default silences it.
        DebugManager.disable_system_logging(new[] { "Default" });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.enable_system_logging(new[] { "Default" });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);

        m_activated = false;
        // Default is disabled three times here and then enabled with two entries below. It still
        // ends up enabled, so repeated entries are not counted one for one.
        DebugManager.disable_system_logging(new[] { "Default", "Default", "Default" });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isFalse(m_activated);

        m_activated = false;
        DebugManager.enable_system_logging(new[] { "Default", "Default" });
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_event_check_listener);
        DebugManager.log_debug("DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_event_check_listener);
        Assert.isTrue(m_activated);
    }

    /// <summary>
    /// Records only that an event arrived; the level and message are ignored.
    /// </summary>
    private void on_debug_log_event_check_listener(LogLevel log_level, string message)
    {
        m_activated = true;
    }

    [UnitTestMethod]
    public void test_message_sent_to_native()
    {
        m_received_log = string.Empty;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_contents_listener);
        string debugMessage = "DebugManager logging is working!";
        DebugManager.log_debug(debugMessage);
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_contents_listener);
        // Checked with Contains only, since the delivered message carries more than the text
        // passed in, as test_log_message_format shows.
        Assert.isTrue(m_received_log.Contains(debugMessage));        
    }

    private void on_debug_log_contents_listener(LogLevel log_level, string message)
    {
        m_received_log = message;
    }

    [UnitTestMethod]
    public void test_multiple_log_events()
    {
        m_log_activation_count = 0;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_activation_count_listener);
        DebugManager.log_debug("DebugManager unit test log");
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_activation_count_listener);
        // A single log call must raise OnLogEvent exactly once.
        Assert.isTrue(m_log_activation_count == 1);
    }

    private void on_debug_log_activation_count_listener(LogLevel log_level, string message)
    {
        m_log_activation_count++;
    }

    [UnitTestMethod]
    public void test_log_message_format()
    {
        m_received_log = string.Empty;
        DebugManager.OnLogEvent += new Action<LogLevel, string>(on_debug_log_format_check_listener);
        string debugMessage = "DebugManager log format check!";
        DebugManager.log_debug(debugMessage);
        DebugManager.OnLogEvent -= new Action<LogLevel, string>(on_debug_log_format_check_listener);
        // The delivered message starts with the text passed to log_debug.
        Assert.isTrue(m_received_log.StartsWith(debugMessage)); 
        MethodBase method = MethodBase.GetCurrentMethod();
        // It ends with the calling method's name, which GetCurrentMethod gives here as
        // test_log_message_format.
        Assert.isTrue(m_received_log.EndsWith(method.Name)); 
    }

    private void on_debug_log_format_check_listener(LogLevel log_level, string message)
    {
        m_received_log = message;
    }

    [UnitTestMethod]
    public void test_get_current_stack_trace()
    {
        // With 1 as argument, the first line of the trace must be this test method, written as
        // Class::method together with its source file name. The runner frames from
        // UnitTest.TestCase must appear later in the trace.
        string callstack = DebugManager.get_current_stack_trace(1);
        // Splitting on both CRLF and LF handles either line ending.
        string[] stack_lines = callstack.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        Assert.isTrue(stack_lines != null && stack_lines.Length > 0);

        Assert.isTrue(stack_lines[0].Contains("DebugManager_UnitTest::test_get_current_stack_trace"));
        Assert.isTrue(stack_lines[0].Contains("DebugManager_UnitTest.cs"));
        Assert.isTrue(callstack.Contains("UnitTest.TestCase"));

        // Test paging
        string callstack_paged = DebugManager.get_current_stack_trace(1000);
        // An argument as large as 1000 must give null or an empty string rather than a partial
        // trace.
        Assert.isTrue(string.IsNullOrEmpty(callstack_paged));
    }
}
