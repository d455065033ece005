using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The QA override file: persistentDataPath/ABVariableOverrides.json, one JSON object of A/B variable
/// names and the values to use in place of the served ones, e.g.
/// { "CyleBex.Accounts.DevelopmentURL": "gc://127.0.0.1:8765/core.php", "Feedback.SenderPort": 2525 }.
/// An array variable takes its comma-joined text or a JSON array. Read once, when first asked.
/// </summary>
public class ABVariableFileOverrides
{
    public const string OVERRIDE_FILE_NAME = "ABVariableOverrides.json";
    private const string LOG_SYSTEM_ID = "ABVariableFileOverrides";

    public static event Action on_override_file_loaded_event;

    private readonly Dictionary<string, string> m_overrides = new Dictionary<string, string>();

    public ABVariableFileOverrides()
    {
        string path = Path.Combine(Application.persistentDataPath, OVERRIDE_FILE_NAME);
        if (File.Exists(path))
        {
            try
            {
                foreach (var pair in JObject.Parse(File.ReadAllText(path)))
                {
                    var array = pair.Value as JArray;
                    m_overrides[pair.Key] = array != null ? string.Join(",", array.Select(x => (string)x)) : (string)pair.Value;
                }
                internal_log(string.Format("{0} overrides loaded from {1}", m_overrides.Count, path), false);
            }
            catch (Exception e)
            {
                LoggerUtilities.log_msg(LogLevel.LogError, LOG_SYSTEM_ID, "override file not read: " + e.Message, null);
            }
        }

        Loaded = true;
        if (on_override_file_loaded_event != null)
            on_override_file_loaded_event();
    }

    public bool Loaded { get; private set; }

    /// <summary>
    /// Verbose messages (each value served) are logged only while the file overrides something.
    /// </summary>
    public static void internal_log(string message, bool verbose)
    {
        if (verbose && Singleton<ABVariableFileOverrides>.Instance.m_overrides.Count == 0)
            return;
        LoggerUtilities.log_msg(verbose ? LogLevel.LogVerbose : LogLevel.LogDebug, LOG_SYSTEM_ID, message, null);
    }

    public string get_string_variable_override(string name)
    {
        string value;
        return name != null && m_overrides.TryGetValue(name, out value) ? value : null;
    }

    public bool? get_bool_variable_override(string name)
    {
        bool value;
        return bool.TryParse(get_string_variable_override(name), out value) ? value : (bool?)null;
    }

    public int? get_int_variable_override(string name)
    {
        int value;
        return int.TryParse(get_string_variable_override(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
    }

    public float? get_float_variable_override(string name)
    {
        float value;
        return float.TryParse(get_string_variable_override(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (float?)null;
    }
}
