/*
 * Exposes the static Game Center sign-in of GCGameCenterManager through the AccountAdapterBase
 * interface. Each create, login or logout call subscribes private listeners to the manager's
 * static events. On first use, each listener removes itself and its partner, so a pending
 * operation reports at most once and subscriptions do not pile up. Successes and failures both go
 * through finish_login, which records the response, clears LoginPending and forwards to this
 * instance's create or login event. When already logged in, or already logged out, the listener
 * runs at once without calling the manager.
 */
using UnityEngine;
using System;

public class GameCenterAccountAdapter : AccountAdapterBase
{
	// Types

	public const AccountServiceType ADAPTER_TYPE = AccountServiceType.GameCenter;

	// Events

	event Action<AccountAdapterBase, AccountResponseInfo> on_create_complete_event;
	event Action<AccountAdapterBase, AccountResponseInfo> on_login_complete_event;
	event Action<AccountAdapterBase, bool>                on_logout_complete_event;
	event Action<AccountAdapterBase>                      on_renew_session_token_started_event;
	event Action<AccountAdapterBase, string>              on_session_token_changed_event;

	// Properties

	public override AccountServiceType AdapterType { get { return AccountServiceType.GameCenter; } }
	public override bool                     IsLoggedIn  { get { return GCGameCenterManager.IsLoggedIn; } }
	/// <summary>
	/// Username stays empty for this service; the Game Center name is offered through DisplayName
	/// instead.
	/// </summary>
	public override string                   Username    { get { return string.Empty; } }
	public override string                   UserID      { get { return GCGameCenterManager.UserID; } }
	public override string                   SessionToken{ get { return GCGameCenterManager.SessionToken; } }
	public override string DisplayName { get { return GCGameCenterManager.UserName; }}

	// Public events

	public override event Action<AccountAdapterBase, AccountResponseInfo> OnCreateCompleteEvent
	{
		// These accessors route subscriptions to private events, so the adapter raises them itself
		// from the listeners below.
		add    { on_create_complete_event += value; }
		remove { on_create_complete_event -= value; }
	}

	public override event Action<AccountAdapterBase, AccountResponseInfo> OnLoginCompleteEvent
	{
		add    { on_login_complete_event += value; }
		remove { on_login_complete_event -= value; }
	}

	public override event Action<AccountAdapterBase, bool> OnLogoutCompleteEvent
	{
		add    { on_logout_complete_event += value; }
		remove { on_logout_complete_event -= value; }
	}

	public override event Action<AccountAdapterBase> OnRenewSessionTokenStartedEvent
	{
		add    { on_renew_session_token_started_event += value; }
		remove { on_renew_session_token_started_event -= value; }
	}

	public override event Action<AccountAdapterBase, string> OnSessionTokenChangedEvent
	{
		add    { on_session_token_changed_event += value; }
		remove { on_session_token_changed_event -= value; }
	}

	// Methods

	// Initial setup for the adapter
	public override void init(bool auto_signin)
	{
		// Register for events
		if (auto_signin)
		{
			// Subscribed before initialize, so a failure that initialize raises at once still
			// reaches the listener and ends the pending login. This happens outside iOS or when
			// already initialized.
			GCGameCenterManager.on_login_complete_event += on_login_complete_listener;
			GCGameCenterManager.on_login_failed_event   += on_login_failed_listener;

			LoginPending          = true;
			LastLoginResponseInfo = null;
		}
		// Without auto sign-in nothing is subscribed and LoginPending is left unchanged.
		GCGameCenterManager.initialize(auto_signin);
	}

	// create an account for the current user (the one associated with the service)
	public override void account_create()
	{
		LoginPending          = true;
		LastLoginResponseInfo = null;

		// When already signed in, the listener completes immediately. Its unsubscriptions have no
		// effect, since removing a handler that was never added changes nothing.
		if (IsLoggedIn)
		{
			// Mark logged in
			on_login_complete_account_create_listener();
		}
		else
		{
			GCGameCenterManager.on_login_complete_event += on_login_complete_account_create_listener;
			GCGameCenterManager.on_login_failed_event   += on_login_failed_account_create_listener;

			GCGameCenterManager.login();
		}
	}

