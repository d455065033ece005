/*
 * Forwards metric events to the Leanplum SDK only when all gates pass: the game is not running in
 * the editor, the A/B test manager is initialized, the Leanplum metrics A/B variable is on, and
 * the shared sampling threshold is within this adapter's limit. Each event becomes three parts: a
 * colon-joined name built from up to three type prefixes plus the event name, a numeric value from
 * its int or double field, and a parameter dictionary that merges the event's additional data with
 * global event data. The name builder and the parameter dictionary are reused fields, so each call
 * clears them first.
 */
using System.Collections.Generic;
using System.Text;

public class LeanplumMetricsAdapter : MetricsAdapterBase 
{
    public const string ADAPTER_NAME = "LeanplumMetricsAdapter";

    private Dictionary<string, object> m_optional_metric_parameter_buffer = new Dictionary<string, object>();
    private StringBuilder m_full_event_name_builder = new StringBuilder();
    // Metrics.cs is responsible for checking if its within its own sampling rate
    // However we can further limit it if necessary.
    private int m_random_sampling_threshold = 100;

    public override string AdapterName
    {
        get { return ADAPTER_NAME; }
    }

    public override void init(string advertising_id, bool new_player, bool test_mode)
    {
        if (UnityEngine.Application.isEditor && !Singleton<ABTestManager>.Instance.Initialized)
            return;
    }

    /// <summary>
    /// Replaces the default of 100; can_send_event then rejects any Metrics RandomSamplingThreshold
    /// greater than this value.
    /// </summary>
    public override void set_random_sampling_threshold(int threshold)
    {
        m_random_sampling_threshold = threshold;
    }

    public override void track_event(MetricEventData event_data)
    {
        if (UnityEngine.Application.isEditor)
            return;

        if (!Singleton<ABTestManager>.Instance.Initialized)
            return;

        if (!can_send_event())
            return;

        string full_event_name = build_full_event_name(event_data);
        Dictionary<string, object> optional_parameters = build_optional_metric_parameters(event_data);
        LeanplumSDK.Leanplum.Track(full_event_name, get_numeric_event_value(event_data), optional_parameters);
    }

    public override bool can_send_event()
    {
        return ABVariables.LEANPLUM_METRICS_ENABLED.Value
            && Singleton<Metrics>.Instance.RandomSamplingThreshold <= m_random_sampling_threshold;
    }

    /// <summary>
    /// Prefixes stop at the first empty level, and any later levels are ignored. For example,
    /// PrimaryType "ui", an empty SecondaryType, TertiaryType "x" and EventName "tap" give
    /// "ui:tap".
    /// </summary>
    private string build_full_event_name(MetricEventData event_data)
    {
        // Setting Length to zero empties the reused builder, so text from the previous event does
        // not carry over.
        m_full_event_name_builder.Length = 0;

        if (!string.IsNullOrEmpty(event_data.PrimaryType))
        {
            m_full_event_name_builder.Append(event_data.PrimaryType + ":");

            if (!string.IsNullOrEmpty(event_data.SecondaryType))
            {
                m_full_event_name_builder.Append(event_data.SecondaryType + ":");

                if (!string.IsNullOrEmpty(event_data.TertiaryType))
                {
                    m_full_event_name_builder.Append(event_data.TertiaryType + ":");
                }
            }
        }

        m_full_event_name_builder.Append(event_data.EventName);
        return m_full_event_name_builder.ToString();
    }

    private Dictionary<string, object> build_optional_metric_parameters(MetricEventData event_data)
    {
        m_optional_metric_parameter_buffer.Clear();
        process_global_and_additional_data(event_data);
        // Returns null instead of an empty dictionary when there are no parameters. Otherwise it
        // returns the shared buffer itself, which the next call clears.
        return m_optional_metric_parameter_buffer.Count > 0 ? m_optional_metric_parameter_buffer : null;
    }

    private void process_global_and_additional_data(MetricEventData event_data)
    {
        if (event_data.AdditionalData != null)
        {
            foreach (KeyValuePair<string, object> entry in event_data.AdditionalData)
            {
                m_optional_metric_parameter_buffer[entry.Key] = entry.Value;
            }
        }

        // Global entries are written after the event's own data, so on a duplicate key the global
        // value wins.
        foreach (KeyValuePair<string, string> entry in Singleton<Metrics>.Instance.GlobalEventData)
        {
            m_optional_metric_parameter_buffer[entry.Key] = entry.Value;
        }
    }

    private double get_numeric_event_value(MetricEventData event_data)
    {
        // Falls back to 0 when the event has neither an int nor a double value. If both flags are
        // set, the int value is used.
        double value = 0d;

        if (event_data.IsValueInt)
        {
            value = event_data.ValueInt.Value;
        }
        else if (event_data.IsValueDouble)
        {
            value = event_data.ValueDouble.Value;
        }

        return value;
    }
}
