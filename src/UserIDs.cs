/*
 * Picks and exposes identifiers for the current user. get_user_id walks a configurable waterfall
 * of ID types and returns the first non-empty one, drawing on account, social-login and device
 * sources. The user GUID is loaded lazily from PlayerPrefs or generated, then saved and reported
 * as a SetGUID metric, which is sent at once or deferred until Metrics initializes. Login events
 * and GUID resets raise on_user_id_changed_event with the affected type, so listeners can read the
 * new value through get_user_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class UserIDs
{
	/// <summary>
	/// Event to notify when one of the user's ids changes.
	/// </summary>
	public static event Action<UserIDType> on_user_id_changed_event = null;
	
	/// <summary>
	/// Matches lowercase hex in the 8-4-4-4-12 layout, anchored at the start but not at the end.
	/// </summary>
	private static readonly Regex GUID_REGEX_FORMAT	= new Regex ("^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}");

	/// <summary>
	/// These values fill the Type field of the SetGUID metric: a GUID generated with no saved key,
	/// one regenerated over an existing key, or one set from a caller-supplied value.
	/// </summary>
	private const String NEW_GUID_CREATED_METRIC_KEY	= "Initial";
	private const String NEW_GUID_RECREATED_METRIC_KEY	= "Reset";
	private const String NEW_GUID_FORCED_METRIC_KEY		= "ForcedSet";
	
	private const String USER_GUID_SAVE_KEY = "UserIDs::user_guid";

	public const string GC_ID_KEY = "gc_id";
	public const string FACEBOOK_ID_KEY = "facebook_id";
	public const string GAME_CENTER_ID_KEY = "gamecenter_id";
	public const string GOOGLE_PLAY_GAMES_ID_KEY = "gpgs_id";
	public const string VENDOR_ID_KEY = "vendor_id";
	public const string ADVERTISER_ID_KEY = "advertiser_id";
	public const string DEVICE_ID_KEY = "device_id";
	public const string USER_GUID_ID_KEY = "user_guid_id";

	/// <summary>
	/// Stored user_guid. Is actually loaded lazily.
	/// </summary>
	private static String s_user_guid = String.Empty;
	
	/// <summary>
	/// String representation of the generation method of the user_guid.
	/// </summary>
	private static String s_guid_generation_type = String.Empty;
	
	/// <summary>
	/// Default order for get_user_id, where the first type yielding a non-empty ID wins. DeviceID
	/// is not in this list, so it is reached only by asking for it directly or by supplying it to
	/// set_default_id_waterfall.
	/// </summary>
	private static List<UserIDType> s_user_id_type_waterfall = new List<UserIDType>{ UserIDType.GCID, UserIDType.GooglePlayGames, UserIDType.GameCenter, UserIDType.AdvertiserID, UserIDType.UserGUID, UserIDType.VendorID };

	/***********************************************
	 * PROPERTIES
	 **********************************************/
	public static String UserGUID
	{
		// An empty value means the GUID has not been loaded yet, so the first read goes to
		// PlayerPrefs and generates a new GUID if none is stored.
		get
		{
			if( String.IsNullOrEmpty(s_user_guid) )
			{
				load_user_guid ();
			}

			return s_user_guid;
		}
	}

	public static void initialize()
	{
		// The event carries only the ID type, so listeners read the value itself through
		// get_user_id.
		AccountsManager.on_account_login_event += (info) => { on_login_complete_listener(UserIDType.GCID); };
		GCGooglePlayGamesManager.on_login_complete_event += () => { on_login_complete_listener(UserIDType.GooglePlayGames); };
		GCGameCenterManager.on_login_complete_event += () => { on_login_complete_listener(UserIDType.GameCenter); };
	}

	private static void on_login_complete_listener(UserIDType type)
	{
		if(on_user_id_changed_event != null) on_user_id_changed_event(type);
	}

	public static void set_default_id_waterfall(UserIDType[] waterfall)
	{
		// Duplicates keep their first position and INVALID is dropped. For example, {GameCenter,
		// INVALID, GameCenter, VendorID} becomes {GameCenter, VendorID}. A list that ends up
		// empty, such as {INVALID}, leaves the current waterfall unchanged.
		List<UserIDType> list = waterfall.Distinct().ToList();
		list.Remove(UserIDType.INVALID);
		if (list.Count == 0)
		{
			return;
		}
		
		s_user_id_type_waterfall = list;
	}

	public static string get_user_id()
	{
		foreach (UserIDType type in s_user_id_type_waterfall)
		{
			// This is a guard only, because neither the default list nor set_default_id_waterfall
			// leaves INVALID in the waterfall.
			if (type == UserIDType.INVALID)
			{
				continue;
			}

			var id = get_user_id(type);
			if (!String.IsNullOrEmpty(id))
			{
				return id;
			}
		}
		return String.Empty;
	}
	
	/// <summary>
	/// The social and advertiser cases return a value only when their source is logged in or
	/// enabled and the ID is non-empty; otherwise they fall through to the final String.Empty.
	/// UserGUID, VendorID and DeviceID return their source's value directly.
	/// </summary>
	public static string get_user_id(UserIDType type)
	{
		switch (type)
		{
			case UserIDType.GooglePlayGames:
			{
				if (GCGooglePlayGamesManager.Instance.IsLoggedIn == true && !String.IsNullOrEmpty(GCGooglePlayGamesManager.Instance.CurrentUser.Id))
				{
					return GCGooglePlayGamesManager.Instance.CurrentUser.Id;
				}
			}
				break;

			case UserIDType.GameCenter:
			{
				if(GCGameCenterManager.IsLoggedIn && !String.IsNullOrEmpty(GCGameCenterManager.UserID))
				{
					return GCGameCenterManager.UserID;
				}
			}
				break;

			case UserIDType.GCID:
			{
				if (Singleton<AccountsManager>.Instance.IsLoggedIn && !String.IsNullOrEmpty(Singleton<AccountsManager>.Instance.GCID))
				{
					return Singleton<AccountsManager>.Instance.GCID;
				}
			}
				break;

			case UserIDType.AdvertiserID:
			{
				// Here the advertiser ID requires ad tracking to be enabled, whereas
				// get_all_device_ids includes it as soon as it has been obtained.
				if(DeviceUtilities.IsAdTrackingEnabled && DeviceUtilities.IsAdvertiserIDObtained)
				{
					return DeviceUtilities.AdvertiserID;
				}
			}
				break;

			case UserIDType.UserGUID:
			{
				return UserGUID;
			}

			case UserIDType.VendorID:
			{
				return DeviceUtilities.get_vendor_id();
			}

			case UserIDType.DeviceID:
			{
				return DeviceUtilities.get_system_info_device_unique_identifier();
			}
			
			default:
				return String.Empty;
		}

		return String.Empty;
	}

	private static void load_user_guid()
	{
		s_user_guid = PlayerPrefs.GetString(USER_GUID_SAVE_KEY, String.Empty);
		// A missing key and a stored empty string both lead to a freshly generated GUID.
		if(String.IsNullOrEmpty(s_user_guid))
		{
			reset_user_guid();
		}
	}


	public static String reset_user_guid(String new_guid="")
	{
		// This is read before the save below, so it tells a first GUID (Initial) apart from a
		// regenerated one (Reset).
		bool preexisting_guid = PlayerPrefs.HasKey(USER_GUID_SAVE_KEY);
		
		if(String.IsNullOrEmpty(new_guid))
		{
			s_user_guid = System.Guid.NewGuid().ToString();
			s_guid_generation_type = (preexisting_guid)? NEW_GUID_RECREATED_METRIC_KEY : NEW_GUID_CREATED_METRIC_KEY;
		}
		else
		{
			// A supplied GUID is stored in lowercase without a format check. For example, "ABC-1"
			// becomes "abc-1".
			s_user_guid = new_guid.ToLower();

			s_guid_generation_type = NEW_GUID_FORCED_METRIC_KEY;
		}
		
		
		if(Metrics.Instance.Initialized == true)
		{
			send_guid_metric();
		}
		else
		{
			// Removing before adding keeps a single subscription when reset runs several times
			// before Metrics initializes. The deferred metric then reports the latest type and
			// value.
			Metrics.OnInitializedEvent -= send_guid_metric;
			Metrics.OnInitializedEvent += send_guid_metric;
		}
		

		// The GUID is saved and flushed before listeners are told, while its metric may still be
		// pending.
		PlayerPrefs.SetString(USER_GUID_SAVE_KEY, s_user_guid);
		PlayerPrefs.Save();

		if(on_user_id_changed_event != null) on_user_id_changed_event(UserIDType.UserGUID);

		return s_user_guid;
	}
	
	
	private static void send_guid_metric()
	{
		// The method unsubscribes itself, so a deferred send happens once. Clearing the type
		// afterwards turns any repeated call into a no-op.
		Metrics.OnInitializedEvent -= send_guid_metric;
		
		if(String.IsNullOrEmpty(s_guid_generation_type) == true)
		{
			return;
		}
		
		Metrics.track_event_debug( new MetricEventData("SetGUID", "CyleBex", "UserIDs", new Dictionary<String, String>{{ "Type", s_guid_generation_type }, {"Value", s_user_guid}}) );
		s_guid_generation_type = String.Empty;
	}

	public static Dictionary<String, String> get_all_device_ids()
	{
		Dictionary<String, String> device_ids = new Dictionary<string, string>();

		// Device and vendor IDs are always included. The user GUID is always included too, and
		// reading it may generate and save one.
		device_ids[DEVICE_ID_KEY] = DeviceUtilities.get_system_info_device_unique_identifier();
		device_ids[VENDOR_ID_KEY] = DeviceUtilities.get_vendor_id();

		if (DeviceUtilities.IsAdvertiserIDObtained)
		{
			device_ids[ADVERTISER_ID_KEY] = DeviceUtilities.AdvertiserID;
		}
		device_ids[USER_GUID_ID_KEY] = get_user_id(UserIDType.UserGUID);

		return device_ids;
	}

	public static Dictionary<String, String> get_all_available_social_ids()
	{
		Dictionary<String, String> social_ids = new Dictionary<string, string>();

		// The same login and non-empty checks as in get_user_id decide whether each social ID is
		// included.
		if (GCGooglePlayGamesManager.Instance.IsLoggedIn == true &&
			!String.IsNullOrEmpty(GCGooglePlayGamesManager.Instance.CurrentUser.Id))
		{
			social_ids[GOOGLE_PLAY_GAMES_ID_KEY] = GCGooglePlayGamesManager.Instance.CurrentUser.Id;
		}

		if (GCGameCenterManager.IsLoggedIn && !String.IsNullOrEmpty(GCGameCenterManager.UserID))
		{
			social_ids[GAME_CENTER_ID_KEY] = GCGameCenterManager.UserID;
		}

		if (Singleton<AccountsManager>.Instance.IsLoggedIn && !String.IsNullOrEmpty(Singleton<AccountsManager>.Instance.GCID))
		{
			social_ids[GC_ID_KEY] = Singleton<AccountsManager>.Instance.GCID;
		}
		
		return social_ids;
	}

	public static Dictionary<String, String> get_all_available_ids()
	{
		Dictionary<String, String> ids = get_all_available_social_ids();
		// Device IDs are copied into the social dictionary, and a shared key would be overwritten.
		// The key constants used by the two methods don't overlap, so the result holds both sets.
		get_all_device_ids().ToList().ForEach(x => ids[x.Key] = x.Value);
		return ids;
	}
}
