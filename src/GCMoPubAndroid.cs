/*
 * Android bridge for the second SDK's banner. Banner calls and the callback target go to one
 * cached Java object fetched from the banner plugin's static instance method. GDPR consent instead
 * goes through a static method on a different plugin class.
 */
using UnityEngine;

public class GCMoPubAndroid
{
    private static AndroidJavaObject s_plugin;
    
    private static AndroidJavaObject plugin_instance()
    {
        if (s_plugin == null)
        {
            using (AndroidJavaClass factory = new AndroidJavaClass("com.dalratec.GCMoPubBanner"))
            {
                s_plugin = factory.CallStatic<AndroidJavaObject>("instance");
            }
        }
        
        return s_plugin;
    }

    public static void init(string appId)
    {
        // The app id goes to the Java method init_banner. The Java names differ from the C# ones
        // here, for example refresh maps to banner_next and destroy to banner_disable.
        plugin_instance().Call("init_banner", appId);
    }

    public static void specify_gdpr_consent(bool does_consent)
    {
        using (AndroidJavaClass factory = new AndroidJavaClass("com.dalratec.GCMoPub"))
        {
            factory.CallStatic ("specify_gdpr_consent", does_consent);
        }
    }

    // Banner methods
    public static void create_banner(int refresh_frequency, AdSystemBannerPosition position)
    {
        // refresh_frequency is passed through unchanged, and position is sent as its enum integer.
        plugin_instance().Call("banner_enable", refresh_frequency, (int)position);
    }

    public static void show_banner()
    {
        plugin_instance().Call("banner_show");
    }
    
    public static void hide_banner()
    {
        plugin_instance().Call("banner_hide");
    }
    
    public static void refresh_banner()
    {
        plugin_instance().Call("banner_next");
    }

    public static void destroy_banner()
    {
        plugin_instance().Call("banner_disable");
    }

    public static void set_callback_handler(string target)
    {
        plugin_instance().Call("set_callback_object", target);
    }
}
