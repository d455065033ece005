/*
 * Collects analytics events, batches them into JSON packets, keeps the packets in memory or in
 * files, and posts them one at a time to a metrics server. track_event turns each event into a
 * JSON string with an increasing id and adds it to an event buffer. The buffer becomes one packet
 * at the front of an in-memory queue when it reaches ten events, on the 80-second poll, on pause,
 * on quit or on set_user_id. Packets go to files named by packet id when the queue is full, on
 * pause and on quit. A send coroutine hands the back of the queue, loading the lowest-id file
 * first when needed, to GCMetricsRelay, and the response handler deletes the packet unless the
 * status is FailRetry. init must run first, because it loads the counter and file list, fills the
 * header and starts both coroutines.
 */
using UnityEngine;
using System.Text;
using System.Linq;
using System.Reflection;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GC metrics adapter inheritor.
/// </summary>
public class GCMetricsAdapter : MetricsAdapterBase
{
	#region Constants

	/// <summary>
	/// Returned by AdapterName and used as the prefix of the error logged by delete_cached_files.
	/// </summary>
	public const string ADAPTER_NAME = "GCMetricsAdapter";
	/// <summary>
	/// Written as "data_version" into the header of every packet.
	/// </summary>
	private const int GCMETRICS_DATA_VERSION = 1;

	/// <summary>
	/// track_event flushes the event buffer into one packet once it holds this many events.
	/// </summary>
	private const int MAX_EVENT_BUFFER_CAPACITY = 10;
	/// <summary>
	/// When the memory queue already holds this many packets, add_to_json_packet_queue writes one
	/// to disk before adding the new one.
	/// </summary>
	private const int MAX_PACKET_QUEUE_CAPACITY = 50;
	/// <summary>
	/// write_json_packet_to_disk deletes the lowest ids while count - 500 - 1 is positive. For
	/// example, 503 ids gives an excess of 2, so two files are deleted before the new one is
	/// written.
	/// </summary>
	private const int MAX_PACKETS_ON_DISK = 500;

	private const float NETWORK_CONNECTION_POLL_SECS = 10.0f; // poll every 10.0f seconds.
	private const float EVENT_BUFFER_POLL_SECS = 80.0f; // poll every 80.0f seconds.
	/// <summary>
	/// Wait between send attempts while the network is connected.
	/// </summary>
	private const float PACKET_QUEUE_POLL_SECS = 1.0f; 

	private const float DEBUG_TIME_THRESHOLD = 0.033333333f; // profiling. if the elapsed time crosses this value, then it is sent as a metric
	
	/// <summary>
	/// The PlayerPrefs value is m_event_counter as a decimal string. load reads it and save writes
	/// it.
	/// </summary>
	private	 const string EVENT_COUNTER_SAVE_KEY = "gcmetrics.eventcounter";
	/// <summary>
	/// Holds the app version seen on the first run. It is written only when the key is absent, so
	/// later runs keep the first value.
	/// </summary>
	private  const string FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY = "gcmetrics.firstrunversion";

	/// <summary>
	/// session_num is refreshed from SessionManager each time a packet is built, not only in init.
	/// </summary>
	private  const string SESSION_NUM_KEY = "session_num";
	private  const string USER_ID_KEY = "user_id";

	#endregion

	#region Fields

	/// <summary>
	/// These are created once per adapter and reused on every loop of the poll coroutines.
	/// </summary>
	private readonly YieldInstruction NETWORK_CONNECTION_POLL_YIELD	= new WaitForSeconds(NETWORK_CONNECTION_POLL_SECS);
	private readonly YieldInstruction EVENT_BUFFER_POLL_YIELD		= new WaitForSeconds(EVENT_BUFFER_POLL_SECS);
	private readonly YieldInstruction PACKET_QUEUE_POLL_YIELD		= new WaitForSeconds(PACKET_QUEUE_POLL_SECS);
	
	/// <summary>
	/// Owner key passed to CoroutineManager when the two poll coroutines are started. It is static,
	/// so every adapter instance shares it.
	/// </summary>
	private static object s_coroutine_object = new object(); // coroutine runner

	/// <summary>
	/// Gives each event its id. A packet takes the id of its last event and is stored on disk under
	/// a file named by that id.
	/// </summary>
	private long m_event_counter; // this is a packet event counter, that we presistently save. see 'load'

	/// <summary>
	/// Set to true just before relay.send and to false in the response handler, so only one packet
	/// is in flight.
	/// </summary>
	[NonSerialized] private bool m_is_sending_to_server; // used to prevent sending again if true.
	/// <summary>
	/// True while the last node of the packet queue is the packet being sent.
	/// flush_memory_queue_to_disk and add_to_json_packet_queue skip that node so it is not moved to
	/// disk while it is in flight.
	/// </summary>
	[NonSerialized] private bool m_is_last_slot_active;
	/// <summary>
	/// Tells the relay whether the packet in flight was loaded from a file. It is cleared when a
	/// non-retry response arrives.
	/// </summary>
	[NonSerialized] private bool m_is_active_packet_from_disk;

	[NonSerialized] private bool m_initialized;

	/// <summary>
	/// Filled on the first read of SaveDirectory and reused after that.
	/// </summary>
	private static string s_save_directory	= string.Empty;
    private string m_advertiser_id			= string.Empty;

