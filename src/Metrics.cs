/*
 * Routes game metric events to the adapters listed in MetricsAdapterConfig. Events below the
 * current MetricsLevel or in the disabled set are dropped, and the rest are stamped with time in
 * app and a sequence number persisted in PlayerPrefs. initialize must run once; until then
 * track_event queues events and OnInitializedEvent queues callbacks. At the end of initialize the
 * callbacks run first and the queued events are replayed after them. Global key/value data keeps a
 * lazily rebuilt JSON string, and a recursive formatter prints lists, dictionaries and scalars as
 * indented JSON-like text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;


public class Metrics : Singleton<Metrics>
{
	private const string RANDOM_SAMPLING_THRESHOLD_SAVE_KEY = "CyleBex.Metrics.RandomSamplingThreshold";
	private const string SEQUENCE_ID_NUMBER_SAVE_KEY = "CyleBex.Metrics.SequenceIDNumber";

	private const string APP_INSTALLED_SAVE_KEY = "CyleBex.Metrics.AppInstalled";

	/// <summary>
	/// Subscribing before initialize stores the handler to run when initialize finishes.
	/// Subscribing afterwards invokes it at once and keeps no reference, so remove only has an
	/// effect before initialization.
	/// </summary>
	public static event System.Action OnInitializedEvent
	{
		add
		{
			if (Instance.Initialized == false)
			{
				Instance.m_on_initialized_action += value;
			}
			else
			{
				value.Invoke();
			}
		}

		remove
		{
			if (Instance.Initialized == false)
			{
				Instance.m_on_initialized_action -= value;
			}
		}
	}

	/// <summary>
	/// Only the first call does any work; a later call returns at once, so its advertising id,
	/// flags and blacklist are ignored.
	/// </summary>
	public static void initialize(string advertising_id, bool new_player, bool test_mode, params MetricEventData[] blacklisted_metrics)
	{
		//if we've already called initialize once, return
		if (Instance.Initialized == true)
		{
			return;
		}

		DebugManager.disable_system_logging("CT.Metrics.track_event.verbose_event_data");

		//add any black listed metrics
		if(blacklisted_metrics.is_null_or_empty() == false)
		{
			s_disabled_metrics.UnionWith(blacklisted_metrics);
		}

		Instance.load_random_sampling_threshold();
		Instance.GlobalEventData = new ReadOnlyDictionary<string, string>(Instance.m_global_event_data);
		Instance.refresh_global_event_data_json_string();
		// The adapter list is assigned only here, so set_user_id and
		// set_random_sampling_threshold, which iterate it, need initialize to have run.
		Instance.m_metrics_adapters = MetricsAdapterConfig.MetricsAdapters;
		foreach (IMetricsAdapter metrics_adapter in Instance.m_metrics_adapters)
		{
			metrics_adapter.init(advertising_id, new_player, test_mode);
		}

		// Initialized must be true before the app-added event and the replay below; otherwise
		// track_event would push those events back onto s_uninitialized_events, the list being
		// enumerated.
		Instance.Initialized = true;
		try_send_app_added_event();

		if(Instance.m_on_initialized_action != null)
		{
			Instance.m_on_initialized_action();
			Instance.m_on_initialized_action = null;
		}
		// Queued events replay in arrival order with was_queued set, so adapters whose
		// AcceptsQueuedEvents is false never receive them. The level and disabled-set filters are
		// applied now, using the level stored with each event.
		foreach(KeyValuePair<MetricEventData, MetricsLevel> stored_event in s_uninitialized_events)
		{
			track_event(stored_event.Key, stored_event.Value, true);
		}

		s_uninitialized_events.Clear();
	}

	/// <summary>
	/// The flag is written and saved before the event is tracked, so AppAdded goes out only when
	/// the key is absent from PlayerPrefs.
	/// </summary>
	private static void try_send_app_added_event()
	{
		bool app_installed_saved_event = PlayerPrefs.HasKey(APP_INSTALLED_SAVE_KEY);
		if (app_installed_saved_event == true)
		{
			return;
		}

		PlayerPrefs.SetInt(APP_INSTALLED_SAVE_KEY, 1);
		PlayerPrefs.Save();
		track_event(new MetricEventData(MetricsKeys.EVENT_APP_ADDED), MetricsLevel.Normal);
	}

	/// <summary>
	/// Logs the event with its specific data to the metrics adapters
	/// </summary>
	/// <param name="event_data">variables related to the event occuring</param>
	/// <param name="level">the level of data to accept</param>
	public static void track_event(MetricEventData event_data, MetricsLevel level = MetricsLevel.Normal, bool was_queued = false)
	{
		if (Instance.Initialized == false)
		{
			s_uninitialized_events.Add(new KeyValuePair<MetricEventData, MetricsLevel>(event_data, level));
			return;
		}

		// An event is dropped when its level compares below the instance's MetricsLevel or when
		// either side is None, so setting MetricsLevel to None silences all tracking.
		if (level < Instance.MetricsLevel || level == MetricsLevel.None || Instance.MetricsLevel == MetricsLevel.None)
		{
			return;
		}

		//disabled events
		if (s_disabled_metrics.Contains(event_data))
		{
			//do not log
			return;
		}

		// Both keys are written into the caller's event_data on each accepted dispatch,
		// overwriting earlier values. SequenceID is read only here, so dropped or disabled events
		// use up no sequence number.
		event_data.AdditionalData[MetricsKeys.TIME_IN_APP] = SessionManager.TotalSecondsInGame.ToString();
		event_data.AdditionalData[MetricsKeys.SEQUENCE_ID] = SequenceID.ToString();
		foreach (IMetricsAdapter metrics_adapter in Instance.m_metrics_adapters)
		{
			if (was_queued == true && metrics_adapter.AcceptsQueuedEvents == false)
			{
				continue;
			}

			metrics_adapter.track_event(event_data);
		}
	}

	public static void track_event_debug(MetricEventData event_data)
	{
		track_event(event_data, MetricsLevel.Debug);
	}

	public static void track_event_low(MetricEventData event_data)
	{
		track_event(event_data, MetricsLevel.Low);
	}

	public static void track_event_normal(MetricEventData event_data)
	{
		track_event(event_data, MetricsLevel.Normal);
	}

	public static void track_event_high(MetricEventData event_data)
	{
		track_event(event_data, MetricsLevel.High);
	}

	public static void track_event_vital(MetricEventData event_data)
	{
		track_event(event_data, MetricsLevel.Vital);
	}

	/// <summary>
	/// Sets the user identifier for all metrics adapters
	/// </summary>
	/// <param name="user_id">The user id</param>
	public static void set_user_id(string user_id)
	{
		foreach (IMetricsAdapter metrics_adapter in Instance.m_metrics_adapters)
		{
			metrics_adapter.set_user_id(user_id);
		}
	}

	public static void add_global_event_data(string key, string data)
	{
		// Keys in MetricsKeys.RESERVED_KEYS are ignored without any error.
		if (MetricsKeys.RESERVED_KEYS.Contains(key))
		{
			return;
		}

		Instance.m_global_event_data[key] = data;
		// This only marks the cached JSON as stale; it is rebuilt the next time
		// GlobalEventDataJsonString is read.
		m_is_global_event_data_dirty = true;
	}

	public static void remove_global_event_data(string key)
	{
		bool was_removed = Instance.m_global_event_data.Remove(key);
		//no need to update if we did not remove
		if (was_removed == false)
		{
			return;
		}

		m_is_global_event_data_dirty = true;
	}

	private void refresh_global_event_data_json_string()
	{
		m_is_global_event_data_dirty = false;
		if (m_global_event_data.Count == 0)
		{
			GlobalEventDataJsonString = string.Empty;
			return;
		}

		GlobalEventDataJsonString = m_global_event_data.to_json();
	}

	/// <summary>
	/// Changes a particular adapter's random sampling threshold.
	/// </summary>
	public static void set_random_sampling_threshold(string adapter_name, int threshold)
	{
		foreach(MetricsAdapterBase m in Instance.m_metrics_adapters)
		{
			if(m.AdapterName == adapter_name)
			{
				m.set_random_sampling_threshold(threshold);
			}
		}
	}

	private void load_random_sampling_threshold()
	{
		m_random_sampling_threshold = PlayerPrefs.GetInt(RANDOM_SAMPLING_THRESHOLD_SAVE_KEY, -1);
		if (m_random_sampling_threshold < 0)
		{
			// Random.Range with int arguments excludes the maximum, so a new threshold is 1 to 100
			// inclusive, stored so later launches reuse it.
			m_random_sampling_threshold = Random.Range(1, 101);
			PlayerPrefs.SetInt(RANDOM_SAMPLING_THRESHOLD_SAVE_KEY, m_random_sampling_threshold);
		}
	}

	/// <summary>
	/// Disables the given metric events
	/// </summary>
	public void disable_metric_event(params MetricEventData[] event_type)
	{
		s_disabled_metrics.UnionWith(event_type);
	}

	/// <summary>
	/// Lists become [..] and dictionaries {..}, with each element on its own line two spaces
	/// deeper; strings are quoted, bools lowercased and null printed as null. Example: a list of 1
	/// and "a" at indent "" gives "[\n  1,\n  \"a\"\n]".
	/// </summary>
	public static string object_to_formatted_json_string(object obj, string indent = "")
	{
		StringBuilder sb = new StringBuilder();
		if (obj is IList)
		{
			sb.Append(string.Format("[\n{0}\n{1}]", ilist_to_string(obj as IList, indent + "  "), indent));
		}
		else if (obj is IDictionary)
		{
			sb.Append(string.Format("{{\n{0}\n{1}}}", idictionary_to_string(obj as IDictionary, indent + "  "), indent));
		}
		else if (obj is string)
		{
			//append quotes if it is a string
			sb.Append(string.Format("\"{0}\"", obj));
		}
		else if (obj is bool)
		{
			sb.Append(((bool)obj).ToString().ToLower());
		}
		else
		{
			sb.Append((obj != null ? obj : "null").ToString());
		}
		return sb.ToString();
	}

	private static string ilist_to_string(IList list, string indent = "")
	{
		StringBuilder sb = new StringBuilder();
		foreach (var v in list)
		{
			sb.Append(indent);
			sb.Append(object_to_formatted_json_string(v, indent));
			sb.Append(",\n");
		}
		// This drops the trailing ",\n" after the last element. An empty list has nothing to trim
		// and prints as "[\n\n]".
		if(sb.Length > 0)
		{
			sb.Length -= 2;
		}
		return sb.ToString();
	}

	private static string idictionary_to_string(IDictionary dict, string indent = "")
	{
		StringBuilder sb = new StringBuilder();
		System.Collections.IDictionaryEnumerator iter = dict.GetEnumerator();
		while(iter.MoveNext())
		{
			sb.Append(indent + string.Format("\"{0}\": ", iter.Key));
			sb.Append(object_to_formatted_json_string(iter.Value, indent));
			sb.Append(",\n");
		}
		if(sb.Length > 0)
		{
			sb.Length -= 2;
		}
	
		return sb.ToString();
	}
	

	private System.Action m_on_initialized_action;
	private static bool m_is_global_event_data_dirty = false;
	private Dictionary<string, string> m_global_event_data = new Dictionary<string, string>();
	private ReadOnlyCollection<MetricsAdapterBase> m_metrics_adapters;
	private MetricsLevel m_metrics_level = MetricsLevel.Normal;
	private int m_random_sampling_threshold = -1;
	private static HashSet<MetricEventData> s_disabled_metrics = new HashSet<MetricEventData>();

	// Events tracked before initialization
	private static List<KeyValuePair<MetricEventData, MetricsLevel>> s_uninitialized_events = new List<KeyValuePair<MetricEventData, MetricsLevel>>();

	public ReadOnlyDictionary<string, string> GlobalEventData { get; private set; }
	public bool Initialized { get; private set; }

	/// <summary>
	/// Each read increments and stores the counter: with 41 stored, the next read returns 42 and
	/// writes 42 back. PlayerPrefs is read only on the first access; after that the static cache is
	/// the source.
	/// </summary>
	private static int SequenceID
	{
		get
		{
			if (s_cached_sequence_id == null)
			{
				s_cached_sequence_id = PlayerPrefs.GetInt(SEQUENCE_ID_NUMBER_SAVE_KEY, 0);
			}

			s_cached_sequence_id++;
			PlayerPrefs.SetInt(SEQUENCE_ID_NUMBER_SAVE_KEY, s_cached_sequence_id.Value);
			return s_cached_sequence_id.Value;
		}
	}

	public MetricsLevel MetricsLevel
	{
		get { return m_metrics_level; }
		set { m_metrics_level = value; }
	}

	public int RandomSamplingThreshold
	{
		get { return m_random_sampling_threshold; }
	}

	public string GlobalEventDataJsonString
	{
		get
		{
			if (m_is_global_event_data_dirty == true)
			{
				refresh_global_event_data_json_string();
			}
			return m_global_event_data_json_string;
		}
		private set
		{
			m_global_event_data_json_string = value;
		}
	}
	private static int? s_cached_sequence_id = null;
	private string m_global_event_data_json_string = string.Empty;
}
