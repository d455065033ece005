/*
 * Lazily loads one adapter config asset from Resources and exposes its serialized adapter list as
 * a read-only view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class LeaderboardsAdapterConfig : ScriptableObject
{
	public const string ASSET_FILE_NAME = "LeaderboardsAdapterConfig";

	public const string ASSET_FILE_PATH = "Assets/Resources/LeaderboardsAdapterConfig.asset";

	private static LeaderboardsAdapterConfig s_instance = null;

	[SerializeField]
	private List<LeaderboardsAdapterBase> m_leaderboards_adapters = new List<LeaderboardsAdapterBase>();

	public static LeaderboardsAdapterConfig Instance
	{
		get
		{
			if (s_instance == null)
			{
				// If the asset is missing, the cast yields null and the next access tries loading
				// again.
				s_instance = Resources.Load(ASSET_FILE_NAME) as LeaderboardsAdapterConfig;
			}

			return s_instance;
		}
	}

	/// <summary>
	/// Builds a new read-only wrapper on each call over the live list, not a copy.
	/// </summary>
	public static ReadOnlyCollection<LeaderboardsAdapterBase> LeaderboardsAdapters =>
		new ReadOnlyCollection<LeaderboardsAdapterBase>(Instance.m_leaderboards_adapters);
}
