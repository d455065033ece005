/*
 * Thin wrapper that uses static JNI calls to ask an Android Java plugin class whether Google Play
 * services is available and whether the user declined installing it.
 */
using UnityEngine;

public class GooglePlayServices
{
    private const string CLASS_NAME = "com.dalratec.GooglePlayServicesActivityListener";
    private const string IS_AVAILABLE_METHOD_NAME = "is_google_play_available";
    private const string HAS_DECLINED_INSTALL_METHOD_NAME = "has_user_declined_install";

    private static AndroidJavaClass s_plugin_class = null;

    private static AndroidJavaClass ClassInstance
    {
        get
        {
            // The AndroidJavaClass is created on first use and cached in a static field shared by
            // every GooglePlayServices instance.
            if(s_plugin_class == null)
            {
                s_plugin_class = new AndroidJavaClass(CLASS_NAME);
            }

            return s_plugin_class;
        }
    }

    public bool IsInstalled
    {
        get
        {
            return GooglePlayServices.ClassInstance.CallStatic<bool>(IS_AVAILABLE_METHOD_NAME);
        }
    }

    public bool HasUserDeclinedInstall
    {
        get
        {
            return GooglePlayServices.ClassInstance.CallStatic<bool>(HAS_DECLINED_INSTALL_METHOD_NAME);
        }
    }
}
