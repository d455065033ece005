using UnityEngine;

/// <summary>
/// Sends the player to another app's store page.
/// </summary>
public static class MarketUtilities
{
    public static void launch_application(string package_name, string url)
    {
        Debug.Log("MarketUtilities: opening the store page of " + package_name);
        Application.OpenURL(url);
    }
}
