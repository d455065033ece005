/*
 * Checks that a QA override file moves the clock GCDateTime reports, for both device and network
 * time.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class DateTimeOverrideTests : EngineTest
{
    /// <summary>
    /// Writes a private static field of GCDateTime; the finally block uses it to set the offsets
    /// back to zero.
    /// </summary>
    private static void set(string field, object value)
    {
        typeof(GCDateTime).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    [Fact]
    public void the_qa_override_file_moves_device_and_network_time()
    {
        string folder = Path.Combine(QAToolkit.Instance.QAToolkitPath, "DateTimeOverrides");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(QAToolkit.Instance.QAToolkitPath, QAToolkit.SETTINGS_FILE_NAME), "{\"systems\": [\"DateTimeOverridesEnabled\"]}");
        File.WriteAllText(Path.Combine(folder, "DateTimeOverrides.txt"),
            "{\n\"DeviceDateTime\": \"Date(1461793320000-0400)\",\n\"NetworkDateTime\": \"Date(1461800520000-0400)\"\n}");
        try
        {
            // The static constructor reads the file once per process: read it again for this data folder.
            typeof(GCDateTime).GetMethod("read_overrides_file", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.True(GCDateTime.IsEnabled);
            // 1461793320000 ms after the epoch is 21:42:00 UTC on 27 April 2016; the five seconds
            // of slack cover the time since the file was read.
            Assert.InRange((GCDateTime.UtcNow - new DateTime(2016, 4, 27, 21, 42, 0)).TotalSeconds, 0, 5);
            NetworkTime.ProjectedDate = DateTime.UtcNow;
            // The network value is 7200000 ms, two hours, later, which gives 23:42; ProjectedDate
            // is set to now first so the network clock has a base.
            Assert.InRange((GCDateTime.NetworkProjectedDate - new DateTime(2016, 4, 27, 23, 42, 0)).TotalSeconds, -1, 5);
        }
        finally
        {
            NetworkTime.ProjectedDate = new DateTime();
            set("s_startup_to_file_time_delta_device", TimeSpan.Zero);
            set("s_startup_to_file_time_delta_network", TimeSpan.Zero);
        }
    }
}
