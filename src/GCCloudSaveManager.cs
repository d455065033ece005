/*
 * Static front end for storing and fetching named save states on the GC backend, reporting
 * outcomes through its events instead of return values. load_header fills s_save_state_header_info
 * with each type's saves. load_latest_save_state, load_save_state and get_available_save_states
 * read that cache, so a header load has to succeed before a save can be loaded. post_state sends
 * one PostSaveData at a time: s_is_posting_data marks a post in flight, further or offline posts
 * wait in s_post_data_queue, and each post that finishes for good starts the next. Loads and posts
 * first require an AccountsManager session token that is not being renewed.
 */
using Solvovex.gc_sdk.gc_client.gc_generic;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
* @file
* Contains code related to the GCCloudSaveManager class.
* @ingroup accounts
*/

/**
* This is a singleton class which allows you post save states to save to the GC backend, 
* and then load those save states. This allows for users to backup their save states in an easy way so
* that they can access it from multiple devices.
* 
* An example of how this class can be used would be as follows:
* 
* @ref Samples/CloudSaving/CloudSaveExample.cs
* Example
*/
public static class GCCloudSaveManager
{
	#region Variables and Members

	//-------------------------------------------------------------------------
	private static readonly YieldInstruction RETRY_POST_DELAY = new WaitForSeconds(5f);
	private const int MAX_HEADER_GET_RETRY_ATTEMPTS = 1;
	/// <summary>
	/// on_post_state_finished_listener retries while AttemptCount is at most this value, and send
	/// increments AttemptCount before each request. So a post that keeps failing is sent 4 times
	/// (attempts 1 to 4) before the failed event fires. load_save_state reuses this limit for
	/// GetSaveData.
	/// </summary>
	private const int MAX_STATE_POST_RETRY_ATTEMPTS = 3;
	public const string DATA_OBFUSCATION_KEY = "This_is_my_obfuscation_key";

	//-------------------------------------------------------------------------
	private static Dictionary<string, List<CloudSaveInfo>> s_save_state_header_info = new Dictionary<string, List<CloudSaveInfo>>();
	private static bool s_is_posting_data = false;
	private static Queue<PostSaveData> s_post_data_queue = new Queue<PostSaveData>();
	private static object s_coroutine_object = new object();

	//-------------------------------------------------------------------------
	private static System.Action s_save_state_post_success_event = null;
	private static System.Action<string> s_save_state_post_failed_event = null;
	/// <summary>
	/// The events expose only add and remove, so outside code can subscribe while only this class
	/// raises them through the backing delegates.
	/// </summary>
	public static event System.Action OnSaveStatePostSuccessEvent
	{
		add	{ s_save_state_post_success_event += value; }
		remove { s_save_state_post_success_event -= value; }
	}
	public static event System.Action<string> OnSaveStatePostFailedEvent
	{
		add	{ s_save_state_post_failed_event += value; }
		remove { s_save_state_post_failed_event -= value; }
	}

	//-------------------------------------------------------------------------
	private static System.Action s_header_info_load_success_event = null;
	private static System.Action<string> s_header_info_load_failed_event = null;
	public static event System.Action OnHeaderInfoLoadSuccessEvent
	{
		add	{ s_header_info_load_success_event += value; }
		remove { s_header_info_load_success_event -= value; }
	}
	public static event System.Action<string> OnHeaderInfoLoadFailedEvent
	{
		add	{ s_header_info_load_failed_event += value; }
		remove { s_header_info_load_failed_event -= value; }
	}

	//-------------------------------------------------------------------------
	private static System.Action<CloudSaveInfo, string> s_save_state_load_success_event = null;
	private static System.Action<string> s_save_state_load_failed_event = null;
	public static event System.Action<CloudSaveInfo, string> OnSaveStateLoadSuccessEvent
	{
		add	{ s_save_state_load_success_event += value; }
		remove { s_save_state_load_success_event -= value; }
	}
	public static event System.Action<string> OnSaveStateLoadFailedEvent
	{
		add	{ s_save_state_load_failed_event += value; }
		remove { s_save_state_load_failed_event -= value; }
	}

