using LeanplumSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Wraps the Leanplum SDK: sends start-up user attributes, relays variable updates, reports every
/// AB variable's value to metrics in chunks, and keeps the set of events the dashboard has switched
/// off.
/// </summary>
public class ABTestManager : Singleton<ABTestManager>
{
    private const string PLATFORM_ATTRIBUTE_KEY = "platform";
    private const string CURRENT_VERSION_ATTRIBUTE_KEY = "current_version";
    private const string FIRST_RUN_VERSION_ATTRIBUTE_KEY = "first_run_version";
    private const string AD_TRACKING_ATTRIBUTE_KEY = "ad_tracking_enabled";
    
    // Automation attributes
    private const string SERVER_MODE_ATTRIBUTE_KEY = "CyleBex.Server.ModeAttribute";
    /// <summary>
    /// Automation config key whose string, when present, is sent under SERVER_MODE_ATTRIBUTE_KEY in
    /// place of the build-type default.
    /// </summary>
    private const string SERVER_MODE_CONFIG_KEY = "CyleBex.Server.Mode";
    
    // Keys for custom data saved here instead of in the data controller, so that
    // the data controller doesn't inject and lock this config key prematurely.
    // We don't want the data dictionary to be saving server-side config values.
    private const string FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY = "CT.Leanplum.FirstRunVersion";
    
    /// <summary>
    /// Set only at the end of initialize; the state and attribute calls below do nothing until
    /// then.
    /// </summary>
    public bool Initialized { get; private set; }
    /// <summary>
    /// Names are only ever added, so an event switched off stays off for the session even after the
    /// dashboard list changes.
    /// </summary>
    private HashSet<string> m_disabled_event_names = new HashSet<string>();
    
    /// <summary>
    /// Static, so listeners can subscribe before the singleton exists; raised only when variables
    /// changed and no downloads are pending.
    /// </summary>
    public static event Action OnDownloadsFinished
    {
        add
        {
            s_on_downloads_finished += value;
        }

        remove
        {
            s_on_downloads_finished -= value;
        }
    }


    /// <summary>
    /// Runs the SDK choice at construction so it is in place before initialize calls into Leanplum.
    /// </summary>
    public ABTestManager()
    {
        set_leanplum_sdk();
    }

    // advertiser_id and other attributes may be null if ad tracking is disabled in the privacy agreement
    public void initialize(string advertiser_id, Dictionary<string, object> attributes = null, string user_id = null)
    {
        // Initialize only once
        if (Initialized)
            return;

        // Initialize ABVariables
        ABVariables.initialize();

        // Set the app version. This is important for downloading the new
        // variables for the AB tests
        Leanplum.SetAppVersion(AppInfo.Instance.Version.ToString());

        // Set device id to the advertising id if ad tracking is enabled;
        // otherwise, set device id to the unique system wide identifier
        string device_id = DeviceUtilities.IsAdTrackingEnabled ? advertiser_id : DeviceUtilities.get_system_info_device_unique_identifier(); 
        // Device id is chosen before Start because Leanplum reads it at start time.
        Leanplum.SetDeviceId(device_id);
        Leanplum.SetGcmSenderId(AppIDs.GCMSenderID);

        // Set the leanplum app id and key
        if (Debug.isDebugBuild)
        {
            Leanplum.SetAppIdForDevelopmentMode(AppIDs.LeanPlumID, AppIDs.LeanPlumDevelopmentKey);
        }
        else
        {
            Leanplum.SetAppIdForProductionMode(AppIDs.LeanPlumID, AppIDs.LeanPlumProductionKey);
        }

        // Attributes must be complete here, since Start sends them with the first request.
        attributes = setup_core_user_attributes(attributes);

        // Kick off the initial start command
        if (!string.IsNullOrEmpty(user_id))
        {
            // An explicit user id takes priority over the Automation rule below.
            Leanplum.Start(user_id, attributes);
        }
        else
        {
            // Automation requires that we use the advertiser id as the user id,
            // as we cannot access the Automation default user id after Leanplum is started.
            if (Automation.Instance.IsEnabled)
            {
                Leanplum.Start(advertiser_id, attributes);
            }
            else
            {
                // With no user id, Leanplum picks its own default user id.
                Leanplum.Start(attributes);
            }
        }

        // Listeners are attached after Start; a second initialize returns early, so they are never
        // attached twice.
        Leanplum.VariablesChangedAndNoDownloadsPending += on_variables_changed_and_no_downloads_pending_listener;
        Leanplum.VariablesChanged += on_variables_changed_listener;
        Leanplum.Started += on_started_listener;

        Initialized = true;
    }

