using System;
using System.IO;
using System.Net.NetworkInformation;
using CyleBex.NativeUtilities;
using UnityEngine;

/// <summary>
/// The device facade. The device's answers come from the engine stand-in (SystemInfo, Application,
/// the native dialog hook) and from this machine's disks and network.
/// </summary>
public static class DeviceUtilities
{
    private const string ADVERTISER_ID_SAVE_KEY = "DeviceUtilities.AdvertiserID";

    public enum NetworkType
    {
        Invalid,
        Wifi,
        Cellular
    }

    private static string s_advertiser_id = null;
    private static Action<string> s_on_advertiser_id_obtained = null;

    /// <summary> Raised once, when the advertiser id is first obtained. </summary>
    public static event Action<string> OnAdvertiserIDObtained
    {
        add { s_on_advertiser_id_obtained += value; }
        remove { s_on_advertiser_id_obtained -= value; }
    }

    /// <summary> Made on the first read and kept, as the device keeps its advertising id. </summary>
    public static string AdvertiserID
    {
        get
        {
            if (s_advertiser_id == null)
            {
                s_advertiser_id = PlayerPrefs.GetString(ADVERTISER_ID_SAVE_KEY);
                if (string.IsNullOrEmpty(s_advertiser_id))
                {
                    s_advertiser_id = Guid.NewGuid().ToString();
                    PlayerPrefs.SetString(ADVERTISER_ID_SAVE_KEY, s_advertiser_id);
                }
                s_on_advertiser_id_obtained?.Invoke(s_advertiser_id);
            }
            return s_advertiser_id;
        }
    }

    public static bool IsAdvertiserIDObtained
    {
        get { return AdvertiserID != null; }
    }

    /// <summary> The user has not limited ad tracking. </summary>
    public static bool IsAdTrackingEnabled
    {
        get { return true; }
    }

    public static string get_vendor_id()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string get_system_info_device_unique_identifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string get_internal_storage_path()
    {
        return Application.persistentDataPath;
    }

    /// <summary> A desktop has no separate external storage: the same folder as the internal one. </summary>
    public static string get_external_storage_path()
    {
        return Application.persistentDataPath;
    }

    public static long get_available_space(string path)
    {
        return new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace;
    }

    public static long get_total_space(string path)
    {
        return new DriveInfo(Path.GetFullPath(path)).TotalSize;
    }

    /// <summary> Only Android asks for dangerous permissions; elsewhere they are granted. </summary>
    public static bool is_permission_granted(AndroidDangerousPermissions permission)
    {
        return Application.platform != RuntimePlatform.Android;
    }

    /// <summary> Logs the failed assertion and stops the program, as the device's native assert does. </summary>
    public static void fatal_assert(string message)
    {
        Debug.LogError("Fatal assert: " + message);
        throw new InvalidOperationException("Fatal assert: " + message);
    }

    public static NetworkType get_current_network_type()
    {
        return NetworkInterface.GetIsNetworkAvailable() ? NetworkType.Wifi : NetworkType.Invalid;
    }

    /// <summary>
    /// Shows a native dialog; the button the user presses calls on_positive or on_negative. An empty
    /// negative text shows no negative button.
    /// </summary>
    public static void show_native_dialog(string title, string message, string positive, string negative, bool negative_bold, Action on_positive, Action on_negative)
    {
        NativeDialog.show(title, message, positive, negative, (bool is_positive) =>
        {
            Action action = is_positive ? on_positive : on_negative;
            if (action != null) { action(); }
        });
    }
}