	/// <summary>
	/// Serialized as the "header" of every packet. packet_id and session_num are overwritten for
	/// each packet, and user_id is overwritten by set_user_id.
	/// </summary>
	private Dictionary<string, object> m_json_packet_header							= new Dictionary<string, object>();
	/// <summary>
	/// Cleared at the start of each build_event_json_object, so it must be serialized before the
	/// next event is built.
	/// </summary>
	private Dictionary<string, object> m_reusable_event_json_object					= new Dictionary<string, object>();
	private StringBuilder m_full_event_name_builder									= new StringBuilder();
	/// <summary>
	/// Serialized events not yet packed into a packet, in the order they were tracked.
	/// </summary>
	private List<IdJsonPair> m_metric_event_buffer									= new List<IdJsonPair>();

	/// <summary>
	/// New packets are added at the front. The back holds the oldest memory packet or a packet
	/// loaded from disk, and that back node is the one sent.
	/// </summary>
	private LinkedList<IdJsonPair> m_json_packet_queue								= new LinkedList<IdJsonPair>();

	/// <summary>
	/// Ids of packet files. load sorts them ascending and later writes append, so index 0 is the
	/// one deleted or sent first.
	/// </summary>
	[NonSerialized] private List<long> m_packet_ids_on_disk							= new List<long>();

	/// <summary>
	/// can_send_event compares Metrics' global sampling value against this. The default is 100.
	/// </summary>
	private int m_random_sampling_threshold = 100;

	#endregion

	#region Properties
	public bool Initialized
	{ 
		get { return m_initialized; } 
		private set { m_initialized = value; } 
	}

	/// <summary>
	/// Where any files are cached to/read from.
	/// </summary>
	public static string SaveDirectory
	{
		// The folder is chosen once and then cached. The editor uses the parent of
		// Application.dataPath and iOS uses persistentDataPath. Other platforms use the internal
		// storage path, or persistentDataPath when that is empty.
		get
		{
			if (!string.IsNullOrEmpty(s_save_directory))
			{
				return s_save_directory;
			}

			if (Application.isEditor)
			{
				s_save_directory = Path.GetDirectoryName(Application.dataPath);				
			}
			else if (Platforms.IsiOS)
			{
				s_save_directory = 
					Application.persistentDataPath;
			}
			else
			{ 
				string path = DeviceUtilities.get_internal_storage_path();

				s_save_directory = // Android: /data/data/com.packagename/files/
					!string.IsNullOrEmpty(path) ? path : Application.persistentDataPath;
			}

			// The trailing slash lets callers build a file path by appending a packet id directly.
			s_save_directory += "/gcmetrics/";

			return s_save_directory;
		}
	}

	/// <summary>
	/// Gets the name of adapter.
	/// </summary>
	/// <value>The name of the adapter.</value>
	public override string AdapterName
	{
		get { return ADAPTER_NAME; }
	}

	#endregion

	#region Initialization

	/// <summary>
	/// A second call returns at once. load runs before the coroutines start, so the disk list is
	/// known before the first send. send_device_info runs after Initialized is set, because save,
	/// reached through the flush path, does nothing before that.
	/// </summary>
	public override void init(string advertiser_id, bool new_player, bool test_mode)
	{
		if (Initialized)
		{
			return;
		}

		// Restores the event counter and the list of packet files left from earlier runs.
		load();

		// listen for session manager
		SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;	
		NetworkStateManager.OnConnectedEvent += on_network_connected_listener;

		// Once NetworkTime has a login date, events carry a "network_time_delta" value instead of
		// an empty string.
		NetworkTime.initialize();

		m_json_packet_header[ "data_version"]		= GCMETRICS_DATA_VERSION;
		m_json_packet_header[ "app_id"]				= AppIDs.InternalCrossPromotionID;
		m_json_packet_header[ "device_id"]			= DeviceUtilities.get_vendor_id();
		m_json_packet_header[USER_ID_KEY]	= string.Empty; // this "haven't received from Leanplum yet." We need to reset this when we get notification from the Leanplum that it's ready.
		m_json_packet_header[SESSION_NUM_KEY]		= SessionManager.get_num_sessions_played();

		// Kept for the DeviceInfo event sent at the end of init.
		m_advertiser_id = advertiser_id;
		
		// Polling coroutine
		CoroutineManager.Instance.start_coroutine(s_coroutine_object, "event_buffer_poll_coroutine", event_buffer_poll_coroutine());
		CoroutineManager.Instance.start_coroutine(s_coroutine_object, "packet_queue_poll_coroutine", packet_queue_poll_coroutine());

		Initialized = true;
	
		// These are online metrics methods included in INIT of the GCMetrics
		send_device_info();
	}

	/// <summary>
	/// A missing or unparsable saved value resets the counter to 0. It then rebuilds
	/// m_packet_ids_on_disk from the save folder.
	/// </summary>
	private void load()
	{
		string string_id = PlayerPrefs.GetString(EVENT_COUNTER_SAVE_KEY, string.Empty);
		long saved_counter;

		if (long.TryParse(string_id, out saved_counter))
		{
			m_event_counter = saved_counter;	
		}
		else
		{
			m_event_counter = 0;	
		}

		get_directory_listing();	
	}

