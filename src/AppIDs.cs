/*
 * Serves per-platform configuration IDs from one ScriptableObject asset that is loaded out of
 * Resources and cached in a static instance. The asset holds a list of platform entries, and each
 * entry owns a collection of AppID records that are matched by name, ignoring case. An enum-keyed
 * lookup first turns the enum into its record name through a fixed map. It then finds the platform
 * entry, by default the one named by the serialized PlatformName, and then the record inside that
 * entry. String lookups return null, and list lookups return an empty list, when either the
 * platform or the record is absent. Every static accessor goes through Instance, so the asset
 * loads lazily on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class AppIDs : ScriptableObject
{
	/// <summary>
	/// Project-relative location of the asset inside a Resources folder; its file name matches
	/// ASSET_FILE_NAME below.
	/// </summary>
	public static readonly string ASSET_FILE_PATH = "Assets/Resources/AppIDs.asset";
	/// <summary>
	/// Name handed to Resources.Load by the Instance getter. Resources.Load takes a path relative
	/// to a Resources folder, without the file extension.
	/// </summary>
	public static readonly string ASSET_FILE_NAME = "AppIDs";

	/// <summary>
	/// Cache filled by the Instance getter or replaced through set_instance. It stays null for as
	/// long as loading fails.
	/// </summary>
	private static AppIDs s_instance = null;
	
	/// <summary>
	/// One serialized platform entry: a platform name plus that platform's own record collection.
	/// get_platform_collection compares the name ignoring case.
	/// </summary>
	[Serializable]
	private class GDataKeyValuePair
	{
		[SerializeField] public string m_platform_name;
		/// <summary>
		/// Initialized inline so that a newly built entry never holds a null collection.
		/// </summary>
		[SerializeField] public PlatformAppIDCollection m_app_ids = new PlatformAppIDCollection();
		
		/// <summary>
		/// Only the name is set; the record collection starts empty, and records are added through
		/// add_app_id.
		/// </summary>
		public GDataKeyValuePair(string platform_name)
		{
			m_platform_name = platform_name;
		}
	}
	
	/// <summary>
	/// Serializable record list for one platform, treated as keyed by record name ignoring case.
	/// </summary>
	[Serializable]
	private class PlatformAppIDCollection
	{
		/// <summary>
		/// Searched linearly by find_id_by_name, so its order affects only which record wins if the
		/// serialized data holds two names differing only in case.
		/// </summary>
		[SerializeField] private List<AppID> m_gdata_app_ids = new List<AppID>();
		
		/// <summary>
		/// Appends only when no record with the same name, ignoring case, is already present, so
		/// the first record added wins. For example, adding "Foo_ID" after "foo_id" is dropped and
		/// leaves one record.
		/// </summary>
		public void add_app_id(AppID id)
		{
			var found_id = find_id_by_name(id.Name);
			if(found_id == null)
			{
				m_gdata_app_ids.Add(id);
			}
		}
		
		public AppID find_id_by_name(string name)
		{
			// OrdinalIgnoreCase scan returning the first match, or null when nothing matches;
			// sorting the list does not change which names are found.
			return m_gdata_app_ids.Find(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		}
		
		/// <summary>
		/// Uses the dictionary indexer, so the enum must be a key of APP_ID_ENUMS_TO_NAMES. An
		/// unmapped value throws KeyNotFoundException instead of returning null, unlike
		/// get_app_id_name_by_enum.
		/// </summary>
		public AppID find_id_by_enum(ValidAppIDs app_id)
		{
			return find_id_by_name(AppIDs.APP_ID_ENUMS_TO_NAMES[app_id]);
		}
		
		/// <summary>
		/// Orders records by Name using string.CompareTo, which is culture-sensitive, while lookups
		/// stay ordinal and case-insensitive and scan the whole list anyway.
		/// </summary>
		public void sort_collection_by_name()
		{
			m_gdata_app_ids.Sort((x, y) => x.Name.CompareTo(y.Name));
		}
		
		public Dictionary<string, object> get_all_available_ids()
		{
			// A new dictionary on every call, so callers may change it without touching the
			// records.
			Dictionary<string, object> available_ids = new Dictionary<string, object>();
			
			// String records map to StringID and list records to StringListID. Records with any
			// other DataTypes value are left out, and a later record with exactly the same Name
			// overwrites an earlier one.
			foreach(AppID id in m_gdata_app_ids)
			{
				if(id.Type == AppID.DataTypes.StringType)
				{
					available_ids[id.Name] = id.StringID;
				}
				else if(id.Type == AppID.DataTypes.StringListType)
				{
					available_ids[id.Name] = id.StringListID;
				}
			}
			
			return available_ids;
		}
	}

	/// <summary>
	/// Translates each enum value to the record name stored in the asset; both find_id_by_enum and
	/// get_app_id_name_by_enum read it. An enum value that must be looked up needs an entry here
	/// whose string matches the record name in the asset, ignoring case.
	/// </summary>
	private static readonly Dictionary<ValidAppIDs /* enum name */, string /* ini id name */> APP_ID_ENUMS_TO_NAMES = new Dictionary<ValidAppIDs, string>()
	{
		{ValidAppIDs.AarkiClientSecurityID, "aarki_client_security_id"},
		{ValidAppIDs.AarkiPlacementID, "aarki_placement_id"},
		{ValidAppIDs.AarkiPostbackSecurityID, "aarki_postback_security_id"},
		{ValidAppIDs.AdColonyAppID, "adcolony_app_id"},
		{ValidAppIDs.AdColonyV4VZoneID, "adcolony_v4v_zone_id"},
		{ValidAppIDs.AdMobBannerID, "admob_banner_id"},
		{ValidAppIDs.AdMobInterstitialId, "admob_interstitial_id"},
		{ValidAppIDs.AdMobMediationID, "admob_mediation_id"},
		{ValidAppIDs.AmazonAppID, "amazon_app_id"},
		{ValidAppIDs.AmazonAppKey, "amazon_app_key"},
		{ValidAppIDs.AndroidKeyName, "android_key_name"},
		{ValidAppIDs.AndroidKeyPassword, "android_key_password"},
		{ValidAppIDs.AndroidKeystorePassword, "android_keystore_password"},
		{ValidAppIDs.AndroidPublicKey, "android_public_key"},
		{ValidAppIDs.AppleID, "apple_id"},
		{ValidAppIDs.AppLovinSDKKey, "applovin_sdk_key"},
		{ValidAppIDs.AppsFlyerDevelopmentKey, "apps_flyer_development_key"},
		{ValidAppIDs.ChartboostID, "chartboost_id"},
		{ValidAppIDs.ChartboostSignature, "chartboost_signature"},
		{ValidAppIDs.CrittercismID, "crittercism_id"},
		{ValidAppIDs.CrossPromoAttributionToken, "crosspromo_attribution_token"},
		{ValidAppIDs.FacebookAudienceNetworkInterstitialID, "facebook_audience_network_interstitial_id"},
		{ValidAppIDs.FacebookCallbackUrl, "facebook_callback_url"},
		{ValidAppIDs.FacebookID, "facebook_id"},
		{ValidAppIDs.FacebookSecretKey, "facebook_secret_key"},
		{ValidAppIDs.FacebookURLSuffix, "facebook_url_suffix"},
		{ValidAppIDs.FlurryID, "flurry_id"},
		{ValidAppIDs.FlurryVideoMediationPlacement, "flurry_video_mediation_placement"},
		{ValidAppIDs.FlurryVideoPlacementIDs, "flurry_video_placement_ids"},
		{ValidAppIDs.FyberAppID, "fyber_app_id"},
		{ValidAppIDs.FyberSecurityKey, "fyber_security_key"},
		{ValidAppIDs.GameCenterAchievements, "game_center_achievements"},
		{ValidAppIDs.GameCenterLeaderboards, "game_center_leaderboards"},
		{ValidAppIDs.GCMSenderID, "gcm_sender_id"},
		{ValidAppIDs.GooglePlayGamesAchievements, "google_play_games_achievements"},
		{ValidAppIDs.GooglePlayGamesID, "google_play_games_app_id"},
		{ValidAppIDs.GooglePlayGamesWebClientID, "google_play_games_app_web_client_id"},
		{ValidAppIDs.GooglePlayGamesLeaderboards, "google_play_games_leaderboards"},
		{ValidAppIDs.HyprMXDistributorID, "hyprmx_distributor_id"},
		{ValidAppIDs.HyprMXPropertyID, "hyprmx_property_id"},
		{ValidAppIDs.InMobiAccountID, "inmobi_account_id"},
		{ValidAppIDs.InMobiBannerID, "inmobi_banner_id"},
		{ValidAppIDs.InMobiIncentivizedID, "inmobi_incentivized_id"},
		{ValidAppIDs.InMobiInterstitialID, "inmobi_interstitial_id"},
		{ValidAppIDs.InternalCrossPromotionID, "internal_cross_promotion_id"},
		{ValidAppIDs.InternalGameID, "internal_game_id"},
		{ValidAppIDs.IronSourceAppKey, "ironsource_app_key"},
		{ValidAppIDs.JumptapAdSpotAlias, "jumptap_ad_spot_alias"},
		{ValidAppIDs.JumptapAlias, "jumptap_alias"},
		{ValidAppIDs.JumptapSiteAlias, "jumptap_site_alias"},
		{ValidAppIDs.KontagentProductionKey, "kontagent_production_key"},
		{ValidAppIDs.KontagentQAKey, "kontagent_qa_key"},
		{ValidAppIDs.LeanPlumDevelopmentKey, "leanplum_development_key"},
		{ValidAppIDs.LeanPlumID, "leanplum_id"},
		{ValidAppIDs.LeanPlumProductionKey, "leanplum_production_key"},
		{ValidAppIDs.MarketplaceSKU, "marketplace_sku"},
		{ValidAppIDs.MarketplaceURL, "marketplace_url"},
		{ValidAppIDs.MillennialMediaBannerID, "millennial_media_banner_id"},
		{ValidAppIDs.MillennialMediaInterstitialID, "millennial_media_interstitial_id"},
		{ValidAppIDs.MillennialMediaTrackingID, "millennial_media_tracking_id"},
		{ValidAppIDs.MoPubBannerID, "mopub_banner_id"},
		{ValidAppIDs.MoPubIncentivizedID, "mopub_incentivized_id"},
		{ValidAppIDs.MoPubInterstitialID, "mopub_interstitial_id"},
		{ValidAppIDs.PackageBundleID, "package_bundle_id"},
		{ValidAppIDs.PlayhavenID, "playhaven_id"},
		{ValidAppIDs.PlayhavenInterstitial, "playhaven_interstitial"},
		{ValidAppIDs.PlayhavenSecret, "playhaven_secret"},
		{ValidAppIDs.PushWooshAppID, "pushwoosh_app_id"},
		{ValidAppIDs.PushWooshProjectID, "pushwoosh_project_id"},
		{ValidAppIDs.SoomlaAppKey, "soomla_app_key"},
		{ValidAppIDs.TapjoyID, "tapjoy_id"},
		{ValidAppIDs.TapjoyPayPerActionIDs, "tapjoy_pay_per_action_ids"},
		{ValidAppIDs.TapjoySdkKey, "tapjoy_sdk_key"},
		{ValidAppIDs.TapjoySecretKey, "tapjoy_secret_key"},
		{ValidAppIDs.TwitterCallbackUrl, "twitter_callback_url"},
		{ValidAppIDs.TwitterConsumerKey, "twitter_consumer_key"},
		{ValidAppIDs.UnityCloudProjectID, "unity_cloud_project_id"},
		{ValidAppIDs.TwitterConsumerSecret, "twitter_consumer_secret"},
		{ValidAppIDs.VungleAppID, "vungle_app_id"},
		{ValidAppIDs.W3iID, "w3i_id"},
		{ValidAppIDs.W3iLegacyID, "w3i_legacy_id"},
	};
	
	/// <summary>
	/// Platform entries searched in list order by get_platform_collection; the first whose name
	/// matches ignoring case is used.
	/// </summary>
	[SerializeField] private List<GDataKeyValuePair> m_platforms_to_app_ids = new List<GDataKeyValuePair>();
	/// <summary>
	/// Serialized label exposed read-only through SpreadsheetName; lookups here do not use it.
	/// </summary>
	[SerializeField] private string m_spreadsheet_name = String.Empty;
	/// <summary>
	/// Default platform for every overload that takes no platform argument. It is hidden in the
	/// Inspector but still serialized, so its value comes from the saved asset.
	/// </summary>
	[HideInInspector][SerializeField] private string m_platform_name = String.Empty;
	
	/// <summary>
	/// Public list of record names for other code to consult; no lookup in this class reads it.
	/// </summary>
	public static readonly List<string> DEPRECATED_APP_ID_NAMES = new List<string>()
	{
		"mopub_id",
		"inmobi_id"
	};

	/// <summary>
	/// If load_asset returns null, the cache stays null, so the next access tries to load again and
	/// the caller receives null. The static accessors below dereference the result directly.
	/// </summary>
	public static AppIDs Instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = load_asset(ASSET_FILE_NAME);
			}
			
			return s_instance;
		}
	}
	
	public string SpreadsheetName
	{
		get
		{
			return m_spreadsheet_name;
		}
	}
	
	public string PlatformName
	{
		get
		{
			return m_platform_name;
		}
	}
	
	/// <summary>
	/// Like every string accessor here, this returns the record's StringID for the current
	/// platform, or null when the platform entry or the record is missing.
	/// </summary>
	public static string AarkiClientSecurityID
	{
		get
		{
			return get_string_id(ValidAppIDs.AarkiClientSecurityID);
		}
	}

	public static string AarkiPlacementID
	{
		get
		{
			return get_string_id(ValidAppIDs.AarkiPlacementID);
		}
	}

	public static string AarkiPostbackSecurityID
	{
		get
		{
			return get_string_id(ValidAppIDs.AarkiPostbackSecurityID);
		}
	}
	
	public static string AdColonyAppID
	{
		get
		{
			return get_string_id(ValidAppIDs.AdColonyAppID);
		}
	}

	/// <summary>
	/// List accessors never return null: a missing platform entry or record yields a new empty
	/// list.
	/// </summary>
	public static List<string> AdColonyV4VZoneID
	{
		get
		{
			return get_string_id_list(ValidAppIDs.AdColonyV4VZoneID);
		}
	}

	public static string AdMobBannerID
	{
		get
		{
			return get_string_id(ValidAppIDs.AdMobBannerID);
		}
	}

	public static string AdMobInterstitialId
	{
		get
		{
			return get_string_id(ValidAppIDs.AdMobInterstitialId);
		}
	}

	public static string AdMobMediationID
	{
		get
		{
			return get_string_id(ValidAppIDs.AdMobMediationID);
		}
	}

	public static string AmazonAppID
	{
		get
		{
			return get_string_id(ValidAppIDs.AmazonAppID);
		}
	}

	public static string AndroidKeyName
	{
		get
		{
			return get_string_id(ValidAppIDs.AndroidKeyName);
		}
	}

	public static string AndroidKeyPassword
	{
		get
		{
			return get_string_id(ValidAppIDs.AndroidKeyPassword);
		}
	}

	public static string AndroidKeystorePassword
	{
		get
		{
			return get_string_id(ValidAppIDs.AndroidKeystorePassword);
		}
	}

	public static string AndroidPublicKey
	{
		get
		{
			return get_string_id(ValidAppIDs.AndroidPublicKey);
		}
	}

	public static string AppleID
	{
		get
		{
			return get_string_id(ValidAppIDs.AppleID);
		}
	}
	
	public static string AppLovinSDKKey
	{
		get
		{
			return get_string_id(ValidAppIDs.AppLovinSDKKey);
		}
	}
	
	public static string AppsFlyerDevelopmentKey
	{
		get
		{
			return get_string_id(ValidAppIDs.AppsFlyerDevelopmentKey);
		}
	}
	
	public static string ChartboostID
	{
		get
		{
			return get_string_id(ValidAppIDs.ChartboostID);
		}
	}

	public static string ChartboostSignature
	{
		get
		{
			return get_string_id(ValidAppIDs.ChartboostSignature);
		}
	}

	public static string CrittercismID
	{
		get
		{
			return get_string_id(ValidAppIDs.CrittercismID);
		}
	}

	public static string CrossPromoAttributionToken
	{
		get
		{
			return get_string_id(ValidAppIDs.CrossPromoAttributionToken);
		}
	}
	
	public static string FacebookCallbackUrl
	{
		get
		{
			return get_string_id(ValidAppIDs.FacebookCallbackUrl);
		}
	}

	public static string FacebookID
	{
		get
		{
			return get_string_id(ValidAppIDs.FacebookID);
		}
	}

	public static string FacebookAudienceNetworkInterstitialID
	{
		get
		{
			return get_string_id(ValidAppIDs.FacebookAudienceNetworkInterstitialID);
		}
	}

	public static string FacebookSecretKey
	{
		get
		{
			return get_string_id(ValidAppIDs.FacebookSecretKey);
		}
	}

	public static string FacebookURLSuffix
	{
		get
		{
			return get_string_id(ValidAppIDs.FacebookURLSuffix);
		}
	}
	
	public static string FlurryID
	{
		get
		{
			return get_string_id(ValidAppIDs.FlurryID);
		}
	}
	
	/// <summary>
	/// A list accessor, so a missing record gives an empty list rather than null.
	/// </summary>
	public static List<string> FlurryVideoPlacementIDs
	{
		get
		{
			return get_string_id_list(ValidAppIDs.FlurryVideoPlacementIDs);
		}
	}
	
	public static string FlurryVideoMediationPlacement
	{
		get
		{
			return get_string_id(ValidAppIDs.FlurryVideoMediationPlacement);
		}
	}

	public static string FyberAppID
	{
		get
		{
			return get_string_id(ValidAppIDs.FyberAppID);
		}
	}
	
	public static string FyberSecurityKey
	{
		get
		{
			return get_string_id(ValidAppIDs.FyberSecurityKey);
		}
	}
	
	public static List<string> GameCenterAchievements
	{
		get
		{
			return get_string_id_list(ValidAppIDs.GameCenterAchievements);
		}
	}

	public static List<string> GameCenterLeaderboards
	{
		get
		{
			return get_string_id_list(ValidAppIDs.GameCenterLeaderboards);
		}
	}
	
	public static string GCMSenderID
	{
		get
		{
			return get_string_id(ValidAppIDs.GCMSenderID);
		}
	}
	
	public static string GooglePlayGamesID
	{
		get
		{
			return get_string_id(ValidAppIDs.GooglePlayGamesID);
		}
	}
	
	/// <summary>
	/// Checks presence first so that a missing record yields String.Empty instead of the null that
	/// get_string_id returns. This resolves the platform and record twice.
	/// </summary>
	public static string GooglePlayGamesWebClientID
	{
		get
		{
			return has_string_id(ValidAppIDs.GooglePlayGamesWebClientID) ?
			   	get_string_id(ValidAppIDs.GooglePlayGamesWebClientID) :
			   	String.Empty;
		}
	}
	
	public static List<string> GooglePlayGamesAchievements
	{
		get
		{
			return get_string_id_list(ValidAppIDs.GooglePlayGamesAchievements);
		}
	}
	
	public static List<string> GooglePlayGamesLeaderboards
	{
		get
		{
			return get_string_id_list(ValidAppIDs.GooglePlayGamesLeaderboards);
		}
	}

	public static string HyprMXDistributorID
	{
		get
		{
			return get_string_id(ValidAppIDs.HyprMXDistributorID);
		}
	}

	public static string HyprMXPropertyID
	{
		get
		{
			return get_string_id(ValidAppIDs.HyprMXPropertyID);
		}
	}

	public static string InMobiAccountID
	{
		get
		{
			return get_string_id(ValidAppIDs.InMobiAccountID);
		}
	}

	public static string InMobiBannerID
	{
		get
		{
			return get_string_id(ValidAppIDs.InMobiBannerID);
		}
	}

	public static string InMobiInterstitialID
	{
		get
		{
			return get_string_id(ValidAppIDs.InMobiInterstitialID);
		}
	}

	public static string InMobiIncentivizedID
	{
		get
		{
			return get_string_id(ValidAppIDs.InMobiIncentivizedID);
		}
	}

	public static string InternalCrossPromotionID
	{
		get
		{
			return get_string_id(ValidAppIDs.InternalCrossPromotionID);
		}
	}
	
	public static string InternalGameID
	{
		get
		{
			return get_string_id(ValidAppIDs.InternalGameID);
		}
	}
	
	public static string IronSourceAppKey
	{
		get
		{
			return get_string_id(ValidAppIDs.IronSourceAppKey);
		}
	}
	
	public static string JumptapAdSpotAlias
	{
		get
		{
			return get_string_id(ValidAppIDs.JumptapAdSpotAlias);
		}
	}
	
	public static string JumptapAlias
	{
		get
		{
			return get_string_id(ValidAppIDs.JumptapAlias);
		}
	}
	
	public static string JumptapSiteAlias
	{
		get
		{
			return get_string_id(ValidAppIDs.JumptapSiteAlias);
		}
	}
	
	public static string KontagentProductionKey
	{
		get
		{
			return get_string_id(ValidAppIDs.KontagentProductionKey);
		}
	}
	
	public static string KontagentQAKey
	{
		get
		{
			return get_string_id(ValidAppIDs.KontagentQAKey);
		}
	}

	public static string LeanPlumID
	{
		get
		{
			return get_string_id(ValidAppIDs.LeanPlumID);
		}
	}

	public static string LeanPlumDevelopmentKey
	{
		get
		{
			return get_string_id(ValidAppIDs.LeanPlumDevelopmentKey);
		}
	}

	public static string LeanPlumProductionKey
	{
		get
		{
			return get_string_id(ValidAppIDs.LeanPlumProductionKey);
		}
	}

	/// <summary>
	/// An instance property, unlike its static neighbours, so it is reached as
	/// AppIDs.Instance.MarketplaceSKU; the lookup itself still goes through the static path and
	/// Instance.PlatformName.
	/// </summary>
	public List<string> MarketplaceSKU
	{
		get
		{
			return get_string_id_list(ValidAppIDs.MarketplaceSKU);
		}
	}

	public static string MarketplaceURL
	{
		get
		{
			return get_string_id(ValidAppIDs.MarketplaceURL);
		}
	}

	public static string MillennialMediaBannerID
	{
		get
		{
			return get_string_id(ValidAppIDs.MillennialMediaBannerID);
		}
	}

	public static string MillennialMediaInterstitialID
	{
		get
		{
			return get_string_id(ValidAppIDs.MillennialMediaInterstitialID);
		}
	}

	public static string MillennialMediaTrackingID
	{
		get
		{
			return get_string_id(ValidAppIDs.MillennialMediaTrackingID);
		}
	}

	public static string MoPubBannerID
	{
		get
		{
			return get_string_id(ValidAppIDs.MoPubBannerID);
		}
	}

	public static string MoPubInterstitialID
	{
		get
		{
			return get_string_id(ValidAppIDs.MoPubInterstitialID);
		}
	}
	
	public static string MoPubIncentivizedID
	{
		get
		{
			return get_string_id(ValidAppIDs.MoPubIncentivizedID);
		}
	}
	
	public static string PackageBundleID
	{
		get
		{
			return get_string_id(ValidAppIDs.PackageBundleID);
		}
	}

	public static string PlayhavenID
	{
		get
		{
			return get_string_id(ValidAppIDs.PlayhavenID);
		}
	}

	public static string PlayhavenInterstitial
	{
		get
		{
			return get_string_id(ValidAppIDs.PlayhavenInterstitial);
		}
	}

	public static string PlayhavenSecret
	{
		get
		{
			return get_string_id(ValidAppIDs.PlayhavenSecret);
		}
	}

	public static string PushWooshAppID
	{
		get
		{
			return get_string_id(ValidAppIDs.PushWooshAppID);
		}
	}

	public static string PushWooshProjectID
	{
		get
		{
			return get_string_id(ValidAppIDs.PushWooshProjectID);
		}
	}

	public static string SoomlaAppKey
	{
		get
		{
			return get_string_id(ValidAppIDs.SoomlaAppKey);
		}
	}
	
	public static string TapjoyID
	{
		get
		{
			return get_string_id(ValidAppIDs.TapjoyID);
		}
	}
	
	public static List<string> TapjoyPayPerActionIDs
	{
		get
		{
			return get_string_id_list(ValidAppIDs.TapjoyPayPerActionIDs);
		}
	}

	public static string TapjoySecretKey
	{
		get
		{
			return get_string_id(ValidAppIDs.TapjoySecretKey);
		}
	}

	public static string TapjoySdkKey
	{
		get
		{
			return get_string_id(ValidAppIDs.TapjoySdkKey);
		}
	}

	public static string TwitterCallbackUrl
	{
		get
		{
			return get_string_id(ValidAppIDs.TwitterCallbackUrl);
		}
	}

	public static string TwitterConsumerKey
	{
		get
		{
			return get_string_id(ValidAppIDs.TwitterConsumerKey);
		}
	}

	public static string TwitterConsumerSecret
	{
		get
		{
			return get_string_id(ValidAppIDs.TwitterConsumerSecret);
		}
	}

	public static string UnityCloudProjectID
	{
		get
		{
			return get_string_id(ValidAppIDs.UnityCloudProjectID);
		}
	}

	public static string W3iID
	{
		get
		{
			return get_string_id(ValidAppIDs.W3iID);
		}
	}

	public static string W3iLegacyID
	{
		get
		{
			return get_string_id(ValidAppIDs.W3iLegacyID);
		}
	}
	
	public static string VungleAppID
	{
		get
		{
			return get_string_id(ValidAppIDs.VungleAppID);
		}
	}
	
	/// <summary>
	/// Checks the map before indexing, so an unmapped enum gives String.Empty instead of throwing.
	/// </summary>
	public static string get_app_id_name_by_enum (ValidAppIDs app_id)
	{
		if (APP_ID_ENUMS_TO_NAMES.ContainsKey(app_id))
		{
			return APP_ID_ENUMS_TO_NAMES[app_id];
		}
		
		return String.Empty;
	}

	/// <summary>
	/// Overloads without a platform pass Instance.PlatformName. For example, with PlatformName
	/// "android" and an entry named "Android", get_string_id("package_bundle_id") matches a record
	/// named "Package_Bundle_ID", because both comparisons ignore case, and returns its StringID.
	/// </summary>
	public static string get_string_id(ValidAppIDs id)
	{
		return get_string_id(id, Instance.PlatformName);
	}
	
	public static string get_string_id(string id_name)
	{
		return get_string_id(id_name, Instance.PlatformName);
	}
	
	/// <summary>
	/// Returns null when the platform entry or the record is absent, otherwise StringID. The
	/// record's Type is not checked here.
	/// </summary>
	public static string get_string_id(ValidAppIDs id, string platform)
	{
		var app_id = Instance.get_app_id_by_enum(id, platform);
		return app_id == null ? null : app_id.StringID;
	}
	
	public static string get_string_id(string id_name, string platform)
	{
		var app_id = Instance.get_app_id_by_name(id_name, platform);
		return app_id == null ? null : app_id.StringID;
	}
	
	/// <summary>
	/// True whenever a record exists for the name on the platform, whatever its Type or value.
	/// </summary>
	public static bool has_string_id (ValidAppIDs id)
	{
		return has_string_id(id, Instance.PlatformName);
	}
	
	public static bool has_string_id(string id_name)
	{
		return has_string_id(id_name, Instance.PlatformName);
	}
	
	public static bool has_string_id (ValidAppIDs id, string platform)
	{
		var app_id = Instance.get_app_id_by_enum(id, platform);
		return app_id != null;
	}
	
	public static bool has_string_id(string id_name, string platform)
	{
		var app_id = Instance.get_app_id_by_name(id_name, platform);
		return app_id != null;
	}
	
	public static List<string> get_string_id_list(ValidAppIDs id)
	{
		return get_string_id_list(id, Instance.PlatformName);
	}
	
	public static List<string> get_string_id_list(string id_name)
	{
		return get_string_id_list(id_name, Instance.PlatformName);
	}
	
	/// <summary>
	/// A missing platform entry or record gives a new empty list; otherwise the record's
	/// StringListID is returned without checking its Type.
	/// </summary>
	public static List<string> get_string_id_list(ValidAppIDs id, string platform)
	{
		var app_id = Instance.get_app_id_by_enum(id, platform);
		return app_id == null ? new List<string>() : app_id.StringListID;
	}
	
	public static List<string> get_string_id_list(string id_name, string platform)
	{
		var app_id = Instance.get_app_id_by_name(id_name, platform);
		return app_id == null ? new List<string>() : app_id.StringListID;
	}
	
	/// <summary>
	/// Instance-level counterparts that default to this object's own PlatformName rather than going
	/// through the static Instance.
	/// </summary>
	public AppID get_app_id_by_name(string app_id_name)
	{
		return get_app_id_by_name(app_id_name, PlatformName);
	}
	
	public AppID get_app_id_by_enum(ValidAppIDs id)
	{
		return get_app_id_by_enum(id, PlatformName);
	}
	
	/// <summary>
	/// Resolves the platform entry first and returns null if it is absent, so callers cannot tell
	/// an unknown platform from an unknown record name.
	/// </summary>
	public AppID get_app_id_by_name(string app_id_name, string platform)
	{
		var platform_collection = get_platform_collection(platform);
		return platform_collection == null ? null : platform_collection.find_id_by_name(app_id_name);
	}
	
	public AppID get_app_id_by_enum(ValidAppIDs id, string platform)
	{
		var platform_collection = get_platform_collection(platform);
		return platform_collection == null ? null : platform_collection.find_id_by_enum(id);
	}
	
	/// <summary>
	/// Returns null when the current platform has no entry, but an empty list when the entry exists
	/// and holds none of the mapped records. Results follow the enum's declaration order.
	/// </summary>
	public List<ValidAppIDs> get_app_id_enums_for_current_platform()
	{
		var platform_collection = get_platform_collection(PlatformName);
		if(platform_collection == null)
		{
			return null;
		}
		
		List<ValidAppIDs> return_list = new List<ValidAppIDs>();
		
		foreach(ValidAppIDs id in Enum.GetValues(typeof(ValidAppIDs)))
		{
			// Skipped before lookup because find_id_by_enum indexes the name map directly.
			if(id == ValidAppIDs.InvalidAppID)
			{
				continue;
			}
			
			//make sure this platform has a value for this id
			AppID app_id = platform_collection.find_id_by_enum(id);
			if(app_id != null)
			{
				return_list.Add(id);
			}
		}
		
		return return_list;
	}

	/// <summary>
	/// Null when the current platform has no entry; otherwise the freshly built name-to-value map
	/// from that platform's collection.
	/// </summary>
	public Dictionary<string, object> get_all_available_ids()
	{
		var platform_collection = get_platform_collection(PlatformName);
		return platform_collection == null ? null : platform_collection.get_all_available_ids();
	}
	
	private PlatformAppIDCollection get_platform_collection(string platform_name)
	{
		// Case-insensitive match on the entry name; when several entries match, List.Find returns
		// the first.
		var key_value_pair = m_platforms_to_app_ids.Find(x => x.m_platform_name.Equals(platform_name, StringComparison.OrdinalIgnoreCase));
		
		if (key_value_pair != null)
		{
			return key_value_pair.m_app_ids;
		}
		
		//fall-through case
		return null;
	}
	
	/// <summary>
	/// Because of the Conditional attributes, calls to this method are compiled only into code
	/// built with DEBUG or UNITY_EDITOR defined. Replacing the cache redirects every static
	/// accessor to the given object, for example one returned by load_asset with another resource
	/// name.
	/// </summary>
	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void set_instance(AppIDs instance)
	{
		s_instance = instance;
	}
	
	/// <summary>
	/// Usable for any resource name, not just the default asset, and it does not touch the static
	/// cache.
	/// </summary>
	public static AppIDs load_asset(string asset_file_name)
	{
		AppIDs ret_val = null;
		
		// The as-cast makes a missing resource, or one of another type, come back as null.
		ret_val = Resources.Load(asset_file_name) as AppIDs;
		
		if(ret_val == null)
		{
			return null;
		}
		
		// Sorts each platform's records by name on every call, including calls made outside
		// Instance.
		foreach(GDataKeyValuePair pair in ret_val.m_platforms_to_app_ids)
		{
			pair.m_app_ids.sort_collection_by_name();
		}
		
		return ret_val;
	}
}
