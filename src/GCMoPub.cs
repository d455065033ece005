/*
 * Drives the asynchronous start-up of a second ad SDK on Android and gates banner calls on its
 * completion. init records the app id, marks start-up as in progress and hands a Java proxy to the
 * plugin. When the plugin invokes the proxy's onInitialized, internal_initialize sets the
 * initialized flag and only then initializes the banner plugin and sends the stored GDPR consent.
 * Until that callback arrives every banner method is a no-op, and repeated init calls are ignored.
 */
using UnityEngine;
using System;
using AOT;

/// <summary>
/// The Java side invokes onInitialized on this proxy by name, which routes into the shared
/// completion path in GCMoPub.
/// </summary>
internal class GCMoPubInitializeCallback : AndroidJavaProxy
{
    public GCMoPubInitializeCallback() : base("com.dalratec.GCMoPubInitializeCallback") {}

    public void onInitialized()
    {
        GCMoPub.on_mopub_sdk_initialized_with_configuration_android ();
    }
}

public class GCMoPub
{
    /// <summary>
    /// Read only in internal_initialize, so a change made after start-up completes never reaches
    /// the SDK.
    /// </summary>
    private static bool s_is_gdpr_consent_given = true;
    
    private static bool s_initialized;
    /// <summary>
    /// True from init until the completion callback. Together with s_initialized it gives three
    /// states: idle, starting and ready.
    /// </summary>
    private static bool s_currently_initializing;
    private static string s_app_id;

    public static bool IsInitialized { get { return s_initialized; } }
    
    public static void _initialize_mopub_sdk_with_config_android(string appId)
    {
        using (AndroidJavaClass factory = new AndroidJavaClass("com.dalratec.GCMoPub"))
        {
            factory.CallStatic ("initialize_mopub_sdk_with_configuration", appId, new GCMoPubInitializeCallback());
        }
    }

    public static void set_callback_handler(string target)
    {
        GCMoPubAndroid.set_callback_handler(target);
    }
    
    public static void init(string appId)
    {
        if (!s_initialized && !s_currently_initializing)
        {
            s_app_id = appId;
            s_currently_initializing = true;
            _initialize_mopub_sdk_with_config_android(s_app_id);
        }
        else if (!s_initialized && s_currently_initializing)
        {
            // Still waiting for callback from ios/android that we are initialized so do nothing here
        }
    }              
    
    // Banner methods   
    public static void create_banner(int refresh_frequency, AdSystemBannerPosition position)
    {
        // Dropped before the start-up callback fires, so a banner requested too early must be
        // requested again once IsInitialized is true.
        if (s_initialized)
        {
            GCMoPubAndroid.create_banner(refresh_frequency, position);
        }
    }
    
    public static void show_banner()
    {
        if (s_initialized)
        {
            GCMoPubAndroid.show_banner ();
        }
    }
    
    public static void hide_banner()
    {
        if (s_initialized)
        {
            GCMoPubAndroid.hide_banner ();
        }
    }
    
    public static void refresh_banner()
    {
        if (s_initialized)
        {
            GCMoPubAndroid.refresh_banner ();
        }
    }
    
    
    public static void destroy_banner()
    {
        if (s_initialized)
        {
            GCMoPubAndroid.destroy_banner ();
        }
    }

    /// <summary>
    /// Marks this as a callback that native code may call under ahead-of-time compilation. It
    /// shares the completion path with the Android callback.
    /// </summary>
    [MonoPInvokeCallback(typeof(Action))]
    public static void on_mopub_sdk_initialized_with_configuration_ios()
    {
        internal_initialize();
    }

    public static void on_mopub_sdk_initialized_with_configuration_android()
    {
        internal_initialize();
    }

    private static void internal_initialize()
    {
        // Acts only in the starting state, so a duplicate callback after completion, or a stray
        // one before init, changes nothing.
        if (!s_initialized && s_currently_initializing)
        {
            s_initialized = true;
            s_currently_initializing = false;
            // The app id stored by init is handed to the banner plugin here, not at init time.
            GCMoPubAndroid.init(s_app_id);
            GCMoPubAndroid.specify_gdpr_consent(s_is_gdpr_consent_given);   
        }
        else if (!s_initialized && !s_currently_initializing)
        {   
            // SHOULD NOT BE HERE
        }
    }

    public static void set_is_gdpr_consent_given(bool does_consent)
    {
        s_is_gdpr_consent_given = does_consent;
    }   
}
