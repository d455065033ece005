/*
 * Holds a prediction model's serialized settings, which are its identifier and the event-name and
 * data-parameter filter lists with their invert flags, and reads its tunable numbers from AB
 * variables. Each AB-backed property looks its variable up lazily under the key
 * prefix.identifier.name and caches it once found. While no matching variable exists, it returns a
 * default of empty string, 0 or false and repeats the lookup on every read. Filter lists are
 * returned as the live lists, so changes by callers alter the definition itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/*
 * Model definition class, usesd mainly by the Unity Editor to set up a 
 * prediction model that will presumably be elaborated upon in the ABV system. 
 */
[Serializable]
public class PredictionModelDefinition
{
    // AB test variables.
    public const string AB_VARIABLE_KEY_PREFIX = "CyleBex.RealTimePrediction.Models";
    /// <summary>
    /// Suffixes joined by get_variable as "&lt;prefix&gt;.&lt;Identifier&gt;.&lt;suffix&gt;"; for
    /// an identifier "churn", RunTime is looked up under "&lt;prefix&gt;.churn.RunTime".
    /// </summary>
    public const string AB_VARIABLE_VERSION = "Version";
    public const string AB_VARIABLE_RUN_TIME = "RunTime";
    public const string AB_VARIABLE_EXPIRE_AFTER_RUN_TIME = "ExpireAfterRunTime";
    public const string AB_VARIABLE_EVENT_BUFFER = "EventBuffer";
    public const string AB_VARIABLE_RECURRING_REPORT_TIME = "RecurringReportTime";
    public const string AB_VARIABLE_RECURRING_REPORT_EVENT_COUNT = "RecurringReportEventCount";
    public const string AB_VARIABLE_REPORT_ON_MAX_BUFFER = "ReportOnMaxBuffer";
    public const string AB_VARIABLE_PREDICTION_BUFFER = "PredictionBuffer";

    [HideInInspector][SerializeField]
    string m_identifier = string.Empty;
    
    /// <summary>
    /// In PredictionModel an event is dropped when EventTypes.Contains(name) equals
    /// m_invert_event_types, so false makes this list the events to keep and true the events to
    /// drop.
    /// </summary>
    [HideInInspector][SerializeField]
    List<string> m_event_types = new List<string>();
    [HideInInspector][SerializeField]
    bool m_invert_event_types;

    /// <summary>
    /// Filters event data keys by the same rule: with the flag false only listed keys are buffered,
    /// with it true listed keys are skipped.
    /// </summary>
    [HideInInspector][SerializeField]
    List<int> m_data_parameter_types = new List<int>();
    [HideInInspector][SerializeField]
    bool m_invert_data_parameter_types;
    [HideInInspector][SerializeField]
    string m_data_parameter_enum_type;
    [HideInInspector][SerializeField]
    string[] m_enum_names;
    [HideInInspector][SerializeField]
    List<int> m_enum_values;
    /// <summary>
    /// AB test variables are found through the key
    /// "CyleBex.RealTimePrediction.Models.&lt;Identifier&gt;.&lt;name&gt;".
    /// </summary>
    [HideInInspector][SerializeField]
    Type m_enum_type;

    /// <summary>
    /// Each field stays null until its lookup finds a variable of the matching type; after that it
    /// is never looked up again.
    /// </summary>
    ABVariable<string> m_version;
    ABVariable<int> m_run_time;
    ABVariable<bool> m_expire_after_run_time;
    ABVariable<int> m_event_buffer_count;
    ABVariable<int> m_recurring_report_time;
    ABVariable<int> m_recurring_report_event_count;
    ABVariable<bool> m_report_on_max_buffer;
    ABVariable<int> m_prediction_buffer_count;

    public string Identifier { get { return m_identifier; } }
    
    public string Version
    {
        get
        {
            // A failed lookup leaves the field null, so the search repeats on the next read
            // instead of caching the miss.
            if (m_version == null)
            {
                m_version = get_variable<string>(AB_VARIABLE_VERSION);
            }
            return (m_version != null) ? m_version.Value : string.Empty;
        }
    }
    
