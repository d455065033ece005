/*
 * Keeps one PredictionModel for each configured definition, restores their cached data at startup,
 * deletes stray cached files, and saves active models whenever the app pauses or quits. Callers
 * start and stop tracking by identifier. Stopping first requests a result for the model's
 * collected data, then passes the model's current results to stop listeners, and finally deletes
 * the model's cached file. Results arrive later through GetModelResult and are added to the model
 * before the received event fires. initialize wires the listeners and fills the model list, so the
 * other members only work after it has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using UnityEngine;

public class RealTimePredictionManager : Singleton<RealTimePredictionManager>
{
    public const string SYSTEM_IDENTIFIER = "RealTimePrediction";

    /// <summary>
    /// Raised after a result request succeeds, once the results have been added to the model.
    /// </summary>
    public static event Action<string, Dictionary<string, object>> on_model_result_received_event = null;

    /// <summary>
    /// Raised with MissingData when a model has no version to request with, or with the relay's
    /// error code when a request fails.
    /// </summary>
    public static event Action<string, RealTimePredictionApiRelay.ErrorCode> on_model_result_failed_event = null;

    public static event Action<string> on_model_max_capacity_reached_event = null;

    /// <summary>
    /// Raised before the model stops tracking, so listeners still receive its results.
    /// </summary>
    public static event Action<string, Dictionary<string, object>[]> on_model_stopped_event = null;

    /// <summary>
    /// Empty means the path has not been worked out yet; see SaveDirectory.
    /// </summary>
    private static string s_save_directory = string.Empty;

    private List<PredictionModel> m_available_models = new List<PredictionModel>();

    public bool IsInitialized { get; private set; }

    public ReadOnlyCollection<PredictionModel> AvailableModels { get { return m_available_models.AsReadOnly(); } }

    public List<PredictionModel> CurrentActiveModels { get { return m_available_models.FindAll(x => x.IsActive); } }

    /// <summary>
    /// Gets the platform specific directory where files will be saved to disk.
    /// </summary>
    public static string SaveDirectory
    {
        // The first access computes the path and caches it, so every later call returns the same
        // string. For example, in the editor this is the folder that holds the project's Assets
        // folder, with "RTPData/" appended.
        get
        {
            if (!string.IsNullOrEmpty(s_save_directory))
                return s_save_directory;

            if (Application.isEditor)
            {
                s_save_directory = Path.GetDirectoryName(UnityEngine.Application.dataPath);
            }
            else if (Platforms.IsiOS)
            {
                s_save_directory = Application.persistentDataPath;
            }
            else
            {
                var internal_storage_path = DeviceUtilities.get_internal_storage_path();
                // Falls back to persistentDataPath when the device reports no internal storage
                // path.
                s_save_directory = !string.IsNullOrEmpty(internal_storage_path) ? internal_storage_path : Application.persistentDataPath;
            }

            // The trailing slash is kept in the cached value, and every file path below is
            // combined onto it.
            s_save_directory = Path.Combine(s_save_directory, "RTPData/");
            return s_save_directory;
        }
    }

    public void initialize()
    {
        // Set listeners.

        PredictionModel.on_max_capacity_reached_event += on_max_capacity_reached_listener;

        // Pause and quit both save the active models, so cached data survives the app being
        // suspended as well as closed.
        SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
        SessionManager.OnApplicationQuitEvent += on_application_quit_listener;

        // Create models to be used.

        foreach (var model_def in RealTimePredictionModelsConfig.Instance.AvailableModels)
            m_available_models.Add(new PredictionModel(model_def));

        // Create a directory for cached data.

        if (!Directory.Exists(SaveDirectory))
        {
            // A failure here is ignored; saving later retries the creation, and cleaning simply
            // finds no directory.
            try
            {
                Directory.CreateDirectory(SaveDirectory);
            }
            catch (Exception) { }
        }

        // Load previously cached data.

        foreach (var model in m_available_models)
            model.load_data();

        // Clean.

        clean_data();

        // Done.

        IsInitialized = true;
    }

    /// <summary>
    /// Only active models are written; inactive models keep whatever file they already had.
    /// </summary>
    private void on_application_quit_listener()
    {
        save_active_models();
    }

    private void on_application_pause_listener(bool obj)
    {
        save_active_models();
    }

    public void save_active_models()
    {
        // Create a directory for cached data if it does not already exist.

        if (!Directory.Exists(SaveDirectory))
        {
            try
            {
                Directory.CreateDirectory(SaveDirectory);
            }
            catch
            {
                // Without the directory there is nowhere to write, so saving is skipped for this
                // call.
                return;
            }
        }

        // Save active models.

        StopwatchHelper.Start();

        foreach (var model in m_available_models)
        {
            if (!model.IsActive)
                continue;

            model.save_data();
        }

        StopwatchHelper.Stop();
    }

    /// <summary>
    /// Deletes each .txt file in the save directory whose name, without its extension, matches no
    /// model identifier. For example, "old.txt" is removed when no model has the identifier "old".
    /// Files with other extensions are left alone.
    /// </summary>
    void clean_data()
    {
        if (!Directory.Exists(SaveDirectory))
            return;

        string[] files = null;

        // If listing fails, files stays null, and the empty check below ends the method.
        try
        {
            files = Directory.GetFiles(SaveDirectory);
        }
        catch (Exception) { }

        if (files.is_null_or_empty())
            return;

        foreach (var file in files)
        {
            if (!file.EndsWith(".txt"))
                continue;

            if (!m_available_models.Exists(x => x.Identifier == Path.GetFileNameWithoutExtension(file)))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception) { }
            }
        }
    }

    /// <summary>
    /// Does nothing if the model is already active, has expired, or is not in the list.
    /// </summary>
    public void start_model_tracking(string identifier)
    {
        if (is_model_active(identifier))
            return;

        if (is_model_expired(identifier))
            return;

        var model = m_available_models.Find(x => x.Identifier == identifier);

        if (model == null)
            return;

        model.start_tracking();
    }

    /// <summary>
    /// The result request comes first, while the model is still tracking and its data is still in
    /// place. The expiry flag and the results event follow, and only then does tracking stop.
    /// Setting clear_event_data to false is passed on to stop_tracking.
    /// </summary>
    public void stop_model_tracking(string identifier, bool model_expired = false, bool clear_event_data = true)
    {
        var model = m_available_models.Find(x => x.Identifier == identifier);

        if (model == null)
            return;

        report_model(identifier);

        if (model_expired)
            PredictionModel.expire_model(identifier);

        // Notify listeners.

        if (on_model_stopped_event != null)
            on_model_stopped_event(identifier, model.Results);

        model.stop_tracking(clear_event_data);

        // Removes the cached file after stopping, so the next initialize does not restore this
        // model's data. A failed delete is ignored.
        try
        {
            var model_data_path = Path.Combine(SaveDirectory, identifier + ".txt");

            if (File.Exists(model_data_path))
                File.Delete(model_data_path);
        }
        catch (Exception) { }
    }

	/// <summary>
	/// Returns true when at least one active model accepts the name. The != acts as an exclusive
	/// or: a model that is not inverted accepts only the names listed in EventTypes, and an
	/// inverted model accepts every name except those listed.
	/// </summary>
	public bool is_valid_event(string event_name)
    {
        if (m_available_models.is_null_or_empty())
            return false;

        return m_available_models.Exists(x => x.IsActive && (x.ModelDefinition.EventTypes.Contains(event_name) != x.ModelDefinition.InvertEventTypes));
    }

    /// <summary>
    /// Sends the model's data as JSON to be scored. Nothing is sent for unknown or inactive models,
    /// and a model without a version raises a failure instead.
    /// </summary>
    public void report_model(string identifier)
    {
        var model = m_available_models.Find(x => x.Identifier == identifier);

        if (model == null)
            return;

        if (!model.IsActive)
        {
            return;
        }

        if (string.IsNullOrEmpty(model.ModelDefinition.Version))
        {
            if (on_model_result_failed_event != null)
                on_model_result_failed_event(identifier, RealTimePredictionApiRelay.ErrorCode.MissingData);

            return;
        }

        var request = new GetModelResult();
        // The reply is handled asynchronously by on_get_model_result_finished_listener, which
        // receives the identifier back.
        request.on_get_model_result_finished_event += on_get_model_result_finished_listener;
        request.get_model_result(identifier, model.ModelDefinition.Version, model.Data.to_json());
    }

    private void on_get_model_result_finished_listener(string identifier, Dictionary<string, object> results, RealTimePredictionApiRelay.ErrorCode error_code)
    {
        if (error_code != RealTimePredictionApiRelay.ErrorCode.NoError)
        {
            if (on_model_result_failed_event != null)
                on_model_result_failed_event(identifier, error_code);

            return;
        }

        var model = m_available_models.Find(x => x.Identifier == identifier);

        // The model may be missing here even though the request succeeded. In that case listeners
        // receive a failure that carries the NoError code.
        if (model == null)
        {
            if (on_model_result_failed_event != null)
                on_model_result_failed_event(identifier, error_code);

            return;
        }

        model.add_results(results);

        if (on_model_result_received_event != null)
            on_model_result_received_event(identifier, results);
    }

    /// <summary>
    /// Returns true if the model is found among the downloaded models and has not expired.
    /// </summary>
    public bool is_model_available(string identifier)
    {
        // Checks the config definitions rather than m_available_models, so a definition counts as
        // available even if initialize has not run, unless a model built from it has expired.
        if (is_model_expired(identifier))
            return false;

        return RealTimePredictionModelsConfig.Instance.AvailableModels.Exists(x => x.Identifier == identifier);
    }

    /// <summary>
    /// Returns true if the model is found among the tracked models.
    /// </summary>
    public bool is_model_active(string identifier)
    {
        return m_available_models.Exists(x => x.Identifier == identifier && x.IsActive);
    }

    /// <summary>
    /// Returns true if the model has gone past its designated lifetime.
    /// </summary>
    public bool is_model_expired(string identifier)
    {
        return m_available_models.Exists(x => x.Identifier == identifier && x.IsExpired);
    }

    public Dictionary<string, object>[] get_model_results(string identifier)
    {
        var model = m_available_models.Find(x => x.Identifier == identifier);

        // Returns an empty array rather than null, so callers can iterate without checking.
        if (model == null)
            return new Dictionary<string, object>[0];

        return model.Results;
    }

    public int get_current_num_events_stored(string identifier)
    {
        var model = m_available_models.Find(x => x.Identifier == identifier);

        if (model == null)
            return 0;

        return model.get_num_events_tracked();
    }

	public int get_total_event_count(string identifier)
    {
        var model = m_available_models.Find(x => x.Identifier == identifier);

        if (model == null)
            return 0;

        return model.TotalEventCount;
    }

    /// <summary>
    /// Notifies listeners that a model has reached its max capacity.
    /// </summary>
    private void on_max_capacity_reached_listener(string identifier)
    {
        if (on_model_max_capacity_reached_event != null)
            on_model_max_capacity_reached_event(identifier);
    }

    // ========================================================================================
    public enum BaseParameterTypes
    {
        /// <summary>
        /// Later members number upward by one from 5000.
        /// </summary>
        EventName = 5000, // 5000
        EventCount, // 5001
        Timestamp, // 5002
        TimeOfFirstRun // 5003
    };
}