	/// <summary>
	/// Files whose names do not parse as a long are ignored. An exception during listing is
	/// swallowed, which can leave the list partly filled and unsorted.
	/// </summary>
	private void get_directory_listing()
	{
		if (!Directory.Exists(SaveDirectory))
		{
			return;
		}

		try
		{
			var file_names = Directory.GetFiles(SaveDirectory).Select(Path.GetFileName);

			foreach (string file_name in file_names)
			{
				long id;

				if (long.TryParse(file_name, out id))
				{
                    m_packet_ids_on_disk.Add(id);
				}
			}

			// Ascending order puts the lowest id at index 0. Trimming and sending both take from
			// there.
			m_packet_ids_on_disk.Sort();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Joins the disk ids with the separator and trims the final separator. For ids 5 and 9 with
	/// "\n", the result is "5\n9", and an empty list gives an empty string.
	/// </summary>
	private string get_files_on_disk(string separator = "\n")
	{
		StringBuilder sb = new StringBuilder();

		m_packet_ids_on_disk.ForEach((id) => { sb.Append(id).Append(separator); });

		if (sb.Length >= separator.Length)
		{
			sb.Length -= separator.Length;
		}

		return sb.ToString();
	}

	/// <summary>
	/// Does nothing before init. After init, each buffer flush persists the counter, so ids keep
	/// increasing across runs.
	/// </summary>
	private void save()
	{
		if (!Initialized)
		{
			return;
		}

		PlayerPrefs.SetString(EVENT_COUNTER_SAVE_KEY, m_event_counter.ToString("D"));
	}

	/// <summary>
	/// Reports device and version details as a "DeviceInfo" event through track_event, so the same
	/// sampling and editor rules apply.
	/// </summary>
	private void send_device_info()
	{
		if (!PlayerPrefs.HasKey(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY))
		{
			PlayerPrefs.SetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY, AppInfo.Instance.Version);
			PlayerPrefs.Save();
		}

		Dictionary<string, string> device_info_dictionary = new Dictionary<string, string>()
		{
			{ "DeviceModel", SystemInfo.deviceModel },
			{ "OSVersion", get_os_version() },
			{ "Platform", Platforms.platform.ToString() },
            { "AdvertiserID", m_advertiser_id },
			{ "ScreenWidth", Screen.width.ToString() },
			{ "ScreenHeight", Screen.height.ToString() },
			{ "CurrentVersion", AppInfo.Instance.Version.ToString() },
			{ "FirstRunVersion", PlayerPrefs.GetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY).ToString() },
		};

		track_event(new MetricEventData("DeviceInfo", device_info_dictionary));
	}

	/// <summary>
	/// Splits the OS string on whitespace. A single token is returned unchanged. On Android the
	/// third token is used, or the second when there are only two. On iOS the last token is used.
	/// For example, "iOS 12.1" gives "12.1", and "Android OS 9 / API-28" gives "9".
	/// </summary>
	private string get_os_version()
	{
		string os_string = SystemInfo.operatingSystem;
		
		if (string.IsNullOrEmpty(os_string))
		{
			return string.Empty;
		}
		
		string[] os_result_array = os_string.Split(null); // split by whitespace
		
		if (os_result_array.Length <= 1)
		{
			return os_string;
		}
		
		if (Platforms.platform == Platform.Android)
		{
			return os_result_array[os_result_array.Length <= 2 ? os_result_array.Length - 1 : 2];
		}
		else if (Platforms.IsiOS)
		{
			return os_result_array[os_result_array.Length - 1];
		}

		return os_string;
	}

	private void on_application_quit_listener() // application is gonna close, so we need to make sure that we flush the memory contents into the disk
	{
		if (!Initialized)
		{
			return;
		}

		// The buffer is flushed first so the newest events are also packed and written to disk.
		flush_event_buffer_to_memory_queue(); // force flush everything. (getting called from two outside sources)
		flush_memory_queue_to_disk();
	}

	private void on_application_pause_listener(bool end_session) // application is paused, we need to make sure that we flush the memory contents into the disk
	{
		if (!Initialized)
		{
			return;
		}

		// Same order as on quit, buffer to queue then queue to disk, so a process killed while
		// paused still keeps its events.
		flush_event_buffer_to_memory_queue(); // force flush everything. (getting called from two outside sources)
		flush_memory_queue_to_disk();
	}

	private void on_network_connected_listener(bool is_connected)
	{
	}

	#endregion

	#region Persistence
	public override void set_user_id(string user_id)
	{
		// The header is read when a packet is built, so the events still in the buffer are packed
		// here with this new user id.
		m_json_packet_header[USER_ID_KEY] = user_id;
		flush_event_buffer_to_memory_queue();
	}
	#endregion

	#region Track Event Call
	// 1. collect data & event_data objet
    // 2. add event_buffer object (event_buffer_json object) 

    public override void set_random_sampling_threshold(int threshold)
	{
		// A higher value lets more events pass can_send_event.
		m_random_sampling_threshold = threshold;
	}

