using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary> The churn model of the start component, fed by events tracked through Metrics, reporting to the game server stand-in. </summary>
public class PredictionTests : ServerTest, IDisposable
{
    const string CHURN = "churn";
    const BindingFlags STATIC = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
    readonly List<RealTimePredictionApiRelay.ErrorCode> m_failures = new List<RealTimePredictionApiRelay.ErrorCode>();

    public PredictionTests()
    {
        new_process();
        RealTimePredictionManager.on_model_result_failed_event += (id, code) => m_failures.Add(code);
    }

    public new void Dispose()
    {
        NetworkStateManager.DebugConnectedState = null;
        base.Dispose();
    }

    static RealTimePredictionManager Manager { get { return Singleton<RealTimePredictionManager>.Instance; } }

    /// <summary> The prediction classes as a new process has them: no manager, no handlers of earlier runs' managers, models or tests. </summary>
    static void new_process()
    {
        typeof(Singleton<RealTimePredictionManager>).GetField("s_instance", STATIC).SetValue(null, null);
        typeof(RealTimePredictionManager).GetField("s_save_directory", STATIC).SetValue(null, string.Empty);
        foreach (var type in new[] { typeof(RealTimePredictionManager), typeof(PredictionModel), typeof(RealTimePredictionMetricsAdapter), typeof(SessionManager) })
        {
            foreach (var f in type.GetFields(STATIC).Where(f => f.GetValue(null) is Delegate))
            {
                var kept = ((Delegate)f.GetValue(null)).GetInvocationList().Where(d => type != typeof(RealTimePredictionManager) && !(d.Target is RealTimePredictionManager || d.Target is PredictionModel));
                f.SetValue(null, Delegate.Combine(kept.ToArray()));
            }
        }
    }

    static void track(int count)
    {
        for (int i = 0; i < count; i++) { Metrics.track_event(new MetricEventData("Played", "Test", "Level", null)); }
    }

    static List<object> buffer(RealTimePredictionManager.BaseParameterTypes parameter)
    {
        return Manager.AvailableModels.Single(m => m.Identifier == CHURN).Data[(int)parameter].ToList();
    }

    static void shift_clock(TimeSpan delta)
    {
        typeof(GCDateTime).GetField("s_startup_to_file_time_delta_device", STATIC).SetValue(null, delta);
    }

    [Fact]
    public void tracked_events_fill_the_churn_buffers_and_the_fiftieth_brings_the_servers_result_kept_across_a_restart()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = true;
        var results = new List<Dictionary<string, object>>();
        RealTimePredictionManager.on_model_result_received_event += (id, result) => results.Add(result);
        track(3);
        Assert.Equal(Enumerable.Repeat<object>("Test:Level:Played", 3), buffer(RealTimePredictionManager.BaseParameterTypes.EventName).TakeLast(3));

        track(50 - Manager.get_total_event_count(CHURN));
        Assert.True(wait_for(() => results.Count == 1));
        Assert.Equal(50.0, results[0]["events"]);
        restart();
        new_process();
        start_services();
        Assert.Equal(results, Manager.get_model_results(CHURN));
    }

    [Fact]
    public void the_models_events_and_count_survive_a_restart_and_tracking_goes_on()
    {
        start_services();
        track(4);
        var names = buffer(RealTimePredictionManager.BaseParameterTypes.EventName);
        restart();
        new_process();
        start_services();
        Assert.Equal(names, buffer(RealTimePredictionManager.BaseParameterTypes.EventName));
        track(1);
        Assert.Equal(names.Count + 1.0, Convert.ToDouble(buffer(RealTimePredictionManager.BaseParameterTypes.EventCount).Last()));
    }

    [Fact]
    public void a_full_buffer_raises_max_capacity_once()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = false;
        var full = new List<string>();
        RealTimePredictionManager.on_model_max_capacity_reached_event += full.Add;
        track(99 - Manager.get_current_num_events_stored(CHURN));
        Assert.Empty(full);
        track(2);
        Assert.Equal(new[] { CHURN }, full);
    }

    [Fact]
    public void a_model_expired_by_stop_does_not_start_again()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = false;
        Manager.stop_model_tracking(CHURN, true);
        Manager.start_model_tracking(CHURN);
        Assert.False(Manager.is_model_active(CHURN));
        Assert.True(Manager.is_model_expired(CHURN));
    }

    [Fact]
    public void reports_come_each_recurring_report_time_and_the_run_time_ends_and_expires_the_model()
    {
        start_services();
        NetworkStateManager.DebugConnectedState = false;
        try
        {
            shift_clock(TimeSpan.FromSeconds(61));
            track(2);
            Assert.Single(m_failures);
            shift_clock(TimeSpan.FromDays(2));
            track(1);
            Assert.False(Manager.is_model_active(CHURN));
            Assert.True(Manager.is_model_expired(CHURN));
        }
        finally
        {
            shift_clock(TimeSpan.Zero);
        }
    }
}
