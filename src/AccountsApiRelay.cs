using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relay for the accounts actions of the core server (AccountsManager builds the data, "action"
/// included). The server is the A/B variable ACCOUNTS_DEVELOPMENT_URL in debug builds and
/// ACCOUNTS_PRODUCTION_URL otherwise. An encrypted relay sends its body encrypted and signed with the
/// session keys of the accounts handshake.
/// </summary>
public class AccountsApiRelay : CoreApiRelay<AccountsApiRelay.ErrorCode>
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

    public AccountsApiRelay(Dictionary<string, object> server_data, bool encrypted) : base(server_data, encrypted)
    {
    }

    public static string get_url()
    {
        return Debug.isDebugBuild ? ABVariables.ACCOUNTS_DEVELOPMENT_URL.Value : ABVariables.ACCOUNTS_PRODUCTION_URL.Value;
    }

    protected override string get_server_url()
    {
        return get_url();
    }
}
