/*
 * Passes metric events to the prediction system. Each event's types and name are joined into a
 * single colon-separated name. When the manager is initialized, at least one model is active and
 * someone has subscribed, that name and all current stat values are raised through
 * on_event_tracked_event, provided some active model accepts the name.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

public class RealTimePredictionMetricsAdapter : MetricsAdapterBase
{
    public const string ADAPTER_NAME = "RealTimePredictionMetricsAdapter";

    public static event Action<string, ReadOnlyDictionary<int, object>> on_event_tracked_event;

    /// <summary>
    /// Reused for every event so that a new builder is not allocated per call. It is cleared before
    /// each use.
    /// </summary>
    private StringBuilder m_full_event_name_builder = new StringBuilder();

    public override string AdapterName { get { return ADAPTER_NAME; } }

    public override void init(string advertising_id, bool new_player, bool test_mode)
    {
        // Nothing to do here.
    }

    public override void track_event(MetricEventData event_data)
    {
        if (!can_send_event())
            return;

        var full_event_name = build_full_event_name(event_data);

        if (Singleton<RealTimePredictionManager>.Instance.is_valid_event(full_event_name))
        {
            StopwatchHelper.Start();
            // No null check is needed here, because can_send_event has just confirmed that a
            // listener is subscribed.
            on_event_tracked_event(full_event_name, Stats.get_all_values(true));
            StopwatchHelper.Stop();
        }
    }

    public override bool can_send_event()
    {
        return Singleton<RealTimePredictionManager>.Instance.IsInitialized && !Singleton<RealTimePredictionManager>.Instance.CurrentActiveModels.is_null_or_empty()
           && on_event_tracked_event != null;
    }

    /// <summary>
    /// The secondary type is added only after a primary type, and the tertiary only after a
    /// secondary. For example, "Shop", "Buy", an empty tertiary and "Gem" produce "Shop:Buy:Gem",
    /// and an empty primary gives just "Gem".
    /// </summary>
    private string build_full_event_name(MetricEventData event_data)
    {
        m_full_event_name_builder.Length = 0;

        // Build the full event name.

        if (!string.IsNullOrEmpty(event_data.PrimaryType))
        {
            m_full_event_name_builder.Append(event_data.PrimaryType + ":");
            if (!string.IsNullOrEmpty(event_data.SecondaryType))
            {
                m_full_event_name_builder.Append(event_data.SecondaryType + ":");
                if (!string.IsNullOrEmpty(event_data.TertiaryType))
                    m_full_event_name_builder.Append(event_data.TertiaryType + ":");
            }
        }

        m_full_event_name_builder.Append(event_data.EventName);

        return m_full_event_name_builder.ToString();
    }
}
