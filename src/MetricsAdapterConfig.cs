/*
 * A ScriptableObject asset holding the serialized adapter list that Metrics uses. Instance loads
 * it from Resources by ASSET_FILE_NAME.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;


public class MetricsAdapterConfig : ScriptableObject
{
	//-----------------------------------------------
	//Consts
	//-----------------------------------------------
	public const string ASSET_FILE_NAME = "MetricsAdapterConfig";
	public const string ASSET_FILE_PATH = "Assets/Resources/MetricsAdapterConfig.asset";

	//-----------------------------------------------
	//Members
	//-----------------------------------------------
	[SerializeField] private List<MetricsAdapterBase> m_metrics_adapters = new List<MetricsAdapterBase>();
	//-----------------------------------------------
	//Properties
	//-----------------------------------------------
	//cached so we don't do GC.Alloc everytime
	private static MetricsAdapterConfig s_instance = null;
	public static MetricsAdapterConfig Instance
	{
		get
		{
			//Only load Metrics Config data once
			if (s_instance == null)
			{
				// If the asset is absent, Resources.Load gives null, s_instance stays null, and
				// the next read tries again.
				s_instance = Resources.Load(ASSET_FILE_NAME) as MetricsAdapterConfig;
			}
			return s_instance;
		}
	}

	public static ReadOnlyCollection<MetricsAdapterBase> MetricsAdapters
	{
		// Each read builds a new read-only wrapper over the serialized list rather than a copy.
		get { return new ReadOnlyCollection<MetricsAdapterBase>(Instance.m_metrics_adapters); }
	}
}