	// log in the current user (the one associated with the service)
	public override void account_login()
	{
		LoginPending          = true;
		LastLoginResponseInfo = null;

		if (IsLoggedIn)
		{
			// Mark logged in
			on_login_complete_listener();
		}
		else
		{
			GCGameCenterManager.on_login_complete_event += on_login_complete_listener;
			GCGameCenterManager.on_login_failed_event   += on_login_failed_listener;

			GCGameCenterManager.login();
		}
	}

	// log the user out
	public override void account_logout()
	{
		// When already logged out, success is reported directly; otherwise completion waits for
		// the manager's logout event.
		if (!IsLoggedIn)
		{
			on_logout_complete_listener();
		}
		else
		{
			GCGameCenterManager.on_logout_complete_event += on_logout_complete_listener;

			GCGameCenterManager.logout();
		}
	}

	// listener for on_login_complete_event from the GCGameCenterManager
	void on_login_complete_account_create_listener()
	{
		// Both handlers of the pair are removed, whichever fires first, so the other cannot run
		// later for this operation.
		GCGameCenterManager.on_login_complete_event -= on_login_complete_account_create_listener;
		GCGameCenterManager.on_login_failed_event	-= on_login_failed_account_create_listener;

		const bool FROM_CREATE = true;
		var        user_id     = GCGameCenterManager.UserID;
		var        user_name   = GCGameCenterManager.UserName;

		// Success responses carry ErrorCode.None with the Game Center user id and name; the other
		// fields stay empty.
		finish_login(FROM_CREATE, new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, user_id, string.Empty, string.Empty, user_name));
	}

	void on_login_failed_account_create_listener()
	{
		GCGameCenterManager.on_login_complete_event -= on_login_complete_account_create_listener;
		GCGameCenterManager.on_login_failed_event	-= on_login_failed_account_create_listener;

		// Failures carry ErrorCode.UnknownError with every field empty, because the manager's
		// failed event carries no details.
		finish_login(true, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
	}

	// listener for on_login_complete_event from the GCGameCenterManager
	void on_login_complete_listener()
	{
		GCGameCenterManager.on_login_complete_event -= on_login_complete_listener;
		GCGameCenterManager.on_login_failed_event	-= on_login_failed_listener;

		const bool FROM_CREATE = false;
		var        user_id     = GCGameCenterManager.UserID;
		var        user_name   = GCGameCenterManager.UserName;
		
		finish_login(FROM_CREATE, new AccountResponseInfo(AccountsApiRelay.ErrorCode.None, string.Empty, user_id, string.Empty, string.Empty, user_name));
	}

	void on_login_failed_listener()
	{
		GCGameCenterManager.on_login_complete_event -= on_login_complete_listener;
		GCGameCenterManager.on_login_failed_event	-= on_login_failed_listener;

		finish_login(false, new AccountResponseInfo(AccountsApiRelay.ErrorCode.UnknownError, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
	}

	// listener for on_logout_complete_event from the GCGameCenterManager
	void on_logout_complete_listener()
	{
		GCGameCenterManager.on_logout_complete_event -= on_logout_complete_listener;

		// Always reports true, as the manager's logout raises no failure case.
		if (null != on_logout_complete_event)
		{
			on_logout_complete_event(this, true);
		}
	}

	void finish_login(bool from_create, AccountResponseInfo response)
	{
		// State is updated before the event fires, so a handler reading LastLoginResponseInfo or
		// LoginPending sees the finished result.
		LastLoginResponseInfo = response;
		LoginPending          = false;

		if (from_create)
		{
			if (null != on_create_complete_event)
			{
				on_create_complete_event(this, response);
			}
		}
		else
		{
			if (null != on_login_complete_event)
			{
				on_login_complete_event(this, response);
			}
		}
	}
}
