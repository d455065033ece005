using System;
using System.Collections.Generic;
using UnityEngine;

//! This is a relay class for communiciating with the Sweepstakes server instances.
//! Instead of directly accessing the instance of this class, you should use
//! Sweepstake::SweepstakeManager, which will setup a lot of required values
//! before sending off the request to the servers.
/**
 * \ingroup Networking
 */
public class SweepstakesApiRelay : GCServerRelay
{
    //! \cond Read above about Sweepstake::SweepstakeManager


    //! The key for the vendor id
    private const string KEY_VENDOR_ID = "vendor_id";

    //! The key for the advertiser id
    private const string KEY_ADVERTISER_ID = "advertiser_id";

    //! The key for the player's session token
    private const string KEY_SESSION_TOKEN = "session_token";

    //! deprecated.
    private const string KEY_GC_ID = "gc_id"; 

    //! The key for passing the requested action to the server.
    private const string KEY_ACTION = "action";

    //! The key for the error status area of the response data
    protected const string KEY_ERROR = "err";

    //! The key for the error code field
    protected const string KEY_ERROR_CODE = "code";

    //! The key for the developer message field
    protected const string KEY_ERROR_MSG = "message";

    //! This ia a list of possible error codes that might be identified in the
    //! response data returned by the server.
    public enum ErrorCode
    {
        //! This signifies that there was no error.
        None = 0,

        /*! This indicates that there was a server error selecting events.
         */
        ServerError = 1,

        /*! An attempt was made to request an action that requires a security
         * nonce.
         */
        MissingNonce = 2,

        /*! No key was supplied for a client that is attempting to validate.
         */
        MissingKey = 3,

        /*! The app_id for the request was either not supplied, or supplied as
         * a value that does not match any existing app.
         */
        MissingAppID = 4,
          
        /*! Invalid post data was supplied with the request.
         */
        InvalidPostData = 5,
          
        /*! This indicates a bad key was supplied.
         */
        InvalidKey = 6,
          
        /*! This indicates that there was an invalid nonce supplied for an
         * action that requires a nonce.
         */
        InvalidNonce = 7, 
          
        /*! No app_id was supplied, or null/empty parameter was supplied.
         */
        InvalidAppID = 8,

        /*! A null/empty device id (vendor_id) was supplied for a player
         * check-in request.
         */
        MissingDeviceID = 9,
          
        /*! This is not currently being used, but it is meant to indicate a
         * missing database entry)
         */
        DatabaseError = 10,
          
        /*! This indicates that the client request was missing some required
         * data.
         */
        MissingData = 11,

        /*! This happens when the client supplied some data that was in an
         * incorrect format.
         */
        InvalidData = 12,
          
        /*! This error happens when the user is looking for something the
         * server is currently not supporting.
         */
        InvalidOperation = 13,

        /*! This error occurs when the user_id on the client doesn't match up with anything in our database.
         */
        InvalidUser = 15,

        //! Specific Account Code Errors
        ExpiredSessionToken = 16,
        /// <summary>
        /// The codes are not contiguous: UnknownError is 100, the sweepstake codes start at 1001
        /// and the system codes at 2000. A server value outside these names still casts, but
        /// matches no member.
        /// </summary>
        InvalidSessionToken = 17,

        //! Sweepstake Specific Codes.
        UsedEntry = 1001,
        MaxedEntries = 1002,
        ExpiredEntry = 1003,       
        ExpiredSweepstake = 1004,
          
        //! System Availability Errors
        SystemDisabled = 2000,
        SystemInaccessible = 2001,
          
        //! Acknowledgement Errors
        AcknowledgeFailed = 2002,

        //! Unknown Error
        UnknownError = 100
    }

    //! \endcond



    //! The url used for all secure pings to the Sweepstakes servers in production.
    public const string PRODUCTION_URL_SECURE = "gcs://core.studio.example/core.php";

    //! The url used for all secure pings to the Sweepstakes servers in development.
    public const string DEVELOPMENT_URL_SECURE = "gcs://core-dev.studio.example/core.php";



