/// <summary>
/// Static front for an ad SDK bridge: each call forwards to GCIronSourceAndroid, and static flags
/// let each init step reach the native side at most once per process. init_offerwall,
/// init_rewarded_video and init_interstitial each set a flag that gates show_offerwall,
/// check_offerwall_account, request_interstitial and request_incentivized, which silently do
/// nothing before their init. Banner calls, logging, the user id and the cached-ad queries are
/// forwarded with no flag check. The stored GDPR consent is forwarded only inside the first init.
/// </summary>
public class GCIronSource
{
    /// <summary>
    /// Consent defaults to given. It is sent to the SDK only once, right before the first init.
    /// </summary>
    static bool s_is_gdpr_consent_given = true;

    /// <summary>
    /// Set only after the native init call returns without throwing, so a later init with different
    /// keys is ignored.
    /// </summary>
    private static bool s_initialized;
    private static bool s_interstitial_initialized;
    private static bool s_offerwall_initialized;
    private static bool s_rewarded_video_initialized;
    
    public static void set_callback_handler(string target)
    {
        GCIronSourceAndroid.set_callback_handler(target);
    }

    public static void init(string app_key, string user_id)
    {
        if(!s_initialized)
        {
            // Sent before the SDK init call, so the SDK starts with it. A later
            // set_is_gdpr_consent_given changes only this field and is not forwarded.
            GCIronSourceAndroid.specify_gdpr_consent(s_is_gdpr_consent_given);
            GCIronSourceAndroid.init(app_key, user_id);
            s_initialized = true;
        }
    }

    public static void set_user_id(string user_id)
    {
        GCIronSourceAndroid.set_user_id(user_id);
    }

    public static void init_offerwall(bool client_side_rewarding_enabled)
    {
        // The flag is set after forwarding, so a repeated call is dropped even when it passes a
        // different client_side_rewarding_enabled value.
        if(!s_offerwall_initialized)
        {
            GCIronSourceAndroid.init_offerwall (client_side_rewarding_enabled);
            s_offerwall_initialized = true;
        }
    }

    public static void init_rewarded_video(bool client_side_rewarding_enabled)
    {
        if(!s_rewarded_video_initialized)
        {
            GCIronSourceAndroid.init_rewarded_video (client_side_rewarding_enabled);
            s_rewarded_video_initialized = true;
        }
    }

    public static void init_interstitial()
    {
        if(!s_interstitial_initialized)
        {
           GCIronSourceAndroid.init_interstitial ();
            s_interstitial_initialized = true;
        }
    }

    public static void enable_logging()
    {
        GCIronSourceAndroid.enable_logging ();
    }

    public static void show_offerwall (string placement_alias)
    {
        // Before init_offerwall, calls are dropped with no error and no callback, so the caller
        // gets no signal that nothing was shown.
        if (s_offerwall_initialized)
        {
            GCIronSourceAndroid.show_offerwall (placement_alias);
        }
    }

    public static void check_offerwall_account ()
    {
        if (s_offerwall_initialized)
        {
            GCIronSourceAndroid.check_offerwall_account ();
        }
    }

    public static void request_interstitial(string placement_alias, string placement_id, bool cache)
    {
        if (s_interstitial_initialized)
        {
            GCIronSourceAndroid.request_interstitial (placement_alias, placement_id, cache);
        }
    }

    public static bool has_cached_interstitial()
    {
        // Not gated by s_interstitial_initialized, so this reaches the native plugin even before
        // interstitial init, and the answer comes entirely from the plugin.
        return GCIronSourceAndroid.has_cached_interstitial ();
    }

    public static void request_incentivized(string placement_alias, string placement_id, bool cache)
    {
        if (s_rewarded_video_initialized)
        {
            GCIronSourceAndroid.request_incentivized (placement_alias, placement_id, cache);
        }
    }

    public static bool has_cached_incentivized()
    {
        return GCIronSourceAndroid.has_cached_incentivized ();
    }

    public static void create_banner(AdSystemBannerPosition position, string placement_alias)
    {
        GCIronSourceAndroid.create_banner (position, placement_alias);
    }

    public static void show_banner ()
    {
        GCIronSourceAndroid.show_banner ();
    }

    public static void hide_banner ()
    {
        GCIronSourceAndroid.hide_banner ();
    }

    public static void refresh_banner()
    {
        GCIronSourceAndroid.refresh_banner ();
    }

    public static void destroy_banner ()
    {
        GCIronSourceAndroid.destroy_banner ();
    }

    public static void set_is_gdpr_consent_given(bool does_consent)
    {
        // Takes effect only if called before the first init. After that the new value is stored
        // but never sent.
        s_is_gdpr_consent_given = does_consent;
    }
}
