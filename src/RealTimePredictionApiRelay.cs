using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relay for the real-time prediction actions of the core server (GetModelResult builds the data,
/// "action" included): the development server in debug builds, production otherwise.
/// </summary>
public class RealTimePredictionApiRelay : CoreApiRelay<RealTimePredictionApiRelay.ErrorCode>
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

    public RealTimePredictionApiRelay(Dictionary<string, object> server_data, bool encrypted) : base(server_data, encrypted)
    {
    }

    protected override string get_server_url()
    {
        return Debug.isDebugBuild ? DEVELOPMENT_URL : PRODUCTION_URL;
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