    /// <summary>
    /// Keeps an SDK that was already set and only installs the Android SDK and socket utilities
    /// when none is set.
    /// </summary>
    private void set_leanplum_sdk()
    {
        if (LeanplumFactory.SDK != null)
            return;

        LeanplumFactory.SDK = new LeanplumAndroid();
        SocketUtilsFactory.Utils = new SocketUtils();
    }

    /// <summary>
    /// Null attributes become a new dictionary. Core keys always overwrite caller values, while
    /// device ids never replace a key the caller already supplied.
    /// </summary>
    private Dictionary<string, object> setup_core_user_attributes(Dictionary<string, object> attributes)
    {
        if (attributes == null)
        {
            attributes = new Dictionary<string, object>();
        }

        // If we don't have a first run version, save the current version
        if (!PlayerPrefs.HasKey(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY))
        {
            // Written once on the first run and never updated, so first_run_version keeps the
            // version first installed.
            PlayerPrefs.SetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY, AppInfo.Instance.Version);
            PlayerPrefs.Save();
        }
        
        attributes[FIRST_RUN_VERSION_ATTRIBUTE_KEY] = PlayerPrefs.GetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY);
        attributes[CURRENT_VERSION_ATTRIBUTE_KEY] = AppInfo.Instance.Version;
        attributes[PLATFORM_ATTRIBUTE_KEY] = get_platform_attribute();
        attributes[AD_TRACKING_ATTRIBUTE_KEY] = DeviceUtilities.IsAdTrackingEnabled;

        string server_mode;

        // Check against Automation
        if (Automation.Instance.game_specific_string(SERVER_MODE_CONFIG_KEY, out server_mode))
        {
            // Check if its value is valid
            try
            {
                // Only a check: a string that fails to parse is still sent below, because the
                // exception is swallowed.
                Enum.Parse(typeof(GCServerModeType), server_mode);
            }
            catch (Exception)
            {
            }

            // Set it to Leanplum
            attributes[SERVER_MODE_ATTRIBUTE_KEY] = server_mode;
        }
        else
        {
            // Fallback to the previous hacky system
            if (Debug.isDebugBuild)
            {
                attributes[SERVER_MODE_ATTRIBUTE_KEY] = GCServerModeType.Development.ToString();
            }
            else
            {
                attributes[SERVER_MODE_ATTRIBUTE_KEY] = GCServerModeType.Release.ToString();
            }
        }


        // Add device-specific ids
        foreach (var device_id in UserIDs.get_all_device_ids())
        {
            // Dictionary.Add throws on a duplicate key, so existing keys are skipped.
            if (!attributes.ContainsKey(device_id.Key))
            {
                attributes.Add(device_id.Key, device_id.Value);
            }
        }

        return attributes;
    }

    public void set_user_attributes(Dictionary<string, object> attributes)
    {
        if (!Initialized)
            return;

        // Attribute calls before initialize are dropped, not queued.
        Leanplum.SetUserAttributes(attributes);
    }
    

    /// <summary>
    /// Unlike the state calls, this does not check Initialized; ForceContentUpdate fetches
    /// variables for the new user.
    /// </summary>
    public void set_user_id(string user_id)
    {
        Leanplum.SetUserId(user_id);
        Leanplum.ForceContentUpdate();
    }
    
    public void set_network_timeout(int start_timeout_seconds, int download_timeout_seconds)
    {
        Leanplum.SetNetworkTimeout(start_timeout_seconds, download_timeout_seconds);
    }

    /// <summary>
    /// Editor wins over every platform check; Android is split by store, and every other platform
    /// uses its enum name.
    /// </summary>
    private string get_platform_attribute()
    {
        if (Application.isEditor)
            return "Standalone";

        if (Platforms.platform == Platform.Android)
        {
            if (Platforms.IsAmazon)
            {
                return "Amazon";
            }
            else
            {
                return "GooglePlay";
            }
        }

        return Platforms.platform.ToString();
    }

    /// <summary>
    /// Runs once variables are final; the alert only shows when the dashboard mode differs from the
    /// one implied by the build type.
    /// </summary>
    private void on_variables_changed_and_no_downloads_pending_listener()
    {
        string server_mode;

        if (Debug.isDebugBuild)
        {
            server_mode = GCServerModeType.Development.ToString();
        }
        else
        {
            server_mode = GCServerModeType.Release.ToString();
        }

        if (server_mode != ABVariables.SERVER_COMMUNICATIONS_MODE.RawValue)
        {
            TextAlertDisplay.Instance.display_debug_alert(
              string.Format("Custom GC Server Mode set: {0}",
              ABVariables.SERVER_COMMUNICATIONS_MODE.RawValue));
        }

        // Check for disabled events
        check_for_disabled_events();

        // Raised after the disabled events are merged, so listeners see the updated list.
        if (s_on_downloads_finished != null)
            s_on_downloads_finished();
    }
    
    private void check_for_disabled_events()
    {
        string disabled_events = ABVariables.LEANPLUM_DISABLED_EVENTS.Value;
        if (!string.IsNullOrEmpty(disabled_events))
        {
            // Comma-separated list; empty entries such as those from "a,,b" or a trailing comma
            // are ignored. Names are not trimmed, so "a, b" stores " b".
            foreach (string event_name in disabled_events.Split(','))
            {
                if (!string.IsNullOrEmpty(event_name))
                {
                    m_disabled_event_names.Add(event_name);
                }
            }
        }
    }

    /// <summary>
    /// Each variables change adds one more subscription and none is removed, so a later metrics
    /// init sends the variables once per change seen.
    /// </summary>
    private void on_variables_changed_listener()
    {
        // Submit a list of the active ab variables with their actual internal value to metrics
        // Only do this if Metrics is initialized; otherwise, Metrics will just log a warning
        Metrics.OnInitializedEvent += metrics_on_initialized_listener;
    }

    private void metrics_on_initialized_listener()
    {
        // Chunks stay at 1400 characters or fewer; a single variable longer than that is dropped
        // from the report.
        List<string> ab_variable_jsons = get_all_variables_as_json(1400);
        foreach (string json in ab_variable_jsons)
        {
            Metrics.track_event(new MetricEventData(MetricEventCategory.Variables, MetricEventType.ABTest, new Dictionary<string, string>
            {
                { "AdditionalData", json }
            }));
        }
    }

    /// <summary>
    /// Names must match exactly and case-sensitively an entry from the dashboard list.
    /// </summary>
    public bool is_event_enabled(string event_name)
    {
        if (m_disabled_event_names != null)
            return !m_disabled_event_names.Contains(event_name);

        // Default to unlocked if hash set isn't instantiated
        return true;
    }

    private void on_started_listener(bool success)
    {
    }

    public void advance_to_state(string state_name)
    {
        if (!Initialized)
            return;

        Leanplum.AdvanceTo(state_name);
    }

    public void advance_to_state(string state_name, Dictionary<string, object> parameters)
    {
        if (!Initialized)
            return;

        Leanplum.AdvanceTo(state_name, parameters);
    }

    public void advance_to_state(string state_name, string info)
    {
        if (!Initialized)
            return;

        Leanplum.AdvanceTo(state_name, info);
    }

    public void advance_to_state(string state_name, string info, Dictionary<string,object> parameters)
    {
        if (!Initialized)
            return;

        Leanplum.AdvanceTo(state_name, info, parameters);
    }


    public void begin_pause_state()
    {
        if (!Initialized)
            return;

        Leanplum.PauseState();
    }

    public void end_pause_state()
    {
        if (!Initialized)
            return;

        Leanplum.ResumeState();
    }

    /// <summary>
    /// Finds every static field of ABVariables by reflection. Scalars, arrays, and collections or
    /// dictionaries of them are handled. Any exception ends the scan and returns what was collected
    /// so far.
    /// </summary>
    public static List<ABVariableData> get_all_ab_variable_data()
    {
        var result = new List<ABVariableData>();
        try
        {
            FieldInfo[] ab_variable_fields = typeof(ABVariables).GetFields(
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (var ab_variable in ab_variable_fields)
            {
                var val = ab_variable.GetValue(null);
                if (val == null)
                {
                    continue;
                }

                // Checked first because ABVariableArray is not IEnumerable, while collection
                // fields are.
                var is_array = is_assignable_to_generic_type(ab_variable.FieldType, typeof(IEnumerable<>));

                // .NET 3.5 REFLECTION HACK: Enumerable with Values property for ab test dictionaries
                if (is_array)
                {
                    IEnumerable enumerable = val as IEnumerable;
                    if (enumerable != null)
                    {
                        // dictionary type must use values instead
                        IDictionary dictionary = val as IDictionary;
                        if (dictionary != null)
                        {
                            // For dictionaries the values are used; iterating the dictionary
                            // itself would give entries, not variables.
                            enumerable = dictionary.Values;
                        }

                        foreach (var item in enumerable)
                        {
                            // Array variables report their comma-joined string form instead of
                            // T[].
                            if (is_assignable_to_generic_type(item.GetType(), typeof(ABVariableArray<>)))
                            {
                                parse_ab_variable_info(item, ab_variable.Name, result, true);
                            }
                            else
                            {
                                var ab_variable_base = item as ABVariableBase;
                                if (ab_variable_base != null)
                                {
                                    parse_ab_variable_info(ab_variable_base, ab_variable.Name, result);
                                }
                            }
                        }
                    }
                }
                else if (is_assignable_to_generic_type(ab_variable.FieldType, typeof(ABVariable<>)))
                {
                    parse_ab_variable_info(val, ab_variable.Name, result);
                }
                else if (is_assignable_to_generic_type(ab_variable.FieldType, typeof(ABVariableArray<>)))
                {
                    parse_ab_variable_info(val, ab_variable.Name, result, true);
                }
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    // .NET 3.5 HACK: Return type object instead template <T>, relies on caller to cast accordingly.
    private static object get_property_value(object ab_variable_obj, string field_name, string property_name)
    {
        var property_info = ab_variable_obj.GetType().GetProperty(property_name,
            BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        // make sure the object has the property
        if (property_info == null)
        {
            return null;
        }

        // protected virtual needs to use get method to prevent issue with Value/UnparsedValue
        object result = null;
        // Passing true also finds non-public getters, such as the protected Unparsed* properties.
        var method = property_info.GetGetMethod(true);
        if (method != null)
        {
            result = method.Invoke(ab_variable_obj, null);
        }

        if (result == null)
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Any missing or null piece (name, default, value, raw value) drops the variable from the list
    /// without an error.
    /// </summary>
    private static void parse_ab_variable_info(object ab_variable_obj, string field_name, List<ABVariableData> all_variable_data, bool is_array = false)
    {
        var ab_variable_data = new ABVariableData(field_name);
        ab_variable_data.LeanplumName = get_property_value(ab_variable_obj, field_name, "Name") as string;
        if (string.IsNullOrEmpty(ab_variable_data.LeanplumName))
        {
            return;
        }

        ab_variable_data.DefaultValue = get_property_value(ab_variable_obj, field_name, is_array ? "UnparsedDefaultValue" : "DefaultValue");
        if (ab_variable_data.DefaultValue == null)
        {
            return;
        }

        ab_variable_data.Value = get_property_value(ab_variable_obj, field_name, is_array ? "UnparsedValue" : "Value");
        if (ab_variable_data.Value == null)
        {
            return;
        }

        ab_variable_data.RawValue = get_property_value(ab_variable_obj, field_name, "RawValue");
        if (ab_variable_data.RawValue == null)
        {
            return;
        }

        all_variable_data.Add(ab_variable_data);
    }

    public static void debug_log_variable_values()
    {
        var sb = new StringBuilder();

        // We DON'T put this code in metrics to avoid circular dependancy
        var all_variable_data = get_all_ab_variable_data();
        foreach (var var_data in all_variable_data)
        {
            sb.Append(var_data.LocalName + " = " + var_data.LeanplumName + ": " + Metrics.object_to_formatted_json_string(var_data.Value) + "\n");
        }

        Debug.Log(sb.ToString());
    }

    public enum VariableValueType
    {
        Dashboard,  ///< Raw value processed server side from Leanplum dashboard
        Local,      ///< Parsed value from local overrides or Leanplum dashboard
        CodeDefault ///< Parsed default value from code
    }

    /// <summary>
    /// Splits "name":value pairs into JSON objects of at most character_limit characters. Example
    /// with limit 20: pairs of 8 and 9 characters cost 11 and 12, and 11+12 &gt; 20, so the result
    /// is two objects.
    /// </summary>
    public static List<string> get_all_variables_as_json(int character_limit = int.MaxValue, VariableValueType value_type = VariableValueType.Dashboard)
    {
        var all_ab_variable_data = get_all_ab_variable_data();
        var serialized_variable_strings = new List<string>();

        // Keep track of how many variables have been stored in this serialized string
        // and the string with the luau variable value pairs
        var serialized_variable_strings_builder = new StringBuilder();

        foreach (var variable_data in all_ab_variable_data)
        {
            string encoded_name = JSONUtility.encode_json(variable_data.LeanplumName);
            string encoded_value = string.Empty;
            switch (value_type)
            {
                case VariableValueType.Dashboard:
                    encoded_value = JSONUtility.encode_json(variable_data.RawValue);
                    break;
                case VariableValueType.Local:
                    encoded_value = JSONUtility.encode_json(variable_data.Value);
                    break;
                case VariableValueType.CodeDefault:
                    encoded_value = JSONUtility.encode_json(variable_data.DefaultValue);
                    break;
            }
            string new_variable_string = $"{encoded_name}:{encoded_value}";

            // Store incoming pair to segment data to check if we should append to current segment or start another one
            int characters_to_send = new_variable_string.Length + 3; // Counting for the { } and , at the beginning and end of the serialized string

            // Skip this variable if we can't fit it under the character limit
            if (characters_to_send > character_limit)
            {
                continue;
            }

            // If another segment with the variable is NOT appropriate, start another segment with the variable
            if (serialized_variable_strings_builder.Length + characters_to_send > character_limit)
            {
                // Guards the first pair: with an empty builder an empty "{}" is still added to the
                // list.
                if (serialized_variable_strings_builder.Length > 0)
                {
                    serialized_variable_strings_builder.Length--; // Remove the last comma
                }

                serialized_variable_strings.Add("{" + serialized_variable_strings_builder.ToString() + "}");

                serialized_variable_strings_builder.Length = 0;
                serialized_variable_strings_builder.Append(new_variable_string);
                serialized_variable_strings_builder.Append(",");
            }
            else
            {
                // Append otherwise
                serialized_variable_strings_builder.Append(new_variable_string);
                serialized_variable_strings_builder.Append(",");
            }
        }

        if (serialized_variable_strings_builder.Length > 0)
        {
            serialized_variable_strings_builder.Length--; // Remove the last comma
            serialized_variable_strings.Add("{" + serialized_variable_strings_builder.ToString() + "}");
        }

        return serialized_variable_strings;
    }

    // .NET 3.5 HACK: Get generic interface type or class base type
    public static bool is_assignable_to_generic_type(Type given_type, Type generic_type)
    {
        var interfaceTypes = given_type.GetInterfaces();

        foreach (var it in interfaceTypes)
        {
            if (it.IsGenericType && it.GetGenericTypeDefinition() == generic_type)
                return true;
        }

        if (given_type.IsGenericType && given_type.GetGenericTypeDefinition() == generic_type)
            return true;

        Type baseType = given_type.BaseType;
        if (baseType == null) return false;

        return is_assignable_to_generic_type(baseType, generic_type);
    }
    /// <summary>
    /// Walks up the base types because DeclaredOnly hides fields inherited from a parent; returns
    /// the first match, or null.
    /// </summary>
    public static FieldInfo get_private_field_in_hierarchy(Type type, string field_name, BindingFlags flags = BindingFlags.DeclaredOnly)
    {
        FieldInfo field_info = null;

        for (; type != null; type = type.BaseType)
        {
            field_info = type.GetField(field_name, flags | BindingFlags.NonPublic |
                ((flags & (BindingFlags.Instance | BindingFlags.Static)) == 0 ? BindingFlags.Instance | BindingFlags.Static : BindingFlags.Default));
            if (field_info != null)
                break;
        }

        return field_info;
    }


    #region Data Members

    private static Action s_on_downloads_finished = null;

    public enum GCServerModeType
    {
        Unstable,
        Development,
        Staging,
        Release
    }

    /// <summary>
    /// Snapshot of one variable: LocalName is the ABVariables field name, and LeanplumName is the
    /// name registered with Leanplum.
    /// </summary>
    public class ABVariableData
    {
        public string LeanplumName = string.Empty;
        public string LocalName = string.Empty;
        public object DefaultValue;
        public object Value;
        public object RawValue;

        public ABVariableData(string local_name)
        {
            LocalName = local_name;
        }

        public override string ToString()
        {
            return string.Format("LocalName: {0}, LeanplumName: {1}, Value: {2}, RawValue: {3}", LocalName, LeanplumName, Value, RawValue);
        }
    }

    #endregion
}
