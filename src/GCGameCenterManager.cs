/*
 * Tracks one app-wide Game Center sign-in in static state and reports its progress through static
 * events. login starts the platform authentication, and a failed result raises the failed event.
 * Success is recorded only when authentication_info_retrieval_finished later receives non-empty
 * data. That call sets the authenticated flag, stores the data as the session token, raises the
 * complete event and records a metric. initialize, login and logout return early outside iOS, and
 * IsLoggedIn is false there.
 */
using System;
using System.Collections.Generic;
using AOT;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// This class manages logging in the user to the game's server via their
/// game center ID.
/// </summary>
public class GCGameCenterManager : ScriptableObject
{
    // Constants
    public const string GAMES_MANAGER_NAME = "GCGameCenterManager";

    // Public events
    public static event Action on_initialize_complete_event = null;
    public static event Action on_login_attempt_event = null;
    public static event Action on_login_complete_event = null;
    public static event Action on_login_failed_event = null;
    public static event Action on_logout_complete_event = null;

    // Metrics keys
    private const string METRIC_SUBTYPE_1_SOCIAL = "Social";
    private const string METRIC_SUBTYPE_2_GAME_CENTER = "GameCenter";

    private const string METRIC_ADDITIONAL_DATA_KEY = "AdditionalData";

    // Public Properties

    public static bool IsInitialized { get; private set; }

    /// <summary>
    /// True only on iOS with a network connection and a finished sign-in, so losing the connection
    /// reports logged out without clearing the stored flag. UserID, UserName and SessionToken all
    /// fall back to empty strings whenever this is false.
    /// </summary>
    public static bool IsLoggedIn
    {
        get
        {
            if (!Platforms.IsiOS)
                return false;

            if (!NetworkStateManager.isConnected)
                return false;

            return s_is_authenticated;
        }
    }

    public static string UserID
    {
        get
        {
            return IsLoggedIn ? Social.localUser.id : string.Empty;
        }
    }

    public static string UserName
    {
        get
        {
            return IsLoggedIn ? Social.localUser.userName : string.Empty;
        }
    }

    public static string SessionToken
    {
        get
        {
            return IsLoggedIn ? s_session_token : string.Empty;
        }
        private set
        {
            s_session_token = value;
        }

    }

    // Public methods

    public static void initialize(bool automatic_signin = true)
    {
        // A skipped automatic sign-in ends as a failed login, so an adapter waiting on it stops waiting.
        if ((!Platforms.IsiOS || IsInitialized) && automatic_signin && null != on_login_failed_event)
            on_login_failed_event();

        if (!Platforms.IsiOS)
            return;

        if (IsInitialized)
            return;

        // The sign-in runs before IsInitialized is set, but login only starts authentication, so
        // on_initialize_complete_event does not report the sign-in outcome.
        if (automatic_signin)
        {
            GCGameCenterManager.login();
        }

        IsInitialized = true;
        if (null != on_initialize_complete_event)
            on_initialize_complete_event();
    }

    public static void login()
    {
        if (!Platforms.IsiOS)
        {
            return;
        }

        if (null != on_login_attempt_event)
            on_login_attempt_event();

        Social.localUser.Authenticate(on_login_complete);
    }

    public static void logout()
    {
        if (!Platforms.IsiOS)
        {
            return;
        }

        // Only the flag is cleared. The stored token stays, but SessionToken reports empty because
        // IsLoggedIn is now false.
        s_is_authenticated = false;

        if (null != on_logout_complete_event)
            on_logout_complete_event();
    }

    /// <summary>
    /// A successful result does nothing here; the logged-in state is set only by
    /// authentication_info_retrieval_finished.
    /// </summary>
    private static void on_login_complete(bool result)
    {
        // Authentication process failed
        if (!result)
        {
            if (null != on_login_failed_event)
                on_login_failed_event();

            return;
        }
    }

    /// <summary>
    /// The attribute lets native code invoke this as an Action&lt;string&gt; callback. Empty or
    /// null data counts as a failed login.
    /// </summary>
    [MonoPInvokeCallback(typeof(Action<string>))]
    public static void authentication_info_retrieval_finished(string json_data)
    {
        if (string.IsNullOrEmpty(json_data))
        {
            if (null != on_login_failed_event)
                on_login_failed_event();

            return;
        }

        s_is_authenticated = true;

        SessionToken = json_data;

        if (null != GCGameCenterManager.on_login_complete_event)
            GCGameCenterManager.on_login_complete_event();

        // Records a metric with the user id, serialized as JSON, under the additional-data key.
        // This happens after listeners of the complete event have already been notified.
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("UserId", Social.localUser.id);
        Metrics.track_event(new MetricEventData("Connect", "CyleBex", METRIC_SUBTYPE_1_SOCIAL, METRIC_SUBTYPE_2_GAME_CENTER, new Dictionary<string, string>() { { METRIC_ADDITIONAL_DATA_KEY, map.to_json() } }), MetricsLevel.High, false);
    }

    private static bool s_is_authenticated = false;
    private static string s_session_token = string.Empty;
}
