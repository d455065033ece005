/// <summary>
/// One save on the cloud save server, as its header lists it: the save's type, when it was posted
/// (seconds since the Unix epoch), its id and the app version that posted it.
/// </summary>
public class CloudSaveInfo
{
	public string SaveType { get; private set; }
	public long Timestamp { get; private set; }
	public string SaveId { get; private set; }
	public string AppVersion { get; private set; }

	public CloudSaveInfo(string save_type, long timestamp, string save_id, string app_version)
	{
		SaveType = save_type;
		Timestamp = timestamp;
		SaveId = save_id;
		AppVersion = app_version;
	}
}
