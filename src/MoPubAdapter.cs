/*
 * Only banner ads are backed by the GCMoPub plugin here. The interstitial members do nothing, and
 * has_cached reports false. initialize records the instance, sends GDPR consent and the callback
 * handler, and starts the plugin only when a banner ID is configured. set_mopub_banner_override
 * can later start it with another ID. Banner calls forward to the plugin, and enable first checks
 * for editor, connectivity and plugin initialization.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class MoPubAdapter : AdWrapperBase,
                                   IInterstitial,
                                   IBanner 
{
	/// <summary>
	/// Controls whether shutdown destroys the banner. It is set by initialize or by the banner
	/// override.
	/// </summary>
	private bool m_banner_available = false;

	static private MoPubAdapter s_instance = null;

	public MoPubAdapter()
	    : base()
	{
	}

	// Get the name of this adapter
	public override string get_identity()
	{
		return @"MoPub";
	}

	// Initialize this adapter
	public override void initialize(string callback_handler)
	{
		if (Application.isEditor) { return; }

		// Needed by the static banner override, which acts on the last initialized instance.
		s_instance = this;
		
		GCMoPub.set_is_gdpr_consent_given(TermsOfServiceManager.IsGDPRPermissionGranted);

		// Check for  banner settings status
        m_banner_available = AppIDs.has_string_id(ValidAppIDs.MoPubBannerID);

		// Set the callback handler for this adapter
		GCMoPub.set_callback_handler(callback_handler);

		// Setup generic stuff in the MoPub plugin
		if (m_banner_available) {
			GCMoPub.init(AppIDs.MoPubBannerID);
		}
		else {
		}
	}

	// Shut down this adapter
	public override void shutdown()
	{
		if (m_banner_available) {
			((IBanner)this).disable();
		}
	}

	public override void enable_test_mode() {}


	public override void create_platform_banner(Dictionary<string, object> value_table)
	{
	}

	public override void create_platform_interstitial(Dictionary<string, object> value_table)
	{
	}

	public static void set_mopub_interstitial_override(string interstitial_id) {}
	
	/// <summary>
	/// Requires that initialize has already run outside the editor, because it writes through
	/// s_instance. It marks the banner as available and starts the plugin with the given ID.
	/// </summary>
	public static void set_mopub_banner_override(string banner_id) {

		s_instance.m_banner_available = true;
		GCMoPub.init(banner_id);
	}

	#region IInterstitial interface
	void IInterstitial.show(string placement_alias, string placement_id)
	{
	}
	
	void IInterstitial.cache(string placement_alias, string placement_id)
	{
	}
	
	bool IInterstitial.has_cached(string placement_id)
	{
		return false;
	}
	
	void IInterstitial.on_pause() 
	{
	}
	
	void IInterstitial.on_unpause() 
	{
	}
	
	void IInterstitial.on_quit()
	{
	}
	#endregion // IInterstitial
	
	#region IBanner interface
	bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
	{
		if (Application.isEditor) { return false; } // Initial Check
		if (!NetworkStateManager.isConnected) { return false; } // Second check for connectivity
		// A missing banner ID in initialize leaves the plugin uninitialized, so enable then
		// reports false.
		if (!GCMoPub.IsInitialized) { return false; } // Third check for initialization
		
		GCMoPub.create_banner(refresh_frequency_in_sec, position);

		return true;
	}
	
	void IBanner.disable()
	{
		GCMoPub.destroy_banner();
	}
	
	void IBanner.show()
	{
		GCMoPub.show_banner();
	}
	
	void IBanner.hide()
	{
		GCMoPub.hide_banner();
	}
	
	void IBanner.next()
	{
		GCMoPub.refresh_banner();
	}
	#endregion // IBanner
}
