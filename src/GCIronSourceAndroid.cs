/*
 * Android JNI bridge: each static method calls a Java method by name on one lazily fetched plugin
 * object and passes its arguments unchanged, except the banner position, which is sent as its enum
 * integer. The Java object comes from the plugin class's static instance method and is cached, so
 * every later call reuses it.
 */
using UnityEngine;

public class GCIronSourceAndroid
{
    /// <summary>
    /// Cached Java-side plugin object. It is null until the first bridge call and nothing here
    /// resets it.
    /// </summary>
    static AndroidJavaObject s_plugin_class;

    static AndroidJavaObject plugin_instance()
    {
        if (s_plugin_class == null)
        {
            // The AndroidJavaClass is needed only to reach the static factory, so it is disposed
            // at once while the returned instance is kept.
            using (AndroidJavaClass factory = new AndroidJavaClass("com.dalratec.GCIronSourceAndroid"))
            {
                s_plugin_class = factory.CallStatic<AndroidJavaObject>("instance");
            }
        }
        
        return s_plugin_class;
    }
    
    public static void set_callback_handler(string target)
    {
        plugin_instance().Call("set_callback_object", target);
    }

    public static void init(string app_key, string user_id)
    {
        plugin_instance().Call ("init", app_key, user_id);
    }

    public static void set_user_id(string user_id)
    {
        plugin_instance().Call ("set_user_id", user_id);
    }

    public static void specify_gdpr_consent(bool does_consent)
    {
        plugin_instance().Call ("specify_gdpr_consent", does_consent);
    }

    public static void init_rewarded_video(bool client_side_rewarding_enabled)
    {
        plugin_instance().Call ("init_rewarded_video", client_side_rewarding_enabled);
    }

    public static void init_offerwall(bool client_side_rewarding_enabled)
    {
        plugin_instance().Call ("init_offerwall", client_side_rewarding_enabled);
    }

    public static void init_interstitial()
    {
        plugin_instance().Call ("init_interstitial");
    }

    public static void enable_logging()
    {
        // The Java method name differs from the C# one: enable_logging maps to enable_sdk_logging,
        // so a search by the C# name will not find the Java target.
        plugin_instance().Call ("enable_sdk_logging");
    }

    public static void show_offerwall (string placement_alias)
    {
        plugin_instance().Call ("show_offerwall", placement_alias);
    }

    public static void check_offerwall_account ()
    {
        plugin_instance().Call ("check_offerwall_account");
    }

    public static void request_interstitial(string placement_alias, string placement_id, bool cache)
    {
        plugin_instance().Call ("request_interstitial", placement_alias, placement_id, cache);
    }

    public static bool has_cached_interstitial()
    {
        // A synchronous JNI call whose Java boolean result is returned directly.
        return plugin_instance().Call<bool>("has_cached_interstitial");
    }

    public static void request_incentivized(string placement_alias, string placement_id, bool cache)
    {
        plugin_instance().Call ("request_incentivized", placement_alias, placement_id, cache);
    }

    public static bool has_cached_incentivized()
    {
        return plugin_instance().Call<bool>("has_cached_incentivized");
    }

    public static void create_banner(AdSystemBannerPosition position, string placement_alias)
    {
        // The enum is cast to int for the Java side, so reordering or renumbering
        // AdSystemBannerPosition changes the value the plugin receives.
        plugin_instance().Call ("create_banner", (int)position, placement_alias);
    }

    public static void show_banner ()
    {
        plugin_instance().Call ("show_banner");
    }

    public static void hide_banner ()
    {
        plugin_instance().Call ("hide_banner");
    }

    public static void refresh_banner()
    {
        plugin_instance().Call ("refresh_banner");
    }

    public static void destroy_banner ()
    {
        plugin_instance().Call ("destroy_banner");
    }
}