    /// <summary>
    /// Does nothing in the editor or when sampling rejects the event. The event gets the current
    /// counter value as its id, and the counter is then incremented. The tenth buffered event
    /// triggers a flush.
    /// </summary>
    public override void track_event(MetricEventData event_data)
    {
        if (Application.isEditor)
        {
            return;
        }

		if (!can_send_event())
		{
			return;
		}

		float time = UnityEngine.Time.unscaledTime;

        build_event_json_object(event_data);

        // we use our own event buffer, m_metric_event_buffer. and also we check the capacity.
		string event_json_string = m_reusable_event_json_object.to_json();

		// The serialized string is stored, not the dictionary, because the dictionary is cleared
		// for the next event.
		m_metric_event_buffer.Add(new IdJsonPair(m_event_counter, event_json_string));
		m_event_counter++;
        
        // if the event buffer exceeds the event buffer capacity, we move them into packet queue json packet.
        if (m_metric_event_buffer.Count >= MAX_EVENT_BUFFER_CAPACITY)
        {
            flush_event_buffer_to_memory_queue();
        }

		// Reports a debug metric only when the elapsed time exceeds the threshold.
		end_profile(time, GCMetricsAdapter.DEBUG_TIME_THRESHOLD, "track_event", "TrackEvent");
	}
	
	public override bool can_send_event()
	{
		// For example, a global value of 40 with the default threshold of 100 returns true, so the
		// event is recorded.
		return Metrics.Instance.RandomSamplingThreshold <= m_random_sampling_threshold;
	}
    #endregion

	#region Track Event Helper
	/// <summary>
	/// Writes the timestamp in milliseconds since the epoch, the network time delta, the UTC offset
	/// in seconds and the id. Name, value and extra data are then added.
	/// </summary>
	private void build_event_json_object(MetricEventData event_data)
	{
		m_reusable_event_json_object.Clear();

		m_reusable_event_json_object[ "timestamp"]			= DateTimeUtilities.get_milliseconds_since_epoch();
		
		if (!NetworkTime.IsLoginDateSet)
		{
			m_reusable_event_json_object[ "network_time_delta"] = string.Empty;
		}
		else
		{
			// This is the projected server time minus local UTC time, cast to whole seconds. A
			// delta of 12.9 seconds is stored as 12.
			TimeSpan d = NetworkTime.ProjectedDate - System.DateTime.UtcNow;
			m_reusable_event_json_object[ "network_time_delta"] = (long)d.TotalSeconds;
		}
		
		m_reusable_event_json_object[ "timezone"]			= System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalSeconds;
		m_reusable_event_json_object[ "id"]					= m_event_counter;

		process_event_name(event_data);
		process_event_value(event_data);
		process_global_and_additional_data(event_data);
	}
	
	/// <summary>
	/// Builds the name from up to three type prefixes, each followed by ":", and then the event
	/// name. A level is used only when every level above it is set. Primary "Shop" with Secondary
	/// empty and EventName "Buy" gives "Shop:Buy", and any tertiary type is then ignored.
	/// </summary>
	private void process_event_name(MetricEventData event_data)
	{
		m_full_event_name_builder.Length = 0;
		
		if (!string.IsNullOrEmpty(event_data.PrimaryType))
		{
			m_full_event_name_builder.Append(event_data.PrimaryType);
			m_full_event_name_builder.Append(":");
	
			if (!string.IsNullOrEmpty(event_data.SecondaryType))
			{
				m_full_event_name_builder.Append(event_data.SecondaryType);
				m_full_event_name_builder.Append(":");
		
				if (!string.IsNullOrEmpty(event_data.TertiaryType))
				{
					m_full_event_name_builder.Append(event_data.TertiaryType);
					m_full_event_name_builder.Append(":");
				}
			}
		}
		
		m_full_event_name_builder.Append(event_data.EventName);
		
		string full_event_name = m_full_event_name_builder.ToString();
		
		m_reusable_event_json_object[ "name"] = full_event_name;

		validate_string_length("Name", full_event_name, 255);
	}
	
	/// <summary>
	/// Events with no value leave "event_value" absent from the JSON.
	/// </summary>
	private void process_event_value(MetricEventData event_data)
	{
		if (!event_data.HasEventValue)
		{
			return;
		}
		
		string event_value = event_data.ValueToString;
		m_reusable_event_json_object[ "event_value"] = event_value;

		validate_string_length("EventValue", event_value, 127);
	}
	
	/// <summary>
	/// Additional data is added only when present and non-empty. Global data is added as a
	/// pre-built JSON string only when Metrics has global entries.
	/// </summary>
	private void process_global_and_additional_data(MetricEventData event_data)
	{
		if (event_data.AdditionalData != null && event_data.AdditionalData.Count > 0)
		{
			m_reusable_event_json_object[ "event_data"] = event_data.AdditionalData;
		}
		
		if (Metrics.Instance.GlobalEventData.Count > 0)
		{
			m_reusable_event_json_object[ "global_data"] = Metrics.Instance.GlobalEventDataJsonString;
		}
	}

	/// <summary>
	/// Compiled only into DEBUG builds. It measures the UTF-8 byte count of the value against the
	/// limit.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	private static void validate_string_length(string key, string value, int limit)
	{
		int size_in_bytes = System.Text.Encoding.UTF8.GetByteCount(value);
		
		if (size_in_bytes > limit)
		{
		}
	}
	#endregion

	#region Flushing
	/// <summary>
	/// The counter is saved even when the buffer is empty. The packet id is the id of the last
	/// buffered event, and the buffer is cleared after the packet is queued.
	/// </summary>
	private void flush_event_buffer_to_memory_queue()
    {
		save(); // this saves the event counter so that we don't have to map the event ID to the disk id.

        if (m_metric_event_buffer.Count <= 0)
        {
            return;
        }
        
        long id = m_metric_event_buffer.Last().ID;
		string json_packet = build_json_packet_from_event_buffer();

        add_to_json_packet_queue(new IdJsonPair(id, json_packet));

        // whether it writes onto the memory or json packet, we claer the event buffer.
        m_metric_event_buffer.Clear();
    }
	