	#endregion

	#region Public functions
	/**
	* Should be called to get the last header infomation possible. If 
	* the previous load_header call failed, then call this function again and 
	* it might return with correct information.
	*/
	public static void load_header()
	{
		if (AccountsManager.Instance.RenewTokenPending || string.IsNullOrEmpty(AccountsManager.Instance.SessionToken))
		{
			if (s_header_info_load_failed_event != null)
			{
				s_header_info_load_failed_event("AccountsManager SessionToken not available");
			}
			return;
		}

		// The cache is emptied before the request goes out. Until a successful response replaces
		// it, load_latest_save_state and load_save_state fail with "No header information has been
		// loaded", and after a failed load it stays empty. get_header hands out this same
		// dictionary, so holders of it see it emptied too.
		s_save_state_header_info.Clear();

		try
		{
			GetHeaderData get_header_data = new GetHeaderData(AccountsManager.Instance.SessionToken);
			// The listener is attached before send because send can finish the call synchronously,
			// as GetHeaderData does when no dispatch is available.
			get_header_data.on_call_finished_event += on_load_header_finished_listener;
			get_header_data.MaxRetries = MAX_HEADER_GET_RETRY_ATTEMPTS;

			get_header_data.send();
		}
		catch (System.ArgumentException e)
		{
			// GetHeaderData's constructor throws ArgumentException for a missing token; its
			// message becomes the failure text.
			s_header_info_load_failed_event?.Invoke(e.Message);
		}
	}

	private static void on_load_header_finished_listener(GCServerRelay obj)
	{
		GetHeaderData data = obj as GetHeaderData;

		if (data == null)
		{
			if (s_header_info_load_failed_event != null)
			{
				s_header_info_load_failed_event("GetHeaderData not received from server");
			}
			return;
		}

		if (data.ServerCode == CloudSaveApiRelay.VerificationCodes.Success)
		{
			// Swaps in the dictionary parsed by GetHeaderData, whose lists are ordered newest
			// first.
			s_save_state_header_info = data.HeaderInfo;

			if (s_header_info_load_success_event != null)
			{
				s_header_info_load_success_event();
			}
		}
		else
		{
			if (s_header_info_load_failed_event != null)
			{
				// Failure text has the form "<numeric code>:<enum name>".
				s_header_info_load_failed_event(((int)data.ServerCode).ToString() + ":" + data.ServerCode.ToString());
			}
		}

		return;
	}

	/**
	* This will upload a save state to the GC cloud backend.
	* In the case that API call fails, the cloud save manager will automatically retry it.
	* @param save_type The name of the save state that you want to save (e.g. Profile, Settings, Character etc).
	* @param json_data The data that this save state holds.
	*/
	public static void post_state(string save_type, string json_data)
	{
		if (AccountsManager.Instance.RenewTokenPending || string.IsNullOrEmpty(AccountsManager.Instance.SessionToken))
		{
			invoke_post_failed("AccountsManager SessionToken not available");
			return;
		}

		if (string.IsNullOrEmpty(save_type))
		{
			invoke_post_failed("Save Type was missing");
			return;
		}

		if (string.IsNullOrEmpty(json_data))
		{
			invoke_post_failed("Save Data was missing");
			return;
		}

		try
		{
			PostSaveData post_data = new PostSaveData(AccountsManager.Instance.SessionToken, save_type, json_data);
			post_data.MaxRetries = MAX_STATE_POST_RETRY_ATTEMPTS;

			// A post waits in the queue while offline or while another post is in flight, so at
			// most one PostSaveData is being sent at a time.
			if (!NetworkStateManager.isConnected || s_is_posting_data)
			{
				// Queued posts go out when the connection comes up (one listener however many are queued).
				NetworkStateManager.OnConnectedEvent -= on_network_connected_changed_listener;
				NetworkStateManager.OnConnectedEvent += on_network_connected_changed_listener;
				s_post_data_queue.Enqueue(post_data);
				return;
			}

			start_data_post(post_data);
			s_is_posting_data = true;
		}
		catch (System.ArgumentException e)
		{
			invoke_post_failed(e.Message);
		}

		return;
	}

