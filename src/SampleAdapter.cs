/*
 * A template adapter that implements the base class and the interstitial and banner interfaces
 * with empty bodies. It only reports its identity, answers false to has_cached, and answers true
 * to banner enable, so callers see a banner as accepted while nothing is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class SampleAdapter : AdWrapperBase, 
									IInterstitial,
									IBanner
{
	public SampleAdapter()
	:base()
	{
	}

	// Get the name of this adapter
	public override string get_identity()
	{
		return @"SampleAdapter";
	}

	// Inititialize this adapter
	public override void initialize(string callback_handler)
	{
	}

	// Shut down this adapter
	public override void shutdown()
	{
	}

	public override void enable_test_mode() { }

	public override void create_platform_banner(Dictionary<string, object> value_table)
	{
	}

	public override void create_platform_interstitial(Dictionary<string, object> value_table)
	{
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
		// Reports success for every refresh rate, position and parameter, without contacting any
		// network.
		return true;
	}
	
	void IBanner.disable()
	{
	}
	
	void IBanner.show()
	{
	}
	
	void IBanner.hide()
	{
	}
	
	void IBanner.next()
	{
	}
	#endregion // IBanner
}