	/// <summary>
	/// Walks from the back to the front, skipping the in-flight back node, so packets reach disk
	/// oldest first and leave memory.
	/// </summary>
	private void flush_memory_queue_to_disk()
	{	
		if (m_json_packet_queue.Count > 0)
		{
			var node = m_json_packet_queue.Last;
			if (m_is_last_slot_active)
			{
				node = node.Previous;
			}

			while (node != null)
			{
				// The previous node is taken before Remove because a removed node's links are
				// cleared.
				var temp = node.Previous;
				write_json_packet_to_disk(node.Value);
				m_json_packet_queue.Remove(node); // just GC an array.

				node = temp;
			}
		}
	}

	/// <summary>
	/// When the queue is full, the oldest node not in flight is written to disk and removed. If the
	/// only node is in flight, nothing is written and the queue grows by one.
	/// </summary>
	private void add_to_json_packet_queue(IdJsonPair packet)
	{
		if (m_json_packet_queue.Count >= MAX_PACKET_QUEUE_CAPACITY)
		{
			// at the moment, this is only one slot.
			var node = m_json_packet_queue.Last;
			if (m_is_last_slot_active)
			{
				node = node.Previous;
			}

			if (node != null)
			{
				write_json_packet_to_disk(node.Value);

				m_json_packet_queue.Remove(node); // just GC an array.
			}
		}

		// put it in the front.
		m_json_packet_queue.AddFirst(packet);
	}
	#endregion

	#region Disk Write
	/// <summary>
	/// Trims old files from the low end of the id list, then writes the packet to a file named by
	/// its id, creating the folder if needed.
	/// </summary>
	private void write_json_packet_to_disk(IdJsonPair packet)
	{
		// remove old files
		for (int i = 0, excess = m_packet_ids_on_disk.Count - GCMetricsAdapter.MAX_PACKETS_ON_DISK - 1; i < excess; i++)
		{
			float time = UnityEngine.Time.unscaledTime;

			try
			{
				string file_name = m_packet_ids_on_disk[0].ToString();
                File.Delete(GCMetricsAdapter.SaveDirectory + file_name);
				end_profile(time, DEBUG_TIME_THRESHOLD, "write_json_packet_to_disk", "DeleteFromDisk");
			}
			catch (Exception)
			{
				end_profile(time, DEBUG_TIME_THRESHOLD, "write_json_packet_to_disk", "DeleteFromDiskException");
			}

			// The id is dropped even when File.Delete throws, so a file that fails to delete is no
			// longer tracked.
			m_packet_ids_on_disk.RemoveAt(0);
		}


		float time2 = UnityEngine.Time.unscaledTime;

		try
		{
            if (!Directory.Exists(GCMetricsAdapter.SaveDirectory))
            {
                Directory.CreateDirectory(GCMetricsAdapter.SaveDirectory);
            }

            string path = GCMetricsAdapter.SaveDirectory + packet.ID.ToString();
            File.WriteAllText(path, packet.Json);
			// The id is recorded only after the write succeeds. A failed write loses the packet,
			// because the caller removes it from the queue anyway.
			m_packet_ids_on_disk.Add(packet.ID);

			end_profile(time2, DEBUG_TIME_THRESHOLD, "write_json_packet_to_disk", "WriteToDisk");
		}
		catch (Exception)
		{
			end_profile(time2, DEBUG_TIME_THRESHOLD, "write_json_packet_to_disk", "WriteToDiskException");
		}

		
	}
	#endregion

	#region Json Building
	/// <summary>
	/// Produces {"header":{...},"events_block":[e1,e2,...]}. The events are already-serialized
	/// strings placed between commas, so each must be valid JSON on its own.
	/// </summary>
	private string build_json_packet_from_event_buffer()
	{
		// Construct json
		m_json_packet_header[SESSION_NUM_KEY] = SessionManager.get_num_sessions_played();
		// The packet id matches the file name and the id the server must echo back.
		m_json_packet_header["packet_id"]	 = m_metric_event_buffer.Last().ID;

		StringBuilder sb = new StringBuilder();

		// Root
		sb.Append("{");	
		insert_json_key("header", sb);
		sb.Append(m_json_packet_header.to_json());
		sb.Append(",");

		// Event block
		insert_json_key("events_block", sb);
		sb.Append( "[" );

		for (int i = 0; i < m_metric_event_buffer.Count; i++)
		{
			if (i > 0)
			{
				sb.Append( "," );
			}

			sb.Append(m_metric_event_buffer[i].Json);
		}
		
		sb.Append( "]}" );
		return sb.ToString();
	}

	/// <summary>
	/// Writes "key": with no escaping, so keys must not contain quotes.
	/// </summary>
	private static void insert_json_key(string str, StringBuilder sb)
	{
		sb.Append("\"").Append(str).Append("\":");
	}
	#endregion