    /// <summary>
    /// Seconds, since PredictionModel passes it to AddSeconds; 0 or less, including the unset
    /// default, means no run timer and a TimeRemaining of TimeSpan.MaxValue.
    /// </summary>
    public int RunTime
    {
        get
        {
            if (m_run_time == null)
            {
                m_run_time = get_variable<int>(AB_VARIABLE_RUN_TIME);
            }
            return (m_run_time != null) ? m_run_time.Value : 0;
        }
    }
    
    public bool ExpireAfterRunTime
    {
        get
        {
            if (m_expire_after_run_time == null)
            {
                m_expire_after_run_time = get_variable<bool>(AB_VARIABLE_EXPIRE_AFTER_RUN_TIME);
            }
            return (m_expire_after_run_time != null) ? m_expire_after_run_time.Value : false;
        }
    }
    
    /// <summary>
    /// Capacity of each per-key event buffer; PredictionModel raises its max-capacity event when
    /// the count before an event is this minus one, so with 50 it fires on the 50th tracked event.
    /// </summary>
    public int EventBufferCount
    {
        get
        {
            if (m_event_buffer_count == null)
            {
                m_event_buffer_count = get_variable<int>(AB_VARIABLE_EVENT_BUFFER);
            }
            return (m_event_buffer_count != null) ? m_event_buffer_count.Value : 0;
        }
    }
    
    /// <summary>
    /// Seconds between recurring reports; 0 or less, including the unset default, disables the
    /// report timer.
    /// </summary>
    public int RecurringReportTime
    {
        get
        {
            if (m_recurring_report_time == null)
            {
                m_recurring_report_time = get_variable<int>(AB_VARIABLE_RECURRING_REPORT_TIME);
            }
            return (m_recurring_report_time != null) ? m_recurring_report_time.Value : 0;
        }
    }
    
    /// <summary>
    /// A report is requested whenever TotalEventCount is a multiple of this value; with 10 that is
    /// at events 10, 20, 30 and so on, and 0 disables it.
    /// </summary>
    public int RecurringReportEventCount
    {
        get
        {
            if (m_recurring_report_event_count == null)
            {
                m_recurring_report_event_count = get_variable<int>(AB_VARIABLE_RECURRING_REPORT_EVENT_COUNT);
            }
            return (m_recurring_report_event_count != null) ? m_recurring_report_event_count.Value : 0;
        }
    }
    
    public bool ReportOnMaxBuffer
    {
        get
        {
            if (m_report_on_max_buffer == null)
            {
                m_report_on_max_buffer = get_variable<bool>(AB_VARIABLE_REPORT_ON_MAX_BUFFER);
            }
            return (m_report_on_max_buffer != null) ? m_report_on_max_buffer.Value : false;
        }
    }
    
    /// <summary>
    /// Capacity of the results buffer, read when a PredictionModel is constructed and when its
    /// results are cleared.
    /// </summary>
    public int PredictionBufferCount
    {
        get
        {
            if (m_prediction_buffer_count == null)
            {
                m_prediction_buffer_count = get_variable<int>(AB_VARIABLE_PREDICTION_BUFFER);
            }
            return (m_prediction_buffer_count != null) ? m_prediction_buffer_count.Value : 0;
        }
    }
    
    public List<string> EventTypes
    {
        get { return m_event_types; }
    }
    
    public bool InvertEventTypes
    {
        get { return m_invert_event_types; }
    }
    
    public List<int> DataParameterTypes
    {
        get { return m_data_parameter_types; }
    }
    
    public bool InvertDataParameterTypes
    {
        get { return m_invert_data_parameter_types; }
    }

    /// <summary>
    /// The "as" cast yields null both for a missing key and for a variable of another type, so a
    /// RunTime stored as a string variable reads as 0.
    /// </summary>
    ABVariable<T> get_variable<T>(string type)
    {
        string format = string.Format("{0}.{1}.{2}", AB_VARIABLE_KEY_PREFIX, Identifier, type);
        ABVariable<T> variable = ABVariableBase.find(format) as ABVariable<T>;
        return variable;
    }
}
