/*
 * Uploads one save state. The constructor encrypts the save text once with gc_rc4_encrypt and
 * GCCloudSaveManager's shared key and takes a gc_md5 checksum of the result, so every send,
 * retries included, carries the same payload. process_server_response accepts a reply only if
 * ServerCode is Success, the token, type and checksum sent are echoed back, and the returned data
 * carries the same checksum. Otherwise ServerCode becomes InvalidData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PostSaveData : CloudSaveApiRelay
{
	#region private variables
	private const string SAVE_DATA_KEY = "save_data"; // Backwards compatible
	private const string SAVE_DATA_CHECKSUM_KEY = "checksum"; // Backwards compatible
	private const string SAVE_TYPE_KEY = "save_label";

	 #endregion

	#region Public variables

	public string SaveType { get; private set; }
	public string SaveData { get; private set; }
	public string ObfuscatedSaveData { get; private set; }
	#endregion

	#region private properties
	/// <summary>
	/// Both verify methods compare against this value: once against the echoed send data and once
	/// against the returned data.
	/// </summary>
	private string ObfuscatedSaveDataChecksum { get; set; }
	#endregion

	/// <summary>
	/// The ArgumentException thrown for a missing token, type or data is caught by
	/// GCCloudSaveManager.post_state and raised as its post-failed event.
	/// </summary>
	public PostSaveData(string session_token, string state_type, string data)
	{
		if (string.IsNullOrEmpty(session_token))
		{
			throw new System.ArgumentException("User id missing");
		}

		if (string.IsNullOrEmpty(state_type))
		{
			throw new System.ArgumentException("Save State type missing");
		}

		if (string.IsNullOrEmpty(data))
		{
			throw new System.ArgumentException("Save data missing");
		}

		SessionToken = session_token;
		SaveType = state_type;
		SaveData = data;

		ObfuscatedSaveData = CryptoUtilities.gc_rc4_encrypt(GCCloudSaveManager.DATA_OBFUSCATION_KEY, SaveData);
		ObfuscatedSaveDataChecksum = CryptoUtilities.gc_md5(ObfuscatedSaveData);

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
		data[ACTION_KEY] = ACTION_POST_SAVE_DATA;
		data[SAVE_TYPE_KEY] = SaveType;
		// Only the encrypted text is sent; the plain SaveData stays local.
		data[SAVE_DATA_KEY] = ObfuscatedSaveData;
		data[SAVE_DATA_CHECKSUM_KEY] = ObfuscatedSaveDataChecksum;
	
		// AttemptCount grows with each request that goes out; GCCloudSaveManager compares it with
		// MaxRetries to decide on a retry.
		AttemptCount++;

		set_dispatch_controls(dispatch);
		dispatch.send(data, process_server_response);

		return;
	}

	protected override void process_server_response(Dictionary<string, object> response_data)
	{
		base.process_server_response(response_data);

		if (ServerCode != VerificationCodes.Success)
		{
			invoke_on_call_finished_event();
			return;
		}

		if (!verify_sent_data(response_data))
		{
			ServerCode = VerificationCodes.InvalidData;
			invoke_on_call_finished_event();
			return;
		}

		if (!verify_received_data(response_data))
		{
			ServerCode = VerificationCodes.InvalidData;
			invoke_on_call_finished_event();
			return;
		}

		invoke_on_call_finished_event();

		return;
	}

	/// <summary>
	/// The echoed token, type and checksum must match exactly. The save text itself is not
	/// compared; the checksum stands for it.
	/// </summary>
	private bool verify_sent_data(Dictionary<string, object> response_data)
	{
		Dictionary<string, object> inner_data = response_data[DATA_KEY] as Dictionary<string, object>;
		Dictionary<string, object> inner_send_data = inner_data[SEND_DATA_KEY] as Dictionary<string, object>;

		object temp_info;
		inner_send_data.TryGetValue(SESSION_TOKEN_KEY, out temp_info);
		string session_token = temp_info as string;

		if (session_token != SessionToken)
		{
			return false;
		}

		inner_send_data.TryGetValue(SAVE_TYPE_KEY, out temp_info);
		string save_type = temp_info as string;

		if (save_type != SaveType)
		{
			return false;
		}

		inner_send_data.TryGetValue(SAVE_DATA_CHECKSUM_KEY, out temp_info);
		string save_data_checksum = temp_info as string;

		if (save_data_checksum != ObfuscatedSaveDataChecksum)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unlike GetSaveData, the reply holds no save text, only a checksum, which must equal the one
	/// computed in the constructor.
	/// </summary>
	private bool verify_received_data(Dictionary<string, object> response_data)
	{
		Dictionary<string, object> data = response_data[DATA_KEY] as Dictionary<string, object>;

		object temp_info;
		data.TryGetValue(RETURN_DATA_KEY, out temp_info);

		Dictionary<string, object> ret = temp_info as Dictionary<string, object>;
		if (ret == null)
		{
			return false;
		}

		ret.TryGetValue(SAVE_DATA_CHECKSUM_KEY, out temp_info);
		string save_data_checksum = temp_info as string;

		if (save_data_checksum != ObfuscatedSaveDataChecksum)
		{
			return false;
		}

		return true;
	}
}