	#region Coroutines
	/// <summary>
	/// Every 80 seconds, partial buffers become packets even when fewer than ten events were
	/// tracked.
	/// </summary>
	private IEnumerator event_buffer_poll_coroutine()
	{
		while (true)
		{
			yield return EVENT_BUFFER_POLL_YIELD;
			flush_event_buffer_to_memory_queue();
		}
	}
	
	/// <summary>
	/// While disconnected it checks every 10 seconds. While connected it tries a send every second,
	/// and send_packet_to_server returns at once if a send is still pending.
	/// </summary>
	private IEnumerator packet_queue_poll_coroutine()
	{
		while (true)
		{
			// just simple 'patah' and 'sleep' strategy.

			if (!NetworkStateManager.isConnected) 
			{
				yield return NETWORK_CONNECTION_POLL_YIELD;
			} 
			else 
			{
				send_packet_to_server();

				yield return PACKET_QUEUE_POLL_YIELD;
			}
		}
	}
	#endregion

	#region Sending
	/// <summary>
	/// Loads at most one file per call. The lowest disk id is read and appended at the back of the
	/// queue unless the back already holds a disk packet, for example one kept after a FailRetry.
	/// The back node is then sent.
	/// </summary>
	private void send_packet_to_server()
	{
		if (m_is_sending_to_server) // only allow one send a time.  on_cal_finished event. this must be guarded
		{
			return;
		}

		if (!NetworkStateManager.isConnected)
		{
			return;
		}

		// obtain the packet from disk if any
		if (m_packet_ids_on_disk.Count > 0)
		{
			bool has_preserved = false;

			if (m_json_packet_queue.Count > 0)
			{
				// if the last packet has same id, that means we actually following either memory slot or another id from disk. we cannot mess this up.
				if (m_packet_ids_on_disk.Contains(m_json_packet_queue.Last.Value.ID))
				{
					has_preserved = true;
				}
			}

			if (!has_preserved)
			{
				// there is something in the disks to send. obtain the communication packet
				float time = UnityEngine.Time.unscaledTime;

				try
				{
					long id = m_packet_ids_on_disk[0];
					string path = GCMetricsAdapter.SaveDirectory + id.ToString();
					string json = File.ReadAllText(path);

					m_json_packet_queue.AddLast(new IdJsonPair(id, json));

					m_is_active_packet_from_disk = true;

                    end_profile(time, DEBUG_TIME_THRESHOLD, "send_packet_to_server", "ReadFromDisk");
				}
				catch (Exception)
				{
					// A file that cannot be read drops its id from the list so the next call tries
					// the next id. The file itself is not deleted.
					m_packet_ids_on_disk.RemoveAt(0);

					end_profile(time, DEBUG_TIME_THRESHOLD, "send_packet_to_server", "ReadFromDiskException");
				}
			}
		}

		if (m_json_packet_queue.Count > 0)
		{
			GCMetricsRelay relay = new GCMetricsRelay(m_json_packet_queue.Last.Value.ID, m_json_packet_queue.Last.Value.Json, m_is_active_packet_from_disk);

			relay.on_call_finished_event += on_response_from_send_packet_to_server;

			// Both flags are set before send(), so a reply that arrives synchronously can still
			// reset them.
			m_is_sending_to_server = true;
			m_is_last_slot_active = true;

			relay.send();
		}
	}

	/// <summary>
	/// A response that is not a GCMetricsRelay only clears the from-disk flag. FailRetry leaves the
	/// packet in the queue and on disk to be sent again. Any other status, including FailDontRetry,
	/// removes the packet from memory, the id list and its file.
	/// </summary>
	private void on_response_from_send_packet_to_server(GCServerRelay obj)
	{
		m_is_sending_to_server = false;

		GCMetricsRelay packet = obj as GCMetricsRelay;

		if (packet == null)
		{
			m_is_active_packet_from_disk = false;
			return;
		}

		if (packet.Status != GCMetricsRelay.StatusCode.FailRetry)
		{
            remove_by_id(packet.PacketID, m_json_packet_queue); // might not have

			m_is_last_slot_active = false;
			m_is_active_packet_from_disk = false;

			long packet_id = packet.PacketID;
			int index = m_packet_ids_on_disk.FindIndex((id) => id == packet_id);

			if (index >= 0) // clear from the disk
			{
				m_packet_ids_on_disk.RemoveAt(index);
				
				float time = UnityEngine.Time.unscaledTime;

				try
				{
                    string path = GCMetricsAdapter.SaveDirectory + packet_id.ToString();
                    File.Delete(path);

					end_profile(time, DEBUG_TIME_THRESHOLD, "on_response_from_send_packet_to_server", "DeleteFromDisk");
				}
				catch (Exception)
				{
					end_profile(time, DEBUG_TIME_THRESHOLD, "on_response_from_send_packet_to_server", "DeleteFromDiskException");
				}
			}
		}
	}

	/// <summary>
	/// Searches from the back, where sent packets sit, and removes the first node with a matching
	/// id. It returns that value, or null when no node matches.
	/// </summary>
	private static IdJsonPair? remove_by_id(long id, LinkedList<IdJsonPair> linked_list) 
	{
		var node = linked_list.Last;
		
		while (node != null)
		{
			var temp = node.Previous;
			
			if (node.Value.ID == id)
			{
				// LinkedList has an O(1) remove operation if we have the node.
				linked_list.Remove(node);

				return node.Value;
			}
			
			node = temp;
		}

		return null;
	}
	#endregion

