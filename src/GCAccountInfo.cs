/*
 * Reads an account-info dictionary into optional extra data and a list of account service types.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

using Zenmetor.Plugins.AUnityGameServices;
using P31.Extensions.Collections;

public class GCAccountInfo
{
	//=========================================================================================================
	public GCAccountInfo(object account_info)
		: this(account_info as Dictionary<string,object>)
	{
	}

	/// <summary>
	/// A null or non-dictionary input gives empty ExtraData and no accounts. A missing or
	/// non-string extra_data value leaves ExtraData null, and a missing or non-list accounts value
	/// gives no accounts.
	/// </summary>
	public GCAccountInfo(Dictionary<string,object> account_info)
	{
		Accounts = new List<AccountServiceType>();

		if(account_info == null)
		{
			ExtraData = string.Empty;
			return;
		}

		object obj;

		account_info.TryGetValue("extra_data", out obj);
		ExtraData = obj as string;

		account_info.TryGetValue("accounts", out obj);
		List<object> accounts = (obj as List<object>) ?? new List<object>();
		foreach(var account in accounts)
		{
			// Each entry is parsed by enum name, and entries that fail to parse, including
			// non-strings, are dropped.
			try {
				Accounts.Add( (AccountServiceType) Enum.Parse(typeof(AccountServiceType), account as string) );
			}
			catch(Exception) {}
		}
	}
	//=========================================================================================================
	public string ExtraData { get; set; }
	public List<AccountServiceType> Accounts { get; set; }
	//=========================================================================================================
}
