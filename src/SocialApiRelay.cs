using System;
using System.Collections.Generic;
using UnityEngine;

//! This is relay class for communicating with the Social API server instances.
//! Do not instantiate this class.  It's meant to provide basic networking
//! setup functionality for the SocialApi relay sub classes.
//! \ingroup Networking
public abstract class SocialApiRelay : GCServerRelay
{
    //! The url to connect to when communicating with the Social API servers in production environments.
    protected const string PRODUCTION_URI = "gcs://socialapi.studio.example/";
    //! The url to connect to when communicating with the Social API servers in development environments.
    protected const string DEV_URI        = "gcs://socialapi-dev.studio.example/";
    
    //! Points to the C3 entryway .php used for the request
    private const string POST_PATH = "cloud_data.php";
        
    //! The key for the device's advertising ID.
    protected const string ADVERTISING_ID_KEY    = "AdvertiserId";
    //! The key for the device's vendor ID (aka vendor ID).
    protected const string VENDOR_ID_KEY    = "VendorId";
    //! The key for the player id for the player on the device.
    protected const string PLAYER_ID_KEY  = "PlayerId";
    //! The key for the secondary player ids the player on the device.
    protected const string SECONDARY_PLAYER_IDS_KEY = "SecondaryPlayerIds";
    //! The key for the server timestamp of the request.
    protected const string SERVER_TIME_KEY  = "Timestamp";
    //! The key for the action being performed.
    protected const string ACTION_KEY      = "ActionType";
    //! The key for the game build version.
    protected const string BUILD_KEY       = "Build";
    
    // Every Social API request will default to sending the GC User ID in the POST Header now
    protected const string REQUIRE_GCUSER_KEY = "ru";
    
    //! Data sent to the server to identify the player.
    public string PlayerId { get; protected set; }
    //! This is a list of player ids for the player in secondary networks.
    public Dictionary<string,string> SecondaryPlayerIds { get; protected set; }
    
    protected virtual Dispatch get_dispatch()
    {
        // The dispatch is static, so every SocialApiRelay subclass shares one connection, and the
        // dev/production choice is made only once, on first use.
        if(s_dispatch == null)
        {                
            string url = Debug.isDebugBuild ? DEV_URI : PRODUCTION_URI;
            url += POST_PATH;
            
            // After this, s_dispatch is never null, so later calls reuse this connection even if
            // the build type were to differ.
            s_dispatch = Dispatch.connect(url, string.Empty);
        }

        return s_dispatch;
    }

    /**
     * Contructs a base network call.
     */
    protected SocialApiRelay()
    {
    }

    //! \returns The basic data needed for every call.
    protected Dictionary<string, object> get_base_data_dictionary()
    {
        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { BUILD_KEY, AppInfo.Instance.Version },
        };
        
        return data;
    }
    
    //! \returns The basic server data needed for every call.
    protected Dictionary<string, object> get_base_server_data_dictionary()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Identifiers are overwritten by key, so callers can merge this dictionary without
        // duplicate-key exceptions.
        data[ADVERTISING_ID_KEY] = DeviceUtilities.AdvertiserID;
        data[VENDOR_ID_KEY] = DeviceUtilities.get_vendor_id();
        data[SERVER_TIME_KEY] = DateTimeUtilities.get_epoch_utc_timestamp();

        // PlayerId is left out entirely when null or empty instead of being sent as a blank value.
        if(!string.IsNullOrEmpty(PlayerId))
        {
            data[PLAYER_ID_KEY] = PlayerId;
        }
        
        // A non-null dictionary always produces the key, even with an empty list when every entry
        // is skipped.
        if(SecondaryPlayerIds != null)
        {
            List<string> secondary_player_ids = new List<string>();
            
            foreach(KeyValuePair<string, string> kvp in SecondaryPlayerIds)
            {
                // Entries with an empty network name or id are dropped so the server never
                // receives a half-formed "_id" or "name_" token.
                if(string.IsNullOrEmpty(kvp.Key) || string.IsNullOrEmpty(kvp.Value))
                {
                    continue;
                }
                
                // Each entry is flattened to "key_value". For example, key "fb" and value "123"
                // become "fb_123".
                secondary_player_ids.Add(kvp.Key + "_" + kvp.Value);
            }
            
            data[SECONDARY_PLAYER_IDS_KEY] = secondary_player_ids;
        }
        
        return data;
    }

    //! Sets a number of controls that will be used for dispatches for these relays.
    //! \param dispatch The instance of Dispatch that will be connected to the Social API servers.
    protected void set_social_api_dispatch_controls(Dispatch dispatch)
    {
        var headers = new Dictionary<string, object>();
        // This flag goes into the query params control so every Social API call asks for the GC
        // user id to be included.
        headers[REQUIRE_GCUSER_KEY] = true;

        // Both controls must be set on the dispatch before a send for them to apply to that
        // request.
        dispatch.set_control("GCServerCallQueryParams", headers);
        dispatch.set_control("GCServerCallSystemVersion", 1);
    }

    private static Dispatch s_dispatch = null;
}
