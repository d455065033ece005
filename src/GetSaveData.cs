/*
 * Downloads one stored save, named by the type and id in a CloudSaveInfo, and turns it back into
 * plain save text. send adds the type and id to the base request. process_server_response then
 * requires Success, the same token, type and id echoed back, and a returned save string matching
 * its checksum. Only then does it decrypt that string with GCCloudSaveManager's shared key into
 * SaveData. A failed check sets InvalidData and finishes the call without setting SaveData or
 * ReturnedData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetSaveData : CloudSaveApiRelay
{
	#region private variables
	//-------------------------------------------------------------------------
	private const string SAVE_TYPE_KEY = "save_label";
	private const string SAVE_STATE_DATA_KEY = "save_data";
	private const string SAVE_DATA_CHECKSUM_KEY = "checksum";

	#endregion

	/// <summary>
	/// A missing token, type or id throws ArgumentException, which GCCloudSaveManager turns into a
	/// load-failed event.
	/// </summary>
	public GetSaveData(string session_token, CloudSaveInfo save_info)
	{
		if (string.IsNullOrEmpty(session_token))
		{
			throw new System.ArgumentException("Session token missing");
		}

		if (string.IsNullOrEmpty(save_info.SaveType))
		{
			throw new System.ArgumentException("Save State type missing");
		}

		if (string.IsNullOrEmpty(save_info.SaveId))
		{
			throw new System.ArgumentException("Save State id invalid");
		}

		SessionToken = session_token;
		SaveInfo = save_info;

		ServerCode = VerificationCodes.ServerUnreachable;
	}

	#region Public properties
	public CloudSaveInfo SaveInfo { get; private set; }
	public string SaveData { get; private set; }
	public Dictionary<string, object> ReturnedData { get; private set; }
	#endregion

	/// <summary>
	/// Type and id go out under the same keys that verify_sent_data later reads back from the
	/// echoed send data.
	/// </summary>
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
		data[ACTION_KEY] = ACTION_GET_SAVE_DATA;
		data[SAVE_TYPE_KEY] = SaveInfo.SaveType;
		data[SAVE_ID_KEY] = SaveInfo.SaveId;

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
		ReturnedData = data[RETURN_DATA_KEY] as Dictionary<string, object>;

		// verify_received_data has already confirmed this entry is a non-empty string, so the
		// lookup finds it.
		SaveData = CryptoUtilities.gc_rc4_decrypt(GCCloudSaveManager.DATA_OBFUSCATION_KEY, ReturnedData[SAVE_STATE_DATA_KEY].ToString());

		invoke_on_call_finished_event();

		return;
	}

	/// <summary>
	/// The checksum is recomputed with gc_md5 over the stored text as received, before decryption.
	/// It must equal the server's checksum string exactly, since string != is an ordinal,
	/// case-sensitive comparison.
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

		ret.TryGetValue(SAVE_STATE_DATA_KEY, out temp_info);
		string ret_state_data = temp_info as string;

		if (string.IsNullOrEmpty(ret_state_data))
		{
			return false;
		}

		ret.TryGetValue(SAVE_DATA_CHECKSUM_KEY, out temp_info);
		string ret_state_data_checksum = temp_info as string;

		if (string.IsNullOrEmpty(ret_state_data_checksum))
		{
			return false;
		}

		string state_data_checksum = CryptoUtilities.gc_md5(ret_state_data);

		if (ret_state_data_checksum != state_data_checksum)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// All three echoed fields must match exactly. A missing field reads as null, which never
	/// equals the non-empty token, type and id the constructor required.
	/// </summary>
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

		inner_send_data.TryGetValue(SAVE_TYPE_KEY, out temp_info);
		string save_type = temp_info as string;

		if (save_type != SaveInfo.SaveType)
		{
			return false;
		}

		inner_send_data.TryGetValue(SAVE_ID_KEY, out temp_info);
		string save_id = temp_info as string;

		if (save_id != SaveInfo.SaveId)
		{
			return false;
		}

		return true;
	}
}
