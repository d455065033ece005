using System;
using System.Collections.Generic;
using System.Text;

public class HttpCallRequest {

	public enum HttpMethods {
		GET, // usual http stuff
		POST, // adds data to the header and body
		HEAD, // same as GET except does not return a body in the response
		OPTIONS, // returns allowed methods, pass a '*' as the resource to get all the options across the server
		PUT, // replaces all information (upload file/overwrite file)
		DELETE, // deletes a file 'myfiles/file1.txt' for instance
		TRACE, // msg parrot, just used for connection testing
		CONNECT, // used for tunneling to aid some proxies
		PATCH,
	}

	public enum HttpVersions {
		HttpV09,
		HttpV10,
		HttpV11
	}

	// constants
	public const string DEFAULT_THREAD_NAME = "HttpCallRequest";

	// read only members
	static readonly Dictionary<HttpVersions, string> VERSION_TO_STRING = new Dictionary<HttpVersions, string> {
		{HttpVersions.HttpV09, "HTTP/0.9" },
		{HttpVersions.HttpV10, "HTTP/1.0" },
		{HttpVersions.HttpV11, "HTTP/1.1" }
	};

	// protected vars
	protected Uri               m_uri;
	protected int               m_timeout;
	protected byte[]            m_data;
	protected bool              m_is_data_dirty;
	protected string            m_thread_name = DEFAULT_THREAD_NAME;

	// cache vars
	protected string            m_cached_data_str = string.Empty;

	// properties ==============================================================
	// http related
	public HttpMethods HttpMethod { get; set; } // GET POST etc

	public HttpVersions HttpVersion { get; set; } // HTTP/1.1 etc

	// headers
	public Dictionary<string, List<string>> Headers { get; private set; }

	public string HttpMethodStr { get {
			return Enum.GetName(typeof(HttpMethods), HttpMethod);
		}
	}

	public string HttpVersionStr { get {
			// An HttpVersions value outside the three entries throws KeyNotFoundException.
			return VERSION_TO_STRING[HttpVersion];
		}
	}

	public byte[] Data {
		get {
			return m_data;
		}
		set {
			m_data = value;
			m_is_data_dirty = true;
		}
	}

	public string DataStr { //retrieving the string will UTF encode and cache the string form
		get {
			// The cache refreshes only after the Data setter runs, so editing the array in place
			// leaves DataStr stale.
			if (m_is_data_dirty) {
				m_cached_data_str = (Data.is_null_or_empty() ? string.Empty : System.Text.Encoding.UTF8.GetString(Data));
				m_is_data_dirty = false;
			}
			return m_cached_data_str;
		}
		set { // if you set it with a string I will convert the string to a UTF8 byte array
			// Setting "" or null stores null Data, which reads back as "".
			if (string.IsNullOrEmpty(value)) {
				Data = null;
			} else {
				Data = System.Text.Encoding.UTF8.GetBytes(value);
			}
		}
	}

	// uri
	public Uri Url {
		get {
			return m_uri;
		}
		set {
			if (value == null) {
				return;
			}
			m_uri = value;
		}
	}

