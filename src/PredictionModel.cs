using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/*
 * Class representing an instance of a PredictionModel, responsible for collecting the data that needs to go down to
 * the server. 
 */
public class PredictionModel
{
    /// <summary>
    /// Raised with the model's identifier when its event buffers become full.
    /// </summary>
    public static event Action<string> on_max_capacity_reached_event;
    
    const string CURRENT_VERSION_SAVE_KEY = "RealTimePredictionModel.{0}.CurrentVersion";
    const string IS_ACTIVE_SAVE_KEY = "RealTimePredictionModel.{0}.IsActive";
    /// <summary>
    /// These keys end with a trailing dot after the identifier, unlike the first two.
    /// </summary>
    const string RESULT_COUNT_SAVE_KEY = "RealTimePredictionModel.{0}.ResultCount.";
    const string RESULTS_SAVE_KEY = "RealTimePredictionModel.{0}.Result.";
    const string EXPIRED_SAVE_KEY = "RealTimePredictionModel.{0}.Expired.";

    const string RUN_TIME_TIMER_IDENTIFIER_FORMAT = "RealTimePrediction.{0}.RunTimeTimer";
    const string REPORT_TIMER_IDENTIFIER_FORMAT = "RealTimePrediction.{0}.ReportTimer";


    public PredictionModel(PredictionModelDefinition definition)
    {
        ModelDefinition = definition;
        
        Data = new Dictionary<int, CircularBuffer<object>>();     
        TotalEventCount = 0;   

        // Result history keeps only the last PredictionBufferCount entries.
        m_results = new CircularBuffer<Dictionary<string, object>>(ModelDefinition.PredictionBufferCount);      
    }

    // Is this prediction currently actively tracking events?
    public bool IsActive { get; private set; }

    public PredictionModelDefinition ModelDefinition { get; private set; }

    // The data currently being accumulated/tracked.
    public Dictionary<int, CircularBuffer<object>> Data { get; private set; }
    
    // The total number of events tracked this run.
    public int TotalEventCount { get; private set; }
    
    // The total number of prediction results recorded this run. 
    public int NumResults { get; private set; }
    
    public string Identifier
    { 
        get { return ModelDefinition.Identifier; }
    }
    
    // How much time left until the current RT Prediction run ends.
    public TimeSpan TimeRemaining
    {
        get
        {
            // A RunTime of zero or less means no time limit, shown as TimeSpan.MaxValue.
            if (ModelDefinition.RunTime <= 0)
            {
                return TimeSpan.MaxValue;
            }
    
            return CyleBex.TimerManager.get_time_remaining(
                string.Format(RUN_TIME_TIMER_IDENTIFIER_FORMAT, Identifier));
        }
    }
    
    // How much time left until the next recurring report is sent to the server.
    public TimeSpan RecurringReportTimeRemaining
    {
        get
        {
            // Same rule: no recurring report time means the report never comes due.
            if (ModelDefinition.RecurringReportTime <= 0)
            {
                return TimeSpan.MaxValue;
            }
    
            return CyleBex.TimerManager.get_time_remaining(
                string.Format(REPORT_TIMER_IDENTIFIER_FORMAT, Identifier));
        }        
    }
    
    // Has this model even been expired by the server? 
    public bool IsExpired
    {
        get
        {
            // Read from PlayerPrefs on each call, so an expire_model call shows at once.
            m_is_expired = 
                PlayerPrefs.GetInt(string.Format(EXPIRED_SAVE_KEY, Identifier), 0) == 1;
            return m_is_expired.Value;
        }
    }
    
    public Dictionary<string, object>[] Results
    {
        get
        {
            if (m_results == null)
            {
                return new Dictionary<string, object>[0];
            }
            
            return m_results.ToArray();
        }
    }   

    /// <summary>
    /// Quick safe way to pasively check if the model has been expired.
    /// </summary>
    public static bool get_is_expired(string identifier)
    {
         return PlayerPrefs.GetInt(string.Format(EXPIRED_SAVE_KEY, identifier), 0) == 1;
    }
    