	/// <summary>
	/// The finished listener is attached here once per post. Retries call send on the same object
	/// directly, so the listener is not attached twice and runs once per attempt.
	/// </summary>
	private static void start_data_post(PostSaveData post)
	{
		s_is_posting_data = true;
		post.on_call_finished_event += on_post_state_finished_listener;
		post.send();
		return;
	}

	/// <summary>
	/// Starts the queue only when idle; if a post is in flight, its finish listener moves on to the
	/// queue.
	/// </summary>
	private static void on_network_connected_changed_listener(bool connected)
	{
		if (connected && !s_is_posting_data)
		{
			send_next_queued_post();
		}
	}

	/// <summary>
	/// On a failure with attempts left, the retry coroutine takes over the post and this returns
	/// without touching the queue, leaving s_is_posting_data set. The same listener runs again
	/// after the resend. Success, a final failure, a coroutine that could not start, or a missing
	/// PostSaveData moves on to the next queued post.
	/// </summary>
	private static void on_post_state_finished_listener(Solvovex.gc_sdk.gc_client.gc_generic.GCServerRelay obj)
	{
		PostSaveData data = obj as PostSaveData;

		if (data == null)
		{
			invoke_post_failed("GCCloudSaveManager: on_post_state_finished_listener: PostSaveState not received from server");
			send_next_queued_post();
			return;
		}

		if (data.ServerCode == CloudSaveApiRelay.VerificationCodes.Success)
		{
			if (s_save_state_post_success_event != null)
			{
				s_save_state_post_success_event();
			}
		}
		else
		{
			if (data.AttemptCount <= data.MaxRetries)
			{
				// If CoroutineManager does not start the coroutine, the post is reported as failed
				// at once instead of retried.
				if (CoroutineManager.Instance.start_coroutine(s_coroutine_object, "gccloudsavemanager_retry_data_post_coroutine_" + GCDateTime.UtcNow.ToLongTimeString(), retry_data_post(data)))
				{
					return;
				}
			}

			invoke_post_failed(((int)data.ServerCode).ToString() + ":" + data.ServerCode.ToString());
		}

		send_next_queued_post();
	}

	/// <summary>
	/// Skips null entries. When the queue runs dry it clears s_is_posting_data, so the next
	/// post_state or reconnect sends immediately.
	/// </summary>
	private static void send_next_queued_post()
	{
		PostSaveData post_data = null;
		while (s_post_data_queue.Count > 0)
		{
			post_data = s_post_data_queue.Dequeue();
			if (post_data != null)
			{
				start_data_post(post_data);
				return;
			}
		}
		s_is_posting_data = false;

		return;
	}

	/// <summary>
	/// Waits RETRY_POST_DELAY (5 seconds), then resends the same PostSaveData, which keeps its
	/// AttemptCount and the payload built in its constructor.
	/// </summary>
	private static IEnumerator retry_data_post(PostSaveData post_form)
	{
		if (post_form == null)
		{
			yield break;
		}

		yield return RETRY_POST_DELAY;

		post_form.send();

		yield break;
	}

	private static void invoke_post_failed(string error)
	{
		if (s_save_state_post_failed_event != null)
		{
			s_save_state_post_failed_event(error);
		}
		return;
	}

