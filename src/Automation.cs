using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Switches for automated test runs, read from Automation.json in the data folder
/// ({"enabled": true, "game_specific": {"key": value}}). Without the file automation is off.
/// </summary>
public class Automation : Singleton<Automation>
{
    public const string SETTINGS_FILE_NAME = "Automation.json";

    private readonly JObject m_settings = new JObject();

    public Automation()
    {
        string path = Path.Combine(Application.persistentDataPath, SETTINGS_FILE_NAME);
        if (File.Exists(path))
        {
            m_settings = JObject.Parse(File.ReadAllText(path));
        }
    }

    public bool IsEnabled
    {
        get { return (bool?)m_settings["enabled"] ?? false; }
    }

    public bool game_specific_bool(string key, out bool value)
    {
        JToken token = game_specific(key);
        value = token != null && (bool)token;
        return token != null;
    }

    public bool game_specific_string(string key, out string value)
    {
        JToken token = game_specific(key);
        value = token == null ? null : (string)token;
        return token != null;
    }

    /// <summary> Writes the message to the terminal when automation is on. </summary>
    public static void log(string message, Object context = null)
    {
        if (Instance.IsEnabled)
        {
            Debug.Log("Automation: " + message, context);
        }
    }

    private JToken game_specific(string key)
    {
        return IsEnabled ? m_settings["game_specific"]?[key] : null;
    }
}
