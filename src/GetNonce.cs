/*
 * Requests a nonce for a secure action by sending the device's ids, the shared session token and
 * the action names through a Dispatch, and stores the reply's error or nonce on the instance. The
 * URL and the Dispatch are static: set_url reconnects the one dispatch used by every instance, and
 * get_dispatch creates it on first use. send either feeds a copy of UnitTestResponseData straight
 * into process_server_response, or sets the controls and sends the payload with
 * process_server_response as the callback. Each branch of that method ends by invoking the
 * finished event, as does a missing dispatch.
 */
using System.Collections.Generic;

public class GetNonce : GCServerRelay
{
	/// <summary>
	/// Server codes are cast straight to this enum, so an unlisted number such as 14 becomes an
	/// unnamed value; InvalidSessionToken equals GCServerCall's token error code 17.
	/// </summary>
	public enum ErrorCode {
		None = 0,
		ServerError = 1,
		MissingNonce = 2,
		MissingKey = 3,
		MissingAppID = 4,
		InvalidPostData = 5,
		InvalidKey = 6,
		InvalidNonce = 7,
		InvalidAppID = 8,
		MissingDeviceID = 9,
		DatabaseError = 10,
		MissingData = 11,
		InvalidData = 12,
		InvalidOperation = 13,
		InvalidUser = 15,
		ExpiredSessionToken = 16,
		InvalidSessionToken = 17,
		UnknownError = 100
	};

	const string ACTION = "secure_system/get_nonce";
	const string KEY_VENDOR_ID = "vendor_id";
	const string KEY_ADVERTISER_ID = "advertiser_id";
	const string KEY_SESSION_TOKEN = "session_token";
	const string KEY_GC_ID = "gc_id";
	const string KEY_ACTION = "action";
	const string KEY_SECURE_ACTION = "secure_server_action";
	const string KEY_NONCE = "nonce";
	protected const string KEY_ERROR = "err";
	protected const string KEY_ERROR_CODE = "code";
	protected const string KEY_ERROR_MSG = "message";
	const string PRODUCTION_URL = "";
	const string DEVELOPMENT_URL = "";
	
	static string					s_url = string.Empty;
	static Dispatch					s_dispatch = null;
	/// <summary>
	/// Built once in the constructor, so the ids and the session token are captured at
	/// construction, not at send.
	/// </summary>
	Dictionary<string, object>		m_server_data = new Dictionary<string, object>();
	/// <summary>
	/// Static, so test data affects every instance until it is cleared.
	/// </summary>
	static Dictionary<string, object> m_unit_test_response_data = null;

	public GetNonce(string secure_action)
		: base()
	{
		ResponseErrorCode = ErrorCode.None;
		ResponseErrorMessage = string.Empty;
		m_server_data = new Dictionary<string, object>() {
			{ KEY_ADVERTISER_ID, UserIDs.get_user_id(UserIDType.AdvertiserID) },
			{ KEY_VENDOR_ID, UserIDs.get_user_id(UserIDType.DeviceID) },
			{ KEY_SESSION_TOKEN, GCServerCall.SessionToken },
			{ KEY_GC_ID, UserIDs.get_user_id(UserIDType.GCID) },
			{ KEY_ACTION, ACTION },
			{ KEY_SECURE_ACTION, secure_action }
		};
	}

	public Dictionary<string, object> ResponseData {
		get;
		private set;
	}

	public ErrorCode ResponseErrorCode {
		get;
		private set;
	}

	public string ResponseErrorMessage {
		get;
		private set;
	}

	// unit testing
	public static Dictionary<string, object> UnitTestResponseData {
		get {
			return m_unit_test_response_data;
		}
		// Setting test data forces the network debug state to connected, and clearing it resets
		// that state to null.
		set {
			if (value != null) {
				NetworkStateManager.DebugConnectedState = true;
			} else {
				NetworkStateManager.DebugConnectedState = null;
			}
			m_unit_test_response_data = value;
		}
	}

	// =================================================================================
	// STATIC API
	// =================================================================================
	public static string get_url() {
		if (string.IsNullOrEmpty(s_url)) {
			set_url();
		}
		return s_url;
	}
	
	public static void set_url(string new_url = "") {
		// The same non-empty URL returns early and keeps the existing dispatch.
		if (!string.IsNullOrEmpty(new_url) && s_url == new_url) {
			return;
		}
		
		// use defaults
		if (string.IsNullOrEmpty(new_url)) {
			s_url = UnityEngine.Debug.isDebugBuild ?
				DEVELOPMENT_URL : PRODUCTION_URL;
		} else {
			s_url = new_url;
		}
		
		string development_or_prod_url = UnityEngine.Debug.isDebugBuild ?
			DEVELOPMENT_URL : PRODUCTION_URL;
		// A debug alert appears whenever the URL differs from the default for the build type.
		if (s_url != development_or_prod_url) {
			TextAlertDisplay.Instance.display_debug_alert("GetNonce Custom URL: " + s_url);
		}
		
		// Every accepted change replaces the shared dispatch.
		s_dispatch = Dispatch.connect(s_url);
	}
	
	// returns the Dispatch object, setting it up if it hasn't been created
	Dispatch get_dispatch() {
		if (s_dispatch == null) {
			s_dispatch = Dispatch.connect(get_url());
		}
		return s_dispatch;
	}

	public override void send() {
		Dispatch dispatch = get_dispatch();
		if (dispatch == null) {
			// With no dispatch, listeners are notified with the error code still None from the
			// constructor.
			invoke_on_call_finished_event();
			return;
		}

		if (UnitTestResponseData != null) {
			// this forces a copy
			var test_results = new Dictionary<string, object>(UnitTestResponseData);
			process_server_response(test_results);
			return;
		}

		// Controls are set only for real sends, not for test data.
		set_dispatch_controls(dispatch);

		dispatch.send(m_server_data, process_server_response);
	}

	protected override void process_server_response(Dictionary<string, object> response_data) {
		// Clears the connected debug state that setting UnitTestResponseData forced.
		NetworkStateManager.DebugConnectedState = null;
		object obj = null;

		if (response_data.TryGetValue(DATA_KEY, out obj)) {
			ResponseData = obj as Dictionary<string, object>;
		}
		// ResponseData is never null after this, so callers can read it even on error.
		if (ResponseData == null) {
			ResponseData = new Dictionary<string, object>();
		}

		response_data.TryGetValue(KEY_ERROR, out obj);
		var server_error = obj as Dictionary<string, object>;
		if (server_error != null) {
			// Expects both "code" and "message" keys; the code must be boxed as an int or an
			// ErrorCode for this unboxing cast to succeed.
			ResponseErrorCode = (ErrorCode)server_error[KEY_ERROR_CODE];
			ResponseErrorMessage = server_error[KEY_ERROR_MSG] as string;
			invoke_on_call_finished_event();
			return;
		}

		// Reached only without an "err" object; the success key must be present and hold a bool.
		if (!(bool)response_data[SUCCESS_KEY]) {
			ResponseErrorCode = ErrorCode.UnknownError;
			ResponseErrorMessage = "Unknown Error";
			invoke_on_call_finished_event();
			return;
		}

		ResponseData.TryGetValue(KEY_NONCE, out obj);
		// Nonce is null when the data lacks a string "nonce".
		Nonce = obj as string;
		invoke_on_call_finished_event();
	}

	void set_dispatch_controls(Dispatch dispatch) {
		dispatch.set_control("GCServerCallSystemVersion", 2);
		dispatch.set_control("GCServerCallEncryptionFlag", true);
	}
}