	#region Profiling
	/// <summary>
	/// Elapsed time is measured with Time.unscaledTime. Above the threshold, it is sent as a
	/// Debug-level metric carrying the step name and the elapsed seconds as the value.
	/// </summary>
	private void end_profile(float start_time, float threshold, string function_name, string event_name)
	{
		float time = UnityEngine.Time.unscaledTime - start_time;

		if (time > threshold)
		{
			var event_dictionary = new Dictionary<string, string>()
			{
					{ "Module", "GCMetrics" },
					{ "Type", "TimeProfiling" },
					{ "Name", event_name },
			};
			
			Metrics.track_event(new MetricEventData("Debug", "CyleBex", event_dictionary, time), MetricsLevel.Debug, false);
		}
	}
	#endregion

	#region Debug Methods

	/// <summary>
	/// Deletes the cached files from GCMetrics.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")] // only for internal (but also debug TestFlight or APK?) usage.
	public static void delete_cached_files()
	{
		try
		{
			DirectoryInfo directory = new DirectoryInfo(GCMetricsAdapter.SaveDirectory);
			
			foreach (FileInfo file in directory.GetFiles()) 
			{ 
				file.Delete(); 
			}
			
			foreach (DirectoryInfo subDirectory in directory.GetDirectories()) 
			{ 
				subDirectory.Delete(true); 
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(string.Format("{0}: error deleting cached files in '{1}': {2}", 
			                                         ADAPTER_NAME, GCMetricsAdapter.SaveDirectory, e));
		}
	}
	#endregion

	#region Structs
	/// <summary>
	/// Pairs an event or packet id with its serialized JSON. The fields are readonly, so a pair is
	/// never changed after it is built.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("ID = {ID}")]
	private struct IdJsonPair
	{
		public readonly long		ID;
		public readonly string		Json;

		public IdJsonPair(long id, string json)
		{
			ID = id;
			Json = json;
		}
	}
	#endregion
}

/// <summary>
/// GC metrics relay.
/// Read/Send a json packet from/to server
/// </summary>
public class GCMetricsRelay : GCServerRelay
{
	#region Constants

	/// <summary>
	/// get_dispatch picks the dev address in debug builds and the production address otherwise.
	/// </summary>
	private const string PRODUCTION_URL	= "gcs://gcmetrics.metrics-service.example/gcmetrics.php";
	private const string DEV_URL		= "gcs://gcmetrics-dev.metrics-service.example/gcmetrics.php";

	/// <summary>
	/// Request keys sent alongside the packet. packet_id must also come back in the response data
	/// for a send to count as a success.
	/// </summary>
	private const string PACKET_ID_KEY			= "packet_id";
	private const string DEVICE_ID_KEY			= "device_id";
	private const string TIMESTAMP_KEY			= "timestamp";
	private const string PACKET_FROM_DISK_KEY	= "disk_packet";
	
	// Action types
	private const string ACTION_TYPE_KEY = "action";

	#endregion

	#region Statuc Codes

	// Status codes
	public enum StatusCode	
	{
		/// <summary>
		/// The adapter keeps and resends a packet only on FailRetry. Success and FailDontRetry both
		/// discard it.
		/// </summary>
		Success			= 0x00,
		FailRetry		= 0x64, // 100
		FailDontRetry	= 0x65, // 101
	}

	// Server error codes
	public enum ServerErrorCodes
	{
		/// <summary>
		/// Of these codes, only AddingUser and ServerError map to FailRetry.
		/// </summary>
		MissingUserInfo			= 0x7,	// 7
		MissingNonce			= 0xa,	// 10
		MissingKey				= 0xb,	// 11
		InvalidContentType		= 0xc,	// 12
		InvalidJson				= 0xd,	// 13
		InvalidKey				= 0xe,	// 14
		AddingUser				= 0xf,	// 15
		MissingAction			= 0x10,	// 16
		InvalidIp				= 0x20, // 32
		InvalidNonce			= 42,	// 0x2a,
		MissingAppid			= 43,	// 0x2b
		InvalidAppid			= 44,	// 0x2c
		ServerError				= 46,	// 0x2e
		InvalidAction			= 48,	// 0x30
		MissingData				= 49,	// 0x31
		MissingDeviceId			= 50,	// 0x32
	}

	#endregion

	#region Static Members

	/// <summary>
	/// Created on the first send and shared by every relay after that.
	/// </summary>
	static Dispatch s_dispatch = null;

	#endregion

	#region Fields

	private bool m_was_read_from_disk;
	/// <summary>
	/// Start of the request. process_server_response uses it to report the response time.
	/// </summary>
	private float m_call_start_time;
	private string m_json_packet = string.Empty;

	#endregion

	#region Properties

	public long PacketID { get; private set; }
	public StatusCode Status { get; private set; }
	public ServerErrorCodes ServerCode { get; private set; }
	#endregion

	#region Public methods
	
	/// <summary>
	/// PacketID is the id the server reply must match.
	/// </summary>
	public GCMetricsRelay(long packet_id, string json_packet, bool was_read_from_disk)
	{
		PacketID = packet_id;

		m_json_packet			= json_packet;
		m_was_read_from_disk	= was_read_from_disk;
	}

