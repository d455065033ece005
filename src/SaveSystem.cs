using System.Collections.Generic;
using System.IO;

/// <summary>
/// The persistent key-value store: typed values kept in the four dictionaries SaveStateExporter writes,
/// read from the save file on first use and written back on every change.
/// </summary>
public static class SaveSystem
{
    private const string SAVE_FILE_NAME = "SaveSystem";
    private const string SYSTEM_ID = "SaveSystem";

    private static string s_loaded_path;
    private static Dictionary<string, int> s_int_values;
    private static Dictionary<string, float> s_float_values;
    private static Dictionary<string, double> s_double_values;
    private static Dictionary<string, string> s_string_values;

    /// <summary> Verbose and debug messages are logged only when this is on; warnings and errors always. </summary>
    public static bool IsLoggingEnabled { get; set; }

    public static void save_system_log(string message, LogLevel level)
    {
        if (IsLoggingEnabled || level <= LogLevel.LogWarning)
        {
            LoggerUtilities.log_raw(message, SYSTEM_ID, level);
        }
    }

    public static int get_int(string key, int default_value)
    {
        load();
        return get(s_int_values, key, default_value);
    }

    public static float get_float(string key, float default_value)
    {
        load();
        return get(s_float_values, key, default_value);
    }

    public static string get_string(string key, string default_value)
    {
        load();
        return get(s_string_values, key, default_value);
    }

    public static void set_int(string key, int value)
    {
        load();
        s_int_values[key] = value;
        save();
    }

    public static void set_float(string key, float value)
    {
        load();
        s_float_values[key] = value;
        save();
    }

    public static void set_string(string key, string value)
    {
        load();
        s_string_values[key] = value;
        save();
    }

    private static T get<T>(Dictionary<string, T> values, string key, T default_value)
    {
        T value;
        return values.TryGetValue(key, out value) ? value : default_value;
    }

    /// <summary> Reads the save file of the current data folder once; without a file the store starts empty. </summary>
    private static void load()
    {
        string path = SaveStateExporter.get_save_file_path(SAVE_FILE_NAME);
        if (path == s_loaded_path)
        {
            return;
        }
        s_loaded_path = path;
        s_int_values = new Dictionary<string, int>();
        s_float_values = new Dictionary<string, float>();
        s_double_values = new Dictionary<string, double>();
        s_string_values = new Dictionary<string, string>();
        if (File.Exists(path))
        {
            SaveStateExporter.load_game_state_from_file(SAVE_FILE_NAME, ref s_int_values, ref s_float_values, ref s_double_values, ref s_string_values);
        }
    }

    private static void save()
    {
        SaveStateExporter.save_game_state_to_file(SAVE_FILE_NAME, s_int_values, s_float_values, s_double_values, s_string_values);
    }
}
