using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The store package and page of each cross-promoted app, from the URLData asset.
/// </summary>
public class URLData : ScriptableObject
{
    [System.Serializable]
    public class AppURL
    {
        public AppType m_app_type;
        public string m_package;
        public string m_url;
    }

    private static URLData s_instance;

    [SerializeField]
    private List<AppURL> m_app_urls = new List<AppURL>();

    public static URLData Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Resources.Load<URLData>("URLData");
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Null when the app has no entry.
    /// </summary>
    public string get_package_by_app_type(AppType app_type)
    {
        AppURL entry = m_app_urls.Find(x => x.m_app_type == app_type);
        return entry == null ? null : entry.m_package;
    }

    public string get_url_by_app_type(AppType app_type)
    {
        AppURL entry = m_app_urls.Find(x => x.m_app_type == app_type);
        return entry == null ? null : entry.m_url;
    }
}
