/*
 * Connects the ad system to the GCIronSource plugin for offerwall, rewarded video, interstitial
 * and banner ads. initialize defers the real setup until the network is connected. internal_setup
 * then passes the user ID, callback handler and app key, starts each enabled ad type and sets
 * static flags that the show, cache and has_cached methods check before calling the plugin. When
 * the offerwall is enabled, a coroutine also polls the offerwall account at growing intervals, and
 * every show call drops that polling back to the shortest interval. Placement IDs containing
 * "offerwall" or "offer_wall", in any case, go to the offerwall instead of rewarded video.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IronSourceAdapter : AdWrapperBase,
                                 IIncentivized,
                                 IInterstitial,
                                 IBanner
{
	/// <summary>
	/// These flags are shared by every instance, are set only in internal_setup, and nothing here
	/// resets them, so a failed or skipped setup leaves the matching ad calls as no-ops.
	/// </summary>
	private static bool s_offerwall_initialized = false;
	private static bool s_incent_video_initialized = false;
	private static bool s_interstitial_initialized = false;

	#region Serializable Class Things

	/// <summary>
	/// Waits between offerwall account checks, indexed by m_heartbeat_index. The last entry is
	/// reused forever, so the array must not be empty.
	/// </summary>
	[SerializeField]
	private float[] m_get_points_heartbeat_seconds = new float[]{ 1f, 2f, 4f, 8f, 10f, 15f };
	
	[SerializeField]
	private bool m_offer_wall_enabled = true;
	
	[SerializeField]
	private bool m_incent_video_enabled = true;
	
	[SerializeField]
	private bool m_interstitial_enabled = true;
	
	[SerializeField]
	private UserIDType m_user_id_type = UserIDType.UserGUID;

	[SerializeField]
	private bool m_client_side_rewarding_enabled = true;

	#endregion // Serializable Class Things

	private string m_callback_handler = string.Empty;

	private float m_heartbeat_elapsed = 0f;
	/// <summary>
	/// internal_setup overwrites this with the last index, so polling starts at the longest wait.
	/// </summary>
	private int m_heartbeat_index = 5;

	private const string GET_POINTS_HEARTBEAT_COROUTINE_NAME = "get_points_heartbeat_coroutine";
	private const string DEFAULT_OFFERWALL_PLACEMENT = @"offerwall";
	private const string DEFAULT_OFFERWALL_PLACEMENT_SNAKE = @"offer_wall";

	public IronSourceAdapter()
	    : base()
	{
	}

	// Get the name of this adapter
	public override string get_identity()
	{
		return @"IronSource";
	}

	// Initialize this adapter
	public override void initialize(string callback_handler)
	{
		if (Application.isEditor) { return; }

		// Stored so internal_setup can pass it to the plugin, even when setup is deferred to the
		// connectivity listener.
		m_callback_handler = callback_handler;
		
		GCIronSource.set_is_gdpr_consent_given(TermsOfServiceManager.IsGDPRPermissionGranted);

		// When offline, the listener runs setup on the first connect. The GDPR flag above is still
		// sent right away.
		if (!NetworkStateManager.isConnected)
		{
			NetworkStateManager.OnConnectedEvent += on_connected_changed_listener;
			return;
		}
		
		internal_setup();
	}

	private void internal_setup()
	{
		var user_id = UserIDs.get_user_id(m_user_id_type);

		// Later user ID changes of the configured type are forwarded to the plugin through
		// on_user_id_changed_listener.
		UserIDs.on_user_id_changed_event += on_user_id_changed_listener;

		m_heartbeat_index = m_get_points_heartbeat_seconds.Length - 1;

		GCIronSource.set_callback_handler(m_callback_handler);
		if (Debug.isDebugBuild) { GCIronSource.enable_logging(); }
		GCIronSource.init(AppIDs.get_string_id(ValidAppIDs.IronSourceAppKey), user_id);

		if (m_offer_wall_enabled)
		{
			GCIronSource.init_offerwall(m_client_side_rewarding_enabled);
			// Starts the offerwall polling loop. With the default array the first check comes
			// after 15 seconds, because the index was just set to the last entry.
			CoroutineManager.Instance.start_coroutine(this, GET_POINTS_HEARTBEAT_COROUTINE_NAME, get_points_heartbeat_coroutine());
			s_offerwall_initialized = true;
		}

		if (m_incent_video_enabled)
		{
			GCIronSource.init_rewarded_video(m_client_side_rewarding_enabled);
			s_incent_video_initialized = true;
		}

		if (m_interstitial_enabled)
		{
			GCIronSource.init_interstitial();
			s_interstitial_initialized = true;
		}
	}

	private void on_connected_changed_listener(bool connected)
	{
		if (connected)
		{
			// Unsubscribing first ensures setup runs once, even if the event fires again.
			NetworkStateManager.OnConnectedEvent -= on_connected_changed_listener;
			internal_setup();
		}
	}

	private void on_user_id_changed_listener(UserIDType user_id_type)
	{
		// Changes to other ID types are ignored, because the plugin only knows the configured ID.
		if (m_user_id_type == user_id_type)
		{
			set_user_id(UserIDs.get_user_id(m_user_id_type));
		}
	}

	public void set_user_id(string user_id)
	{
		GCIronSource.set_user_id(user_id);
	}
	
	// Shut down this adapter
	public override void shutdown()
	{
	}

	// Handle general features
	public override void enable_test_mode()
	{
	}

	public override void create_platform_interstitial(Dictionary<string, object> value_table)
	{
	}

	public override void create_platform_incentivized(Dictionary<string, object> value_table)
	{
	}

	public override void create_platform_banner(Dictionary<string, object> value_table)
	{
	}

	#region IIncentivized interface
	/// <summary>
	/// The heartbeat reset runs before any initialization check, so it happens even when nothing is
	/// shown.
	/// </summary>
	void IIncentivized.show(string placement_alias, string placement_id)
	{
		// Reset the get points heartbeat
		m_heartbeat_index = 0;
		m_heartbeat_elapsed = 0f;

		// Matching is case-insensitive on the ID, not the alias. For example, "Main_OfferWall"
		// lowers to "main_offerwall", which contains "offerwall" and opens the offerwall.
		var placement_lowered = placement_id.ToLower();
		if (placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
		    placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
			if (!s_offerwall_initialized) { return; }
			GCIronSource.show_offerwall(placement_alias);
		}
		else
		{
			if (!s_incent_video_initialized) { return; }
			// Passes false where cache passes true for the same request.
			GCIronSource.request_incentivized(placement_alias, placement_id, false);
		}
	}

	void IIncentivized.cache(string placement_alias, string placement_id)
	{
		var placement_lowered = placement_id.ToLower();
		// Offerwall placements have nothing to cache, so this branch does nothing.
		if (placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
		    placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
		}
		else
		{
			if (!s_incent_video_initialized) { return; }
			GCIronSource.request_incentivized(placement_alias, placement_id, true);
		}
	}

	/// <summary>
	/// The plugin query takes no placement, so placement_id only decides between offerwall (always
	/// false) and rewarded video.
	/// </summary>
	bool IIncentivized.has_cached(string placement_id)
	{
		var placement_lowered = placement_id.ToLower();
		if (placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT) ||
		    placement_lowered.Contains(DEFAULT_OFFERWALL_PLACEMENT_SNAKE))
		{
			return false; // Not applicacble
		}
		
		if (!s_incent_video_initialized) { return false; }
		return GCIronSource.has_cached_incentivized();
	}

	void IIncentivized.on_pause() 
	{
	}

	void IIncentivized.on_unpause() 
	{
	}

	void IIncentivized.on_quit()
	{
	}
	#endregion // IIncentivized

	#region IInterstitial interface
	/// <summary>
	/// Resets the heartbeat just like the incentivized show, before the initialization check.
	/// </summary>
	void IInterstitial.show(string placement_alias, string placement_id)
	{
		// Reset the get points heartbeat
		m_heartbeat_index = 0;
		m_heartbeat_elapsed = 0f;
		
		if (!s_interstitial_initialized) { return; }
		GCIronSource.request_interstitial(placement_alias, placement_id, false);
	}
	
	void IInterstitial.cache(string placement_alias, string placement_id)
	{
		if (!s_interstitial_initialized) { return; }
		GCIronSource.request_interstitial(placement_alias, placement_id, true);
	}
	
	bool IInterstitial.has_cached(string placement_id)
	{
		if (!s_interstitial_initialized) { return false; }
		return GCIronSource.has_cached_interstitial();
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
	/// <summary>
	/// Returns false in the editor or when offline. Otherwise it hands the position and params to
	/// the plugin and reports true without waiting for a result.
	/// </summary>
	bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
	{
		if (Application.isEditor) { return false; } // Initial Check
		if (!NetworkStateManager.isConnected) { return false; } // Second check for connectivity
		
		GCIronSource.create_banner(position, params_in);
		return true;
	}
	
	void IBanner.disable()
	{
		GCIronSource.destroy_banner();
	}
	
	void IBanner.show()
	{
		GCIronSource.show_banner();
	}
	
	void IBanner.hide()
	{
		GCIronSource.hide_banner();
	}
	
	void IBanner.next()
	{
		GCIronSource.refresh_banner();
	}
	#endregion // IBanner

	#region IronSource Heartbeat Logic

	private void send_get_points_request()
	{
		GCIronSource.check_offerwall_account();
	}

	/// <summary>
	/// Each pass waits at the current index, then asks for the account. The index moves up until it
	/// reaches the last entry. After a show sets the index to 0, the wait already in progress
	/// finishes first. Later waits then run 1, 2, 4, 8, 10, 15, 15 seconds with the defaults.
	/// </summary>
	private IEnumerator get_points_heartbeat_coroutine()
	{
		while (true)
		{
			int current_index = m_heartbeat_index;
			if (m_heartbeat_index < m_get_points_heartbeat_seconds.Length - 1)
			{
				m_heartbeat_index++;
			}
			m_heartbeat_elapsed += m_get_points_heartbeat_seconds[current_index];
			yield return new WaitForSeconds(m_get_points_heartbeat_seconds[current_index]);
			send_get_points_request();
		}
	}

	#endregion
}
