/*
 * Exposes Google Play Games sign-in to the account system through AccountAdapterBase. Login and
 * create requests subscribe to the manager's static login events and start a silent login. On
 * success they request a server auth code and store it as JSON in SessionToken. finish_login then
 * records the response, clears LoginPending and raises either the create or the login event. Each
 * listener removes both subscriptions of its pair on either outcome, so a request reports once.
 */
using System;
using System.Collections.Generic;

public class GooglePlayGamesAccountAdapter : AccountAdapterBase
{
    public const AccountServiceType ADAPTER_TYPE = AccountServiceType.GooglePlayGames;

    public const string AUTH_CODE_KEY = "AuthCode";
    public const string ID_TOKEN_KEY = "IDToken";

    #region implemented abstract members of AccountAdapterBase
    public override AccountServiceType AdapterType
    {
        get
        {
            return AccountServiceType.GooglePlayGames;
        }
    }

    public override bool IsLoggedIn
    {
        get
        {
            return GCGooglePlayGamesManager.Instance.IsLoggedIn;
        }
    }

    public override string Username
    {
        get
        {
            var user = GCGooglePlayGamesManager.Instance.CurrentUser;

            if (user == null)
            {
                return string.Empty;
            }

            return user.UserName;
        }
    }

    public override string UserID
    {
        get
        {
            var user = GCGooglePlayGamesManager.Instance.CurrentUser;

            if (user == null)
            {
                return string.Empty;
            }

            return user.Id;
        }
    }

    /// <summary>
    /// Empty until an auth code arrives. After that it holds the JSON that to_json produces from a
    /// one-entry dictionary keyed by AUTH_CODE_KEY.
    /// </summary>
    private string m_auth_data = string.Empty;
    public override string SessionToken
    {
        get
        {
            return m_auth_data;
        }
    }

    public override string DisplayName
    {
        get
        {
            var user = GCGooglePlayGamesManager.Instance.CurrentUser;

            if (user == null)
            {
                return string.Empty;
            }

            return user.DisplayName;
        }
    }

    public override event Action<AccountAdapterBase, AccountResponseInfo> OnCreateCompleteEvent;
    public override event Action<AccountAdapterBase, AccountResponseInfo> OnLoginCompleteEvent;
    public override event Action<AccountAdapterBase, bool> OnLogoutCompleteEvent;
    public override event Action<AccountAdapterBase> OnRenewSessionTokenStartedEvent;
    public override event Action<AccountAdapterBase, string> OnSessionTokenChangedEvent;
    #endregion

    public override void init(bool auto_signin)
    {
        // Listeners are attached only for automatic sign-in. In that mode the manager raises
        // either the complete or the failed event, including through end_skipped_login, so
        // LoginPending is always cleared.
        if (auto_signin)
        {
            GCGooglePlayGamesManager.on_login_complete_event += on_login_complete_listener;
            GCGooglePlayGamesManager.on_login_failed_event += on_login_failed_listener;

            // Set before initialize, which can raise the login events synchronously.
            LoginPending = true;
            LastLoginResponseInfo = null;
        }

        GCGooglePlayGamesManager.Instance.initialize(auto_signin);
    }

    public override void account_create()
    {
        LoginPending = true;
        LastLoginResponseInfo = null;

        // When already signed in, the auth-code step runs directly. Its listener then removes
        // handlers that were never added, which C# events treat as a no-op.
        if (IsLoggedIn)
        {
            on_login_complete_account_create_listener();

            return;
        }

        // Handlers are added before login starts, so a result raised during the call is not
        // missed.
        GCGooglePlayGamesManager.on_login_complete_event += on_login_complete_account_create_listener;
        GCGooglePlayGamesManager.on_login_failed_event += on_login_failed_account_create_listener;

        // Starts with a silent login, and the manager retries with the sign-in UI on failure.
        GCGooglePlayGamesManager.Instance.login(true);
    }

    public override void account_login()
    {
        LoginPending = true;
        LastLoginResponseInfo = null;

        if (IsLoggedIn)
        {
            on_login_complete_listener();

            return;
        }

        // The login flow uses its own handler pair. A create and a login pending together would
        // each receive the same manager events.
        GCGooglePlayGamesManager.on_login_complete_event += on_login_complete_listener;
        GCGooglePlayGamesManager.on_login_failed_event += on_login_failed_listener;

        GCGooglePlayGamesManager.Instance.login(true);
    }

    public override void account_logout()
    {
        if (!IsLoggedIn)
        {
            // Not being logged in is reported as a successful logout right away, because the
            // manager's logout would return without raising its event.
            on_logout_complete_listener();
            return;
        }

        GCGooglePlayGamesManager.on_logout_complete_event += on_logout_complete_listener;

        GCGooglePlayGamesManager.Instance.logout();
    }

