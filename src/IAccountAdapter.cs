/*
 * Declares a sign-in service: its read-only login state and session token, three events that pass
 * the adapter itself, and the init, create, login and logout calls.
 */
using System;

/// <summary>
/// A sign-in service as AccountsManager drives it.
/// </summary>
public interface IAccountAdapter
{
    AccountServiceType AdapterType { get; }
    bool IsLoggedIn { get; }
    string UserID { get; }
    string SessionToken { get; }
    string DisplayName { get; }
    bool LoginPending { get; }
    AccountResponseInfo LastLoginResponseInfo { get; }

    event Action<AccountAdapterBase, bool> OnLogoutCompleteEvent;
    event Action<AccountAdapterBase> OnRenewSessionTokenStartedEvent;
    event Action<AccountAdapterBase, string> OnSessionTokenChangedEvent;

    void init(bool auto_signin);
    void account_create();
    void account_login();
    void account_logout();
}