	/**
	* Attempts to load the latest available save state of the type.
	* @param save_type The save state type to load.
	*/
	public static void load_latest_save_state(string save_type)
	{
		if (AccountsManager.Instance.RenewTokenPending || string.IsNullOrEmpty(AccountsManager.Instance.SessionToken))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("AccountsManager SessionToken not available");
			}
			return;
		}

		if (s_save_state_header_info == null || s_save_state_header_info.Count == 0)
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("No header information has been loaded");
			}
			return;
		}

		if (string.IsNullOrEmpty(save_type))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("Save Type was missing");
			}
			return;
		}

		if (!s_save_state_header_info.ContainsKey(save_type))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("Save Type not found");
			}
			return;
		}

		// First() picks the newest save because GetHeaderData sorts each list by descending
		// Timestamp.
		load_save_state(save_type, s_save_state_header_info[save_type].First());
	}

	/**
	* Loads the save state of the specified CloudSaveInfo.
	* @param save_type The save state type to load.
	* @param save The CloudSaveInfo object that this save is based off.
	*/
	public static void load_save_state(string save_type, CloudSaveInfo save)
	{
		// Repeats the header and type checks of load_latest_save_state, since this method is also
		// public and takes any CloudSaveInfo, for example one from get_available_save_states.
		if (s_save_state_header_info == null || s_save_state_header_info.Count == 0)
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("No header information has been loaded");
			}
			return;
		}

		if (AccountsManager.Instance.RenewTokenPending || string.IsNullOrEmpty(AccountsManager.Instance.SessionToken))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("AccountsManager SessionToken not available");
			}
			return;
		}

		if (string.IsNullOrEmpty(save_type))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("Save Type was missing");
			}
			return;
		}

		if (!s_save_state_header_info.ContainsKey(save_type))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("Save Type not found");
			}
			return;
		}

		if (string.IsNullOrEmpty(save.SaveId))
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("Save id not valid");
			}
			return;
		}

		try
		{
			GetSaveData get_state_data = new GetSaveData(AccountsManager.Instance.SessionToken, save);
			get_state_data.on_call_finished_event += on_get_state_finished_listener;
			// Nothing in this class schedules retries for loads; a failed GetSaveData goes
			// straight to the load-failed event.
			get_state_data.MaxRetries = MAX_STATE_POST_RETRY_ATTEMPTS;
			get_state_data.send();
		}
		catch (System.ArgumentException e)
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event(e.Message);
			}
		}

		return;
	}

	private static void on_get_state_finished_listener(Solvovex.gc_sdk.gc_client.gc_generic.GCServerRelay obj)
	{
		GetSaveData data = obj as GetSaveData;

		if (data == null)
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event("GCCloudSaveManager: on_get_state_finished_listener: GetStateData not received from server");
			}
			return;
		}

		if (data.ServerCode == CloudSaveApiRelay.VerificationCodes.Success)
		{
			if (s_save_state_load_success_event != null)
			{
				// The success event receives the CloudSaveInfo the request was built with, plus
				// the text produced by gc_rc4_decrypt.
				s_save_state_load_success_event(data.SaveInfo, data.SaveData);
			}
		}
		else
		{
			if (s_save_state_load_failed_event != null)
			{
				s_save_state_load_failed_event(((int)data.ServerCode).ToString() + ":" + data.ServerCode.ToString());
			}
		}

		return;
	}

	/// <summary>
	/// Returns a new list, so changes to it do not affect the cached header. An unknown type gives
	/// an empty list, while a null save_type makes Dictionary.ContainsKey throw
	/// ArgumentNullException.
	/// </summary>
	public static List<CloudSaveInfo> get_available_save_states(string save_type)
	{
		if (s_save_state_header_info == null)
		{
			return new List<CloudSaveInfo>();
		}

		if (!s_save_state_header_info.ContainsKey(save_type))
		{
			return new List<CloudSaveInfo>();
		}

		return new List<CloudSaveInfo>(s_save_state_header_info[save_type]);
	}

	/// <summary>
	/// Returns the live cached dictionary, not a copy: load_header clears it in place, while a
	/// successful load replaces it with a new one.
	/// </summary>
	public static Dictionary<string, List<CloudSaveInfo>> get_header()
	{
		return s_save_state_header_info;
	}

	#endregion
}
