/*
 * Sends a periodic JSON heartbeat by POST while the METRICS_HEARTBEAT_ENABLED flag is on, to a
 * development or production URL chosen by Debug.isDebugBuild. initialize loads the saved counter
 * and failure window, hooks pause, resume and quit, and starts a 30-second polling coroutine;
 * resume also triggers a send. Each payload carries app, device and session fields plus an
 * incrementing counter. While sends keep failing, the first and last failure timestamps are
 * included until one succeeds. The counter and failure window are stored in PlayerPrefs on pause
 * and quit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;


public class MetricsHeartbeat : Singleton<MetricsHeartbeat>
{
	private const string HEARTBEAT_DEVELOPMENT_URL              = "https://heartbeat-dev.example";
	private const string HEARTBEAT_PRODUCTION_URL               = "https://heartbeat.example";

	private const string HEARTBEAT_COUNTER_SAVE_KEY             = "CyleBex.Metrics.HeartbeatCounter";

	private const string HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY  = "CyleBex.Metrics.HeartbeatFailureTimestamps";
	private const string HEARTBEAT_FAILURE_FIRST_KEY            = "FIRST:";
	private const string HEARTBEAT_FAILURE_LAST_KEY             = "LAST:";

	private static readonly YieldInstruction HEARTBEAT_POLL_YIELD = new WaitForSeconds(30f);

	private bool m_is_sending_heartbeat;
	private bool m_is_initialized;

	private long m_heartbeat_counter;
	private int? m_progression_level;

	private string m_first_failure_timestamp = string.Empty;
	private string m_last_failure_timestamp = string.Empty;

	public string HeartbeatUrl
	{
		get
		{
			return Debug.isDebugBuild ? HEARTBEAT_DEVELOPMENT_URL : HEARTBEAT_PRODUCTION_URL;
		}
	}

	public void initialize()
	{
		if (m_is_initialized)
		{
			return;
		}

		// With the flag off, initialize returns without marking itself initialized, so a later
		// call checks the flag again and save() stays inert.
		if (ABVariables.METRICS_HEARTBEAT_ENABLED.Value == false)
		{
			return;
		}

		load();

		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent += on_application_quit_listener;

		CoroutineManager.Instance.start_coroutine(this, "heartbeat_poll_coroutine", heartbeat_poll_coroutine());

		// This is set last, and save() writes nothing until it is true.
		m_is_initialized = true;
	}

	private void load()
	{
		string heartbeat_counter_string = PlayerPrefs.GetString(HEARTBEAT_COUNTER_SAVE_KEY, string.Empty);
		// A missing or unparsable counter leaves m_heartbeat_counter at 0, since TryParse sets its
		// out value to 0 on failure.
		long.TryParse(heartbeat_counter_string, out m_heartbeat_counter);

		string heartbeat_failure_timestamps_string = PlayerPrefs.GetString(HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY, string.Empty);
		if (string.IsNullOrEmpty(heartbeat_failure_timestamps_string))
		{
			return;
		}

		// save writes the form "FIRST:<ts>|LAST:<ts>". A part that fails to parse as a date, or
		// has neither prefix, stops the loop early.
		string[] heartbeat_string_parts = heartbeat_failure_timestamps_string.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string heartbeat_string in heartbeat_string_parts)
		{
			bool is_success = false;

			if (heartbeat_string.StartsWith(HEARTBEAT_FAILURE_FIRST_KEY))
			{
				is_success = parse_saved_timestamp(heartbeat_string, HEARTBEAT_FAILURE_FIRST_KEY, out m_first_failure_timestamp);
			}
			else if (heartbeat_string.StartsWith(HEARTBEAT_FAILURE_LAST_KEY))
			{
				is_success = parse_saved_timestamp(heartbeat_string, HEARTBEAT_FAILURE_LAST_KEY, out m_last_failure_timestamp);
			}

			if (is_success == false)
			{
				break;
			}
		}

		// The two timestamps are kept only as a pair; if either is missing, the whole window is
		// discarded.
		if (string.IsNullOrEmpty(m_first_failure_timestamp) || string.IsNullOrEmpty(m_last_failure_timestamp))
		{
			m_first_failure_timestamp = string.Empty;
			m_last_failure_timestamp = string.Empty;
		}
	}

	private bool parse_saved_timestamp(string key_and_timestamp, string key, out string out_timestamp)
	{
		string saved_timestamp = key_and_timestamp.Substring(key.Length);

		System.DateTime temp_date;
		if (System.DateTime.TryParse(saved_timestamp, out temp_date) == false)
		{
			out_timestamp = string.Empty;
			return false;
		}

		out_timestamp = saved_timestamp;
		return true;
	}

	private void save()
	{
		if (m_is_initialized == false)
		{
			return;
		}

		PlayerPrefs.SetString(HEARTBEAT_COUNTER_SAVE_KEY, m_heartbeat_counter.ToString());

		if (string.IsNullOrEmpty(m_first_failure_timestamp))
		{
			return;
		}

		string heartbeat_failure_timestamps = HEARTBEAT_FAILURE_FIRST_KEY + m_first_failure_timestamp + "|" +
												HEARTBEAT_FAILURE_LAST_KEY + m_last_failure_timestamp;
		PlayerPrefs.SetString(HEARTBEAT_FAILURE_TIMESTAMPS_SAVE_KEY, heartbeat_failure_timestamps);
	}

	private IEnumerator heartbeat_poll_coroutine()
	{
		while (true)
		{
			send_heartbeat();
			yield return HEARTBEAT_POLL_YIELD;
		}
	}

	private void send_heartbeat()
	{
		// Only one request is in flight at a time. A send from the poll or from resume that
		// arrives while one is pending is skipped, not queued, and the flag clears when the
		// request succeeds or fails.
		if (m_is_sending_heartbeat)
		{
			return;
		}
		m_is_sending_heartbeat = true;

		// The round-trip "O" format is what DateTime.TryParse reads back when load validates saved
		// failure timestamps.
		string timestamp = GCDateTime.Now.ToString("O");

		// hb_count takes the counter before incrementing it, so a fresh counter sends 0, then 1,
		// and so on.
		var data_dict = new Dictionary<string, object>
		{
			{ "a_id"        , AppIDs.InternalCrossPromotionID               },
			{ "d_id"        , DeviceUtilities.get_vendor_id()               },
			{ "idfa"        , DeviceUtilities.AdvertiserID                  },
			{ "ts"          , timestamp                                     },
			{ "time"        , SessionManager.TotalSecondsInGame             },
			{ "hb_count"    , m_heartbeat_counter++                         },
		};

		// Failure fields appear only while a failure window is open; lvl appears only after
		// set_progression_level has been called.
		if (!string.IsNullOrEmpty(m_first_failure_timestamp))
		{
			data_dict.Add("hb_fail_first", m_first_failure_timestamp);
			data_dict.Add("hb_fail_last", m_last_failure_timestamp);
		}

		if (m_progression_level.HasValue)
		{
			data_dict.Add("lvl", m_progression_level.Value.ToString());
		}

		string json = data_dict.to_json();

		CoroutineManager.Instance.start_coroutine(this, "send_heartbeat_coroutine", send_heartbeat_coroutine(json, timestamp));
	}

	private IEnumerator send_heartbeat_coroutine(string json, string send_timestamp)
	{
		byte[] send_bytes = Encoding.UTF8.GetBytes(json);
		UnityWebRequest request = new UnityWebRequest(HeartbeatUrl, "POST");
		request.uploadHandler = new UploadHandlerRaw(send_bytes);
		request.uploadHandler.contentType = "application/json";
		request.downloadHandler = new DownloadHandlerBuffer();

		yield return request.SendWebRequest();

		if (request.isNetworkError)
		{
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		byte[] response_bytes = request.downloadHandler.data;
		if (response_bytes == null || response_bytes.Length <= 0)
		{
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		string response_text = Encoding.UTF8.GetString(response_bytes, 0, response_bytes.Length);
		// Success means the body is exactly "1"; a network error, an empty body or any other text
		// counts as a failure.
		if (response_text != "1")
		{
			on_heartbeat_failure(send_timestamp);
			yield break;
		}

		//heartbeat has been successfully sent, reset failure timestamps
		m_first_failure_timestamp = string.Empty;
		m_last_failure_timestamp = string.Empty;

		m_is_sending_heartbeat = false;
	}

	private void on_heartbeat_failure(string send_timestamp)
	{
		// The first failure opens the window with both timestamps equal, and later failures move
		// only the last one. Example: failures at 10:00 and 10:01 give first 10:00 and last 10:01.
		if (string.IsNullOrEmpty(m_first_failure_timestamp))
		{
			m_first_failure_timestamp = send_timestamp;
			m_last_failure_timestamp = send_timestamp;
		}
		else
		{
			m_last_failure_timestamp = send_timestamp;
		}

		m_is_sending_heartbeat = false;
	}

	private void on_application_resume_listener(bool should_start_new_session)
	{
		send_heartbeat();
	}

	private void on_application_pause_listener(bool start_new_session_on_next_resume)
	{
		save();
	}

	private void on_application_quit_listener()
	{
		save();
	}

	public void set_progression_level(int level)
	{
		m_progression_level = level;
	}
}
