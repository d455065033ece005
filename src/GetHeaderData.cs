/*
 * Requests the list of a user's cloud saves and turns the reply into a map from save type to
 * CloudSaveInfo entries. send builds the request from the base dictionary plus the header action
 * and passes process_server_response to the dispatch as its callback. That callback lets the base
 * class set ServerCode, checks that the echoed session token matches, checks the reply's shape,
 * then parses it. Each path through send's null-dispatch check and through process_server_response
 * ends in invoke_on_call_finished_event, with ServerCode telling success from failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetHeaderData : CloudSaveApiRelay
{
	#region private variables
	//-------------------------------------------------------------------------
	public const string HEADER_INFO_KEY = "header";

	#endregion

	#region Public properties

	public Dictionary<string, List<CloudSaveInfo>> HeaderInfo { get; private set; }
	#endregion
	public GetHeaderData(string session_token)
	{
		if (string.IsNullOrEmpty(session_token))
		{
			throw new System.ArgumentException("Main Session token missing");
		}

		SessionToken = session_token;
		// ServerUnreachable is the starting code, so a listener that reads ServerCode before any
		// reply sees a failure.
		ServerCode = VerificationCodes.ServerUnreachable;
	}

	public override void send()
	{
		Dispatch dispatch = get_dispatch();
		if (dispatch == null)
		{
			ServerCode = VerificationCodes.ServerUnreachable;
			invoke_on_call_finished_event();
			return;
		}

		Dictionary<string, object> data = get_base_server_data_dictionary();
		data[ACTION_KEY] = ACTION_GET_HEADER;

		AttemptCount++;

		set_dispatch_controls(dispatch);
		dispatch.send(data, process_server_response);

		return;
	}

	protected override void process_server_response(Dictionary<string, object> ret_data)
	{
		base.process_server_response(ret_data);

		if (ServerCode != VerificationCodes.Success)
		{
			invoke_on_call_finished_event();
			return;
		}

		// A reply whose echoed session token differs from this request's is reported as
		// InvalidData.
		if (!verify_sent_data(ret_data))
		{
			ServerCode = VerificationCodes.InvalidData;
			invoke_on_call_finished_event();
			return;
		}

		if (!verify_received_data(ret_data))
		{
			ServerCode = VerificationCodes.InvalidData;
			invoke_on_call_finished_event();
			return;
		}

		Dictionary<string, object> data = ret_data[DATA_KEY] as Dictionary<string, object>;
		Dictionary<string, object> ret = data[RETURN_DATA_KEY] as Dictionary<string, object>;
		parse_header_info(ret);

		invoke_on_call_finished_event();

		return;
	}

	/// <summary>
	/// A missing header counts as an account with no saves. The whole reply fails if any save type
	/// maps to something other than a list; single list items are not checked here.
	/// </summary>
	private bool verify_received_data(Dictionary<string, object> ret_data)
	{
		Dictionary<string, object> data = ret_data[DATA_KEY] as Dictionary<string, object>;

		object temp_info;
		data.TryGetValue(RETURN_DATA_KEY, out temp_info);

		Dictionary<string, object> ret = temp_info as Dictionary<string, object>;
		if (ret == null)
		{
			return false;
		}

		ret.TryGetValue(HEADER_INFO_KEY, out temp_info);
		Dictionary<string, object> header_data = temp_info as Dictionary<string, object>;

		if (header_data == null)
		{
			// The user has no save states. Thus return true as success because the header is empty
			return true;
		}

		foreach (var kvp in header_data)
		{
			var save_data = kvp.Value as List<object>;
			if (save_data == null)
			{
				return false;
			}
		}

		return true;
	}

	private bool verify_sent_data(Dictionary<string, object> data)
	{
		Dictionary<string, object> inner_data = data[DATA_KEY] as Dictionary<string, object>;
		Dictionary<string, object> inner_send_data = inner_data[SEND_DATA_KEY] as Dictionary<string, object>;

		object temp_info;
		inner_send_data.TryGetValue(SESSION_TOKEN_KEY, out temp_info);
		string session_token = temp_info as string;

		if (session_token != SessionToken)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Builds a fresh HeaderInfo on each call. An entry is dropped if it is not a dictionary, lacks
	/// a save id or app version, or has a server time that is missing, not convertible or not
	/// positive. A type whose entries are all dropped still gets an empty list.
	/// </summary>
	private void parse_header_info(Dictionary<string, object> ret_data)
	{
		object temp_info;
		HeaderInfo = new Dictionary<string, List<CloudSaveInfo>>();

		ret_data.TryGetValue(HEADER_INFO_KEY, out temp_info);
		Dictionary<string, object> header_data = temp_info as Dictionary<string, object>;

		if (header_data == null)
		{
			return;
		}

		foreach (var kvp in header_data)
		{
			if (HeaderInfo.ContainsKey(kvp.Key))
			{
				continue;
			}

			List<object> save_data = kvp.Value as List<object>;
			if (save_data == null)
			{
				continue;
			}

			List<CloudSaveInfo> save_info_list = new List<CloudSaveInfo>();
			for (int i = 0; i < save_data.Count; i++)
			{
				Dictionary<string, object> dict = save_data[i] as Dictionary<string, object>;

				if (dict == null)
				{
					continue;
				}

				dict.TryGetValue(SAVE_ID_KEY, out temp_info);
				string save_id = temp_info as string;

				if (string.IsNullOrEmpty(save_id))
				{
					continue;
				}

				dict.TryGetValue(APP_VERSION_KEY, out temp_info);
				string app_version = temp_info as string;

				if (string.IsNullOrEmpty(app_version))
				{
					continue;
				}

				dict.TryGetValue(SERVER_TIME_KEY, out temp_info);

				long server_time = 0L;

				try
				{
					// Convert.ToInt64 turns a missing value (null) into 0, which the next check
					// drops; text such as "abc" throws and lands in the catch.
					server_time = Convert.ToInt64(temp_info);
					if (server_time <= 0)
					{
						continue;
					}
				}
				catch
				{
					continue;
				}

				save_info_list.Add(new CloudSaveInfo(kvp.Key, server_time, save_id, app_version));
			}

			// Sorts by descending Timestamp: values 100, 300, 200 become 300, 200, 100, so the
			// first element is the newest save.
			save_info_list.Sort((CloudSaveInfo x, CloudSaveInfo y) =>
			{
				return y.Timestamp.CompareTo(x.Timestamp);
			});

			HeaderInfo[kvp.Key] = save_info_list;
		}
	}
}
