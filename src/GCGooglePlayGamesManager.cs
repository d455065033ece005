/*
 * Wraps the Google Play Games platform as a ScriptableObject singleton loaded from Resources.
 * initialize configures and activates the platform, then either loads data or tries an automatic
 * sign-in. A silent login that fails is retried once with the sign-in UI. A successful login loads
 * the current user and friends, and static events report each stage to listeners such as the
 * account adapter. A PlayerPrefs flag remembers whether automatic sign-in should be tried, and
 * resuming the app reloads data at most once per SECONDS_BETWEEN_DATA_REQUESTS.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GCGooglePlayGamesManager : ScriptableObject
{
    public const string GAMES_MANAGER_NAME = "GCGooglePlayGamesManager";
    public const string GAMES_MANAGER_ASSET_PATH = "Assets/Resources/GCGooglePlayGamesManager.asset";

    private const float SECONDS_BETWEEN_DATA_REQUESTS = 10.0f;

    /// <summary>
    /// Stores 1 after a successful login and 0 after a logout or failed login. initialize reads it
    /// with a default of 1, so a fresh install tries automatic sign-in.
    /// </summary>
    private const string AUTO_SIGN_IN_AVAILABLE_SAVE_KEY = "GCGooglePlayGamesManager.AutoSignInAvailable";

    public static event Action on_initialize_complete_event;
    public static event Action on_login_attempt_event;
    public static event Action on_login_complete_event;
    public static event Action on_login_failed_event;
    public static event Action on_logout_complete_event;
    public static event Action<GCGooglePlayGamesFriend> on_friend_loaded_event;
    public static event Action on_friends_loaded_event;
    public static event Action<GCGooglePlayGamesFriend> on_current_user_updated_event;

    public bool EnableLocalRequestForUpload { get; set; }
    public bool FriendsLoaded { get; private set; }
    public bool IsInitialized { get; private set; }

    public bool IsLoggedIn
    {
        get
        {
            // The checks run in order, and the platform is queried only when none of the cheaper
            // ones returns false.
            if (Platforms.IsAmazon) 
            {
                return false;
            }

            if (Platforms.IsiOS)
            {
                return false;
            }

            if (!NetworkStateManager.isConnected)
            {
                return false;
            }

            if (CurrentUser == null)
            {
                return false;
            }

            return PlayGamesPlatform.Instance.IsAuthenticated();
        }
    }

    public GCGooglePlayGamesFriend CurrentUser
    {
        get
        {
            return m_current_user;
        }
    }

    public List<GCGooglePlayGamesFriend> Friends
    {
        get
        {
            return m_friends;
        }
    }

    public List<string> FriendIds
    {
        get
        {
            // Builds a new list on each call, so changing the result does not affect Friends.
            return Friends.Select((GCGooglePlayGamesFriend friend) => { return friend.Id; }).ToList();
        }
    }

    [SerializeField] private Texture2D m_default_user_picture;
    public Texture2D DefaultUserImage
    {
        get
        {
            return m_default_user_picture;
        }
    }

    private GCGooglePlayGamesFriend m_current_user;
    private List<GCGooglePlayGamesFriend> m_friends = new List<GCGooglePlayGamesFriend>();
    /// <summary>
    /// Starts at DateTime's default (its minimum value), so the first resume check always passes
    /// the 10-second throttle.
    /// </summary>
    private DateTime m_last_data_request = new DateTime();

    private static GCGooglePlayGamesManager s_instance = null;
    public static GCGooglePlayGamesManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Returns null when no asset named GAMES_MANAGER_NAME exists in a Resources
                // folder. A null result is not cached, so the load is retried on the next access.
                s_instance = Resources.Load(GAMES_MANAGER_NAME) as GCGooglePlayGamesManager;
            }

            return s_instance;
        }
    }

    public void initialize(bool automatic_signin = true, bool enable_cloud_save = false, bool enable_logging = false)
    {
        // A repeat call does not subscribe to resume again or rebuild the configuration. It only
        // reports a skipped automatic sign-in.
        if (IsInitialized)
        {
            end_skipped_login(automatic_signin);
            return;
        }

        if (Platforms.IsAmazon)
        {
            end_skipped_login(automatic_signin);
            return;
        }

        if (Platforms.IsiOS)
        {
            end_skipped_login(automatic_signin);
            return;
        }

        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;

        PlayGamesClientConfiguration config;

        // Saved games take precedence. A server auth code is requested only when cloud save is off
        // and a web client ID is configured.
        if (enable_cloud_save)
        {
            config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        }
        else if (!string.IsNullOrEmpty(AppIDs.GooglePlayGamesWebClientID))
        {
            config = new PlayGamesClientConfiguration.Builder().RequestServerAuthCode(false).Build();
        }
        else
        {
            config = new PlayGamesClientConfiguration.Builder().Build();
        }

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = enable_logging;

        PlayGamesPlatform.Activate();
        IsInitialized = true;

        // A session that is already authenticated loads data directly and reports the automatic
        // sign-in as failed, because no login attempt runs and on_login_complete_event is not
        // raised.
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            load_data();
            end_skipped_login(automatic_signin);
        }
        else if (automatic_signin && PlayerPrefs.GetInt(AUTO_SIGN_IN_AVAILABLE_SAVE_KEY, 1) == 1)
        {
            // login only starts authentication, so on_initialize_complete_event below can fire
            // before the login result arrives.
            login();
        }
        else
        {
            end_skipped_login(automatic_signin);
        }

        if (on_initialize_complete_event != null)
        {
            on_initialize_complete_event();
        }
    }

    /// <summary>
    /// An automatic sign-in that initialize does not start ends as a failed login, so an adapter
    /// waiting on it stops waiting.
    /// </summary>
    private static void end_skipped_login(bool automatic_signin)
    {
        if (automatic_signin && on_login_failed_event != null)
        {
            on_login_failed_event();
        }
    }

    public void login(bool silent = true)
    {
        if (Platforms.IsiOS)
        {
            return;
        }

        // Raised again on the interactive retry that on_login_complete starts, so listeners can
        // see two attempts for one call.
        if (on_login_attempt_event != null)
        {
            on_login_attempt_event();
        }

        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            on_login_complete(success, silent);
        }, silent);
    }

    public void logout()
    {
        if (!IsLoggedIn)
        {
            return;
        }

        // The cached user and friends are cleared before signing out, so IsLoggedIn turns false
        // because CurrentUser is null.
        m_current_user = null;
        m_friends.Clear();

        PlayGamesPlatform.Instance.SignOut();

        // Turns off automatic sign-in for later initialize calls until a login succeeds again.
        PlayerPrefs.SetInt(AUTO_SIGN_IN_AVAILABLE_SAVE_KEY, 0);

        if (on_logout_complete_event != null)
        {
            on_logout_complete_event();
        }
    }

    public GCGooglePlayGamesFriend get_friend(string user_id)
    {
        if (string.IsNullOrEmpty(user_id))
        {
            return null;
        }

        // The current user is checked first, then a linear search by Id runs over the friends.
        // Null comes back if neither matches.
        if (m_current_user != null && user_id == m_current_user.Id)
        {
            return m_current_user;
        }

        var friend = m_friends.Find((GCGooglePlayGamesFriend item) =>
        {
            return item.Id == user_id;
        });

        return friend;
    }

    private void load_data()
    {
        // Stamped before loading, so the resume throttle counts from when the request starts.
        m_last_data_request = DateTime.Now;

        load_current_user();
        load_friends();
    }

    private void load_current_user()
    {
        // A new object is built on every load, so earlier references to CurrentUser keep the old
        // data.
        m_current_user = new GCGooglePlayGamesFriend(PlayGamesPlatform.Instance.localUser, PlayGamesPlatform.Instance.GetUserDisplayName());

        if (on_current_user_updated_event != null)
        {
            on_current_user_updated_event(m_current_user);
        }
    }

    private void load_friends()
    {
        // Results arrive asynchronously in on_friends_loaded.
        PlayGamesPlatform.Instance.LoadFriends(PlayGamesPlatform.Instance.localUser, on_friends_loaded);
    }

    private void on_login_complete(bool result, bool silent)
    {
        if (result)
        {
            // Both the callback's result and the platform's own state must report success before
            // data is loaded.
            var is_authenticated = PlayGamesPlatform.Instance.IsAuthenticated();

            if (is_authenticated)
            {
                load_data();

                if (on_login_complete_event != null)
                {
                    on_login_complete_event();
                }

                PlayerPrefs.SetInt(AUTO_SIGN_IN_AVAILABLE_SAVE_KEY, 1);

                var rich_data = new Dictionary<string, string>();
                // CurrentUser was just set by load_data, which supplies the Id for the metric
                // payload.
                rich_data.Add("UserId", m_current_user.Id);

                Metrics.track_event(new MetricEventData("Connect", "CyleBex", "Social", "GooglePlayGames", new Dictionary<string, string>() { { "AdditionalData", rich_data.to_json() } }), MetricsLevel.High, false);

                return;
            }
        }

        // Any failure lands here. For example, a silent failure calls login(false), and if that
        // fails too, the failure event fires once, since the second call has silent set to false.
        PlayerPrefs.SetInt(AUTO_SIGN_IN_AVAILABLE_SAVE_KEY, 0);

        if (silent)
        {
            // If the method failed, try to login again with the signin popup
            login(false);
        }
        else
        {
            if (on_login_failed_event != null)
            {
                on_login_failed_event();
            }
        }
    }

    private void on_friends_loaded(bool status)
    {
        if (!status)
        {
            // On a failed load, neither friend event fires and FriendsLoaded is unchanged.
            return;
        }

        var users = PlayGamesPlatform.Instance.localUser.friends;

        // With no friends, only the completion event fires before returning.
        if (users.Length == 0)
        {
            if (on_friends_loaded_event != null)
            {
                on_friends_loaded_event();
            }

            return;
        }

        foreach (var user in users)
        {
            // Matched by Id, so known friends are refreshed in place and only new ones are
            // appended. Entries are never removed here.
            var friend = m_friends.Find((GCGooglePlayGamesFriend item) =>
            {
                return item.Id == user.id;
            });

            if (friend != null)
            {
                friend.load_user(user);
            }
            else
            {
                friend = new GCGooglePlayGamesFriend(user);
                m_friends.Add(friend);
            }

            if (on_friend_loaded_event != null)
            {
                on_friend_loaded_event(friend);
            }
        }

        if (on_friends_loaded_event != null)
        {
            on_friends_loaded_event();
        }

        FriendsLoaded = true;
    }

    private void on_application_resume_listener(bool new_session)
    {
        var is_authenticated = PlayGamesPlatform.Instance.IsAuthenticated();

        // With a last request at t=0 s, a resume at 7 s skips the reload, and one at 10 s or later
        // reloads.
        if (is_authenticated && DateTime.Now >= m_last_data_request.AddSeconds(SECONDS_BETWEEN_DATA_REQUESTS))
        {
            load_data();
        }
    }

    public List<GCGooglePlayGamesFriend> get_friends_sorted_by_name()
    {
        // Returns a new list ordered by UserName, leaving Friends in its original order.
        return Friends.OrderBy((GCGooglePlayGamesFriend x) => x.UserName).ToList();
    }
}