    /*
     * Called by RealTimePredictionManager to begin tracking parameters.
     */
    public void start_tracking()
    {
        // A second start is ignored, so the listener is never subscribed twice.
        if (IsActive == true)
        {
            return;
        }
        
        PlayerPrefs.SetInt(string.Format(IS_ACTIVE_SAVE_KEY, Identifier), 1);

        // Set up the timers used: one in the case that we have a limited total run time
        // and the other in the case this prediction has reports that occur or run continuously
        // This is because, we may not finish before the run time limit runs out. 
        if (ModelDefinition.RunTime > 0)
        {
            string run_time_identifier = string.Format(RUN_TIME_TIMER_IDENTIFIER_FORMAT, Identifier);
            // Cancelling first lets a restart replace an older timer of the same name.
            CyleBex.TimerManager.cancel_timer(run_time_identifier);        
            CyleBex.TimerManager.add_date_timer(run_time_identifier, DateTime.UtcNow.AddSeconds(ModelDefinition.RunTime), true);
        } 
        if (ModelDefinition.RecurringReportTime > 0)
        {
            string reset_timer_identifier = string.Format(REPORT_TIMER_IDENTIFIER_FORMAT, Identifier);
            CyleBex.TimerManager.cancel_timer(reset_timer_identifier);        
            CyleBex.TimerManager.add_date_timer(
                reset_timer_identifier, 
                DateTime.UtcNow.AddSeconds(ModelDefinition.RecurringReportTime),
                true);
        }
        
        IsActive = true;
        // Subscribing last means events only arrive once the timers and the active flag are in
        // place.
        RealTimePredictionMetricsAdapter.on_event_tracked_event += on_event_tracked_listener;
    }
    
    /*
     * Called by RealTimePredictionManager to stop tracking, can be told to preserve
     * event data so it can be sent to the server. 
     */
    public void stop_tracking(bool clear_event_data = true)
    {
        // With clear_event_data false the buffers are written to disk so they can still be
        // reported later.
        IsActive = false;
        PlayerPrefs.SetInt(string.Format(IS_ACTIVE_SAVE_KEY, Identifier), 0);
        RealTimePredictionMetricsAdapter.on_event_tracked_event -= on_event_tracked_listener;
        
        CyleBex.TimerManager.cancel_timer(string.Format(RUN_TIME_TIMER_IDENTIFIER_FORMAT, Identifier));
        CyleBex.TimerManager.cancel_timer(string.Format(REPORT_TIMER_IDENTIFIER_FORMAT, Identifier));
        
        if (clear_event_data)
        {
            clear_data();
        }
        else
        {
            save_data();
        }
    }
    