    //! This event is called when a networking message is sent by the client.
    public static event Action<NetworkMessage> on_message_sent_event = null;

    //! This event is called when a networking message is received by the client.
    public static event Action<NetworkMessage> on_message_received_event = null;


    //! The name of the action being requested.
    public string Action { get; private set; }

    //! The data (if any) returned with the response.
    public Dictionary<string,object> ResponseData { get; private set; }

    //! The error code for communication response data.  This will be
    //! ErrorCode.None if the response was successful.
    public ErrorCode ResponseErrorCode { get; private set; }

    //! The accompaning error message for the ResponseErrorCode value.
    public string ResponseErrorMessage { get; private set; }

    //! The time when the call was sent. Used in logging.
    public double SendTime { get; private set; }


    //! Connection url address for communication.
    private static string s_url = string.Empty;

    //! Connection url address for communication (secure).
    private static string s_secure_url = string.Empty;

    /// <summary>
    /// Dispatch for the non-secure URL, set by set_url.
    /// </summary>
    private static Dispatch s_dispatch = null;

    //! Dispatch for the secure URL, set by set_secure_url.
    private static Dispatch s_secure_dispatch = null;

    //! Used for unit testing for representing the entire response data.
    private static Dictionary<string,object> m_unit_test_response_data = null;

    //! if the call is to be encrypted or not.
    private bool m_encrypted = false;

    //! The data to post to the server with the request.
    private Dictionary<string, object> m_server_data = new Dictionary<string, object>();
        
    //! \cond SweepstakesManager
    //! This is a relay class for communiciating with the Sweepstakes server
    //! instances.  Instead of directly accessing the instance of this class,
    //! you should then Sweestakes::SweepstakeManager, which will setup a lot
    //! of required values before sending off the request to the servers.
    //! \param encrypted Whether or not the connection should use SSL.
    public SweepstakesApiRelay(Dictionary<string,object> base_server_data, 
        bool encrypted, bool requires_nonce = false)
    {
        // A fresh relay reports success until a response says otherwise.
        ResponseErrorCode = ErrorCode.None;
        ResponseErrorMessage = string.Empty;
        
        // The caller's dictionary is kept, not copied. send() later adds the nonce to it, so the
        // caller sees that change.
        m_server_data = base_server_data;
        m_encrypted = encrypted;
        RequiresNonce = requires_nonce;
    }

    /// <summary>
    /// Setting this makes send() answer locally from this dictionary and forces the debug connected
    /// state. Clearing it to null clears that override.
    /// </summary>
    public static Dictionary<string, object> UnitTestResponseData
    {
        get
        {
            return m_unit_test_response_data;
        }
        set
        {
            if(value != null)
            {
                NetworkStateManager.DebugConnectedState = true;
            }
            else
            {
                NetworkStateManager.DebugConnectedState = null;
            }

            m_unit_test_response_data = value;
        }
    }
    
    //! Returns either the secure or non secure url depending on if the relay
    //! requires an authentication nonce get uses a nonce or not.
    public string get_url()
    {
    	// Nonce relays use the secure URL and all others use the plain one. Each URL is
    	// initialised lazily on first request.
    	if (RequiresNonce == false)
    	{
    		// The non-nonce requests will not ever require a nonce and as such
    		// we will want to default to that url.
    		if (String.IsNullOrEmpty(s_url))
    		{
    			SweepstakesApiRelay.set_url();
    		}

    		return s_url;
    	}
    	else
    	{
    		// The nonce requests will always require a nonce and as such
    		// we will want to default to the secure url.
    		if (String.IsNullOrEmpty(s_secure_url))
    		{
    			SweepstakesApiRelay.set_secure_url();
    		}

    		return s_secure_url;
    	}
    }
        
