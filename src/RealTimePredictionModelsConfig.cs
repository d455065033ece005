/*
 * Provides the model definitions as a Unity asset loaded from Resources under ASSET_FILE_NAME. The
 * loaded asset is cached in a static field, so every later access reuses it.
 */
using System.Collections.Generic;

using UnityEngine;

public class RealTimePredictionModelsConfig : ScriptableObject
{
    public const string ASSET_FILE_NAME = "RealTimePredictionModelsConfig";
    public const string ASSET_FILE_PATH = "Assets/Resources/" + ASSET_FILE_NAME + ".asset";

    private static RealTimePredictionModelsConfig s_instance = null;

    /// <summary>
    /// Serialized into the asset but hidden from the default inspector.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private List<PredictionModelDefinition> m_models = new List<PredictionModelDefinition>();

    public static RealTimePredictionModelsConfig Instance
    {
        get
        {
            // If the asset is missing, or is not of this type, the cast gives null. The cache then
            // stays empty, and the next access tries loading again.
            if (s_instance == null)
                s_instance = Resources.Load(ASSET_FILE_NAME) as RealTimePredictionModelsConfig;

            return s_instance;
        }
    }

    /// <summary>
    /// The models to be tracked.
    /// </summary>
    public List<PredictionModelDefinition> AvailableModels { get { return m_models; } }
}