    /* 
     * This is the main work of this class, this will receive metric data as sent by
     * the Metrics class, and will accumulate and store it in memory.
     */
    void on_event_tracked_listener(string event_name, ReadOnlyDictionary<int, object> data)
    {
        // The run-time limit is checked when an event arrives, not by the timer firing.
        if (ModelDefinition.RunTime > 0)
        {
            // Check to see if we ran out time and need to stop prematurely due to AB Test timing
            if (TimeRemaining.TotalMilliseconds <= 0)
            {
                Singleton<RealTimePredictionManager>.Instance.stop_model_tracking(
                    Identifier, ModelDefinition.ExpireAfterRunTime, true);
                return;
            }
        }
            
        // Drop the event if its of an event name we aren't in our list.
        if (ModelDefinition.EventTypes.Contains(event_name) == ModelDefinition.InvertEventTypes)
        {
            return;
        }
        
        // Counted before adding so the max-buffer check below sees the size before this event.
        int old_count = get_num_events_tracked();

        // We add the base parameters first. 
        if (add_base_parameter(RealTimePredictionManager.BaseParameterTypes.EventName, event_name))
        {
            if (add_base_parameter(
                RealTimePredictionManager.BaseParameterTypes.EventCount, ++TotalEventCount))
            {
                if (add_base_parameter(
                    RealTimePredictionManager.BaseParameterTypes.Timestamp, 
                    DateTimeUtilities.get_epoch_utc_timestamp_double()) &&
                    add_base_parameter(
                    RealTimePredictionManager.BaseParameterTypes.TimeOfFirstRun,
                    SessionManager.TimeOfFirstRun))
                {
                    // It worked!
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        // Now we add the parameters from the event that we desire.
        foreach (var kvp in data)
        {
            // Same allow or block rule as for event names, applied per data key.
            if (ModelDefinition.DataParameterTypes.Contains(kvp.Key) == ModelDefinition.InvertDataParameterTypes)
            {
                continue;
            }

            CircularBuffer<object> buffer;
            if (Data.TryGetValue(kvp.Key, out buffer) == false)
            {
                buffer = new CircularBuffer<object>(ModelDefinition.EventBufferCount);
            }
            buffer.Add(kvp.Value); 
            // Written back so a newly made buffer is kept in Data.
            Data[kvp.Key] = buffer;

        }
        
        // Now we finally need to check if we reached the max capacity reporting time.
        if (old_count == ModelDefinition.EventBufferCount - 1 && on_max_capacity_reached_event != null)
            on_max_capacity_reached_event(Identifier);
        if (ModelDefinition.ReportOnMaxBuffer && old_count == ModelDefinition.EventBufferCount - 1)
        {
            Singleton<RealTimePredictionManager>.Instance.report_model(Identifier);
        }

        // Is it time to check to see if we should send a report?
        if (ModelDefinition.RecurringReportTime > 0)
        {        
            // Check to see if we were told to report with a timing basis, this
            // would be because our time limit has expired, and we should reset
            // the timer if it has.
            string recurring_timer_identifier = string.Format(REPORT_TIMER_IDENTIFIER_FORMAT, Identifier);
            if (CyleBex.TimerManager.get_time_remaining(recurring_timer_identifier).TotalSeconds <= 0)
            {
                // The timer is reset before reporting so the next period starts from now.
                CyleBex.TimerManager.reset_timer(recurring_timer_identifier);
                Singleton<RealTimePredictionManager>.Instance.report_model(Identifier);
                // A timed report returns early, so the event-count check does not send a second
                // report for the same event.
                return;
            }
        }
        if (ModelDefinition.RecurringReportEventCount > 0)
        {
            // With RecurringReportEventCount 10, reports go out at event 10, 20, 30 and so on.
            if (TotalEventCount % ModelDefinition.RecurringReportEventCount == 0)
            {
                Singleton<RealTimePredictionManager>.Instance.report_model(Identifier);
            }
        }
    }
    
    /// <summary>
    /// Returns false instead of throwing, so the caller can drop the rest of the event.
    /// </summary>
    bool add_base_parameter(RealTimePredictionManager.BaseParameterTypes type, object value)
    {
        try
        {
            int key = (int)type;  
            CircularBuffer<object> buffer;
            if (Data.TryGetValue(key, out buffer) == false)
            {
                buffer = new CircularBuffer<object>(ModelDefinition.EventBufferCount);
            }
            buffer.Add(value);
            Data[key] = buffer;
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public void add_results(Dictionary<string, object> result)
    {
        m_results.Add(result);

        NumResults = m_results.Count;
        // Both the count and the full result list are rewritten on each new result.
        PlayerPrefs.SetInt(string.Format(RESULT_COUNT_SAVE_KEY, Identifier), NumResults);
        PlayerPrefs.SetString(
            string.Format(RESULTS_SAVE_KEY, Identifier), Results.to_json());
    }
    
    /// <summary>
    /// Makes it so we actually do not start this model ever again.
    /// </summary>
    public static void expire_model(string identifier)
    {
        PlayerPrefs.SetInt(string.Format(EXPIRED_SAVE_KEY, identifier), 1);    
    }
    
    /// <summary>
    /// Serialize and save the accumulated data.
    /// </summary>
    public void save_data()
    {
        // Each model saves to its own file named by its identifier.
        string path = Path.Combine(RealTimePredictionManager.SaveDirectory, Identifier + ".txt");
        
        try
        {
            string data_json = Data.to_json();
            File.WriteAllText(path, data_json);
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Load the accumulated data.
    /// </summary>
    public void load_data()
    {
        StopwatchHelper.Start("PredictionModel.load_data." + Identifier);
        
        // A version change wipes events and results so data from another model version is not
        // mixed in.
        if (PlayerPrefs.GetString(
            string.Format(CURRENT_VERSION_SAVE_KEY, Identifier), string.Empty) != 
                ModelDefinition.Version)
        {
            clear_data(true);
        }
        // Right after clear_data so we don't continually determine we need to clear data
        // if clear data fails in any way.
        PlayerPrefs.SetString(
            string.Format(CURRENT_VERSION_SAVE_KEY, Identifier), ModelDefinition.Version);
        
        // The active flag survives restarts; when set, tracking resumes without calling
        // start_tracking.
        IsActive = 
            PlayerPrefs.GetInt(string.Format(IS_ACTIVE_SAVE_KEY, Identifier), 0) == 1;
            
        // Load results.
        NumResults = PlayerPrefs.GetInt(string.Format(RESULT_COUNT_SAVE_KEY, Identifier), 0);
        // Results are only parsed when the saved count says there are any.
        if (NumResults > 0)
        {
            List<object> results = 
                PlayerPrefs.GetString(
                    string.Format(RESULTS_SAVE_KEY, Identifier), string.Empty).list_from_json();
                    
            foreach (object result in results)
            {
                Dictionary<string, object> result_dictionary = result as Dictionary<string, object>;
                if (result_dictionary == null)
                {
                    continue;
                }
                m_results.Add(result_dictionary);
            }
        }

        string path = Path.Combine(RealTimePredictionManager.SaveDirectory, Identifier + ".txt");
        Dictionary<int, List<object>> data = new Dictionary<int, List<object>>();

        try
        {
            if (File.Exists(path))
            {
                string data_json = File.ReadAllText(path);
                Hashtable hashtable = JSONUtility.decode_json(data_json, false) as Hashtable;

                foreach (DictionaryEntry pair in hashtable)
                {
                    List<object> values = 
                        (pair.Value as ArrayList).ToArray().ToList();

                    // JSON keys come back as strings and are turned back into the int parameter
                    // keys.
                    data[Convert.ToInt32(pair.Key)] = values;
                }
            }
        }
        catch (Exception)
        {   
        }
        
        if (data.is_null_or_empty() == false)
        {
            foreach (KeyValuePair<int, List<object>> kvp in data)
            {
                // Reloaded lists go into buffers of the current size, so a smaller
                // EventBufferCount keeps only part of them.
                Data[kvp.Key] = new CircularBuffer<object>(
                        ModelDefinition.EventBufferCount, kvp.Value);
            }
        }
        
        try 
        {
            CircularBuffer<object> buffer;
            if ((Data.TryGetValue(
                (int)RealTimePredictionManager.BaseParameterTypes.EventCount, out buffer)) == false)
            {
                buffer = new CircularBuffer<object>(ModelDefinition.EventBufferCount);
            }
            
            if (buffer.Count > 0)
            {
                // TotalEventCount resumes from the last stored EventCount value, the newest
                // count.
                TotalEventCount = Convert.ToInt32(buffer[buffer.Count - 1]);
            }
        }
        catch (Exception)
        {   
        }
          
        if (IsActive)
        {
            // Resubscribes here because start_tracking would return early once IsActive is already
            // true.
            RealTimePredictionMetricsAdapter.on_event_tracked_event += on_event_tracked_listener;
        }
        
        StopwatchHelper.Stop("PredictionModel.load_data." + Identifier);
    }
    
    /// <summary>
    /// Clears accumulated data, doesnt stop tracking.
    /// </summary>
    public void clear_data(bool include_results = false)
    {
        // Results are only cleared on request; a normal clear keeps past predictions.
        if (include_results)
        {
            PlayerPrefs.DeleteKey(
                string.Format(RESULT_COUNT_SAVE_KEY, Identifier));
            PlayerPrefs.DeleteKey(
                string.Format(RESULTS_SAVE_KEY, Identifier));    
            m_results = new CircularBuffer<Dictionary<string, object>>(
                ModelDefinition.PredictionBufferCount);  
            NumResults = 0;
        }
        
        // The active key is deleted, but IsActive in memory and the event subscription are left as
        // they are.
        PlayerPrefs.DeleteKey(string.Format(IS_ACTIVE_SAVE_KEY, Identifier));
        Data = new Dictionary<int, CircularBuffer<object>>();    
        TotalEventCount = 0;
        try
        {
            string path = Path.Combine(RealTimePredictionManager.SaveDirectory, Identifier + ".txt");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception)
        {      
        }

    }
       
    /// <summary>
    /// The EventName buffer holds one entry per accepted event, so its size is the tracked count; a
    /// missing buffer counts as 0.
    /// </summary>
    public int get_num_events_tracked()
    {
        try
        {
            return Data[(int)RealTimePredictionManager.BaseParameterTypes.EventName].Count;
        }
        catch (Exception)
        {
            return 0;
        }  
    }
    
    
    CircularBuffer<Dictionary<string, object>> m_results;
    bool? m_is_expired;
}
