/*
 * Abstract ScriptableObject base for account adapters. Its default properties describe a
 * logged-out adapter of the Invalid type with empty strings. Subclasses override these properties,
 * implement init and the create, login and logout calls, and raise the matching events when each
 * call finishes. LoginPending and LastLoginResponseInfo have protected setters, so only subclasses
 * can change them.
 */
using System;

using P31.Extensions.Collections;
using UnityEngine;

using Zenmetor.Plugins.AUnityGameServices;

// Base class to implement the account interface with Unity.  Subclasses will be added as components.
public abstract class AccountAdapterBase : ScriptableObject, IAccountAdapter
{
	//=========================================================================================================
	public virtual AccountServiceType AdapterType	{ get { return AccountServiceType.Invalid; } }
	public virtual bool IsLoggedIn					{ get { return false; } }
	public virtual string Username					{ get { return string.Empty; } }
	public virtual string UserID					{ get { return string.Empty; } }
	public virtual string SessionToken				{ get { return string.Empty; } }
	public virtual string DisplayName				{ get { return string.Empty; } }
	public virtual bool LoginPending				{ get; protected set; }
	//  This variable gets updated on every login request, remaining set to the last request's response info.
	public virtual AccountResponseInfo LastLoginResponseInfo { get; protected set; }

	/// <summary>
	/// These events are abstract, so each subclass declares its own event storage and decides when
	/// to raise it.
	/// </summary>
	public abstract event Action<AccountAdapterBase,AccountResponseInfo> OnCreateCompleteEvent;
	public abstract event Action<AccountAdapterBase,AccountResponseInfo> OnLoginCompleteEvent;
	public abstract event Action<AccountAdapterBase,bool> OnLogoutCompleteEvent;
	public abstract event Action<AccountAdapterBase> OnRenewSessionTokenStartedEvent;
	public abstract event Action<AccountAdapterBase,string> OnSessionTokenChangedEvent;
	//=========================================================================================================
	public abstract void init(bool auto_signin);

	public abstract void account_create();
	public abstract void account_login();
	public abstract void account_logout();

	/// <summary>
	/// Does nothing unless a subclass overrides it. The base never raises the renew-started or
	/// token-changed events itself.
	/// </summary>
	public virtual void renew_session_token()
	{
	}
	//=========================================================================================================
}
