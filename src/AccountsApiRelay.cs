using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relay for the accounts actions of the core server (AccountsManager builds the data, "action"
/// included). The server is the A/B variable ACCOUNTS_DEVELOPMENT_URL in debug builds and
/// ACCOUNTS_PRODUCTION_URL otherwise. An encrypted relay sends its body encrypted and signed with the
/// session keys of the accounts handshake.
/// </summary>
public class AccountsApiRelay : GCServerRelay
{
    /// <summary>
    /// The server's error codes; the codes up to 17 are shared with the other core relays.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        ServerError = 1,
        MissingNonce = 2,
        MissingKey = 3,
        MissingAppId = 4,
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
        TokenExpired = 16,
        TokenInvalid = 17,
        UserExists = 18,
        UserDoesntExist = 19,
        NotAllowed = 20,
        UnknownError = 100
    }

    private const string KEY_ERROR = "err";
    private const string KEY_ERROR_CODE = "code";
    private const string KEY_ERROR_MSG = "message";

    private readonly Dictionary<string, object> m_server_data;
    private readonly bool m_encrypted;

    public AccountsApiRelay(Dictionary<string, object> server_data, bool encrypted)
    {
        ResponseErrorCode = ErrorCode.None;
        ResponseErrorMessage = string.Empty;
        ResponseData = new Dictionary<string, object>();
        m_server_data = server_data;
        m_encrypted = encrypted;
    }

    /// <summary>
    /// The reply's data; empty, never null, when the reply had none.
    /// </summary>
    public Dictionary<string, object> ResponseData { get; private set; }
    public ErrorCode ResponseErrorCode { get; private set; }
    public string ResponseErrorMessage { get; private set; }

    public static string get_url()
    {
        return Debug.isDebugBuild ? ABVariables.ACCOUNTS_DEVELOPMENT_URL.Value : ABVariables.ACCOUNTS_PRODUCTION_URL.Value;
    }

    public override void send()
    {
        Dispatch dispatch = Dispatch.connect(get_url());
        if (dispatch == null)
        {
            ResponseErrorCode = ErrorCode.UnknownError;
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
            ResponseErrorCode = error.TryGetValue(KEY_ERROR_CODE, out obj) && obj != null ? (ErrorCode)Convert.ToInt32(obj) : ErrorCode.UnknownError;
            error.TryGetValue(KEY_ERROR_MSG, out obj);
            ResponseErrorMessage = obj as string ?? string.Empty;
        }
        else if (!response_data.TryGetValue(SUCCESS_KEY, out obj) || !(obj is bool) || !(bool)obj)
        {
            ResponseErrorCode = ErrorCode.UnknownError;
            ResponseErrorMessage = "Unknown Error";
        }

        invoke_on_call_finished_event();
    }
}
