/*
 * Tests Metrics against the test server in this process: events tracked before and after start,
 * packets kept on disk while offline and sent in the next run, blacklisted events, and refused
 * packets. Each test clears the server's records and wipes the Metrics statics, so its run begins
 * fresh. Results are read two ways: names of events the server received, and names in the packet
 * files waiting in the adapter's save folder. Tests pause the loop to push tracked events out as
 * packets.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class MetricsTests : ServerTest
{
    public MetricsTests()
    {
        // Cleared under the same lock that the readers below take.
        lock (MetricsService.Packets) { MetricsService.Packets.Clear(); MetricsService.Refused.Clear(); }
        MetricsService.FailureCode = null;
        forget_metrics();
        // The prediction classes are put back into their new-process state, as in PredictionTests.
        PredictionTests.new_process();
    }

    /// <summary> Quits and starts again: Metrics and its adapters come back fresh, as in a new process. </summary>
    private static void new_run()
    {
        restart();
        forget_metrics();
    }

    private static void forget_metrics()
    {
        // Clears the singleton, cached sequence id, blacklist, adapter config, cached save
        // directory and loaded resources, so the next start reads each of them again.
        const BindingFlags STATIC = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(Singleton<Metrics>).GetField("s_instance", STATIC).SetValue(null, null);
        typeof(Metrics).GetField("s_cached_sequence_id", STATIC).SetValue(null, null);
        typeof(Metrics).GetField("s_disabled_metrics", STATIC).SetValue(null, new HashSet<MetricEventData>());
        typeof(MetricsAdapterConfig).GetField("s_instance", STATIC).SetValue(null, null);
        typeof(GCMetricsAdapter).GetField("s_save_directory", STATIC).SetValue(null, string.Empty);
        ((IDictionary)typeof(Resources).GetField("s_loaded", STATIC).GetValue(null)).Clear();
    }

    private static List<string> names(IEnumerable<object> events)
    {
        // Each event is a dictionary whose "name" joins category, optional group and name, e.g.
        // ("Late", "Test", "Metrics") gives "Test:Metrics:Late".
        return events.Select(e => (string)((Dictionary<string, object>)e)["name"]).ToList();
    }

    /// <summary> The event names of the packets the server received. </summary>
    private static List<string> events_at_server()
    {
        lock (MetricsService.Packets) { return names(MetricsService.Packets.SelectMany(p => (List<object>)p["events_block"])); }
    }

    /// <summary> The event names of the packets waiting on disk. </summary>
    private static List<string> events_on_disk()
    {
        if (!Directory.Exists(GCMetricsAdapter.SaveDirectory)) { return new List<string>(); }
        // Each file in the save folder holds one packet as JSON.
        return names(Directory.GetFiles(GCMetricsAdapter.SaveDirectory).SelectMany(f => (List<object>)File.ReadAllText(f).dictionary_from_json()["events_block"]));
    }

    [Fact]
    public void events_tracked_before_and_after_start_reach_the_server_in_packets_and_app_added_once()
    {
        // Tracked before start and sent after start, following DeviceInfo and AppAdded.
        Metrics.track_event(new MetricEventData("Early", "Test", null));
        start_services();
        NetworkStateManager.DebugConnectedState = true;
        Metrics.track_event(new MetricEventData("Late", "Test", "Metrics", null));

        EngineLoop.pause(true);
        EngineLoop.pause(false);
        Assert.True(wait_for(() => events_at_server().Contains("Test:Metrics:Late") && events_on_disk().Count == 0));
        Assert.Equal(new[] { "DeviceInfo", "AppAdded", "Test:Early", "Test:Metrics:Late" }, events_at_server());

        // Packets unsent at quit wait on disk and go out in the next run; AppAdded is not sent again.
        NetworkStateManager.DebugConnectedState = false;
        Metrics.track_event(new MetricEventData("AtQuit", "Test", null));
        // Disk is checked before the next start, so the file is the one written at quit.
        new_run();
        Assert.Equal(new[] { "Test:AtQuit" }, events_on_disk());
        start_services();
        NetworkStateManager.DebugConnectedState = true;
        Assert.True(wait_for(() => events_at_server().Contains("Test:AtQuit") && events_on_disk().Count == 0));
        EngineLoop.pause(true);
        // After everything is sent, the pause writes a new packet holding only DeviceInfo, without
        // AppAdded.
        Assert.Equal(new[] { "DeviceInfo" }, events_on_disk());
    }

    [Fact]
    public void a_blacklisted_event_is_dropped()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = false;
        // Offline, so the packets stay on disk to inspect. Only this category and name pair is
        // dropped; "Spam" under "Other" is still tracked.
        Metrics.Instance.disable_metric_event(new MetricEventData("Spam", "Test", null));

        Metrics.track_event(new MetricEventData("Spam", "Test", new Dictionary<string, string> { { "n", "1" } }));
        Metrics.track_event(new MetricEventData("Spam", "Other", null));
        EngineLoop.pause(true);
        Assert.Contains("Other:Spam", events_on_disk());
        Assert.DoesNotContain("Test:Spam", events_on_disk());
    }

    [Fact]
    public void a_packet_refused_with_code_46_is_kept_and_sent_again_while_another_code_drops_it()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = true;
        // While set, the test server refuses packets with this code and records each refusal in
        // Refused.
        MetricsService.FailureCode = 46;
        Metrics.track_event(new MetricEventData("Retried", "Test", null));
        EngineLoop.pause(true);
        EngineLoop.pause(false);
        Assert.True(wait_for(() => MetricsService.Refused.Count > 0));
        Assert.Contains("Test:Retried", events_on_disk());
        MetricsService.FailureCode = null;
        // Once refusals stop, the kept packet goes out and its file is removed.
        Assert.True(wait_for(() => events_at_server().Contains("Test:Retried") && events_on_disk().Count == 0));

        MetricsService.FailureCode = 7;
        Metrics.track_event(new MetricEventData("Dropped", "Test", null));
        EngineLoop.pause(true);
        EngineLoop.pause(false);
        // With any other code, the refused packet is removed from disk.
        Assert.True(wait_for(() => MetricsService.Refused.Count > 1 && events_on_disk().Count == 0));
        MetricsService.FailureCode = null;
        // Sixty frames with the server accepting again, and the dropped event never arrives.
        EngineLoop.run_frames(60);
        Assert.DoesNotContain("Test:Dropped", events_at_server());
    }
}
