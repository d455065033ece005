using UnityEngine;

/// <summary> The app's identity: version, revision and product name, read from the AppInfo resource asset. </summary>
public class AppInfo : ScriptableObject
{
    public const string ASSET_FILE_NAME = "AppInfo";

    private static AppInfo s_instance = null;

    [SerializeField] private float m_version = 0f;
    [SerializeField] private int m_revision = 0;
    [SerializeField] private string m_product_name = string.Empty;
    [SerializeField] private string m_product_name_suffix = string.Empty;

    public static AppInfo Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Resources.Load(ASSET_FILE_NAME) as AppInfo;
            }
            return s_instance;
        }
    }

    public float Version { get { return m_version; } }
    public int Revision { get { return m_revision; } }
    public string RevisionString { get { return m_revision.ToString(); } }
    public string ProductName { get { return m_product_name; } }
    /// <summary> Put in front of the product name, e.g. to mark a QA build. </summary>
    public string ProductNameSuffix { get { return m_product_name_suffix; } }
}