    //! Sets the url used for all non-secure pings to the sweepstakes servers.
    //! It will default to the production server if the supplied parameter is
    //! null or an empty string.
    public static void set_url(string new_url = "")
    {
        // Re-setting the same custom URL is a no-op. An empty argument always falls through and
        // rebuilds the dispatch.
        if (!String.IsNullOrEmpty(new_url) && (s_url == new_url))
        {
            return;
        }

        if (String.IsNullOrEmpty(new_url))
        {
            //Our URL wasn't custom, so set it to the appropriate domain.
            s_url = Debug.isDebugBuild ? ABVariables.SWEEPSTAKES_DEVELOPMENT_URL.Value : ABVariables.SWEEPSTAKES_PRODUCTION_URL.Value; 
        }
        else
        {
            s_url = new_url;
        }
        
        // The comparison is against the default value, so an A/B-served URL that differs from the
        // default still triggers the debug alert.
        string default_url = Debug.isDebugBuild ? ABVariables.SWEEPSTAKES_DEVELOPMENT_URL.DefaultValue : ABVariables.SWEEPSTAKES_PRODUCTION_URL.DefaultValue;
        if(s_url != default_url)
        {
            TextAlertDisplay.Instance.display_debug_alert("SweepstakesApiRelay Custom URL: " + s_url);
        }

        // Reconnecting replaces only the non-secure dispatch.
        s_dispatch = Dispatch.connect(s_url, string.Empty);
    }

    //! Sets the url used for all secure pings to the sweepstakes servers.
    //! It will default to the production server if the supplied parameter is
    //! null or an empty string.
    public static void set_secure_url(string new_url = "")
    {
        if (!String.IsNullOrEmpty(new_url) && (s_secure_url == new_url))
        {
            return;
        }

        if (String.IsNullOrEmpty(new_url))
        {
            s_secure_url = Debug.isDebugBuild ? DEVELOPMENT_URL_SECURE : PRODUCTION_URL_SECURE;
        }
        else
        {
            s_secure_url = new_url;
        }
        
        // The alert fires only when the secure URL differs from the built-in constant for this
        // build type.
        string default_url = Debug.isDebugBuild ? DEVELOPMENT_URL_SECURE : PRODUCTION_URL_SECURE;
        if(s_secure_url != default_url)
        {
            TextAlertDisplay.Instance.display_debug_alert("SweepstakesApiRelay Custom Secure URL: " + s_secure_url);
        }

        s_secure_dispatch = Dispatch.connect(s_secure_url, string.Empty);
    }

    Dispatch get_dispatch()
    {
        // Nonce relays use the secure dispatch and all others use the plain one.
        if (RequiresNonce)
        {
            if (s_secure_dispatch == null)
            {
                s_secure_dispatch = Dispatch.connect(get_url(), string.Empty);
            }

            return s_secure_dispatch;
        }

        if(s_dispatch == null)
        {
            s_dispatch = Dispatch.connect(get_url(), string.Empty);
        }

        return s_dispatch;
    }

    //! Sends a request to the server.
    public override void send()
    {
        object action;
        // Action is null when the data has no "action" entry or when that value is not a string.
        this.m_server_data.TryGetValue(KEY_ACTION, out action);
        Action = action as string;

        if (RequiresNonce)
        {
            // Without a nonce, this call only starts the nonce request and returns without
            // sending. Unit-test data skips that round trip.
            if (String.IsNullOrEmpty(Nonce) && UnitTestResponseData == null)
            {
                // Need to get a nonce before being able to use this action.
                get_nonce(Action);
                return;
            }
            else
            {
                // Nonce was already acquired, or for a unit test.
                m_server_data[NONCE_KEY] = Nonce;
            }
        }

        // The sent-message log is built before the dispatch check, so listeners hear of the send
        // even if nothing goes out.
        NetworkMessage networkMessage = new NetworkMessage() { MessageType = NetworkMessage.NetworkMessageType.Send, MessageName = Action, MessageJSON = JSONUtility.encode_json(m_server_data), MessageSource = "SweepstakesApi", MessageStatus = NetworkMessage.NetworkMessageStatus.Sent, Time = DateTime.Now };
        if (on_message_sent_event != null)
        {
            on_message_sent_event(networkMessage);
        }

        // realtimeSinceStartup is read here and again on response to work out the response time in
        // the log.
        SendTime = Time.realtimeSinceStartup;

        Dispatch dispatch = get_dispatch();

        // With no dispatch, callers still get the finished event. ResponseErrorCode stays None in
        // that case.
        if (dispatch == null)
        {
            //Calling this to suppress Unit Test Errors for event being enabled and never called because the events don't depend on a network connection.
            invoke_on_call_finished_event();
            return;
        }

        if (UnitTestResponseData != null)
        {
            // There are unit tests, copy the top level dictionary.
            // Not a deep copy (just contents are copied, not inner dictionaries).
            // I think that is acceptable since they should not be changed by
            // unit tests after they are given to us.
            this.process_server_response(new Dictionary<string,object>(UnitTestResponseData));
        }
        else
        {
            set_dispatch_controls(dispatch);
            dispatch.send(m_server_data, process_server_response);
        }
    }

