using System.Collections.Generic;

/// <summary>
/// The base of the cloud save relays (GetHeaderData, GetSaveData, PostSaveData): a SocialApiRelay,
/// so it talks to cloud_data.php with the Social API dispatch and controls. Each request carries the
/// session token and the build; the server answers with what it was sent (SEND_DATA_KEY) and its
/// result (RETURN_DATA_KEY), and each relay checks the echo and the checksums.
/// </summary>
public abstract class CloudSaveApiRelay : SocialApiRelay
{
	public const string ACTION_GET_HEADER = "get_header";
	public const string ACTION_GET_SAVE_DATA = "get_save_data";
	public const string ACTION_POST_SAVE_DATA = "post_save_data";

	protected const string RETURN_DATA_KEY = "return_data";
	protected const string SEND_DATA_KEY = "send_data";
	protected const string SESSION_TOKEN_KEY = "session_token";
	protected const string SAVE_ID_KEY = "save_id";
	protected const string APP_VERSION_KEY = "app_version";

	private const int SERVER_ERROR_TOKEN_INVALID = 17;
	private const int NO_SERVER_REPLY = int.MinValue;

	public enum VerificationCodes
	{
		Success = 0,
		//! No answer came from the server.
		ServerUnreachable = 1,
		//! The answer did not match what was sent, or its checksum did not match its data.
		InvalidData = 2,
		//! The server refused the session token.
		InvalidSessionToken = 3,
		//! The server answered with another error.
		ServerError = 4,
	}

	public string SessionToken { get; protected set; }
	public VerificationCodes ServerCode { get; protected set; }
	public int MaxRetries { get; set; }
	public int AttemptCount { get; protected set; }

	//! \returns The Social API server data with the build and the session token.
	protected new Dictionary<string, object> get_base_server_data_dictionary()
	{
		Dictionary<string, object> data = base.get_base_server_data_dictionary();
		data[BUILD_KEY] = AppInfo.Instance.Version;
		data[SESSION_TOKEN_KEY] = SessionToken;
		return data;
	}

	protected void set_dispatch_controls(Dispatch dispatch)
	{
		set_social_api_dispatch_controls(dispatch);
	}

	//! Sets ServerCode from the reply; the relay goes on to check the data and finishes the call.
	protected override void process_server_response(Dictionary<string, object> response_data)
	{
		object value;
		if (response_data.TryGetValue(SUCCESS_KEY, out value) && value is bool && (bool)value)
		{
			Dictionary<string, object> data = response_data[DATA_KEY] as Dictionary<string, object>;
			ServerCode = data != null && data.TryGetValue(SEND_DATA_KEY, out value) && value is Dictionary<string, object> ? VerificationCodes.Success : VerificationCodes.InvalidData;
			return;
		}

		response_data.TryGetValue(ERROR_CODE_KEY, out value);
		int code = value is int ? (int)value : NO_SERVER_REPLY;
		ServerCode = code == NO_SERVER_REPLY ? VerificationCodes.ServerUnreachable : code == SERVER_ERROR_TOKEN_INVALID ? VerificationCodes.InvalidSessionToken : VerificationCodes.ServerError;
	}
}
