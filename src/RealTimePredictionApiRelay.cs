using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relay for the real-time prediction actions of the core server (GetModelResult builds the data,
/// "action" included): the development server in debug builds, production otherwise.
/// </summary>
public class RealTimePredictionApiRelay : GCServerRelay
{
    /// <summary>
    /// The server's error codes; None and NoError both name success.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        NoError = None,
        ServerError = 1,
        MissingData = 11,
        UnknownError = 100
    }

    public const string PRODUCTION_URL = "gcs://core.studio.example/core.php";
    public const string DEVELOPMENT_URL = "gcs://core-dev.studio.example/core.php";

    private const string KEY_VENDOR_ID = "vendor_id";
    private const string KEY_ADVERTISER_ID = "advertiser_id";
    private const string KEY_SESSION_TOKEN = "session_token";
    private const string KEY_ERROR = "err";
    private const string KEY_ERROR_CODE = "code";
    private const string KEY_ERROR_MSG = "message";

    private readonly Dictionary<string, object> m_server_data;
    private readonly bool m_encrypted;

    public RealTimePredictionApiRelay(Dictionary<string, object> server_data, bool encrypted)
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

    public override void send()
    {
        Dispatch dispatch = Dispatch.connect(Debug.isDebugBuild ? DEVELOPMENT_URL : PRODUCTION_URL);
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

    /// <summary>
    /// Adds the advertiser id, the vendor (device) id and the session token to the data.
    /// </summary>
    public static void add_required_data_fields(Dictionary<string, object> data)
    {
        data[KEY_ADVERTISER_ID] = UserIDs.get_user_id(UserIDType.AdvertiserID);
        data[KEY_VENDOR_ID] = UserIDs.get_user_id(UserIDType.DeviceID);
        data[KEY_SESSION_TOKEN] = Singleton<AccountsManager>.Instance.SessionToken;
    }
}