    //! See the associated delegate definition for more information.
    //! \see Dispatch::OnResponseCallbackDelegate
    protected override void process_server_response(Dictionary<string,object> response_data)
    {
        // Any debug connected state forced through UnitTestResponseData is cleared once a response
        // arrives.
        NetworkStateManager.DebugConnectedState = null;

        // Log the network response message.
        double ResponseTime = (Time.realtimeSinceStartup - this.SendTime) * 1000.0f;
        NetworkMessage networkMessage = new NetworkMessage() { MessageType = NetworkMessage.NetworkMessageType.Receive, MessageName = Action, MessageJSON = JSONUtility.encode_json(response_data), MessageSource = "SweepstakesApi", MessageStatus = NetworkMessage.NetworkMessageStatus.Sent, Time = DateTime.Now, ResponseTime = ResponseTime };
        if (on_message_received_event != null)
        {
            on_message_received_event(networkMessage);
        }

        // Pull out binary response data if there is any.
        object response_data_obj;
        if (response_data.TryGetValue(DATA_KEY, out response_data_obj))
        {
            // If the data entry is not a dictionary, the cast yields null, which the next check
            // replaces.
            ResponseData = response_data_obj as Dictionary<string,object>;
        }

        // ResponseData is never null after this point, so callers can index into it without a null
        // check.
        if (ResponseData == null)
        {
            ResponseData = new Dictionary<string,object>();
        }

        // Try and process it
        object response_error;
        response_data.TryGetValue(KEY_ERROR,out response_error);

        var error_data_object = response_error as Dictionary<string,object>;

        // An error block takes priority over the success flag. The code and message come from the
        // server.
        if (error_data_object != null)
        {
            ResponseErrorCode = (ErrorCode)error_data_object[KEY_ERROR_CODE];
            ResponseErrorMessage = error_data_object[KEY_ERROR_MSG] as string;
            invoke_on_call_finished_event();
            return;
        }

        // A reply with no error block and a false success flag is reported as UnknownError (100).
        if ((bool)response_data[SUCCESS_KEY] == false)
        {
            ResponseErrorCode = ErrorCode.UnknownError;
            ResponseErrorMessage = "Unknown Error";
            invoke_on_call_finished_event();
            return;
        }

        // Every path ends by raising the finished event exactly once.
        invoke_on_call_finished_event();
    }



    private void set_dispatch_controls(Dispatch dispatch)
    {
        // Sweepstakes calls use system version 2, while Social API relays set 1.
        dispatch.set_control("GCServerCallSystemVersion", 2);
        // The encryption flag comes from the constructor argument.
        dispatch.set_control("GCServerCallEncryptionFlag", m_encrypted); //Need https ping.
    }

    //! Adds the vendor_id and session_token fields to the supplied data. Also adds the advertiser_id to the supplied data if it's available.
    public static void add_required_data_fields(Dictionary<string,object> data)
    {
        // Each field is overwritten by key. The three values are read at call time, so a session
        // token refreshed later needs this to be called again.
        data[KEY_ADVERTISER_ID] = UserIDs.get_user_id(UserIDType.AdvertiserID);
        data[KEY_VENDOR_ID] = UserIDs.get_user_id(UserIDType.DeviceID);
        data[KEY_SESSION_TOKEN] = Singleton<AccountsManager>.Instance.SessionToken;
    }

    //! \endcond
}
