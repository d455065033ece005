/*
 * Sends one model-result request through RealTimePredictionApiRelay and reports the outcome once
 * through on_get_model_result_finished_event, as the identifier, a result dictionary or null, and
 * an error code. Empty arguments or no network raise the event at once, with no request and no
 * metric. Otherwise the relay's completion reaches on_call_finished, which checks the response and
 * records a metric on both success and failure. m_identifier is state shared across calls: each
 * call overwrites it, and the completion lambda restores it before reporting.
 */
using System;
using System.Collections.Generic;

/*
 * Sends away a request to the RTP API for the results of a model, including analytics call backs. 
 */
public class GetModelResult
{
    const string ACTION = "skynet/proxy";
    const string KEY_ACTION = "action";
    const string KEY_MODEL = "model";
    const string KEY_MODEL_VERSION = "version";
    const string KEY_EVENT_DATA = "event_data";
    const string KEY_RESULT = "result";
    
    /// <summary>
    /// Identifier handed to listeners; a later call on the same instance overwrites it, so
    /// completions set it again from their own captured argument.
    /// </summary>
    string m_identifier = string.Empty;
    
    public event Action<string, Dictionary<string, object>, RealTimePredictionApiRelay.ErrorCode> 
        on_get_model_result_finished_event;
    
    public void get_model_result(string model_identifier, string model_version_hash, string model_data)
    {
        // Assigned before validation, so the MissingData callback carries whatever identifier was
        // passed, even null or empty.
        m_identifier = model_identifier;
        
        // Make sure we receive non null strings.
        if (string.IsNullOrEmpty(model_identifier) || 
            string.IsNullOrEmpty(model_version_hash) ||
            string.IsNullOrEmpty(model_data))
        {
            if (on_get_model_result_finished_event != null)
            {
                on_get_model_result_finished_event(
                    m_identifier, null, RealTimePredictionApiRelay.ErrorCode.MissingData);                    
            }
            return;
        }
        
        // With no network the failure is reported as ServerError rather than MissingData, and
        // nothing is sent.
        if (!NetworkStateManager.isConnected)
        {
            if (on_get_model_result_finished_event != null)
            {
            on_get_model_result_finished_event(
                m_identifier, null, RealTimePredictionApiRelay.ErrorCode.ServerError);                
            }
            return;
        }
        
        Dictionary<string, object> data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION;
        // Keys are written in this order, so a "model", "version" or "event_data" entry added by
        // add_required_data_fields would be replaced by the assignments below.
        RealTimePredictionApiRelay.add_required_data_fields(data);
        data[KEY_MODEL] = model_identifier;
        data[KEY_MODEL_VERSION] = model_version_hash;
        data[KEY_EVENT_DATA] = model_data;
        
        RealTimePredictionApiRelay get_model_result_relay = new RealTimePredictionApiRelay(data, false);
        get_model_result_relay.on_call_finished_event += (obj) =>
        {
            // A second get_model_result may have changed m_identifier while this request was
            // pending; restoring it ties the reported identifier to this request.
            m_identifier = model_identifier;
            on_call_finished(obj);
        };
        get_model_result_relay.send();                                                                                 
    }
    
    /// <summary>
    /// Checks run in a fixed order, and the first failure wins: a sender that is not a relay gives
    /// UnknownError, a relay error code passes through, and a missing, non-dictionary or empty
    /// "result" gives MissingData. Only then is success reported.
    /// </summary>
    void on_call_finished(object obj)
    {
        RealTimePredictionApiRelay get_model_result_relay = obj as RealTimePredictionApiRelay;
        
        if (get_model_result_relay == null)
        {
            on_get_model_results(RealTimePredictionApiRelay.ErrorCode.UnknownError);
            return;
        }
        
        if (get_model_result_relay.ResponseErrorCode != RealTimePredictionApiRelay.ErrorCode.None)
        {
            on_get_model_results(get_model_result_relay.ResponseErrorCode);
            return;
        }
        
        object result = null;
        Dictionary<string, object> result_data = null;
        // result_data stays null when the "result" key is absent or its value is not a
        // Dictionary<string, object>, and that null reaches the emptiness check below.
        if (get_model_result_relay.ResponseData.TryGetValue(KEY_RESULT, out result))
        {
            result_data = result as Dictionary<string, object>;
        }
        
        if (result_data.is_null_or_empty())
        {
            on_get_model_results(RealTimePredictionApiRelay.ErrorCode.MissingData);
            return;
        }

        // Listeners receive the result before the success metric is recorded, and the metric
        // stores the whole result serialized to JSON.
        if (on_get_model_result_finished_event != null)
        {
            on_get_model_result_finished_event(m_identifier, result_data, RealTimePredictionApiRelay.ErrorCode.None);
        }

        Metrics.track_event_normal(new MetricEventData(
            "GetModelResults",
            "CyleBex",
            "RealTimePrediction",
            new Dictionary<string, string>
            {
                { "Error", RealTimePredictionApiRelay.ErrorCode.None.ToString()},
                { "Result", result_data.to_json() },
            }));
    }
    
    /// <summary>
    /// Shared failure path: listeners get null data with the code, and the metric holds only the
    /// error code.
    /// </summary>
    void on_get_model_results(RealTimePredictionApiRelay.ErrorCode error_code)
    {
        if (on_get_model_result_finished_event != null)
        {
            on_get_model_result_finished_event(m_identifier, null, error_code);
        }
        
        Metrics.track_event_normal(new MetricEventData(
            "GetModelResults",
            "CyleBex",
            "RealTimePrediction",
            new Dictionary<string, string>
            {
                { "Error", error_code.ToString()},
            }));
    }
}
