/*
 * Keeps the project's list of achievement adapters in an asset under Resources, loads it on first
 * access and caches it in a static field.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;

// Mainly just for configuring all the Achievement Adapters in the project.
public class AchievementsAdapterConfig : ScriptableObject
{
    public const string ASSET_FILE_NAME = "AchievementsAdapterConfig";
    public const string ASSET_FILE_PATH = "Assets/Resources/AchievementsAdapterConfig.asset";

    [SerializeField]
    private List<AchievementsAdapterBase> m_achievements_adapters = new List<AchievementsAdapterBase>();

    public static AchievementsAdapterConfig Instance
    {
        get
        {
            // Resources.Load returns null when no asset has that name, and a null result is not
            // cached, so each access tries the load again.
            if(s_instance == null)
            {
                s_instance = Resources.Load(ASSET_FILE_NAME) as AchievementsAdapterConfig;
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Each call builds a new read-only wrapper over the live serialized list; the wrapper is not a
    /// snapshot.
    /// </summary>
    public static ReadOnlyCollection<AchievementsAdapterBase> AchievementsAdapters 
        { get {return new ReadOnlyCollection<AchievementsAdapterBase>(Instance.m_achievements_adapters); } }
    
    private static AchievementsAdapterConfig s_instance = null;
}
