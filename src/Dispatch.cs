using System;
using System.Collections.Generic;

/// <summary>
/// A connection to one game server url that the relays share: each relay sets its controls, then
/// sends its data as a GCServerCall and gets the call's result back.
/// </summary>
public class Dispatch
{
	const string SECURE_SCHEME = "gcs://";
	const string PLAIN_SCHEME = "gc://";
	const string CONTROL_SYSTEM_VERSION = "GCServerCallSystemVersion";
	const string CONTROL_ENCRYPTION_FLAG = "GCServerCallEncryptionFlag";
	const string CONTROL_QUERY_PARAMS = "GCServerCallQueryParams";
	const int DEFAULT_SYSTEM_VERSION = 2;

	Dictionary<string, object> m_controls = new Dictionary<string, object>();

	public string Url { get; private set; }

	public string Name { get; private set; }

	Dispatch(string url, string name)
	{
		Url = url;
		Name = name;
	}

	/// <summary>
	/// gcs:// stands for https:// and gc:// for http://; an empty url gives no Dispatch.
	/// </summary>
	public static Dispatch connect(string url, string name = "")
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}

		if (url.StartsWith(SECURE_SCHEME, StringComparison.OrdinalIgnoreCase))
		{
			url = "https://" + url.Substring(SECURE_SCHEME.Length);
		}
		else if (url.StartsWith(PLAIN_SCHEME, StringComparison.OrdinalIgnoreCase))
		{
			url = "http://" + url.Substring(PLAIN_SCHEME.Length);
		}

		return new Dispatch(url, name);
	}

	/// <summary>
	/// Controls stay set for the sends that follow.
	/// </summary>
	public void set_control(string control, object value)
	{
		m_controls[control] = value;
	}

	public void send(Dictionary<string, object> data, Action<Dictionary<string, object>> callback)
	{
		object value;
		var query_params = new Dictionary<string, object>();
		if (m_controls.TryGetValue(CONTROL_QUERY_PARAMS, out value) && value is Dictionary<string, object>)
		{
			query_params = new Dictionary<string, object>((Dictionary<string, object>)value);
		}

		bool encrypt = m_controls.TryGetValue(CONTROL_ENCRYPTION_FLAG, out value) && value is bool && (bool)value;
		int version = m_controls.TryGetValue(CONTROL_SYSTEM_VERSION, out value) && value is int ? (int)value : DEFAULT_SYSTEM_VERSION;

		var call = new GCServerCall(Url, query_params, data == null ? null : new Dictionary<string, object>(data), encrypt, version);
		call.on_call_finished_event += (server_call, result) =>
		{
			object success;
			if (!result.TryGetValue("success", out success) || !(bool)success)
			{
				result = failure((int)result["code"], result["errorstr"] as string);
			}

			if (callback != null)
			{
				callback(result);
			}
		};
		call.connect();
	}

	/// <summary>
	/// A failed call as the relays read it: "code" and "errorstr", and the same in "err" as
	/// "code" and "message".
	/// </summary>
	public static Dictionary<string, object> failure(int code, string message)
	{
		return new Dictionary<string, object>
		{
			{ "success", false },
			{ "code", code },
			{ "errorstr", message },
			{ "err", new Dictionary<string, object> { { "code", code }, { "message", message } } },
		};
	}
}
