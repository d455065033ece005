using System;
using System.Collections.Generic;

/// <summary>
/// A relay for actions of the core server: sends the data (with its "action") through Dispatch and
/// reads the reply's data, or its error code and message. The derived relay names the server and
/// the error codes (0 is success, 100 an unknown error).
/// </summary>
public abstract class CoreApiRelay<TErrorCode> : GCServerRelay where TErrorCode : struct, Enum
{
    private const string KEY_ERROR = "err";
    private const string KEY_ERROR_CODE = "code";
    private const string KEY_ERROR_MSG = "message";
    private static readonly TErrorCode UNKNOWN_ERROR = (TErrorCode)Enum.ToObject(typeof(TErrorCode), 100);

    private readonly Dictionary<string, object> m_server_data;
    private readonly bool m_encrypted;

    protected CoreApiRelay(Dictionary<string, object> server_data, bool encrypted)
    {
        ResponseErrorMessage = string.Empty;
        ResponseData = new Dictionary<string, object>();
        m_server_data = server_data;
        m_encrypted = encrypted;
    }

    /// <summary>
    /// The reply's data; empty, never null, when the reply had none.
    /// </summary>
    public Dictionary<string, object> ResponseData { get; private set; }
    public TErrorCode ResponseErrorCode { get; private set; }
    public string ResponseErrorMessage { get; private set; }

    protected abstract string get_server_url();

    public override void send()
    {
        Dispatch dispatch = Dispatch.connect(get_server_url());
        if (dispatch == null)
        {
            ResponseErrorCode = UNKNOWN_ERROR;
            invoke_on_call_finished_event();
            return;
        }

        dispatch.set_control("GCServerCallSystemVersion", 2);
        dispatch.set_control("GCServerCallEncryptionFlag", m_encrypted);
        dispatch.send(m_server_data, process_server_response);
    }

    protected override void process_server_response(Dictionary<string, object> response_data)
    {
        object obj;
        if (response_data.TryGetValue(DATA_KEY, out obj) && obj is Dictionary<string, object>)
        {
            ResponseData = (Dictionary<string, object>)obj;
        }

        response_data.TryGetValue(KEY_ERROR, out obj);
        var error = obj as Dictionary<string, object>;
        if (error != null)
        {
            ResponseErrorCode = error.TryGetValue(KEY_ERROR_CODE, out obj) && obj != null ? (TErrorCode)Enum.ToObject(typeof(TErrorCode), Convert.ToInt32(obj)) : UNKNOWN_ERROR;
            error.TryGetValue(KEY_ERROR_MSG, out obj);
            ResponseErrorMessage = obj as string ?? string.Empty;
        }
        else if (!response_data.TryGetValue(SUCCESS_KEY, out obj) || !(obj is bool) || !(bool)obj)
        {
            ResponseErrorCode = UNKNOWN_ERROR;
            ResponseErrorMessage = "Unknown Error";
        }

        invoke_on_call_finished_event();
    }
}