    private void on_login_complete_account_create_listener()
    {
        GCGooglePlayGamesManager.on_login_complete_event -= on_login_complete_account_create_listener;
        GCGooglePlayGamesManager.on_login_failed_event -= on_login_failed_account_create_listener;

        // A server auth code needs the web client ID. Without it, the create ends with
        // MissingAppId, even though the platform login succeeded.
        if (!string.IsNullOrEmpty(AppIDs.GooglePlayGamesWebClientID))
        {
            GooglePlayGames.PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, on_auth_code_received_account_create_listener);
        }
        else
        {
            finish_login(true, new AccountResponseInfo(AccountsApiRelay.ErrorCode.MissingAppId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
        }
    }

    private void on_auth_code_received_account_create_listener(string auth_code)
    {
        // An empty or null auth code ends the create with InvalidData, and SessionToken keeps its
        // previous value.
        if (string.IsNullOrEmpty(auth_code))
        {
            finish_login(true, new AccountResponseInfo(AccountsApiRelay.ErrorCode.InvalidData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
            return;
        }

        var data = new Dictionary<string, string>
        {
            { AUTH_CODE_KEY, auth_code }
        };

        m_auth_data = data.to_json();

        complete_account_create();
    }

    private void complete_account_create()
    {
        var user = GCGooglePlayGamesManager.Instance.CurrentUser;

        // A null CurrentUser ends the create with UserDoesntExist rather than reporting a user
        // without an id.
        if (user == null)
        {
            finish_login(true, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UserDoesntExist, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
            return;
        }

        var from_create = true;
        var user_id = user.Id;
        var username = user.UserName;
        // This is the JSON stored just before by the auth-code listener.
        var token = SessionToken;
        var display_name = user.DisplayName;

        finish_login(from_create, new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, user_id, username, token, display_name));
    }

    private void on_login_failed_account_create_listener()
    {
        GCGooglePlayGamesManager.on_login_complete_event -= on_login_complete_account_create_listener;
        GCGooglePlayGamesManager.on_login_failed_event -= on_login_failed_account_create_listener;

        // The manager gives no reason for a failure, so every failed create is reported as
        // UnknownError.
        finish_login(true, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
    }

    private void on_login_complete_listener()
    {
        GCGooglePlayGamesManager.on_login_complete_event -= on_login_complete_listener;
        GCGooglePlayGamesManager.on_login_failed_event -= on_login_failed_listener;

        // Mirrors the create path but passes false to finish_login, so OnLoginCompleteEvent fires
        // instead of OnCreateCompleteEvent.
        if (!string.IsNullOrEmpty(AppIDs.GooglePlayGamesWebClientID))
        {
            GooglePlayGames.PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, on_auth_code_received_account_login_listener);
        }
        else
        {
            finish_login(false, new AccountResponseInfo(AccountsApiRelay.ErrorCode.MissingAppId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
        }
    }

    private void on_auth_code_received_account_login_listener(string auth_code)
    {
        // An empty or null auth code ends the login with InvalidData.
        if (string.IsNullOrEmpty(auth_code))
        {
            finish_login(false, new AccountResponseInfo(AccountsApiRelay.ErrorCode.InvalidData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
            return;
        }

        var data = new Dictionary<string, string>
        {
            { AUTH_CODE_KEY, auth_code }
        };

        m_auth_data = data.to_json();

        complete_login();
    }

    private void complete_login()
    {
        var user = GCGooglePlayGamesManager.Instance.CurrentUser;

        if (user == null)
        {
            // A null CurrentUser ends the login with UserDoesntExist.
            finish_login(false, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UserDoesntExist, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
            return;
        }

        var from_create = false;
        var user_id = user.Id;
        var username = user.UserName;
        var token = SessionToken;
        var display_name = user.DisplayName;

        finish_login(from_create, new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, user_id, username, token, display_name));
    }

    private void on_login_failed_listener()
    {
        GCGooglePlayGamesManager.on_login_complete_event -= on_login_complete_listener;
        GCGooglePlayGamesManager.on_login_failed_event -= on_login_failed_listener;

        // Like the create path, every failed login becomes UnknownError.
        finish_login(false, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
    }

    private void on_logout_complete_listener()
    {
        // Removed first, so a later logout does not report through this handler twice.
        GCGooglePlayGamesManager.on_logout_complete_event -= on_logout_complete_listener;

        if (OnLogoutCompleteEvent != null)
        {
            OnLogoutCompleteEvent(this, true);
        }
    }

    private void finish_login(bool from_create, AccountResponseInfo response)
    {
        // State is updated before any event is raised, so handlers see LoginPending as false and
        // can read LastLoginResponseInfo.
        LastLoginResponseInfo = response;

        LoginPending = false;

        // from_create chooses which event carries the response. Only one of the two fires.
        if (from_create)
        {
            if (OnCreateCompleteEvent != null)
            {
                OnCreateCompleteEvent(this, response);
            }
        }
        else
        {
            if (OnLoginCompleteEvent != null)
            {
                OnLoginCompleteEvent(this, response);
            }
        }
    }
}