	// Posts data to the GCMetrics server.
	public override void send()
	{
		// With no dispatch, the status is FailRetry and the callback fires synchronously, before
		// send returns.
		Dispatch dispatch = get_dispatch();
		
		if (dispatch == null)
		{
			Status = StatusCode.FailRetry;
			invoke_on_call_finished_event();
			return;
		}

		Dictionary<string, object> gcmetrics_data = new Dictionary<string, object>();
		
		// Add appropriate action type
		gcmetrics_data[ACTION_TYPE_KEY] = "push_metrics";
		gcmetrics_data[DATA_KEY]		= m_json_packet;

		// Tells the server whether this packet was read back from a file.
		gcmetrics_data[PACKET_FROM_DISK_KEY]	= m_was_read_from_disk;
		gcmetrics_data[PACKET_ID_KEY]			= PacketID.ToString();
		gcmetrics_data[DEVICE_ID_KEY]			= DeviceUtilities.get_vendor_id();
		gcmetrics_data[TIMESTAMP_KEY]			= DateTimeUtilities.get_milliseconds_since_epoch();

		m_call_start_time = UnityEngine.Time.unscaledTime;

		// Necessary Dispatch controls
		set_dispatch_controls(dispatch);

		// process_server_response receives the reply and sets Status before firing the finished
		// event.
		dispatch.send(gcmetrics_data, process_server_response);
	}

	#endregion
	
	#region Implementation of ServerRelayHandler

	/// <summary>
	/// The address is fixed when the first dispatch is created, and later calls reuse it.
	/// </summary>
	private Dispatch get_dispatch()
	{
		if (s_dispatch == null)
		{
			string url = UnityEngine.Debug.isDebugBuild ? DEV_URL : PRODUCTION_URL;
			s_dispatch = Dispatch.connect(url, string.Empty);
		}

		return s_dispatch;
	}

	/// <summary>
	/// Status starts as FailDontRetry, and a response-time metric is always reported. A server
	/// error code is mapped to a status. Otherwise the reply must have success true and a packet_id
	/// in its data that converts to this PacketID. For example, "42" converts to 42 and matches
	/// packet 42, giving Success. Every path fires the finished event once.
	/// </summary>
	protected override void process_server_response(Dictionary<string, object> response_data)
	{
		Status = StatusCode.FailDontRetry;
		
		float time = UnityEngine.Time.unscaledTime - m_call_start_time;

		var event_dictionary = new Dictionary<string, string>()
		{
				{ "Module", "GCMetrics" },
				{ "Type", "TimeProfiling" },
				{ "Name", "ServerResponseTime" },
		};

		Metrics.track_event(new MetricEventData("Debug", "CyleBex", event_dictionary, time), MetricsLevel.Debug, false);

		// call does not fail, but there is a valid error code, those kind of error (that does not originate from the network)
		// we handle ourselves not in the ServerCall
		if (response_data.ContainsKey(ERROR_STR_KEY))
		{
			// This is an unboxing cast, so the error code value must be a boxed int.
			int code = (int)response_data[ERROR_CODE_KEY];

			ServerCode = (ServerErrorCodes)code;
	
			// An error code missing from ServerErrorCodes ends the call as FailDontRetry.
			if (!System.Enum.IsDefined(typeof(ServerErrorCodes), ServerCode))
			{
				// we've never heard this thing.
				Status = StatusCode.FailDontRetry;
				invoke_on_call_finished_event();
				return;
			}
			
			switch (ServerCode)
			{
				case ServerErrorCodes.AddingUser: 
				case ServerErrorCodes.ServerError:
				{
					// this error happens when there is a problem in the server side, maybe something wrong with the DB connection.
					// we tell this caller to retry later.
					Status = StatusCode.FailRetry;
				}
					break;
				default:
				{	
					Status = StatusCode.FailDontRetry;
				}
					break;
			}

			invoke_on_call_finished_event();
			
			return;
		}
		
		// client errors
		if (! (bool)response_data[SUCCESS_KEY])
		{						
			Status = StatusCode.FailDontRetry;
			invoke_on_call_finished_event();
			return;
		}
		
		// response checks
		var data_dictionary = response_data[DATA_KEY] as Dictionary<string, object>; // this is not supposed to be null
		object packet_id_value;
		
		if (!data_dictionary.TryGetValue(PACKET_ID_KEY, out packet_id_value))
		{
			Status = StatusCode.FailDontRetry;
			invoke_on_call_finished_event();
			return;
		} 
		
		long packet_id = long.MaxValue;
		
		try
		{
			// Convert.ToInt64 accepts numeric strings and number types. A value such as "abc"
			// throws and ends the call as FailDontRetry.
			packet_id = System.Convert.ToInt64(packet_id_value);
		}
		catch (System.Exception)
		{					
			Status = StatusCode.FailDontRetry;
			invoke_on_call_finished_event();
			return;
		}

		// An echoed id for a different packet is treated as a failure, so the adapter does not
		// delete the wrong packet.
		if (packet_id != PacketID)
		{
			Status = StatusCode.FailDontRetry;
			invoke_on_call_finished_event();
			return;
		}
		
		// success!
		Status = StatusCode.Success;


		invoke_on_call_finished_event();
	}

	private void set_dispatch_controls(Dispatch dispatch)
	{
		// Sets the "GCServerCallSystemVersion" control to 1 on the shared dispatch before every
		// send.
		dispatch.set_control("GCServerCallSystemVersion", 1);
	}

	#endregion
}
