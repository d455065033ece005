/*
 * Lazily loads a single configuration asset from Resources and exposes its editor-serialized list
 * of account adapters to callers as a read-only view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class AccountAdapterConfig : ScriptableObject
{
	public const string ASSET_FILE_NAME = "SocialAccountAdapterConfig";
	public const string ASSET_FILE_PATH = "Assets/Resources/SocialAccountAdapterConfig.asset";

    static private AccountAdapterConfig s_instance = null;
    static public AccountAdapterConfig Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Resources.Load takes the file name without extension; a missing or wrongly typed
                // asset leaves null, so the next access tries the load again.
                s_instance = Resources.Load(ASSET_FILE_NAME) as AccountAdapterConfig;
            }
            return s_instance;
        }
    }

    [SerializeField] private List<AccountAdapterBase> m_account_adapters = new List<AccountAdapterBase>();
    /// <summary>
    /// Wraps the live list on every call, so callers see later changes but cannot add or remove
    /// entries through it.
    /// </summary>
    static public ReadOnlyCollection<AccountAdapterBase> AccountAdapters { get { return new ReadOnlyCollection<AccountAdapterBase>(Instance.m_account_adapters); } }
}
