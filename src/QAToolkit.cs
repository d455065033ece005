using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The QA toolkit: a folder QA puts in the data folder (QAToolkitPath). Its QAToolkit.json lists the
/// systems it turns on ({"systems": ["name", ...]}). Without the folder the toolkit is not available.
/// </summary>
public class QAToolkit : Singleton<QAToolkit>
{
    public const string FOLDER_NAME = "QAToolkit";
    public const string SETTINGS_FILE_NAME = "QAToolkit.json";

    public string QAToolkitPath
    {
        get { return Path.Combine(Application.persistentDataPath, FOLDER_NAME); }
    }

    public bool IsAvailable
    {
        get { return Directory.Exists(QAToolkitPath); }
    }

    public bool is_qatoolkit_system_enabled(string system_name)
    {
        string path = Path.Combine(QAToolkitPath, SETTINGS_FILE_NAME);
        if (!File.Exists(path))
        {
            return false;
        }
        JArray systems = JObject.Parse(File.ReadAllText(path))["systems"] as JArray;
        return systems != null && systems.Values<string>().Contains(system_name);
    }
}
