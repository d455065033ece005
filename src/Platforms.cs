using UnityEngine;

public enum Platform
{
    Android,
    iOS,
    Standalone
}

/// <summary> The platform the game runs on. </summary>
public static class Platforms
{
    public static Platform platform
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android) { return Platform.Android; }
            if (Application.platform == RuntimePlatform.IPhonePlayer) { return Platform.iOS; }
            return Platform.Standalone;
        }
    }

    public static bool IsiOS
    {
        get { return platform == Platform.iOS; }
    }

    /// <summary> An Amazon build is an Android build for the Amazon store; this build is not one. </summary>
    public static bool IsAmazon
    {
        get { return false; }
    }
}
