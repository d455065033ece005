/*
 * Builds and sends one request to a data server and turns the reply into a result dictionary
 * passed to on_call_finished_event. connect fills QueryParams with the app id, a nonce and the
 * revision. It then either encrypts Data and signs it into an Authorization header, or hashes the
 * Data keys and query values into a "key" query parameter, and it wires the request's events back
 * to server_call_succeeded and server_call_failed. server_call_succeeded checks the status,
 * decodes a binary or JSON reply, verifies the HMAC or the key hash, and reports success with the
 * data and any parsed server time. Every failure here goes through server_call_failed, so
 * listeners get one dictionary with success false, a code and an error string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public class GCServerCall {
	// const values used for extracting and generating cryptographic keys
	const string KEY_DATA = "data";
	const string KEY_KEY = "key";
	const string KEY_APPID = "appid";
	const string KEY_APP_ID_V2 = "app_id";
	const string KEY_REVISION = "revision";
	const string KEY_NONCE = "nonce";
	const string KEY_SERVER_TIME = "server_time";
	const string KEY_SESSION_TOKEN = "session_token";
	const string KEY_SUCCESS = "success";
	const string KEY_ERROR_STR = "errorstr";
	const string KEY_ERROR = "err";
	const string KEY_ERROR_CODE = "code";
	const string KEY_ERROR_MSG = "msg";
	const string KEY_STR_COMMA = ",\"key\""; // comma and quotes
	const string KEY_STR_NO_COMMA = "\"key\""; // no comma but quotes
	/// <summary>
	/// extract_key cuts the matched marker plus this many following characters out of the reply
	/// before hashing it.
	/// </summary>
	const int KEY_STR_REMAIN_LEN = 16; // the 16 character key string

	const string QUERY_DELIMITER = "?";
	const string QUERY_PARAM_DELIMITER = "&";
	const string QUERY_PARAM_ASSIGN = "=";
	const string HEADER_ACCEPT = "Accept";
	const string HEADER_CONTENT_TYPE = "Content-Type";
	const string HEADER_AUTH = "Authorization";
	const string TYPE_APP_JSON = "application/json";
	const string TYPE_APP_X_BINARY = "application/x-binary";
	const int SYSTEM_VERSION = 2;

	/// <summary>
	/// Reported when an encrypted call is attempted with no session token, and forwarded as the
	/// failure code.
	/// </summary>
	const int ERROR_CODE_TOKEN_INVALID = 17;

	/// <summary>
	/// Static, so one token is shared by every call; encrypted calls put it in the Authorization
	/// header and GetNonce sends it in its payload.
	/// </summary>
	public static string SessionToken {
		get;
		set;
	}

	Dictionary<string, object> m_query_params = new Dictionary<string, object>();
	public Dictionary<string, object> QueryParams {
		get {
			return m_query_params;
		}
		private set {
			m_query_params = value;
		}
	}

	Dictionary<string, object> m_server_data = new Dictionary<string, object>();
	public Dictionary<string, object> Data {
		get {
			return m_server_data;
		}
		private set {
			m_server_data = value;
		}
	}

	string m_base_server_url = "https://dataportal.example/";
	public string BaseUrl {
		get {
			return m_base_server_url;
		}
		private set {
			m_base_server_url = value;
		}
	}

	/// <summary>
	/// When true, connect encrypts Data and skips the "key" hash; when false, the call is verified
	/// by that hash instead.
	/// </summary>
	bool m_encrypt_data = false;

	/// <summary>
	/// Selects the app id parameter name: "app_id" when it equals SYSTEM_VERSION (2), "appid" for
	/// any other value.
	/// </summary>
	int m_system_version = SYSTEM_VERSION;

	/// <summary>
	/// Null or empty arguments keep the field defaults, so the default base URL and empty
	/// dictionaries stay in place.
	/// </summary>
	public GCServerCall(
		string server_url = "",
		Dictionary<string, object> query_params = null,
		Dictionary<string, object> server_data = null, 
		bool encrypt_data = false,
		int system_version = SYSTEM_VERSION) {
		if (query_params != null) {
			QueryParams = query_params;
		}

		if (server_data != null) {
			Data = server_data;
		}

		if (!string.IsNullOrEmpty(server_url)) {
			BaseUrl = server_url;
		}

		m_encrypt_data = encrypt_data;
		m_system_version = system_version;
	}

	// this is called when the Server Call finished
	public event Action<GCServerCall, Dictionary<string, object>> on_call_finished_event;

	/// <summary>
	/// Returns false only when an encrypted call has no session token, otherwise the result of the
	/// request's Connect; the outcome arrives later through on_call_finished_event.
	/// </summary>
	public bool connect() {
		// setup query params
		string app_id_key = m_system_version == SYSTEM_VERSION ? KEY_APP_ID_V2 : KEY_APPID;
		QueryParams[app_id_key] = AppIDs.InternalCrossPromotionID;
		// The nonce is an MD5 of the vendor id joined with the current UTC epoch timestamp, so it
		// changes from call to call.
		QueryParams[KEY_NONCE] = CryptoUtilities.gc_md5(DeviceUtilities.get_vendor_id() + DateTimeUtilities.get_epoch_utc_timestamp());
		QueryParams[KEY_REVISION] = AppInfo.Instance.RevisionString;

		HttpCallRequest server_request = new HttpCallRequest();
		string[] clipped_crypto_keys = null;

		// crypto_index is the next free slot in clipped_crypto_keys and starts right after the
		// Data keys.
		int crypto_index = Data.Count;
		// Slots hold every Data key, one MD5 of Data when there is data, then every query value.
		// Example: 2 data keys and 3 query params give 2 + 3 + 1 = 6 slots; with no data and 3
		// params, 3.
		int dictionary_length = Data.Count + QueryParams.Count + (Data.Count == 0 ? 0 : 1);

		// if there's data, various POST stuff gets setup
		if (Data.Count > 0) {
			server_request.HttpMethod = HttpCallRequest.HttpMethods.POST;

			if (m_encrypt_data) {
				if (string.IsNullOrEmpty(SessionToken)) {
					early_fail_server_connect(server_request, "Session token is empty.", ERROR_CODE_TOKEN_INVALID);
					return false;
				}

				// The token travels in the header as gcst, so it is dropped from the encrypted
				// body.
				Data.Remove(KEY_SESSION_TOKEN);
				string json_str_data = MiniJsonExtensions.to_json(Data);
				byte[] unencrypted_bytes = System.Text.Encoding.UTF8.GetBytes(json_str_data);
				// Encrypt
				byte[] encrypted_bytes = DataEncryptor.encrypt_data_with_server_public_key(unencrypted_bytes);
				// Sign
				byte[] hmac_bytes = MessageAuth.sign(encrypted_bytes, MessageAuth.SigningKey);
				// Version 1 is written as two bytes in network byte order, followed by the HMAC; a
				// 32-byte HMAC gives a 34-byte buffer, which is Base64 encoded into gcv.
				byte[] version_bytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)1));
				byte[] to_send_bytes = new byte[2 + hmac_bytes.Length];
				version_bytes.CopyTo(to_send_bytes, 0);
				hmac_bytes.CopyTo(to_send_bytes, version_bytes.Length);

				string full_bytes = Convert.ToBase64String(to_send_bytes);
				string cookie = "gcst=" + SessionToken + ";gcv=" + full_bytes;
				server_request.set_header(HEADER_AUTH, cookie);
				server_request.set_header(HEADER_CONTENT_TYPE, TYPE_APP_X_BINARY);
				// The body carries only the encrypted bytes; the signature rides in the header.
				server_request.Data = encrypted_bytes;
			} else {
				// generate crypto keys based on the data
				string data_json = MiniJsonExtensions.to_json(Data);
				string crypto_md5 = CryptoUtilities.gc_md5(data_json);
				clipped_crypto_keys = new string[dictionary_length];
				// The keys fill slots 0 to Count-1 in dictionary order, and the MD5 of the
				// serialized Data takes the next slot.
				Data.Keys.CopyTo(clipped_crypto_keys, 0);
				clipped_crypto_keys[crypto_index++] = crypto_md5;

				server_request.DataStr = data_json;
				server_request.set_header(HEADER_CONTENT_TYPE, TYPE_APP_JSON);
			}
		} else {
			server_request.HttpMethod = HttpCallRequest.HttpMethods.GET;
		}

		// Encrypted calls are authenticated by the header, so they get no "key" query parameter.
		if (!m_encrypt_data) {
			// extend the keys to include the query params
			if (clipped_crypto_keys == null) {
				// GET path: with no data, the array holds only the query values.
				clipped_crypto_keys = new string[dictionary_length];
			}
			foreach (var pair in QueryParams) {
				clipped_crypto_keys[crypto_index++] = pair.Value.ToString();
			}

			// hash and set the keys
			string salt = CryptoUtilities.generate_crypt_salt();
			// The salted hash of all slots becomes the "key" parameter; because it is added after
			// the loop, its own value is not part of the hash.
			string crypt_hash = CryptoUtilities.gc_hash_crypt(salt, clipped_crypto_keys);
			QueryParams[KEY_KEY] = crypt_hash;
		}

		// Each pair is prefixed with "&", so the URL reads base?&app_id=...&nonce=...
		string server_url = BaseUrl + QUERY_DELIMITER + build_query_params();
		server_request.UrlStr = server_url;
		server_request.set_header(HEADER_ACCEPT, TYPE_APP_JSON);
		// A lambda is needed because server_call_failed has an optional second parameter, so its
		// method group does not convert to Action<HttpCallResponse>; transport failures get the
		// int.MinValue code.
		server_request.on_call_failed_event += (response) => {
			server_call_failed(response);
		};
		server_request.on_call_succeeded_event += server_call_succeeded;
		return server_request.Connect();
	}

	/// <summary>
	/// Values are appended through ToString as they are, in the dictionary's enumeration order.
	/// </summary>
	string build_query_params() {
		StringBuilder builder = new StringBuilder();
		foreach (var pair in QueryParams) {
			builder.Append(QUERY_PARAM_DELIMITER);
			builder.Append(pair.Key);
			builder.Append(QUERY_PARAM_ASSIGN);
			builder.Append(pair.Value);
		}

		return builder.ToString();
	}

	/// <summary>
	/// Builds a response for a request that never ran, so failures before connecting are reported
	/// the same way as transport failures.
	/// </summary>
	void early_fail_server_connect(HttpCallRequest request, string error_msg, int error_code = int.MinValue) {
		INativeHttpCall native_call = new WWWHttpCall();
		HttpCallResponse response = new HttpCallResponse(
			                            request,
			                            native_call
		                            );
		response.ErrorStr = error_msg;
		server_call_failed(response, error_code);
	}

	/// <summary>
	/// int.MinValue marks that there is no server code; a null response still yields a result with
	/// an explanatory error string.
	/// </summary>
	void server_call_failed(HttpCallResponse response, int server_error_code = int.MinValue) {
		Dictionary<string, object> result = new Dictionary<string, object>();
		result[KEY_SUCCESS] = false;
		result[KEY_ERROR_CODE] = server_error_code;
		if (response == null) {
			result[KEY_ERROR_STR] = "Was passed a null HttpCallResponse object.";
		} else {
			result[KEY_ERROR_STR] = response.ErrorStr;
		}

		if (on_call_finished_event != null) {
			on_call_finished_event(this, result);
		}
	}

	void server_call_succeeded(HttpCallResponse response) {
		if (response == null) {
			server_call_failed(response);
			return;
		}

		// Only status codes of 404 and above count as failures here; lower codes go on to the body
		// checks.
		if (response.StatusCode >= System.Net.HttpStatusCode.NotFound) {
			response.ErrorStr = "Server returned a failed status code of: " + response.StatusCode;
			server_call_failed(response);
			return;
		}

		if (response.Data.is_null_or_empty()) {
			response.ErrorStr = "No data returned from the server.";
			server_call_failed(response);
			return;
		}

		string processed_data_str = null;
		string content_type = response.get_header_value(HEADER_CONTENT_TYPE);
		// The content type picks the path: application/x-binary means an encrypted, signed reply;
		// anything else is JSON text checked by the "key" hash.
		bool is_binary_data = string.Equals(content_type, TYPE_APP_X_BINARY, StringComparison.OrdinalIgnoreCase);
		if (is_binary_data) {
			try {
				// The binary layout is a 2-byte version and a 4-byte HMAC length, both in network
				// order, then the HMAC, then the encrypted payload up to the end.
				using (var memory_stream = new MemoryStream(response.Data, writable: false)) {
					byte[] version_bytes = new byte[2];
					memory_stream.Read(version_bytes, 0, version_bytes.Length);
					Int16 version = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(version_bytes, 0));
					if (version != 1) {
						response.ErrorStr = string.Format("Encryption version in message '{0}' does not match local version '{1}'", version, (short)1);
						server_call_failed(response);
						return;
					}
					
					byte[] hash_length_bytes = new byte[4];
					memory_stream.Read(hash_length_bytes, 0, hash_length_bytes.Length);
					int hash_length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(hash_length_bytes, 0));
					// Rejects a negative length, or one longer than the bytes left, before the
					// hash buffer is allocated.
					if (hash_length < 0 || hash_length > memory_stream.Length - memory_stream.Position) {
						response.ErrorStr = string.Format("Hash length in message '{0}' does not fit the returned data.", hash_length);
						server_call_failed(response);
						return;
					}

					byte[] incoming_hash = new byte[hash_length];
					memory_stream.Read(incoming_hash, 0, incoming_hash.Length);

					byte[] encrypted_data = new byte[memory_stream.Length - memory_stream.Position];
					memory_stream.Read(encrypted_data, 0, encrypted_data.Length);

					// The HMAC covers only the encrypted payload and is checked before anything is
					// decrypted.
					byte[] computed_hash = MessageAuth.hmac_sha256(encrypted_data, MessageAuth.SigningKey);
					bool hashes_match = computed_hash.SequenceEqual(incoming_hash);
					if (!hashes_match) {
						response.ErrorStr = "Generated HMAC hash did not match received hash.";
						server_call_failed(response);
						return;
					}

					// Decrypt
					byte[] decrypted_data = DataEncryptor.decrypt_data_with_server_public_key(encrypted_data);
					if (decrypted_data.is_null_or_empty()) {
						response.ErrorStr = "Failed to decrypt the returned data.";
						server_call_failed(response);
						return;
					}

					processed_data_str = System.Text.Encoding.UTF8.GetString(decrypted_data);
				}
			} catch (Exception e) {
				// Any exception while reading or decrypting becomes a failure, with the
				// exception's full text appended.
				response.ErrorStr = "Failed to parse the returned data: " + e;
				server_call_failed(response);
				return;
			}
		} else {
			// copy the decrypted binary data to the string data
			processed_data_str = response.DataStr;
		}

		// expand the data to a dictionary
		Dictionary<string, object> json_dict = MiniJsonExtensions.dictionary_from_json(processed_data_str);
		if (json_dict == null) {
			response.ErrorStr = "Failed to decode the json data. Data string: " + processed_data_str;
			server_call_failed(response);
			return;
		}

		object obj = null;
		// An "err" object makes the reply a failure even when data is present; a non-empty msg
		// takes precedence over a note about a code that is not an int.
		if (json_dict.TryGetValue(KEY_ERROR, out obj)) {
			int server_error_code = int.MinValue;
			Dictionary<string, object> server_error = obj as Dictionary<string, object>;
			if (server_error == null) {
				response.ErrorStr = "Server returned an 'err' key, but the error value was not a Dictionary.";
			} else {
				response.ErrorStr = string.Empty;
				if (server_error.TryGetValue(KEY_ERROR_CODE, out obj)) {
					try {
						server_error_code = Convert.ToInt32(obj);
					} catch {
						response.ErrorStr = string.Format("Server returned error code that wasn't convertible to int: '{0}'", obj);
					}
				}
				if (server_error.TryGetValue(KEY_ERROR_MSG, out obj)) {
					string server_error_message = string.Format("{0}", obj);
					if (!string.IsNullOrEmpty(server_error_message)) {
						response.ErrorStr = string.Format("Server returned error message: '{0}', error code {1}", server_error_message, server_error_code);
					}
				}

				// Reached when there is no msg and the code either converted or was absent; code
				// 17 without a msg gives "Server returned error code: 17".
				if (string.IsNullOrEmpty(response.ErrorStr)) {
					if (server_error_code != int.MinValue) {
						response.ErrorStr = string.Format("Server returned error code: {0}", server_error_code);
					} else {
						response.ErrorStr = "Server returned error, but had no code or msg.";
					}
				}
			}
			// The server's code, or int.MinValue, is forwarded so listeners can react to values
			// such as 17.
			server_call_failed(response, server_error_code);
			return;
		}

		// get the server data to test the crypto keys
		if (!json_dict.TryGetValue(KEY_DATA, out obj)) {
			response.ErrorStr = "'Data' key is missing from the returned data.";
			server_call_failed(response);
			return;
		}

		Dictionary<string, object> server_data = obj as Dictionary<string, object>;
		if (server_data == null) {
			// if the returned data is an empty array it turns it into a list
			var server_data_list = obj as List<object>;
			// Only an empty list is accepted as empty data; a non-empty list fails.
			if (server_data_list != null && server_data_list.Count == 0) {
				server_data = new Dictionary<string, object>();
			} else {
				response.ErrorStr = "Data returned from server was not a Dictionary.";
				server_call_failed(response);
				return;
			}
		}

		// Binary replies were already authenticated by the HMAC, so the key hash check applies
		// only to JSON replies.
		if (!is_binary_data) {
			if (!json_dict.TryGetValue(KEY_KEY, out obj)) {
				response.ErrorStr = "'Key' key is missing from the returned data.";
				server_call_failed(response);
				return;
			}

			// clip the JSON string and generate a 128-bit md5 key
			string to_hash = extract_key(response.DataStr);
			string hash_md5 = CryptoUtilities.gc_md5(to_hash);
			string server_crypt_hash = obj.ToString();

			// regenerate our own hash values
			json_dict.Remove(KEY_KEY);
			string[] clipped_keys = new string[server_data.Count + 1];
			server_data.Keys.CopyTo(clipped_keys, 0);
			clipped_keys[server_data.Count] = hash_md5;
			// The inputs mirror connect: the data keys in order, then an MD5. The received hash is
			// passed where connect passes a salt and must reproduce itself to match.
			var crypt_hash = CryptoUtilities.gc_hash_crypt(server_crypt_hash, clipped_keys);

			if (server_crypt_hash != crypt_hash) {
				response.ErrorStr = "Keys failed to match.";
				server_call_failed(response);
				return;
			}
		}

		// extend the data to contain some additional information and call the on finish delegate
		Dictionary<string, object> results = new Dictionary<string, object>();
		results[KEY_SUCCESS] = true;
		results[KEY_DATA] = server_data;

		// server_time is added only when it is a string that DateTimeOffset can parse; otherwise
		// the result leaves it out.
		if (json_dict.TryGetValue(KEY_SERVER_TIME, out obj)) {
			string server_time_str = obj as string;
			DateTimeOffset server_time;
			if (DateTimeOffset.TryParse(server_time_str, out server_time)) {
				results[KEY_SERVER_TIME] = server_time;
			}
		}

		if (on_call_finished_event != null) {
			on_call_finished_event(this, results);
		}
	}

	/// <summary>
	/// Tries the comma form first so the separating comma is removed too, then removes every
	/// occurrence of that marker plus the next 16 characters. Returns the input unchanged when
	/// neither marker is found; Substring throws if fewer characters follow. For the 6-character
	/// comma marker, 22 characters are cut.
	/// </summary>
	protected string extract_key(string input_str) {
		int indexOfKey = input_str.IndexOf(KEY_STR_COMMA);
		int keyStrLen = KEY_STR_COMMA.Length;
		if (indexOfKey == -1) {
			indexOfKey = input_str.IndexOf(KEY_STR_NO_COMMA);
			keyStrLen = KEY_STR_NO_COMMA.Length;
			if (indexOfKey == -1) {
				return input_str;
			}
		}

		keyStrLen += KEY_STR_REMAIN_LEN;
		string keyStr = input_str.Substring(indexOfKey, keyStrLen);
		return input_str.Replace(keyStr, string.Empty);
	}
}
