using System;
using UnityEngine;

/// <summary>
/// This class is used for getting dates and times that are off of the device datetime. 
/// <para></para>
/// This is used for testing time-sensitive features of apps where you don't want to change
/// the device time in order to test time-sensitive functionality. Note that server time 
/// still won't be impacted by this, so that is only useful for systems that have enforced
/// time-sensitivity, unless you can find a way to change the server time, also.
/// </summary>
public static class GCDateTime
{
    // Public properties
    public static bool IsEnabled { get; private set; }

    public static DateTime Now
    {
        get
        {
            // A zero delta means no override; any non-zero delta shifts every reading of local
            // time by the same fixed offset.
            return (s_startup_to_file_time_delta_device == default(TimeSpan)) ? DateTime.Now : DateTime.Now + s_startup_to_file_time_delta_device;
        }
    }

    public static DateTime UtcNow
    {
        get
        {
            return (s_startup_to_file_time_delta_device == default(TimeSpan)) ? DateTime.UtcNow : DateTime.UtcNow + s_startup_to_file_time_delta_device;
        }
    }

	public static DateTime NetworkProjectedDate
	{
		get
		{
			// Uses device local time when no network login date has been set; the network delta is
			// added in either case.
			DateTime date = DateTime.Now;
			if (NetworkTime.IsLoginDateSet)
			{
				date = NetworkTime.ProjectedDate;
			}

			if (s_startup_to_file_time_delta_network != default(TimeSpan))
			{
				date += s_startup_to_file_time_delta_network;
			}

			return date;
		}
	}

    public static DateTime Today
    {
        get
        {
            if (s_startup_to_file_time_delta_device == default(TimeSpan))
            {
                return DateTime.Today;
            }

            DateTime now = Now;
            // Subtracts hours, minutes and seconds but keeps milliseconds, so the result can be a
            // fraction of a second past midnight.
            now = now.AddHours(-1 * now.Hour);
            now = now.AddMinutes(-1 * now.Minute);
            now = now.AddSeconds(-1 * now.Second);
            return now;
        }
    }

    // Overrides

    // This feature enables us to automate driving the app to put on fake time and tell the app about it. We can also supply configuration
    // to the app at runtime as a file overriding this path.
    // This is really useful for creating automatable test cases for apps that have time sensitive logic in their application.
    const string OVERRIDES_DATETIME_ENABLED_KEY = "DateTimeOverridesEnabled";
    const string OVERRIDES_DATETIME_DIRECTORY_NAME = "DateTimeOverrides";
    private static string m_overrides_import_directory_path;
    private static string m_overrides_import_file_path;
    private static string m_overrides_file_name;

    private static TimeSpan s_startup_to_file_time_delta_device = default(TimeSpan);
    private static TimeSpan s_startup_to_file_time_delta_network = default(TimeSpan);

    // Constructor
    static GCDateTime()
    {
        // Check for an override settings file on device
        read_overrides_file();
    }

    // Internal members

    private static void read_overrides_file()
    {
        // Read once in the static constructor; changes to the file after first use have no effect
        // until the app restarts.
        QAToolkit qaToolkit = QAToolkit.Instance;
        m_overrides_import_directory_path = System.IO.Path.Combine(qaToolkit.QAToolkitPath, OVERRIDES_DATETIME_DIRECTORY_NAME);

        m_overrides_file_name = "DateTimeOverrides.txt";

        m_overrides_import_file_path = System.IO.Path.Combine(m_overrides_import_directory_path, m_overrides_file_name);

        // Enable this feature if it is enabled in the toolkit and a file exists on the name we expect.
        IsEnabled = qaToolkit.is_qatoolkit_system_enabled(OVERRIDES_DATETIME_ENABLED_KEY);
        // Both the toolkit switch and the file must be present; otherwise both deltas stay zero
        // and real time is used.
        if (IsEnabled == false)
        {
            Automation.log("GCDateTime: GCDateTime is not enabled.");
            return;
        }

        if (System.IO.File.Exists(m_overrides_import_file_path))
        {
            TextAlertDisplay.Instance.display_debug_alert("GCDateTime File Overrides Active!");
            parse_config_file(get_local_file_contents());
        }
    }

    static string get_local_file_contents()
    {
        try
        {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(m_overrides_import_file_path))
            {
                return sr.ReadToEnd();
            }
        }
        catch (Exception) { }

        // Failed to extract the file (or it doesn't exist)?  Return blank contents.
        return string.Empty;

    }

    private static void parse_config_file(string override_contents)
    {
        try
        {
			if (string.IsNullOrEmpty(override_contents))
			{
				return;
			}

            // Expecting the following format:
			//
			// {
			//		"DeviceDateTime": "Date(1461793320000-0400)"
			//		"NetworkDateTime": "Date(1461793320000-0400)"
			//
			// With milliseconds since 01/01/1970 on the device and network

			var contents = override_contents.dictionary_from_json();
			if (null == contents)
			{
				Debugging.log(typeof(GCDateTime) + ": parse_config_file() failed to parse contents based on my expected format.");
				return;
			}

			object currentValue = null;
			if (contents.TryGetValue("DeviceDateTime", out currentValue))
			{
				string currentString = Convert.ToString(currentValue);
				if (!string.IsNullOrEmpty(currentString))
				{
					// The milliseconds inside Date(...); the offset after them is not used. A value
					// without them throws, and the exception stops parsing of both values.
					currentString = System.Text.RegularExpressions.Regex.Match(currentString, @"Date\((-?\d+)").Groups[1].Value;
					long currentDateTimeMilliseconds = Convert.ToInt64(currentString);

					// Calculate delta for any system.Now() calls after this file is parsed.
					s_startup_to_file_time_delta_device = DateTimeUtilities.UNIX_EPOCH.Add(TimeSpan.FromMilliseconds(currentDateTimeMilliseconds)) - DateTime.UtcNow;
				}
			}

			if (contents.TryGetValue("NetworkDateTime", out currentValue))
			{
				string currentString = Convert.ToString(currentValue);
				if (!string.IsNullOrEmpty(currentString))
				{
					// The NetworkTime class uses time spans under the hood, so our override is represented in system.Timepans for ease of calculation
					currentString = System.Text.RegularExpressions.Regex.Match(currentString, @"Date\((-?\d+)").Groups[1].Value;
					long currentDateTimeMilliseconds = Convert.ToInt64(currentString);

					// NetworkTime extends on top of DateTime.Now, the DateTime.Now gets neutered because all operations in the app will key off of NetworkTime.Now anyway now.
					// This method, "GCDateTime.Now" now stacks on top of NetworkTime.
					s_startup_to_file_time_delta_network = DateTimeUtilities.UNIX_EPOCH.Add(TimeSpan.FromMilliseconds(currentDateTimeMilliseconds)) - DateTime.UtcNow;
				}
			}
        }
        catch (System.Exception exc)
        {
            // Any error leaves the deltas already set in place; if the device value fails, the
            // network delta stays zero.
            Debugging.log(exc.ToString());
		}
    }
}
