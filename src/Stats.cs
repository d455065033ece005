/*
 * Keeps a process-wide table of game statistics keyed by int with untyped values. The table is
 * loaded from a JSON file in SaveDirectory when the class is first used and written back by
 * save_state. change_value adds a delta, as an int where the stored value converts to int and as a
 * float otherwise. update_statistics raises on_update_requested_event so subscribers can push
 * fresh values before get_all_values reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

/// <summary>
/// Keep track of game statistics.
/// </summary>
public class Stats
{
    public static event Action on_update_requested_event = null;

    public static string SaveDirectory
    {
        get
        {
            if (string.IsNullOrEmpty(s_save_directory) == false)
            {
                return s_save_directory;
            }

            // In the editor this is the folder above Assets. The result is computed once and
            // cached for every later call.
            if (UnityEngine.Application.isEditor)
            {
                s_save_directory = Path.GetDirectoryName(UnityEngine.Application.dataPath);
            }
            else if (Platforms.IsiOS)
            {
                s_save_directory = UnityEngine.Application.persistentDataPath;
            }
            else
            {
                string internal_storage_path = DeviceUtilities.get_internal_storage_path();
                s_save_directory = string.IsNullOrEmpty(internal_storage_path) == false ? internal_storage_path : UnityEngine.Application.persistentDataPath;
            }

            return s_save_directory;
        }
    }

    public static void set_value(int identifier, object current_value)
    {
        s_statistics[identifier] = current_value;
    }

    public static void change_value(int identifier, int delta)
    {
        object current_value = null;
        if (s_statistics.TryGetValue(identifier, out current_value) == false)
        {
            // A missing id is created holding the delta itself, boxed as an int.
            s_statistics[identifier] = delta;
            return;
        }
        try
        {
            // Convert.ToInt32 would round a float, double or decimal, so those take the float branch below.
            if (current_value is float || current_value is double || current_value is decimal) { throw new InvalidCastException(); }
            // A string "5" plus 3 stores the int 8, and a stored null converts to 0, so it becomes
            // the delta. A long outside the int range throws and takes the float path below.
            int int_value = Convert.ToInt32(current_value);
            s_statistics[identifier] = int_value + delta;
        }
        catch (Exception)
        {
            // Some of our stats can be set through MoonLink, which uses Objects.  These could be interpreted as floats
            // which caused an issue with a client (cast fails) when trying to change the value with an integer.
            // The solution is to update whatever we get to be a float and update the value without raising any exceptions.
            try
            {
                float float_value = Convert.ToSingle(current_value);
                s_statistics[identifier] = float_value + delta;
            }
            catch (Exception)
            {
                // Values that cannot be converted are left unchanged
            }
        }
    }

    public static void change_value(int identifier, float delta)
    {
        object current_value = null;
        if (s_statistics.TryGetValue(identifier, out current_value) == false)
        {
            // Any stored number becomes a float: an int 4 plus 0.5 stores 4.5f, and the stat stays
            // a float from then on.
            s_statistics[identifier] = delta;
            return;
        }
        try
        {
            float float_value = Convert.ToSingle(current_value);
            s_statistics[identifier] = float_value + delta;
        }
        catch (Exception)
        {
            // Values that cannot be converted are left unchanged
        }
    }

    public static object get_value(int identifier)
    {
        object current_value = null;
        s_statistics.TryGetValue(identifier, out current_value);
        return current_value;
    }

    public static ReadOnlyDictionary<int, object> get_all_values(bool update_values = false)
    {
        if (update_values == true)
        {
            update_statistics();
        }
        // The read-only wrapper is a live view of the table, so later changes show through it.
        return new ReadOnlyDictionary<int, object>(s_statistics);
    }

    public static void update_statistics()
    {
        StopwatchHelper.Start(string.Empty);
        if (on_update_requested_event != null)
        {
            on_update_requested_event.Invoke();
        }
        StopwatchHelper.Stop(string.Empty);
    }

    /// <summary>
    /// Saves the stats to an external file.
    /// </summary>
    public static void save_state()
    {
        string path = Path.Combine(SaveDirectory, SAVE_FILENAME);

        try
        {
            // Nothing is written when the folder is missing, and exceptions from serializing or
            // writing are caught and dropped.
            if (Directory.Exists(SaveDirectory) == false)
            {
                return;
            }
            StopwatchHelper.Start(string.Empty);

            string json_string = s_statistics.to_json();

            File.WriteAllText(path, json_string);
            StopwatchHelper.Stop(string.Empty);
        }
        catch (Exception)
        {
        }
    }

    private static void load_state()
    {
        string path = Path.Combine(SaveDirectory, SAVE_FILENAME);

        try
        {
            if (Directory.Exists(SaveDirectory) == false)
            {
                return;
            }
            if (File.Exists(path) == false)
            {
                return;
            }
            StopwatchHelper.Start(string.Empty);
            string json_string = File.ReadAllText(path);

            Hashtable hashtable = JSONUtility.decode_json(json_string, false) as Hashtable;
            if (hashtable == null)
            {
                return;
            }

            Dictionary<int, object> temp_statistics = new Dictionary<int, object>();
            foreach (DictionaryEntry entry in hashtable)
            {
                // JSON object keys arrive as strings, so "12" becomes 12. A key that doesn't
                // convert throws into the catch below.
                temp_statistics[Convert.ToInt32(entry.Key)] = entry.Value;
            }
            // The table is swapped only after every entry converts, so a bad file never leaves a
            // half-loaded table.
            s_statistics = temp_statistics;
            StopwatchHelper.Stop(string.Empty);
        }
        catch (Exception)
        {
            s_statistics = new Dictionary<int, object>();
        }
    }

    static Stats()
    {
        // The static constructor runs before Stats is first used. The table is made empty before
        // load_state, so a missing folder or file, or JSON that isn't an object, leaves an empty
        // table.
        Stats.on_update_requested_event = null;
        s_save_directory = string.Empty;
        s_statistics = new Dictionary<int, object>();
        load_state();
    }

    private const string SAVE_FILENAME = "Statistics.txt";

    private static string s_save_directory;
    private static Dictionary<int, object> s_statistics;
}
