/// <summary>
/// Holds the outcome of an account request: an error code that defaults to None, plus user, session
/// and name strings that default to empty. Every property stays settable after construction, and
/// ToString gives a tab-indented, multi-line dump of all six values.
/// </summary>
public class AccountResponseInfo
{
    /// <summary>
    /// Every parameter is optional, so a result can be built from just an error code or from only
    /// the fields a response supplies.
    /// </summary>
    public AccountResponseInfo(
        AccountsApiRelay.ErrorCode error_code = AccountsApiRelay.ErrorCode.None,
        string suggested_username = "",
        string user_id = "",
        string username = "",
        string session_token = "",
        string display_name = ""
    )
    {
        ErrorCode = error_code;
        SuggestedUsername = suggested_username;
        UserID = user_id;
        Username = username;
        SessionToken = session_token;
        DisplayName = display_name;
    }

    public AccountsApiRelay.ErrorCode ErrorCode
    {
        get;
        set;
    }

    public string SuggestedUsername
    {
        get;
        set;
    }

    public string UserID
    {
        get;
        set;
    }

    public string Username
    {
        get;
        set;
    }

    public string SessionToken
    {
        get;
        set;
    }

    public string DisplayName
    {
        get;
        set;
    }

    public override string ToString()
    {
        // Puts each property on its own line under a header; an unset instance prints ErrorCode as
        // None and leaves the other values blank after their colons.
        return string.Format("AccountResponseInfo: \n\tErrorCode: {0}\n\tSuggestedUsername: {1}\n\tUserID: {2}\n\tUsername: {3}\n\tSessionToken: {4}\n\tDisplayName: {5}",
            ErrorCode, SuggestedUsername, UserID, Username, SessionToken, DisplayName);
    }

}
