/*
 * Runs the player's game-server account session: creating and logging in accounts, renewing and
 * storing the session token, logging out, linking and unlinking social-service accounts, changing
 * display name or password, checking usernames, and matching the signed-in social services to the
 * server accounts they belong to. Most public calls build a request dictionary, add device
 * identifiers, send it through an AccountsApiRelay, and finish in a callback that updates the
 * cached identity and raises one of the static events. The identity and each service's linked user
 * ID are written to PlayerPrefs by save_data and read back by initialize. Social-service steps
 * start an adapter operation and then poll its LoginPending flag in a coroutine before moving on
 * to the server request. Pending fields and in-progress flags carry state from a request to its
 * callback, so overlapping create or account-change requests are turned away rather than queued.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Linq;
using Extensions;

/// <summary>
/// Owns the cached account identity and the per-service ID map; other systems read these properties
/// and subscribe to the static events below to learn the results of the asynchronous requests.
/// </summary>
public class AccountsManager : Singleton<AccountsManager>
{
    /// <summary>
    /// Raised with the server accounts that match the signed-in social services, either when
    /// check_account_discrepancies finishes or when auto-login finds more than one candidate
    /// account and the player must choose.
    /// </summary>
    public static event System.Action<List<GCAccountInfo>> on_account_check_finished_event = null;

    #region Server Keys

    /// <summary>
    /// Action names sent under KEY_ACTION; each request carries exactly one of them, and the relay
    /// callback that handles the reply is picked by the method that sent it.
    /// </summary>
    private const string ACTION_ACCOUNT_CREATE = "account/create";
    private const string ACTION_ACCOUNT_LOGIN = "account/login";
    private const string ACTION_ACCOUNT_LOGOUT = "account/logout";
    private const string ACTION_ATTACH_ACCOUNT = "account/add_social_link";
    private const string ACTION_ACCOUNT_RENEW_TOKEN = "account/token_renew";
    private const string ACTION_ACCOUNT_CHECK_EXISTS = "account/username_check";
    private const string ACTION_CHANGE_DISPLAY_NAME = "account/change_display_name";
    private const string ACTION_CHANGE_PASSWORD = "account/change_password";
    private const string ACTION_ACCOUNT_CHECK = "account/account_discrepancy";
    private const string ACTION_SESSION_KEYS = "session/keys";
    private const string ACTION_SESSION_START = "session/start";
    /// <summary>
    /// These two actions are sent only by the debug detach and debug erase methods further down.
    /// </summary>
    private const string ACTION_DETACH_ACCOUNT_LINK = "debug/account/remove_social_link";
    private const string ACTION_ERASE_ACCOUNT = "debug/account/detach_social_account";

    /// <summary>
    /// Field names shared by outgoing request dictionaries and incoming response dictionaries;
    /// renaming one breaks both directions of the exchange with the server.
    /// </summary>
    private const string KEY_GC_ID = "gc_id";
    private const string KEY_SESSION_TOKEN = "session_token";
    private const string KEY_PUBLIC_KEY = "public_key";
    private const string KEY_ENCRYPTION_KEYS = "keys";
    private const string KEY_ACTION = "action";
    private const string KEY_SUGGESTED_USERNAME = "suggested";
    private const string KEY_USERNAME = "username";
    private const string KEY_PASSWORD_HASH = "password_hash";
    private const string KEY_NEW_PASSWORD_HASH = "new_password_hash";
    private const string KEY_DISPLAY_NAME = "player_name";
    private const string KEY_VENDOR_ID = "vendor_id";
    private const string KEY_ADVERTISER_ID = "advertiser_id";
    private const string KEY_FORCE_DETACH = "force_detach";
    private const string KEY_ERASE_ACCOUNT_ID = "social_account_id";
    private const string KEY_DATA = "data";
    private const string KEY_TARGET_ACCOUNTS = "target_accounts";
    private const string KEY_LINKED_ACCOUNTS = "linked_accounts";
    private const string KEY_SOCIAL_SERVICE_ACCOUNTS = "third_party_accounts";
    private const string KEY_NEW_ACCOUNTS = "new_accounts";
    private const string KEY_INVALID_ACCOUNTS = "invalid_accounts";
    private const string KEY_VALID_USERNAME = "valid_user";

    // The specified ID key based on the service type
    private static readonly Dictionary<AccountServiceType, string> KEYS_ID = new Dictionary<AccountServiceType, string>()
    {
        {AccountServiceType.Facebook, "facebook_id"},
        {AccountServiceType.GameCenter, "gamecenter_id"},
        {AccountServiceType.GooglePlayGames, "gpgs_id"}
    };
    // The specified session token key based on the service type
    private static readonly Dictionary<AccountServiceType, string> KEYS_SESSION_TOKEN = new Dictionary<AccountServiceType, string>()
    {
        {AccountServiceType.Facebook, "facebook_session_token"},
        {AccountServiceType.GameCenter, "gamecenter_session_token"},
        {AccountServiceType.GooglePlayGames, "gpgs_session_token"}
    };
    /// <summary>
    /// Public so other account code can read the same fields; KEY_ACCOUNTS and KEY_ACCOUNT_DATA are
    /// also used here to build the extra entry for new accounts in the account-check reply.
    /// </summary>
    public const string KEY_ACCOUNTS = "accounts";
    public const string KEY_IDS = "ids";
    public const string KEY_ACCOUNT_DATA = "extra_data";

    #endregion

    #region Saving/Loading Constants

    /// <summary>
    /// PlayerPrefs keys for the saved identity. Per-service IDs use SAVE_KEY_PREFIX + service type
    /// name + "user_id" with no separator, so a type named X is stored under
    /// "AccountsManager::Xuser_id".
    /// </summary>
    public const string SAVE_KEY_GC_ID = "AccountsManager::gc_id";
    public const string SAVE_KEY_SESSION_TOKEN = "AccountsManager::session_token";
    public const string SAVE_KEY_DISPLAY_NAME = "AccountsManager::display_name";
    public const string SAVE_KEY_USERNAME = "AccountsManager::username";
    public const string SAVE_KEY_PASSWORD = "AccountsManager::password_hash";
    public const string SAVE_KEY_PREFIX = "AccountsManager::";

    /// <summary>
    /// Fixed key fed to the RC4 step of generate_password; changing it changes every derived
    /// password hash, so saved and server-side hashes would no longer match.
    /// </summary>
    public const string OBFUSCATION_KEY = "Obfus(_ro_dah)cation_key";

    #endregion

    #region Account Data

    /// <summary>
    /// Cached identity of the current game-server account; all of it is cleared together by
    /// perform_accounts_logout and saved together by save_data.
    /// </summary>
    public string GCID { get; private set; }
    public string GCDisplayName { get; private set; }
    public string GCUsername { get; private set; }
    public string GCPassword { get; private set; }
    /// <summary>
    /// True between the start and the end of renew_token; while it is set, IsLoggedIn stays true
    /// even though SessionToken has been cleared.
    /// </summary>
    public bool RenewTokenPending { get; private set; }

    private const string VALID_USER_NAME = "valid";
    private const string INVALID_USER_NAME = "invalid";
    public const string UNSET_DISPLAY_NAME = "Anonymous";
    /// <summary>
    /// When the session token equals this value, set_display_name changes the name locally and
    /// skips the server.
    /// </summary>
    public const string UNIT_TEST_SESSION_TOKEN = "unit_test_session_token";

    #endregion

    #region Private member variables

    /// <summary>
    /// Maps each social service type to the user ID that is linked to the current game-server
    /// account. It is mirrored into PlayerPrefs and read on the next initialize to decide which
    /// services to auto-login.
    /// </summary>
    private Dictionary<AccountServiceType, string> m_current_service_ids = new Dictionary<AccountServiceType, string>();

    // Store the username/password for ease for use in account creation or login
    private string m_pending_username = string.Empty;
    /// <summary>
    /// Holds an already-derived password hash, not raw input; on_create_or_login_result clears both
    /// pending values after every create or login result.
    /// </summary>
    private string m_pending_password = string.Empty;
    // Store the service type for ease of use
    private AccountServiceType m_pending_service_type = AccountServiceType.Invalid;

    /// <summary>
    /// m_username_check_in_progress guards create_account; m_account_change_in_progress guards
    /// attach, detach, erase, display-name and password requests. Each is reset in the matching
    /// result handler.
    /// </summary>
    bool m_username_check_in_progress = false;
    bool m_account_change_in_progress = false;

    // Keep track of the session token for ease of use
    private string m_session_token = string.Empty;

    /// <summary>
    /// Services named in the last detach request; after a successful reply each one is logged out
    /// locally, then the list is cleared.
    /// </summary>
    private List<AccountServiceType> m_pending_detach_accounts = new List<AccountServiceType>();

    // Store the pending erase account type
    private AccountServiceType m_pending_erase_account = AccountServiceType.Invalid;
    // Store the pending account check callback
    private Action<List<GCAccountInfo>> m_pending_account_check_action = null;
    //Store our currently logged in services that are pending auto logging in
    private List<AccountServiceType> m_pending_auto_sign_ins = new List<AccountServiceType>();

    #endregion

    #region Public Properties

    /// <summary>
    /// All session-token writes go through this setter so GCServerCall.SessionToken is updated at
    /// the same time; writing m_session_token directly would leave the two values different.
    /// </summary>
    public string SessionToken
    {
        get { return m_session_token; }
        private set
        {
            m_session_token = value;
            GCServerCall.SessionToken = value;
        }
    }

    /// <summary>
    /// Example: after renew_token clears the token, SessionToken is "" but RenewTokenPending is
    /// true, so IsLoggedIn is still true until on_renew_token_result runs.
    /// </summary>
    public bool IsLoggedIn { get { return !string.IsNullOrEmpty(SessionToken) || RenewTokenPending; } }

    private static ReadOnlyCollection<AccountAdapterBase> s_account_adapters = null;
    /// <summary>
    /// The first read loads the adapters from AccountAdapterConfig and subscribes the default
    /// listeners; the setter moves the listeners from the old collection to the new one. The
    /// backing field is static, so the subscriptions are shared by every instance.
    /// </summary>
    public ReadOnlyCollection<AccountAdapterBase> AccountAdapters
    {
        get
        {
            if (s_account_adapters == null)
            {
                s_account_adapters = AccountAdapterConfig.AccountAdapters;
                add_default_adapter_listeners();
            }

            return s_account_adapters;
        }
        set
        {
            remove_default_adapter_listeners();
            s_account_adapters = value;
            add_default_adapter_listeners();
        }
    }

    #endregion

        /// <summary>
        /// Call once at startup. It reloads the saved identity, starts auto-login for each service
        /// that had a saved user ID, and renews the token straight away only if no service is
        /// waiting for auto-login.
        /// </summary>
        public void initialize()
    {
        // Load our previously saved session token into the game
        GCID = PlayerPrefs.GetString(SAVE_KEY_GC_ID, string.Empty);
        SessionToken = PlayerPrefs.GetString(SAVE_KEY_SESSION_TOKEN, string.Empty);
        GCDisplayName = PlayerPrefs.GetString(SAVE_KEY_DISPLAY_NAME, string.Empty);
        GCUsername = PlayerPrefs.GetString(SAVE_KEY_USERNAME, string.Empty);
        GCPassword = PlayerPrefs.GetString(SAVE_KEY_PASSWORD, string.Empty);

        // Password is stored for old legacy users who never obtained one
        if(string.IsNullOrEmpty(GCPassword))
            SessionToken = string.Empty;

        foreach (var service in AccountAdapters)
        {
            // Reads the per-service key, for example "AccountsManager::" + type name + "user_id";
            // an empty result means the service was not linked last session.
            var service_id = PlayerPrefs.GetString(SAVE_KEY_PREFIX + service.AdapterType + "user_id", string.Empty);
            bool was_logged_in = !string.IsNullOrEmpty(service_id);

            if (was_logged_in)
            {
                m_current_service_ids[service.AdapterType] = service_id;
                // Added to the pending list before init and before the coroutine starts, so a
                // quick finish cannot see an empty list and run handle_auto_login too early.
                m_pending_auto_sign_ins.Add(service.AdapterType);
            }
            service.init(was_logged_in);

            if (was_logged_in)
            {
                // Each service gets its own coroutine; the last one to finish triggers
                // handle_auto_login.
                CoroutineManager.Instance.start_coroutine(new object(), service.DisplayName + "_auto_login", wait_for_social_service_auto_login_finished(service));
            }
        }

        // No service is waiting, so the saved token is renewed directly; otherwise renewal waits
        // for handle_auto_login.
        if (m_pending_auto_sign_ins.is_null_or_empty())
        {
            renew_token();
        }
    }

    /// <summary>
    /// Subscribes this manager to the renew-started, token-changed and logout-complete events of
    /// each adapter.
    /// </summary>
    private void add_default_adapter_listeners()
    {
        foreach (var adapter in AccountAdapters)
        {
            adapter.OnRenewSessionTokenStartedEvent += on_social_account_renew_session_token_started_listener;
            adapter.OnSessionTokenChangedEvent += on_social_account_session_token_changed_listener;
            adapter.OnLogoutCompleteEvent += on_social_account_logout_finished_listener;
        }
    }

    /// <summary>
    /// Removes exactly the handlers that add_default_adapter_listeners added, so the collection can
    /// be replaced without duplicate subscriptions.
    /// </summary>
    private void remove_default_adapter_listeners()
    {
        if (AccountAdapters == null)
            return;

        foreach (var adapter in AccountAdapters)
        {
            adapter.OnRenewSessionTokenStartedEvent -= on_social_account_renew_session_token_started_listener;
            adapter.OnSessionTokenChangedEvent -= on_social_account_session_token_changed_listener;
            adapter.OnLogoutCompleteEvent -= on_social_account_logout_finished_listener;
        }
    }

    #region Login Methods

    public static event System.Action<AccountResponseInfo> on_account_login_event = null;

    /// <summary>
    /// Polls once per frame until the adapter finishes its login attempt, then removes it from the
    /// pending list; only the coroutine that empties the list calls handle_auto_login.
    /// </summary>
    private IEnumerator wait_for_social_service_auto_login_finished(AccountAdapterBase service)
    {
        while (service.LoginPending)
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;

        m_pending_auto_sign_ins.Remove(service.AdapterType);

        if (m_pending_auto_sign_ins.is_null_or_empty())
            handle_auto_login();
    }

    /// <summary>
    /// Compares each saved service ID with what the adapter now reports. Example: saved ID "111"
    /// but the adapter is logged in as "222": the entry is dropped and account_changed is set, so
    /// accounts are re-checked. Adapter not logged in: the entry is dropped, but the saved token is
    /// still renewed.
    /// </summary>
    private void handle_auto_login()
    {
        bool account_changed = false;

        List<AccountServiceType> removed_accounts = new List<AccountServiceType>();
        foreach (KeyValuePair<AccountServiceType, string> account in m_current_service_ids)
        {
            if (string.IsNullOrEmpty(account.Value))
                continue;

            AccountAdapterBase adapter = get_account_adapter(account.Key);
            if (adapter == null)
                continue;

            if (adapter.IsLoggedIn)
            {
                if (adapter.UserID != account.Value)
                {
                    account_changed = true;
                    removed_accounts.Add(account.Key);
                }
            }
            else
            {
                removed_accounts.Add(account.Key);
            }
        }

        // Removal happens after the loop because a dictionary cannot be changed while it is being
        // enumerated.
        foreach (var account in removed_accounts)
        {
            m_current_service_ids.Remove(account);
        }

        if (account_changed == false)
        {
            renew_token();
        }
        else
        {
            perform_accounts_check(on_auto_login_accounts_check_call_finished);
        }
    }

    /// <summary>
    /// Zero matching accounts logs out and reports a failed renew; one is logged into directly;
    /// several are handed to on_account_check_finished_event so the player can pick one.
    /// </summary>
    private void on_auto_login_accounts_check_call_finished(List<GCAccountInfo> linked_accounts)
    {
        if (linked_accounts.Count == 0)
        {
            early_fail_auto_login_account_check();
        }
        else if (linked_accounts.Count == 1)
        {
            handle_single_account_auto_login(linked_accounts[0]);
        }
        else
        {
            handle_multiple_accounts_auto_login(linked_accounts);
        }
    }

    private void handle_single_account_auto_login(GCAccountInfo accounts_object)
    {
        perform_accounts_login(accounts_object);
    }

    /// <summary>
    /// Clears the token and ID so the player is logged out of the old account while choosing.
    /// Username and password are kept, and the server keys are dropped so the next login negotiates
    /// new ones.
    /// </summary>
    private void handle_multiple_accounts_auto_login(List<GCAccountInfo> accounts_objects)
    {
        SessionToken = string.Empty;
        GCID = string.Empty;
        GCDisplayName = string.Empty;
        DataEncryptor.clear_server_keys();

        if (on_account_check_finished_event != null)
            on_account_check_finished_event(accounts_objects);
    }

    /// <summary>
    /// Ends auto-login as a failed renew so listeners waiting for the token result are not left
    /// waiting.
    /// </summary>
    private void early_fail_auto_login_account_check()
    {
        // If we were logged in to accounts, then log out
        logout();

        // Inform core of renew token results
        if (on_account_renew_token_finished_event != null)
            on_account_renew_token_finished_event(false);
    }

    // This will log the user in with one of the account GC accounts and then renew the token
    private void perform_accounts_login(GCAccountInfo account_info)
    {
        // If one of the accounts logged in via this device was attached to the accounts, then we perform renew token only
        if (m_current_service_ids.ContainsKey(account_info.Accounts[0]))
        {
            renew_token();
            return;
        }

        SessionToken = string.Empty;
        GCID = string.Empty;
        GCDisplayName = string.Empty;
        GCUsername = string.Empty;
        GCPassword = string.Empty;
        DataEncryptor.clear_server_keys();
        m_current_service_ids.Clear();

        for (int index = 0; index < account_info.Accounts.Count; index++)
        {
            AccountServiceType service_type = account_info.Accounts[index];
            if (service_type == AccountServiceType.Invalid)
                continue;

            // attach_account true makes the service login continue into the server login request,
            // which sets the new identity.
            login(account_info.Accounts[index], true);
            break;
        }
    }

    /// <summary>
    /// A failed login clears every tracked service ID and its PlayerPrefs entry before the event is
    /// raised, so the next start has nothing to auto-login.
    /// </summary>
    private void on_accounts_login_result(AccountResponseInfo response)
    {
        if (response.ErrorCode != AccountsApiRelay.ErrorCode.None)
            clear_current_service_id();

        if (on_account_login_event != null)
            on_account_login_event(response);

        var extra_data = new Dictionary<string, string> { { "Error", response.ErrorCode.ToString() } };
        Metrics.track_event_normal(new MetricEventData("Login", "CyleBex", "AccountsManager", extra_data));
    }

    #endregion

    #region Account Creation Methods

    /// <summary>
    /// Creates an account tied to a social service, with a device-derived username and password.
    /// </summary>
    public void create_account(AccountServiceType service_type)
    {
        create_account(service_type, string.Empty, string.Empty);
    }

    /// <summary>
    /// Creates a username/password account; empty arguments fall back to the device GUID and a
    /// password derived from it.
    /// </summary>
    public void create_account(string username = "", string password_hash = "")
    {
        create_account(AccountServiceType.Invalid, username, password_hash);
    }

    /// <summary>
    /// Create flow: refuse when already logged in or while a create is running, set the pending
    /// username, password hash and service, then check the username. The reply goes to
    /// on_account_exists_listener, which creates the social account or calls the server.
    /// </summary>
    public void create_account(AccountServiceType service_type, string username, string password_hash = "")
    {
        // Exit early if the user is logged in
        if(IsLoggedIn == true)
        {
            early_fail_create_or_login(true);
            return;
        }

        if (m_username_check_in_progress == true)
        {
            var response = new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            if (on_account_login_event != null)
                on_account_login_event(response);
            return;
        }

        if (service_type == AccountServiceType.Invalid)
            service_type = AccountServiceType.Invalid;

        m_username_check_in_progress = true;

        // Set the pending login/create information
        if (string.IsNullOrEmpty(username))
            m_pending_username = UserIDs.get_user_id(UserIDType.UserGUID);
        else
            m_pending_username = username;

        // Without a supplied hash the password is derived from the username; login uses the same
        // rule, so a device account can log back in with no stored secret.
        if (string.IsNullOrEmpty(password_hash))
            m_pending_password = generate_password(m_pending_username);
        else
            m_pending_password = generate_password(password_hash);

        m_pending_service_type = service_type;

        // Check if the account already exists
        on_account_exists_event += on_account_exists_listener;
        check_username(m_pending_username);
    }

    /// <summary>
    /// Unsubscribes first so it handles only one reply. An available username continues the create;
    /// any other code, such as UserExists with a suggestion, ends the create through
    /// on_create_or_login_result.
    /// </summary>
    private void on_account_exists_listener(AccountResponseInfo response)
    {
        on_account_exists_event -= on_account_exists_listener;

        if (response.ErrorCode == AccountsApiRelay.ErrorCode.None)
        {
            if (m_pending_service_type == AccountServiceType.Invalid)
            {
                account_create_or_login_server_call(true);
            }
            else
            {
                AccountAdapterBase adapter = get_account_adapter(m_pending_service_type);
                if (adapter == null)
                {
                    account_create_or_login_server_call(true);
                }
                else
                {
                    // The social account must finish its own create before the server call can
                    // include its ID and session token.
                    adapter.account_create();
                    CoroutineManager.Instance.start_coroutine(new object(), m_pending_service_type + "_pending_create", wait_for_social_service_create_finished(adapter));
                }
            }
        }
        else
        {
            on_create_or_login_result(response, true);
        }
    }

    /// <summary>
    /// Polls each frame until the adapter finishes, then passes its last response on as a create.
    /// </summary>
    private IEnumerator wait_for_social_service_create_finished(AccountAdapterBase service)
    {
        while (service.LoginPending)
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;

        process_social_account_create_or_login_finished(service, service.LastLoginResponseInfo, true);
    }

    #endregion

    #region Logic Account Login Methods

    /// <summary>
    /// Username/password login using the same fallback and hashing rules as create_account, so the
    /// derived hash matches the one sent when the account was created.
    /// </summary>
    public void login(string username = "", string password_hash = "")
    {
        // Set the pending login/create information
        if (string.IsNullOrEmpty(username))
            m_pending_username = UserIDs.get_user_id(UserIDType.UserGUID);
        else
            m_pending_username = username;

        if (string.IsNullOrEmpty(password_hash))
            m_pending_password = generate_password(m_pending_username);
        else
            m_pending_password = generate_password(password_hash);

        account_create_or_login_server_call(false);
    }

    #endregion

    /// <summary>
    /// Signs in to a social service. With attach_account true the result continues into a server
    /// login; with false only the adapter's own response is raised on on_account_login_event.
    /// </summary>
    public void login(AccountServiceType service_type, bool attach_account = true)
    {
        AccountAdapterBase adapter = get_account_adapter(service_type);
        if (adapter == null)
        {
            early_fail_create_or_login(false);
            return;
        }

        m_pending_service_type = service_type;
        adapter.account_login();

        // Runs under the same coroutine name suffix as the create path; only the adapter type in
        // the name differs.
        CoroutineManager.Instance.start_coroutine(new object(), service_type + "_pending_create", wait_for_social_service_login_finished(adapter, attach_account));
    }

    private IEnumerator wait_for_social_service_login_finished(AccountAdapterBase service, bool attach)
    {
        while (service.LoginPending)
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;

        if (attach)
        {
            process_social_account_create_or_login_finished(service, service.LastLoginResponseInfo, false);
        }
        else if (on_account_login_event != null)
        {
            on_account_login_event(service.LastLoginResponseInfo);
        }
    }

    /// <summary>
    /// Any adapter failure ends the create or login with that response; a success moves on to the
    /// server request, which reads the adapter's ID and token through m_pending_service_type.
    /// </summary>
    private void process_social_account_create_or_login_finished(AccountAdapterBase service, AccountResponseInfo response, bool from_create)
    {
        if (service == null)
        {
            on_create_or_login_result(response, from_create);
            return;
        }

        if (response.ErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_create_or_login_result(response, from_create);
            return;
        }

        // Our next step will be to create/login to GC accounts
        if (response.ErrorCode == AccountsApiRelay.ErrorCode.None)
        {
            account_create_or_login_server_call(from_create);
        }
    }

    /// <summary>
    /// Builds the create or login request: action, client public key, the pending username and hash
    /// when set, the pending service's ID and session-token fields, and the device fields. The
    /// relay reply comes back with the create flag captured in the lambda.
    /// </summary>
    private void account_create_or_login_server_call(bool create)
    {
        // Exit early if the user is logged in, this should NOT happen, but just to be safe
        if (IsLoggedIn == true)
        {
            early_fail_create_or_login(create);
            return;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = create == true ? ACTION_ACCOUNT_CREATE : ACTION_ACCOUNT_LOGIN;

        // The client public key lets the server encrypt data for this client; the server's own key
        // comes back in the reply.
        data[KEY_PUBLIC_KEY] = DataEncryptor.get_client_public_key();

        // If we are a logic account, we need server to generate one for us
        if (!string.IsNullOrEmpty(m_pending_username)) 
            data[KEY_USERNAME] = m_pending_username;
        if (!string.IsNullOrEmpty(m_pending_password)) 
            data[KEY_PASSWORD_HASH] = m_pending_password;

        // If it has a pending service on login, then append the data
        if (m_pending_service_type != AccountServiceType.Invalid)
        {
            AccountAdapterBase adapter = get_account_adapter(m_pending_service_type);
            if (adapter != null)
            {
                // Copies the service's ID and session-token entries, for example the ID key and
                // session-token key for that service type, into the top level of the request.
                Dictionary<string, object> service_data = get_service_account_info_dict(adapter);
                foreach (KeyValuePair<string, object> keyValuePair in service_data)
                {
                    data[keyValuePair.Key] = keyValuePair.Value;
                }
            }
        }

        add_required_data_fields(data);
        AccountsApiRelay create_or_login_server_call = new AccountsApiRelay(data, false);
        create_or_login_server_call.on_call_finished_event += (obj) => on_account_create_or_login_call_finished(obj, create);
        create_or_login_server_call.send();
    }

    /// <summary>
    /// Checks the reply in order: relay present, no error code, response data present. Each failure
    /// ends the create or login with a matching error code.
    /// </summary>
    private void on_account_create_or_login_call_finished(object obj, bool from_create)
    {
        AccountsApiRelay create_or_login_server_message = obj as AccountsApiRelay;
        if (create_or_login_server_message == null)
        {
            on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        if (create_or_login_server_message.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_create_or_login_result(new AccountResponseInfo(create_or_login_server_message.ResponseErrorCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        if(create_or_login_server_message.ResponseData == null)
        {
            on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.InvalidData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        process_account_create_or_login_response_data(create_or_login_server_message.ResponseData, from_create);
    }

    /// <summary>
    /// Reads the reply fields. A "suggested" field means the name is unavailable; a missing ID or
    /// token, or no usable server key, fails the request. Otherwise it commits the identity, saves
    /// it and sends the session keys.
    /// </summary>
    private void process_account_create_or_login_response_data(Dictionary<string, object> data, bool from_create)
    {
        object response_obj;

        // If the user doesn't exist, show it
        if (data.TryGetValue(KEY_SUGGESTED_USERNAME, out response_obj))
        {
            var suggested_username = response_obj as string;
            on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.UserDoesntExist, suggested_username, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        // Store the information locally
        data.TryGetValue(KEY_GC_ID, out response_obj);
        string gc_id = response_obj as string;

        data.TryGetValue(KEY_USERNAME, out response_obj);
        string username = response_obj as string;

        data.TryGetValue(KEY_SESSION_TOKEN, out response_obj);
        string token = response_obj as string;

        data.TryGetValue(KEY_DISPLAY_NAME, out response_obj);
        string display_name = response_obj as string;

        // Both the ID and the token are needed; the display name and username may be missing and
        // fall back below.
        if (string.IsNullOrEmpty(gc_id) || string.IsNullOrEmpty(token))
        {
            on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.MissingData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        // Attempt to store the server public key and return false if failed
        bool validation_check = try_get_set_server_public_key(data);
        if (validation_check == false)
        {
            on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.InvalidKey, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
            return;
        }

        GCID = gc_id;
        SessionToken = token;
        GCDisplayName = display_name;
        // The server's username wins; for example when the server generated the name, the pending
        // username is empty and the reply supplies it.
        GCUsername = string.IsNullOrEmpty(username) == false ? username : m_pending_username;
        // m_pending_password is already hashed, so it is stored as is; only when it is empty is a
        // hash derived from the username.
        GCPassword = string.IsNullOrEmpty(m_pending_password) == false ? m_pending_password : generate_password(GCUsername);

        // If we were logged in with a social service, store that off
        if (!string.IsNullOrEmpty(token) && m_pending_service_type != AccountServiceType.Invalid)
        {
            AccountAdapterBase adapter = get_account_adapter(m_pending_service_type);
            if (adapter != null && adapter.IsLoggedIn)
            {
                m_current_service_ids[m_pending_service_type] = adapter.UserID;
            }
        }

        // Saving must come before on_create_or_login_result, which clears the pending values;
        // sending the keys needs IsLoggedIn, which holds now that the token is set.
        save_data();
        store_session_cypher_keys();

        on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, GCID, username, SessionToken, GCDisplayName), from_create);
    }

    /// <summary>
    /// Reports InvalidData through the normal result path so the pending state is reset the same
    /// way as for a real failure.
    /// </summary>
    private void early_fail_create_or_login(bool from_create)
    {
        on_create_or_login_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.InvalidData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), from_create);
    }

    /// <summary>
    /// Clears all pending create or login state before raising the event, so a handler can start a
    /// new create or login at once without being rejected by m_username_check_in_progress.
    /// </summary>
    private void on_create_or_login_result(AccountResponseInfo response, bool from_create)
    {
        var extra_data = new Dictionary<string, string> { { "Error", response.ErrorCode.ToString() } };

        if (!string.IsNullOrEmpty(response.SuggestedUsername))
            extra_data.Add("Suggested", response.SuggestedUsername);

        m_username_check_in_progress = false;
        m_pending_service_type = AccountServiceType.Invalid;
        m_pending_username = string.Empty;
        m_pending_password = string.Empty;

        Metrics.track_event_normal(new MetricEventData(from_create ? "Create" : "Login", "CyleBex", "AccountsManager", extra_data));

        if (on_account_login_event != null)
            on_account_login_event(response);
    }

    /// <summary>
    /// Sends the session's symmetric and signing keys to the server, encrypted with the server's
    /// RSA public key. The request is sent without a completion handler, and an encryption
    /// exception drops the upload with no event.
    /// </summary>
    private void store_session_cypher_keys()
    {
        // Exit early if the user is not logged in; should not happen
        if (!IsLoggedIn)
        {
            return;
        }

        // Order should be as follows
        //   1. AES key length
        //   2. AES Key
        //   3. MessageAuth signing key
        string encrypted_keys = string.Empty;
        byte[] aes_key = DataEncryptor.AesKey;
        int aes_length = aes_key.Length;
        // The length is written big-endian. Example: a 32-byte AES key gives bytes 00 00 00 20 on
        // any host, followed by the 32 key bytes and then the signing key.
        byte[] aes_length_bytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(aes_length));
        byte[] mac_signing_key = MessageAuth.SigningKey;

        using (MemoryStream collected_keys = new MemoryStream())
        {
            collected_keys.Write(aes_length_bytes, 0, aes_length_bytes.Length);
            collected_keys.Write(aes_key, 0, aes_key.Length);
            collected_keys.Write(mac_signing_key, 0, mac_signing_key.Length);

            byte[] key_data = collected_keys.ToArray();
            byte[] encrypted_key_data = null;

            try
            {
                // Throws if ServerRSA is null or the payload is too large for the key, so the
                // catch covers both a missing server key and an oversized payload.
                encrypted_key_data = DataEncryptor.ServerRSA.Encrypt(key_data, false);
            }
            catch (Exception)
            {
                return;
            }

            // The encrypted bytes are hex-encoded so they can travel as a string field in the
            // request.
            encrypted_keys = CryptoUtilities.hexify_bytes(encrypted_key_data, true);
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_SESSION_KEYS;
        data[KEY_SESSION_TOKEN] = SessionToken;
        data[KEY_ENCRYPTION_KEYS] = encrypted_keys;

        add_required_data_fields(data);
        AccountsApiRelay session_keys_relay = new AccountsApiRelay(data, false);
        session_keys_relay.send();
    }

    public static event System.Action<AccountServiceType, bool> on_account_logout_event = null;

    public static event System.Action<bool> on_accounts_logout_event = null;

    // If service type is Invalid, then we log out of all services AND accounts
    public void logout(AccountServiceType service_type = AccountServiceType.Invalid)
    {
        // We need to logout of all social services and accounts
        if (service_type == AccountServiceType.Invalid)
        {
            perform_full_logout();
            return;
        }

        AccountAdapterBase adapter = get_account_adapter(service_type);
        if (adapter == null)
        {
            on_account_logout_result(service_type, false);
            return;
        }

        // A service that is already signed out is handled as an immediate successful logout, so
        // its saved ID is still cleared and the event still fires.
        if (!adapter.IsLoggedIn)
            on_social_account_logout_finished_listener(adapter, true);
        else
            adapter.account_logout();
    }

    /// <summary>
    /// Starts the logout of each tracked service that is signed in, then the server logout. Service
    /// completions arrive later through on_social_account_logout_finished_listener.
    /// </summary>
    private void perform_full_logout()
    {
        List<AccountServiceType> attached_services = get_current_attached_services();
        for (int index = 0; index < attached_services.Count; index++)
        {
            if (attached_services[index] == AccountServiceType.Invalid)
                continue;
            AccountAdapterBase adapter = get_account_adapter(attached_services[index]);

            if (adapter == null)
                continue;

            if (adapter.IsLoggedIn)
                adapter.account_logout();
        }

        // Logout of the accounts account
        gc_account_logout();
    }

    /// <summary>
    /// Clears the service's saved ID and reports it. If no tracked service is still signed in and
    /// there is no username account, the game-server session is cleared too, because nothing can
    /// log back in.
    /// </summary>
    private void on_social_account_logout_finished_listener(AccountAdapterBase service, bool success)
    {
        if (service == null)
        {
            on_account_logout_result(AccountServiceType.Invalid, false);
            return;
        }

        if (!success)
        {
            on_account_logout_result(service.AdapterType, false);
            return;
        }

        clear_current_service_id(service.AdapterType);
        on_account_logout_result(service.AdapterType, true);

        // Check to see if there is any more services to logout
        List<AccountAdapterBase> logged_in_services = AccountAdapters.ToList().FindAll(x => x.IsLoggedIn && m_current_service_ids.ContainsKey(x.AdapterType));
        if (logged_in_services.Count == 0 && string.IsNullOrEmpty(GCUsername))
        {
            perform_accounts_logout();
            return;
        }
    }

    /// <summary>
    /// Tells the server to end the session; with no session the local state is simply cleared.
    /// </summary>
    private void gc_account_logout()
    {
        // Exit early if the user is not logged in; should not happen
        if (!IsLoggedIn)
        {
            perform_accounts_logout();
            return;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ACCOUNT_LOGOUT;
        data[KEY_SESSION_TOKEN] = SessionToken;
        add_required_data_fields(data);

        AccountsApiRelay account_logout_server_call = new AccountsApiRelay(data, false);
        account_logout_server_call.on_call_finished_event += on_accounts_logout_call_finished;
        account_logout_server_call.send();
    }

    /// <summary>
    /// Local state is cleared whatever the server replied, so a failed or missing reply still
    /// leaves the client logged out.
    /// </summary>
    private void on_accounts_logout_call_finished(object obj)
    {
        perform_accounts_logout();
        AccountsApiRelay response = obj as AccountsApiRelay;
        if (response == null)
        {
            return;
        }

        if (response.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            return;
        }
    }

    private void on_account_logout_result(AccountServiceType service_type, bool succeeded)
    {

        if (on_account_logout_event != null)
            on_account_logout_event(service_type, succeeded);
    }

    private void on_accounts_logout_result(bool succeeded)
    {
        if (on_accounts_logout_event != null)
            on_accounts_logout_event(succeeded);

        Metrics.track_event_normal(new MetricEventData("Logout", "CyleBex", "AccountsManager", null));
    }

    /// <summary>
    /// Empties the identity, drops the server keys and the renew flag, saves the empty values so
    /// initialize finds no token, clears every service ID and reports success.
    /// </summary>
    private void perform_accounts_logout()
    {
        GCID = string.Empty;
        GCDisplayName = string.Empty;
        GCUsername = string.Empty;
        GCPassword = string.Empty;
        SessionToken = string.Empty;
        DataEncryptor.clear_server_keys();
        RenewTokenPending = false;

        save_data();
        clear_current_service_id();
        on_accounts_logout_result(true);
    }

    #region Token Renew Methods

    public static event System.Action on_account_renew_token_started_event = null;

    public static event System.Action<bool> on_account_renew_token_finished_event = null;

    /// <summary>
    /// Exchanges the current token for a new one. The token is cleared before the call, and
    /// RenewTokenPending keeps IsLoggedIn true meanwhile; a second call during this window returns
    /// without doing anything.
    /// </summary>
    public void renew_token()
    {
        // Exit early if the user isn't logged in; shouldn't happen
        if (!IsLoggedIn)
        {
            if (on_account_renew_token_finished_event != null)
                on_account_renew_token_finished_event(false);
            return;
        }

        // Exit early if we are already in the process of renewing the token; prevents duplicate calls
        if (RenewTokenPending)
        {
            return;
        }

        RenewTokenPending = true;

        if (on_account_renew_token_started_event != null)
            on_account_renew_token_started_event();

        // The old token is kept for the request only; clearing SessionToken also clears
        // GCServerCall.SessionToken until the new one arrives.
        string old_session_token = SessionToken;
        SessionToken = string.Empty;
        DataEncryptor.clear_server_keys();

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ACCOUNT_RENEW_TOKEN;
        data[KEY_SESSION_TOKEN] = old_session_token;
        data[KEY_GC_ID] = GCID;
        add_required_data_fields(data);

        // It is likely that the user is logging in and no encryption keys were set.  Must hardcode the block
        AccountsApiRelay renew_token_server_call = new AccountsApiRelay(data, false);
        renew_token_server_call.on_call_finished_event += on_accounts_renew_token_call_finished;
        renew_token_server_call.send();
    }

    /// <summary>
    /// A missing relay, an error code, an empty token or an unusable server key all count as
    /// failure, and failure logs out. On success the new token is saved and the session keys are
    /// sent again.
    /// </summary>
    private void on_accounts_renew_token_call_finished(object obj)
    {
        AccountsApiRelay renew_token_server_message = obj as AccountsApiRelay;

        if (renew_token_server_message == null)
        {
            on_renew_token_result(AccountsApiRelay.ErrorCode.UnknownError);
            return;
        }

        if (renew_token_server_message.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_renew_token_result(renew_token_server_message.ResponseErrorCode);
            return;
        }

        object response_obj;
        renew_token_server_message.ResponseData.TryGetValue(KEY_SESSION_TOKEN, out response_obj);
        string session_token = response_obj as string;

        if (string.IsNullOrEmpty(session_token))
        {
            on_renew_token_result(AccountsApiRelay.ErrorCode.MissingData);
            return;
        }

        bool validation_check = try_get_set_server_public_key(renew_token_server_message.ResponseData);
        if (validation_check == false)
        {
            on_renew_token_result(AccountsApiRelay.ErrorCode.InvalidKey);
            return;
        }

        SessionToken = session_token;

        save_data();

        store_session_cypher_keys();

        on_renew_token_result(AccountsApiRelay.ErrorCode.None);
    }

    /// <summary>
    /// Clears the pending flag before raising the event so listeners see the final IsLoggedIn
    /// value. Any failure, including a network error, clears the whole local session.
    /// </summary>
    private void on_renew_token_result(AccountsApiRelay.ErrorCode error_code)
    {
        RenewTokenPending = false;
        bool result = (AccountsApiRelay.ErrorCode.None == error_code);

        if (on_account_renew_token_finished_event != null)
            on_account_renew_token_finished_event(result);

        if (result == false)
        {
            // If the renew token fails, we need to log out
            perform_accounts_logout();
        }

        Metrics.track_event_normal(new MetricEventData("RenewToken", "CyleBex", "AccountsManager", new Dictionary<string, string> { { "Error", error_code.ToString() } }));
    }

    private void on_social_account_renew_session_token_started_listener(AccountAdapterBase service)
    {
    }

    private void on_social_account_session_token_changed_listener(AccountAdapterBase service, string new_session_token)
    {
    }

    #endregion

    #region Change Account Methods

    public static event System.Action<AccountsApiRelay.ErrorCode> on_account_detach_event = null;

    public static event System.Action<AccountResponseInfo> on_account_attach_event = null;

    /// <summary>
    /// Links another social service to the current account. The in-progress flag is set before the
    /// adapter lookup, and each failure path goes through on_account_attach_result, which clears
    /// the flag again.
    /// </summary>
    public void attach_new_account(AccountServiceType service_type)
    {
        if (m_account_change_in_progress)
        {
            if (on_account_attach_event != null)
                on_account_attach_event(new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
            return;
        }

        // Attach needs a valid session; during a renew the token is empty, so the request is
        // refused rather than sent without one.
        if (!IsLoggedIn)
        {
            on_account_attach_result(false);
            return;
        }

        if (RenewTokenPending)
        {
            on_account_attach_result(false);
            return;
        }

        m_account_change_in_progress = true;

        // Cache the relevant data
        m_pending_service_type = service_type;

        AccountAdapterBase adapter = get_account_adapter(service_type);
        if (adapter == null)
        {
            on_account_attach_result(false);
            return;
        }

        adapter.account_login();
        CoroutineManager.Instance.start_coroutine(new object(), adapter.DisplayName + "_attach_login", wait_for_social_service_attach_login_finished(adapter));
    }

    /// <summary>
    /// Waits for the social sign-in, then sends the attach request with the service's ID and token
    /// nested under target_accounts.
    /// </summary>
    private IEnumerator wait_for_social_service_attach_login_finished(AccountAdapterBase service)
    {
        while (service.LoginPending)
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;

        if (service == null)
        {
            on_account_attach_result(false);
            yield break;
        }

        if (service.LastLoginResponseInfo.ErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_account_attach_result(false);
            yield break;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ATTACH_ACCOUNT;
        data[KEY_SESSION_TOKEN] = SessionToken;
        data[KEY_TARGET_ACCOUNTS] = get_service_account_info_dict(service);

        add_required_data_fields(data);
        AccountsApiRelay account_attach_service_message = new AccountsApiRelay(data, true);
        account_attach_service_message.on_call_finished_event += on_account_attach_call_finished;
        account_attach_service_message.send();
    }

    /// <summary>
    /// UserExists still passes the response data so a suggested username in it can be reported;
    /// other errors report plain failure.
    /// </summary>
    private void on_account_attach_call_finished(object obj)
    {
        AccountsApiRelay attach_call_message = obj as AccountsApiRelay;

        if (attach_call_message == null)
        {
            on_account_attach_result(false);
            return;
        }

        if (attach_call_message.ResponseErrorCode == AccountsApiRelay.ErrorCode.UserExists)
        {
            on_account_attach_result(false, attach_call_message.ResponseData);
            return;
        }

        else if (attach_call_message.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_account_attach_result(false);
            return;
        }

        on_account_attach_result(true, attach_call_message.ResponseData);
    }

    /// <summary>
    /// A suggested username takes priority and is reported as UserExists. On success the newly
    /// linked service ID and any new display name are stored and saved. The in-progress state is
    /// always reset before the event.
    /// </summary>
    private void on_account_attach_result(bool succeeded, Dictionary<string, object> response_data = null)
    {
        string suggested = string.Empty;
        object response;

        if (response_data != null && response_data.TryGetValue(KEY_SUGGESTED_USERNAME, out response))
        {
            suggested = response as string ?? string.Empty;
            if (string.IsNullOrEmpty(suggested) == false)
            {
                attach_failed_result(new AccountResponseInfo(AccountsApiRelay.ErrorCode.UserExists, suggested, string.Empty, string.Empty, string.Empty, string.Empty));
                return;
            }
        }

        if (succeeded)
        {
            AccountAdapterBase adapter = get_account_adapter(m_pending_service_type);
            if (adapter != null && adapter.IsLoggedIn)
            {
                m_current_service_ids[m_pending_service_type] = adapter.UserID;
            }

            if (response_data != null && response_data.TryGetValue(KEY_DISPLAY_NAME, out response))
            {
                var display = response as string;
                if (string.IsNullOrEmpty(display) == false)
                    GCDisplayName = display;
            }

            save_data();
        }

        m_account_change_in_progress = false;
        m_pending_service_type = AccountServiceType.Invalid;

        if (on_account_attach_event != null)
            on_account_attach_event(new AccountResponseInfo(succeeded ? AccountsApiRelay.ErrorCode.None : AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
    }

    /// <summary>
    /// Resets the same in-progress state as on_account_attach_result but raises the given response
    /// unchanged.
    /// </summary>
    private void attach_failed_result(AccountResponseInfo response_info)
    {
        m_account_change_in_progress = false;
        m_pending_service_type = AccountServiceType.Invalid;

        if (on_account_attach_event != null)
            on_account_attach_event(response_info);
    }

    /// <summary>
    /// Single-service convenience wrapper around the list overload.
    /// </summary>
    public void debug_detach_service_from_current_account(AccountServiceType service_type, bool force_detach = false)
    {
        debug_detach_service_from_current_account(new List<AccountServiceType>() { service_type }, force_detach);
    }

    /// <summary>
    /// Debug request to unlink services from the current account. Types with no adapter are removed
    /// from the caller's list itself before sending; a successful reply then logs each remaining
    /// service out locally.
    /// </summary>
    public void debug_detach_service_from_current_account(List<AccountServiceType> service_types, bool force_detach = false)
    {
        if (m_account_change_in_progress)
        {
            if (on_account_detach_event != null)
                on_account_detach_event(AccountsApiRelay.ErrorCode.NotAllowed);
            return;
        }

        if (!IsLoggedIn)
        {
            on_account_detach_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        if (RenewTokenPending)
        {
            on_account_detach_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        if (service_types.is_null_or_empty())
        {
            on_account_detach_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        m_account_change_in_progress = true;

        List<AccountServiceType> invalid_service_types = new List<AccountServiceType>();
        foreach (AccountServiceType type in service_types)
        {
            AccountAdapterBase adapter = get_account_adapter(type);
            if (adapter == null)
            {
                invalid_service_types.Add(type);
            }
        }

        service_types.RemoveAll(x => invalid_service_types.Contains(x));

        m_pending_detach_accounts = service_types;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_DETACH_ACCOUNT_LINK;
        data[KEY_SESSION_TOKEN] = SessionToken;
        // Services are sent by their enum names, for example a type X goes out as the string "X".
        data[KEY_TARGET_ACCOUNTS] = service_types.Select(x => x.ToString()).ToArray();
        data[KEY_FORCE_DETACH] = force_detach;

        add_required_data_fields(data);
        AccountsApiRelay debug_detach_service_relay = new AccountsApiRelay(data, true);
        debug_detach_service_relay.on_call_finished_event += on_account_detach_call_finished;
        debug_detach_service_relay.send();
    }

    /// <summary>
    /// Only a successful reply with response data logs out the detached services; every outcome
    /// ends in on_account_detach_result, which clears the list and the flag.
    /// </summary>
    private void on_account_detach_call_finished(object obj)
    {
        var response_msg = obj as AccountsApiRelay;

        if (response_msg == null)
        {
            on_account_detach_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        if (response_msg.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_account_detach_result(response_msg.ResponseErrorCode);
            return;
        }

        if (response_msg.ResponseData == null)
        {
            on_account_detach_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        if (response_msg.ResponseErrorCode == AccountsApiRelay.ErrorCode.None)
        {
            if (!m_pending_detach_accounts.is_null_or_empty())
            {
                foreach (var account in m_pending_detach_accounts)
                {
                    logout(account);
                }
            }
        }

        on_account_detach_result(response_msg.ResponseErrorCode);
    }

    /// <summary>
    /// Resets the detach state before the event so a handler can start the next change.
    /// </summary>
    private void on_account_detach_result(AccountsApiRelay.ErrorCode error)
    {
        m_pending_detach_accounts.Clear();
        m_account_change_in_progress = false;

        if (on_account_detach_event != null)
            on_account_detach_event(error);
    }

    #endregion

    #region Erase Account Methods

    /// <summary>
    /// Debug request that removes a social user ID from every server account. If that ID is linked
    /// to the current account, the local logout is held until the reply so the server call does not
    /// race with it.
    /// </summary>
    public void debug_erase_service_id_from_all_accounts(AccountServiceType service_type)
    {
        if (m_account_change_in_progress)
        {
            if (on_account_detach_event != null)
                on_account_detach_event(AccountsApiRelay.ErrorCode.NotAllowed);
            return;
        }

        if (service_type == AccountServiceType.Invalid)
        {
            erase_account_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        AccountAdapterBase adapter = get_account_adapter(service_type);
        if (adapter == null)
        {
            erase_account_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        if (adapter.IsLoggedIn == false)
        {
            erase_account_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        m_account_change_in_progress = true;

        // Let's see if this is our current account; if it is we will want to wait until after the server call to perform
        // the actual logout procedure
        if (m_current_service_ids.ContainsValue(adapter.UserID))
        {
            m_pending_erase_account = service_type;
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ERASE_ACCOUNT;
        data[KEY_ERASE_ACCOUNT_ID] = adapter.UserID;

        add_required_data_fields(data);
        AccountsApiRelay debug_erase_account_relay = new AccountsApiRelay(data, false);
        debug_erase_account_relay.on_call_finished_event += on_account_erase_call_finished;
        debug_erase_account_relay.send();
    }

    /// <summary>
    /// Any relay reply counts as finished; only its error code is forwarded.
    /// </summary>
    private void on_account_erase_call_finished(object obj)
    {
        var response_msg = obj as AccountsApiRelay;

        if (response_msg == null)
        {
            erase_account_result(AccountsApiRelay.ErrorCode.InvalidData);
            return;
        }

        // The erase call doesnt need a valid response, just a valid structure
        erase_account_result(response_msg.ResponseErrorCode);
    }

    /// <summary>
    /// Erase results are raised on the detach event. The held logout runs and is cleared before the
    /// in-progress flag is released.
    /// </summary>
    private void erase_account_result(AccountsApiRelay.ErrorCode error_code = AccountsApiRelay.ErrorCode.None)
    {
        if (on_account_detach_event != null)
            on_account_detach_event(error_code);

        if (m_pending_erase_account != AccountServiceType.Invalid)
        {
            logout(m_pending_erase_account);
            m_pending_erase_account = AccountServiceType.Invalid;
        }

        m_account_change_in_progress = false;
    }

    #endregion

    public static event System.Action<AccountsApiRelay.ErrorCode, string> on_display_name_change_event = null;

    /// <summary>
    /// Changes the display name on the server. The unit-test token short-cuts to a local change.
    /// The in-progress flag is set before the login checks, so each early exit must go through
    /// on_display_name_change_result to clear it.
    /// </summary>
    public void set_display_name(string display_name)
    {
        if (SessionToken == UNIT_TEST_SESSION_TOKEN)
        {
            GCDisplayName = display_name;
            if (on_display_name_change_event != null)
                on_display_name_change_event(AccountsApiRelay.ErrorCode.None, GCDisplayName);

            return;
        }

        if (m_account_change_in_progress == true)
        {
            if (on_display_name_change_event != null)
                on_display_name_change_event(AccountsApiRelay.ErrorCode.NotAllowed, GCDisplayName);
            return;
        }

        m_account_change_in_progress = true;

        // Exit early if the user isn't logged in; shouldn't happen
        if (!IsLoggedIn)
        {
            on_display_name_change_result(AccountsApiRelay.ErrorCode.TokenInvalid);
            return;
        }

        // Exit early if the token hasn't been renewed
        if (RenewTokenPending)
        {
            on_display_name_change_result(AccountsApiRelay.ErrorCode.TokenExpired);
            return;
        }

        if (string.IsNullOrEmpty(display_name))
        {
            on_display_name_change_result(AccountsApiRelay.ErrorCode.MissingData);
            return;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_CHANGE_DISPLAY_NAME;
        data[KEY_SESSION_TOKEN] = SessionToken;
        data[KEY_DISPLAY_NAME] = display_name;
        add_required_data_fields(data);

        AccountsApiRelay display_name_change_relay = new AccountsApiRelay(data, true);
        display_name_change_relay.on_call_finished_event += on_display_name_change_call_finished;
        display_name_change_relay.send();
    }

    /// <summary>
    /// Passes response data on only for a successful reply; errors keep the current display name.
    /// </summary>
    private void on_display_name_change_call_finished(object obj)
    {
        AccountsApiRelay response_msg = obj as AccountsApiRelay;

        if (response_msg == null)
        {
            on_display_name_change_result(AccountsApiRelay.ErrorCode.UnknownError);
            return;
        }

        if (response_msg.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            on_display_name_change_result(response_msg.ResponseErrorCode);
            return;
        }

        on_display_name_change_result(AccountsApiRelay.ErrorCode.None, response_msg.ResponseData);
    }

    /// <summary>
    /// Applies and saves the server's display name only when the call succeeded and returned a
    /// non-empty one. The event always carries the name that is current after this step.
    /// </summary>
    private void on_display_name_change_result(AccountsApiRelay.ErrorCode error_code, Dictionary<string, object> response_data = null)
    {
        if (error_code == AccountsApiRelay.ErrorCode.None && response_data != null)
        {
            object obj;
            response_data.TryGetValue(KEY_DISPLAY_NAME, out obj);
            string display_name = obj as string;
            if (string.IsNullOrEmpty(display_name) == false)
            {
                GCDisplayName = display_name;
                save_data();
            }
        }

        m_account_change_in_progress = false;

        if (on_display_name_change_event != null)
            on_display_name_change_event(error_code, GCDisplayName);
    }

    public static event System.Action<bool> on_password_change_event = null;

    /// <summary>
    /// Both hashes go through generate_password, the same as at create. An empty old hash stands
    /// for the username, which matches accounts whose password was derived from their username.
    /// </summary>
    public void change_password(string old_password_hash, string new_password_hash)
    {
        if (m_account_change_in_progress == true)
        {
            if (on_password_change_event != null)
                on_password_change_event(false);
            return;
        }

        // Exit early if the user isn't logged in; shouldn't happen
        if (!IsLoggedIn)
        {
            on_password_change_result(null);
            return;
        }

        if (string.IsNullOrEmpty(new_password_hash))
        {
            on_password_change_result(null);
            return;
        }

        m_account_change_in_progress = true;

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_CHANGE_PASSWORD;

        if (string.IsNullOrEmpty(old_password_hash))
            old_password_hash = GCUsername;

        data[KEY_PASSWORD_HASH] = generate_password(old_password_hash);
        data[KEY_NEW_PASSWORD_HASH] = generate_password(new_password_hash);
        data[KEY_SESSION_TOKEN] = SessionToken;
        add_required_data_fields(data);

        AccountsApiRelay change_password_server_call = new AccountsApiRelay(data, true);
        change_password_server_call.on_call_finished_event += on_password_change_result;
        change_password_server_call.send();
    }

    /// <summary>
    /// Any missing relay or error code is reported as false; the flag is cleared before the event
    /// either way.
    /// </summary>
    private void on_password_change_result(object obj)
    {
        bool result = true;

        AccountsApiRelay change_password_message = obj as AccountsApiRelay;
        if (change_password_message == null)
        {
            result = false;
        }
        else if (change_password_message.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            result = false;
        }

        m_account_change_in_progress = false;

        if (on_password_change_event != null)
            on_password_change_event(result);
    }

    #region Exists Methods

    /// <summary>
    /// An empty name is answered synchronously with NotAllowed; otherwise the server is asked and
    /// the reply is turned into one on_account_exists_event.
    /// </summary>
    public void check_username(string username)
    {
        if(string.IsNullOrEmpty(username))
        {
            var response = new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            response.ErrorCode = AccountsApiRelay.ErrorCode.NotAllowed;
            invoke_on_account_exists_event(response);
            return;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ACCOUNT_CHECK_EXISTS;
        data[KEY_USERNAME] = username;
        add_required_data_fields(data);

        AccountsApiRelay username_check_relay = new AccountsApiRelay(data, false);
        username_check_relay.on_call_finished_event += on_username_check_call_finished;
        username_check_relay.send();
    }

    /// <summary>
    /// UserExists is not treated as an error here. valid_user true means available (None);
    /// otherwise a suggested name gives UserExists with that suggestion, and a reply with neither
    /// gives InvalidData.
    /// </summary>
    private void on_username_check_call_finished(object obj)
    {
        var response = new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

        AccountsApiRelay response_msg = obj as AccountsApiRelay;

        if (response_msg == null)
        {
            response.ErrorCode = AccountsApiRelay.ErrorCode.UnknownError;
            invoke_on_account_exists_event(response);
            return;
        }

        if (response_msg.ResponseErrorCode != AccountsApiRelay.ErrorCode.None && response_msg.ResponseErrorCode != AccountsApiRelay.ErrorCode.UserExists)
        {
            response.ErrorCode = response_msg.ResponseErrorCode;
            invoke_on_account_exists_event(response);
            return;
        }

        object response_obj;
        bool is_valid_username = (response_msg.ResponseData.TryGetValue(KEY_VALID_USERNAME, out response_obj)) ? ((bool)response_obj) : false;
        if (is_valid_username == true)
        {
            response.ErrorCode = AccountsApiRelay.ErrorCode.None;
            invoke_on_account_exists_event(response);
            return;
        }

        response_msg.ResponseData.TryGetValue(KEY_SUGGESTED_USERNAME, out response_obj);
        string suggested_username = response_obj as string;
        if (string.IsNullOrEmpty(suggested_username) == false)
        {
            response.ErrorCode = AccountsApiRelay.ErrorCode.UserExists;
            response.SuggestedUsername = suggested_username;
            invoke_on_account_exists_event(response);
            return;
        }

        response.ErrorCode = AccountsApiRelay.ErrorCode.InvalidData;
        invoke_on_account_exists_event(response);
    }

    private void invoke_on_account_exists_event(AccountResponseInfo response)
    {
        if (on_account_exists_event != null)
            on_account_exists_event(response);
    }

    public static event System.Action<AccountResponseInfo> on_account_exists_event = null;

    #endregion

    #region Account Check Methods

    /// <summary>
    /// Public entry for the account check; its result is raised on on_account_check_finished_event.
    /// </summary>
    public void check_account_discrepancies()
    {
        perform_accounts_check(on_account_check_finished);
    }

    private void on_account_check_finished(List<GCAccountInfo> account_info)
    {
        if (on_account_check_finished_event != null)
            on_account_check_finished_event(account_info);
    }

    /// <summary>
    /// The callback is kept in a single field, so a second check started before the first reply
    /// replaces the first callback. The request carries the username, the password hash if any, and
    /// the info of each signed-in service; with no service signed in the callback gets an empty
    /// list at once.
    /// </summary>
    private void perform_accounts_check(Action<List<GCAccountInfo>> message_callback)
    {
        m_pending_account_check_action = message_callback;

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_ACCOUNT_CHECK;
        add_required_data_fields(data);

        // We need the logic accounts info in the event we have separate logic accounts but
        // that already have given access to social accounts.
        data[KEY_USERNAME] = GCUsername;
        if(!string.IsNullOrEmpty(GCPassword))
            data[KEY_PASSWORD_HASH] = GCPassword;

        List<Dictionary<string, object>> social_data = new List<Dictionary<string, object>>();
        for (int index = 0; index < AccountAdapters.Count; index++)
        {
            if (AccountAdapters[index].IsLoggedIn == true)
                social_data.Add(get_service_account_info_dict(AccountAdapters[index]));
        }

        // If we didnt find something logged in, then just early return 
        if (social_data.Count == 0)
        {
            early_fail_account_check();
            return;
        }

        data[KEY_SOCIAL_SERVICE_ACCOUNTS] = social_data;

        AccountsApiRelay account_check_server_call = new AccountsApiRelay(data, false);
        account_check_server_call.on_call_finished_event += on_accounts_check_call_finished;
        account_check_server_call.send();
    }

    /// <summary>
    /// Requires a non-empty linked_accounts list. New accounts are appended as one more entry with
    /// empty extra data, and services the server marks invalid are logged out; names that do not
    /// parse as a service type are skipped.
    /// </summary>
    private void on_accounts_check_call_finished(object obj)
    {
        AccountsApiRelay response_msg = obj as AccountsApiRelay;
        if (response_msg == null)
        {
            early_fail_account_check();
            return;
        }

        if (response_msg.ResponseData == null)
        {
            early_fail_account_check();
            return;
        }

        object response_obj;

        bool validation_success = response_msg.ResponseData.TryGetValue(KEY_LINKED_ACCOUNTS, out response_obj);
        if (validation_success == false)
        {
            early_fail_account_check();
            return;
        }

        List<object> data_from_server = response_obj as List<object>;
        if (data_from_server.is_null_or_empty())
        {
            early_fail_account_check();
            return;
        }

        response_msg.ResponseData.TryGetValue(KEY_NEW_ACCOUNTS, out response_obj);
        List<object> new_accounts = response_obj as List<object>;
        if (!new_accounts.is_null_or_empty())
        {
            Dictionary<string, object> new_accounts_object = new Dictionary<string, object>();
            new_accounts_object[KEY_ACCOUNT_DATA] = string.Empty;
            new_accounts_object[KEY_ACCOUNTS] = new_accounts;
            data_from_server.Add(new_accounts_object);
        }

        response_msg.ResponseData.TryGetValue(KEY_INVALID_ACCOUNTS, out response_obj);
        List<object> invalid_accounts = response_obj as List<object>;
        if (!invalid_accounts.is_null_or_empty())
        {
            foreach (object account_obj in invalid_accounts)
            {
                try
                {
                    AccountServiceType account_type = (AccountServiceType)Enum.Parse(typeof(AccountServiceType), account_obj as string);
                    logout(account_type);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        parse_account_info(data_from_server);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries that have not been visited yet. Example:
    /// with three entries where the last has no accounts, index 2 is removed first and indexes 1
    /// and 0 are still checked. Entries that remain become GCAccountInfo objects for the stored
    /// callback, which is then cleared.
    /// </summary>
    private void parse_account_info(List<object> accounts_objects)
    {
        for (int index = accounts_objects.Count - 1; index >= 0; index--)
        {
            Dictionary<string, object> account_entry = accounts_objects[index] as Dictionary<string, object>;
            object obj;
            account_entry.TryGetValue(KEY_ACCOUNTS, out obj);
            List<object> accounts = obj as List<object>;
            if (accounts.is_null_or_empty())
            {
                accounts_objects.RemoveAt(index);
            }
            else
            {
            }
        }

        if (accounts_objects.Count == 0)
        {
            early_fail_account_check();
        }
        else
        {
            List<GCAccountInfo> linked_accounts = accounts_objects.Select<object, GCAccountInfo>(x => new GCAccountInfo(x)).ToList();

            if (m_pending_account_check_action != null)
                m_pending_account_check_action(linked_accounts);

            m_pending_account_check_action = null;
        }
    }

    /// <summary>
    /// Reports an empty list rather than nothing, so callers such as the auto-login handler can
    /// treat zero accounts as the failure case.
    /// </summary>
    private void early_fail_account_check()
    {
        if (m_pending_account_check_action != null)
            m_pending_account_check_action(new List<GCAccountInfo>());

        m_pending_account_check_action = null;
    }

    #endregion

    #region Start Session Methods

    public static event System.Action<bool> on_session_started = null;

    /// <summary>
    /// Tells the server a play session is starting; the result is reported only as true or false.
    /// </summary>
    public void start_session()
    {
        if (!IsLoggedIn)
        {
            if (on_session_started != null)
                on_session_started(false);
            return;
        }

        var data = new Dictionary<string, object>();
        data[KEY_ACTION] = ACTION_SESSION_START;
        data[KEY_SESSION_TOKEN] = SessionToken;
        data[KEY_GC_ID] = GCID;

        add_required_data_fields(data);
        AccountsApiRelay session_start_relay = new AccountsApiRelay(data, true);
        session_start_relay.on_call_finished_event += on_start_session_call_finished;
        session_start_relay.send();
    }

    private void on_start_session_call_finished(object obj)
    {
        AccountsApiRelay response_msg = obj as AccountsApiRelay;
        if (response_msg == null)
        {
            if (on_session_started != null)
                on_session_started(false);
            return;
        }

        if (response_msg.ResponseErrorCode != AccountsApiRelay.ErrorCode.None)
        {
            if (on_session_started != null)
                on_session_started(false);
            return;
        }

        if (on_session_started != null)
            on_session_started(true);
    }

    #endregion

    #region Adapter Methods


    /// <summary>
    /// Linear search over the adapters; returns null when no adapter has that type, which callers
    /// check before use.
    /// </summary>
    public AccountAdapterBase get_account_adapter(AccountServiceType service_type)
    {
        return AccountAdapters.ToList().Find(x => x.AdapterType == service_type);
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Returns a copy of the tracked service types, so callers can log out while iterating without
    /// changing the map.
    /// </summary>
    public List<AccountServiceType> get_current_attached_services()
    {
        return m_current_service_ids.Keys.ToList();
    }

    /// <summary>
    /// Rebuilds the tracked IDs from a server map keyed by ID field names. A signed-in adapter
    /// whose user differs from the linked one is logged out, then every service type's PlayerPrefs
    /// entry is set or deleted to match.
    /// </summary>
    private void update_current_accounts(Dictionary<string, object> linked_accounts)
    {
        m_current_service_ids.Clear();

        foreach (KeyValuePair<string, object> pair in linked_accounts)
        {
            var service = get_service_from_id_key(pair.Key);
            if (service == AccountServiceType.Invalid)
                continue;

            AccountAdapterBase adapter = get_account_adapter(service);
            if (adapter == null)
                continue;

            if (adapter.IsLoggedIn)
            {
                if (adapter.UserID == pair.Value.ToString())
                {
                    m_current_service_ids[service] = pair.Value.ToString();
                }
                else
                {
                    adapter.account_logout();
                }
            }
        }

        AccountServiceType[] service_types = (AccountServiceType[])Enum.GetValues(typeof(AccountServiceType));
        for (int index = 0; index < service_types.Length; index++)
        {
            string player_pref_key = SAVE_KEY_PREFIX + service_types[index] + "user_id";

            //If a service is now no longer linked, delete it's id object
            string service_id;
            if (m_current_service_ids.TryGetValue(service_types[index], out service_id))
            {
                PlayerPrefs.SetString(player_pref_key, service_id);
            }
            else
            {
                PlayerPrefs.DeleteKey(player_pref_key);
            }
        }
    }

    /// <summary>
    /// Invalid clears every service type's saved ID, for enum values with no adapter too; a
    /// specific type clears only its own.
    /// </summary>
    private void clear_current_service_id(AccountServiceType service_type = AccountServiceType.Invalid)
    {
        if (service_type != AccountServiceType.Invalid)
        {
            m_current_service_ids.Remove(service_type);
            PlayerPrefs.DeleteKey(SAVE_KEY_PREFIX + service_type + "user_id");
        }
        else
        {
            AccountServiceType[] account_services = (AccountServiceType[])Enum.GetValues(typeof(AccountServiceType));
            for (int index = 0; index < account_services.Length; index++)
            {
                PlayerPrefs.DeleteKey(SAVE_KEY_PREFIX + account_services[index] + "user_id");
            }

            m_current_service_ids.Clear();
        }
    }

    /// <summary>
    /// Reverse lookup in KEYS_ID; an unknown field name gives Invalid, which the caller skips.
    /// </summary>
    private AccountServiceType get_service_from_id_key(string user_id_key)
    {
        if (KEYS_ID.ContainsValue(user_id_key))
        {
            return KEYS_ID.First(x => x.Value == user_id_key).Key;
        }

        return AccountServiceType.Invalid;
    }

    private Dictionary<string, object> get_service_account_info_dict(AccountServiceType service_type)
    {
        AccountAdapterBase service = get_account_adapter(service_type);
        if (service == null)
            return new Dictionary<string, object>();

        return get_service_account_info_dict(service);
    }

    /// <summary>
    /// Returns either both of the service's fields or none. Example result: { id key: user ID,
    /// session key: token }. A missing key mapping, user ID or token gives an empty dictionary,
    /// which merges or sends as no service data.
    /// </summary>
    private Dictionary<string, object> get_service_account_info_dict(AccountAdapterBase service)
    {
        Dictionary<string, object> service_data = new Dictionary<string, object>();
        if (service == null)
            return service_data;

        string id_key;
        if (!KEYS_ID.TryGetValue(service.AdapterType, out id_key))
            return service_data;

        string session_key;
        if (!KEYS_SESSION_TOKEN.TryGetValue(service.AdapterType, out session_key))
            return service_data;

        string id = service.UserID;
        string session = service.SessionToken;

        if (String.IsNullOrEmpty(id))
            return service_data;

        if (String.IsNullOrEmpty(session))
            return service_data;

        service_data[id_key] = id;
        service_data[session_key] = session;
        return service_data;
    }

    /// <summary>
    /// An existing server key is kept and counts as success. Otherwise the reply must carry a
    /// non-empty public_key that DataEncryptor accepts; a rejected key is logged to metrics and
    /// reported as false.
    /// </summary>
    private bool try_get_set_server_public_key(Dictionary<string, object> data)
    {
        // Set the public key for RSA encryption of data such as account information
        if (DataEncryptor.ServerRSA != null)
            return true;

        object obj;
        data.TryGetValue(KEY_PUBLIC_KEY, out obj);
        string server_key = obj as string;
        if (string.IsNullOrEmpty(server_key))
            return false;

        bool success = DataEncryptor.set_server_public_key(server_key);
        if (success == false)
        {
            Dictionary<string, string> data_dict = new Dictionary<string, string>()
            {
                { "ServerPublicKey", server_key }
            };
            Metrics.track_event(new MetricEventData("SetServerPublicKeyFailed", "CyleBex", "AccountsManager", new Dictionary<string, string> { { "AdditionalData", data_dict.to_json() } }), MetricsLevel.Normal, false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// RC4 with the fixed key and then SHA-256, so the same input always gives the same hash;
    /// create, login, account check and change_password all depend on that.
    /// </summary>
    private string generate_password(string initial_value)
    {
        return CryptoUtilities.hash_sha256(CryptoUtilities.gc_rc4_encrypt(OBFUSCATION_KEY, initial_value));
    }

    /// <summary>
    /// Writes each service type's ID or deletes its key, then the identity fields, then flushes
    /// PlayerPrefs to disk with Save.
    /// </summary>
    private void save_data()
    {
        AccountServiceType[] service_types = (AccountServiceType[])Enum.GetValues(typeof(AccountServiceType));
        for (int index = 0; index < service_types.Length; index++)
        {
            string player_pref_key = SAVE_KEY_PREFIX + service_types[index] + "user_id";

            string service_id;
            m_current_service_ids.TryGetValue(service_types[index], out service_id);

            if (string.IsNullOrEmpty(service_id))
            {
                PlayerPrefs.DeleteKey(player_pref_key);
            }
            else
            {
                PlayerPrefs.SetString(player_pref_key, service_id);
            }
        }

        PlayerPrefs.SetString(SAVE_KEY_GC_ID, GCID);
        PlayerPrefs.SetString(SAVE_KEY_SESSION_TOKEN, SessionToken);
        PlayerPrefs.SetString(SAVE_KEY_DISPLAY_NAME, GCDisplayName);
        PlayerPrefs.SetString(SAVE_KEY_USERNAME, GCUsername);
        PlayerPrefs.SetString(SAVE_KEY_PASSWORD, GCPassword);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Every request goes through this so the server always gets the advertiser and vendor IDs.
    /// </summary>
    private void add_required_data_fields(Dictionary<string, object> data)
    {
        // Add the required data field(s) to all calls
        data[KEY_ADVERTISER_ID] = DeviceUtilities.AdvertiserID;
        data[KEY_VENDOR_ID] = DeviceUtilities.get_vendor_id();
    }

    /// <summary>
    /// Puts the manager into a logged-in state without the server and raises a successful login
    /// event; the special token also lets set_display_name work offline.
    /// </summary>
    public void set_up_unit_testing_environment(string gc_id, string username, string display_name)
    {
        GCID = gc_id;
        SessionToken = UNIT_TEST_SESSION_TOKEN;
        GCDisplayName = display_name;
        GCUsername = username;
        GCPassword = generate_password(GCUsername);

        if(on_account_login_event != null)
            on_account_login_event(new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, GCID, GCUsername, SessionToken, GCDisplayName));
    }

    /// <summary>
    /// Clears the identity fields only; service IDs and PlayerPrefs are left unchanged.
    /// </summary>
    public void shut_down_unit_testing_environment()
    {
        GCID = string.Empty;
        SessionToken = string.Empty;
        GCDisplayName = string.Empty;
        GCUsername = string.Empty;
        GCPassword = string.Empty;
    }

    /// <summary>
    /// Calls to this method are compiled in only when DEBUG or UNITY_EDITOR is defined; the two
    /// Conditional attributes combine, so either symbol is enough.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void debug_set_session_token(string session_token)
    {
        SessionToken = session_token;
        save_data();
    }
    #endregion
}