	public string UrlStr {
		get {
			if (m_uri == null) {
				return string.Empty;
			}
			return m_uri.ToString();
		}
		set {
			if (string.IsNullOrEmpty(value)) {
				return;
			}
			Uri uri;
			// Only absolute http or https URLs are taken. Anything else is ignored and the
			// previous URI is kept.
			bool success = Uri.TryCreate(value, UriKind.Absolute, out uri);
			if (success) {
				if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) {
					m_uri = uri;
				}
			}
		}
	}

	public string ThreadName {
		get {
			return m_thread_name;
		}
		set {
			if (string.IsNullOrEmpty(value)) {
				return;
			}
			m_thread_name = value;
		}
	}

	public int ConnectTimeout {
		get {
			return m_timeout;
		}
		set {
			if (value < 0) {
				return;
			}
			m_timeout = value;
		}
	}

	// ctors ==============================================================
	public HttpCallRequest() {
		HttpMethod = HttpMethods.GET;
		HttpVersion = HttpVersions.HttpV11;
		Headers = new Dictionary<string, List<string>>();
	}

	public HttpCallRequest(string uri, byte[] data, HttpMethods method = HttpMethods.GET, string thread_name = null) : this() {
		UrlStr = uri;
		Data = data;
		HttpMethod = method;
		// A null or empty thread name keeps the default.
		ThreadName = thread_name;
	}

	public HttpCallRequest(string uri, HttpMethods method = HttpMethods.GET, string thread_name = null) : this(uri, (byte[])null, method, thread_name) {}

	public HttpCallRequest(string uri, string data, HttpMethods method = HttpMethods.GET, string thread_name = null) : this(uri, string.IsNullOrEmpty(data) ? null : System.Text.Encoding.UTF8.GetBytes(data), method, thread_name) {}

	public void add_header(string hkey, string hvalue) {
		// Header names are lowercased and trimmed, so "Content-Type" and "content-type" share one
		// entry.
		hkey = hkey.ToLower().Trim();
		hvalue = hvalue.Trim();
		var list = ensure_header_exists_and_retrieve_values(hkey);
		list.Add(hvalue);
	}

	public string get_header(string hkey) {
		hkey = hkey.ToLower().Trim();
		// Reading a missing header adds an empty entry, which consolidate_headers_for_json then
		// emits as "".
		var list = ensure_header_exists_and_retrieve_values(hkey);
		return list.Count == 0 ? string.Empty : list[0];
	}

	public List<string> get_headers(string hkey) {
		hkey = hkey.ToLower().Trim();
		var list = ensure_header_exists_and_retrieve_values(hkey);
		return list;
	}

	public void set_header(string hkey, string hvalue) {
		hkey = hkey.ToLower().Trim();
		hvalue = hvalue.Trim();
		var list = ensure_header_exists_and_retrieve_values(hkey);
		// Replaces every earlier value for this header.
		list.Clear();
		list.Add(hvalue);
	}

	/// <summary>
	/// Multiple values are joined as "a, b", and null values become empty.
	/// </summary>
	protected string get_header_as_string(string hkey) { // specific for when all the values are combined in to a single header for a request
		hkey = hkey.ToLower().Trim();
		if (!Headers.ContainsKey(hkey)) {
			return string.Empty;
		}
		var str_builder = new StringBuilder();
		foreach (var val in Headers[hkey]) {
			if (str_builder.Length != 0) {
				str_builder.Append(", ");
			}
			str_builder.Append(val ?? string.Empty);
		}
		return str_builder.ToString();
	}

	public Dictionary<string, object> consolidate_headers_for_json() {
		var to_ret = new Dictionary<string, object>();
		foreach (var key in Headers.Keys) {
			to_ret[key] = get_header_as_string(key);
		}
		return to_ret;
	}

	List<string> ensure_header_exists_and_retrieve_values(string key) {
		List<string> header_val_list;
		if (!Headers.TryGetValue(key, out header_val_list)) {
			header_val_list = new List<string>();
			Headers[key] = header_val_list;
		}
		return header_val_list;
	}

	public bool Connect() {
		INativeHttpCall native_call = new WWWHttpCall();

		var request_response = new HttpCallResponse(this, native_call);

		// 0 means unset and takes the native call's default. Negative values are never stored.
		if (ConnectTimeout == 0) {
			ConnectTimeout = native_call.default_timeout();
		}

		native_call.connect(this, request_response);
		// Always returns true; success or failure arrives later through the events.
		return true;
	}

	//These methods are kind of a work-around as Unity's Actions start with a null invocation list by default.  We need to check for that before Inovking some random method.
	public void invoke_on_call_succeeded(HttpCallResponse response) {
		if (on_call_succeeded_event != null) {
			on_call_succeeded_event(response);
		}
	}

	public void invoke_on_call_failed(HttpCallResponse response) {
		if (on_call_failed_event != null) {
			on_call_failed_event(response);
		}
	}

	public event Action<HttpCallResponse> on_call_succeeded_event;
	public event Action<HttpCallResponse> on_call_failed_event;
}
