using System.IO;

/// <summary>
/// The DLC cache: the folder under internal storage where the downloaded bundles and the manifest
/// they were checked against (manifest.json, a DownloadManifest) are kept.
/// </summary>
public class DownloadManager : Singleton<DownloadManager>
{
    public const string MANIFEST_FILE_NAME = "manifest.json";

    public string CacheDirectory
    {
        get { return Path.Combine(DeviceUtilities.get_internal_storage_path(), "DLC"); }
    }

    /// <summary>
    /// The manifest_file_version of the cached manifest.json; 0 while none is cached or it does not parse as a valid manifest.
    /// </summary>
    public int CurrentManifestVersion
    {
        get
        {
            string path = Path.Combine(CacheDirectory, MANIFEST_FILE_NAME);
            DownloadManifest manifest = File.Exists(path) ? DownloadManifest.parse_manifest(File.ReadAllText(path)) : null;
            return manifest != null ? manifest.ManifestBaseInfo.manifest_file_version : 0;
        }
    }
}
