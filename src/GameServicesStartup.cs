using UnityEngine;

/// <summary>
/// The component the engine starts: its Start brings the SDK up in the order its parts depend on.
/// A game puts it on one GameObject of its first scene.
/// </summary>
public class GameServicesStartup : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("GameServicesStartup: starting the game services");
        DebugManager.log_debug("GameServicesStartup", AppInfo.Instance.ProductNameSuffix + AppInfo.Instance.ProductName + " " + AppInfo.Instance.Version + " revision " + AppInfo.Instance.RevisionString);

        // Sessions: the first read creates the session object and counts this session.
        SessionManager.OnApplicationPauseEvent += (new_session_on_resume) => Debug.Log("GameServicesStartup: application paused");
        SessionManager.OnApplicationResumeEvent += (is_new_session) => Debug.Log("GameServicesStartup: application resumed, new session: " + is_new_session);
        SessionManager.OnApplicationQuitEvent += () => Debug.Log("GameServicesStartup: application quit after " + SessionManager.TotalSecondsInGame + " seconds in game");
        Debug.Log("GameServicesStartup: session " + SessionManager.get_num_sessions_played() + ", " + SessionManager.TotalSecondsInGame + " seconds in game so far");

        // Advertiser id: the change tracker listens before the id is first read; Soomla is given it.
        AdvertiserIdChangeTracker.Instance.initialize();
        GCSoomla.Instance.initialize(DeviceUtilities.AdvertiserID);

        // Coroutines of the plain-class managers run on this persistent object.
        CoroutineManager.Instance.enabled = true;

        // Network time: NetworkStateManager comes up with it (DNS of the NTP names, connection tests).
        NetworkStateManager.OnConnectedEvent += (is_connected) => Debug.Log("GameServicesStartup: network connected: " + is_connected);
        NetworkTime.on_date_query_success_event += (date) => Debug.Log("GameServicesStartup: network date confirmed: " + date.ToString("u"));
        NetworkTime.initialize();

        // Metrics: the adapters of the MetricsAdapterConfig asset; events tracked before this are replayed.
        Metrics.initialize(DeviceUtilities.AdvertiserID, SessionManager.get_num_sessions_played() == 1, Debug.isDebugBuild);

        // A/B variables, player ids, accounts (auto sign-in, token renewal), achievements, leaderboards.
        Singleton<ABTestManager>.Instance.initialize(DeviceUtilities.AdvertiserID);
        UserIDs.initialize();
        AccountsManager.on_account_login_event += (info) => Debug.Log("GameServicesStartup: account login " + info.ErrorCode + ", gc_id " + info.UserID);
        AccountsManager.on_account_renew_token_finished_event += (renewed) => Debug.Log("GameServicesStartup: account token renewed: " + renewed);
        Singleton<AccountsManager>.Instance.initialize();
        Singleton<AchievementsManager>.Instance.initialize(GooglePlayGamesAchievementsAdapter.ADAPTER_NAME);
        LeaderboardsManager.initialize();

        // Cloud save: the header of the account's saves loads once the account is logged in.
        GCCloudSaveManager.OnHeaderInfoLoadSuccessEvent += () => Debug.Log("GameServicesStartup: cloud save header loaded, save types: " + string.Join(", ", GCCloudSaveManager.get_header().Keys));
        AccountsManager.on_account_login_event -= load_cloud_save_header;
        AccountsManager.on_account_login_event += load_cloud_save_header;
        AccountsManager.on_account_renew_token_finished_event -= load_cloud_save_header;
        AccountsManager.on_account_renew_token_finished_event += load_cloud_save_header;

        // Sweepstakes (the cached promotion, the stored personal info); the consent dialog shows until answered.
        Singleton<SweepstakesManager>.Instance.initialize();
        gameObject.AddComponent<NativeUtilitiesCallbackManager>();
        TermsOfServiceManager.OnGDPRPermissionObtained += (granted) => Debug.Log("GameServicesStartup: terms of service consent: " + granted);

        // Real-time prediction: a model per definition of its asset; the A/B-chosen ones track metric events.
        RealTimePredictionManager.on_model_result_received_event += (model, result) => Debug.Log("GameServicesStartup: prediction " + model + ": " + result.to_json());
        Singleton<RealTimePredictionManager>.Instance.initialize();
        foreach (string model in ABVariables.REAL_TIME_PREDICTION_MODELS_TO_ACTIVATE.Value.Split(','))
            Singleton<RealTimePredictionManager>.Instance.start_model_tracking(model.Trim());

        // The heartbeat, every 30 s and on resume.
        Singleton<MetricsHeartbeat>.Instance.initialize();

        // In-app purchases: the prefab's offers on this platform's store, connected once the network is up.
        IAPManager.on_initialized_event += () => Debug.Log("GameServicesStartup: IAP initialized with offers " + string.Join(", ", IAPManager.Instance.get_all_offer_ids()));
        IAPManager.Instance.initialize();

        // Debug builds: the debug menu and the error console with its log file.
        if (Debug.isDebugBuild)
        {
            DebugMenuDisplay.Instance.enabled = true;
            ErrorDisplay.Instance.initialize();
        }
    }

    private static void load_cloud_save_header(AccountResponseInfo login)
    {
        if (login.ErrorCode == AccountsApiRelay.ErrorCode.None)
        {
            GCCloudSaveManager.load_header();
        }
    }

    private static void load_cloud_save_header(bool renewed)
    {
        if (renewed)
        {
            GCCloudSaveManager.load_header();
        }
    }
}
