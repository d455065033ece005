/*
 * Runs xUnit tests of accounts, player ids, achievements, leaderboards, A/B variables, metrics and
 * the heartbeat against running game services. IdentityTest gives each test instance a new
 * AccountsManager singleton, no cached player GUID, no session keys and a forced connected state.
 * It also records every login and token-renewal result in lists that tests poll with wait_for.
 * Most tests call start_services or start_with_account first, then drive one manager through its
 * public calls and read the outcome from static events, singletons and PlayerPrefs. Private static
 * state is reset through reflection because it stays set from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary> Identity against the game server stand-in: a new AccountsManager, player GUID and session keys per test, the network up. </summary>
public abstract class IdentityTest : ServerTest, IDisposable
{
    /// <summary>
    /// Each login event's info, in arrival order; Logins[0] is this test's first login because the
    /// list is new for each instance.
    /// </summary>
    protected readonly List<AccountResponseInfo> Logins = new List<AccountResponseInfo>();
    /// <summary>
    /// The success flag of each session-token renewal; tests wait until a true one arrives.
    /// </summary>
    protected readonly List<bool> Renewals = new List<bool>();

    protected IdentityTest()
    {
        fresh<AccountsManager>();
        // s_user_guid is private and static, so reflection is used to keep an earlier test's GUID
        // out of this one.
        typeof(UserIDs).GetField("s_user_guid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        DataEncryptor.clear_server_keys();
        // Forces the network to count as connected; Dispose sets it back to null so the real state
        // applies again.
        NetworkStateManager.DebugConnectedState = true;
        // Method-group delegates on the same list and method compare equal, which is what lets
        // Dispose remove these handlers with Logins.Add and Renewals.Add.
        AccountsManager.on_account_login_event += Logins.Add;
        AccountsManager.on_account_renew_token_finished_event += Renewals.Add;
    }

    /// <summary>
    /// Because the class lists IDisposable again, this public Dispose is the one the interface call
    /// reaches; the handlers are removed before base.Dispose runs.
    /// </summary>
    public new void Dispose()
    {
        AccountsManager.on_account_login_event -= Logins.Add;
        AccountsManager.on_account_renew_token_finished_event -= Renewals.Add;
        NetworkStateManager.DebugConnectedState = null;
        base.Dispose();
    }

    /// <summary>
    /// Read from the singleton on every access, so after fresh&lt;AccountsManager&gt;() it yields
    /// whatever instance the singleton holds now.
    /// </summary>
    protected static AccountsManager Accounts { get { return Singleton<AccountsManager>.Instance; } }

    /// <summary>
    /// Each closed Singleton&lt;T&gt; has its own static s_instance, so nulling it resets only T's
    /// singleton; the where clause is needed for typeof(Singleton&lt;T&gt;) to satisfy that type's
    /// constraints.
    /// </summary>
    protected static void fresh<T>() where T : class, new()
    {
        typeof(Singleton<T>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary> Starts the services, creates a device account and waits for its session keys to reach the server. </summary>
    protected void start_with_account()
    {
        start_services();
        Accounts.create_account();
        // Fails if no login arrives within wait_for's limit, or if the first login carries an
        // error.
        Assert.True(wait_for(() => Logins.Count > 0));
        Assert.Equal(AccountsApiRelay.ErrorCode.None, Logins[0].ErrorCode);
        Thread.Sleep(300);
    }

    protected static void sign_in_google_play()
    {
        // IsLoggedIn is checked straight after the call, so this sign-in completes synchronously.
        GCGooglePlayGamesManager.Instance.login();
        Assert.True(GCGooglePlayGamesManager.Instance.IsLoggedIn);
    }
}

public class AccountsTests : IdentityTest
{
    [Fact]
    public void a_device_account_is_created_and_its_token_renewed_after_a_restart()
    {
        start_with_account();
        // Captured before the restart so they can be compared with what the reloaded account
        // reports.
        string gc_id = Accounts.GCID, token = Accounts.SessionToken;
        Assert.StartsWith("gc", gc_id);
        // restart keeps the data folder and PlayerPrefs, so the new AccountsManager must rebuild
        // the saved account rather than create another.
        restart();
        fresh<AccountsManager>();
        start_services();
        // A saved account has its token renewed; the new token must differ from the old one and be
        // the one stored under SAVE_KEY_SESSION_TOKEN.
        Assert.True(wait_for(() => Renewals.Contains(true)));
        Assert.Equal(gc_id, Accounts.GCID);
        Assert.NotEqual(token, Accounts.SessionToken);
        Assert.Equal(Accounts.SessionToken, PlayerPrefs.GetString(AccountsManager.SAVE_KEY_SESSION_TOKEN));
    }

    [Fact]
    public void display_name_password_and_username_check_are_answered_by_the_server()
    {
        start_with_account();
        string name = null;
        bool? changed = null;
        AccountResponseInfo check = null;
        // Error code and name are joined as text, so a successful change reads "None:Player One".
        AccountsManager.on_display_name_change_event += (error, display_name) => name = error + ":" + display_name;
        AccountsManager.on_password_change_event += (ok) => changed = ok;
        AccountsManager.on_account_exists_event += (info) => check = info;

        Accounts.set_display_name("Player One");
        Assert.True(wait_for(() => name != null));
        Assert.Equal("None:Player One", name);
        Accounts.change_password("", "new secret");
        Assert.True(wait_for(() => changed != null));
        Assert.True(changed);
        // Checking the account's own username must report UserExists, with the username plus 2 as
        // the suggestion: "tester" would become "tester2".
        Accounts.check_username(Accounts.GCUsername);
        Assert.True(wait_for(() => check != null));
        Assert.Equal(AccountsApiRelay.ErrorCode.UserExists, check.ErrorCode);
        Assert.Equal(Accounts.GCUsername + "2", check.SuggestedUsername);
    }

    [Fact]
    public void an_encrypted_call_goes_both_ways_with_the_session_keys_only()
    {
        start_with_account();
        bool? started = null;
        AccountsManager.on_session_started += (ok) => started = ok;
        // With the keys from account creation the encrypted call succeeds; after clear_server_keys
        // the same call reports false.
        Accounts.start_session();
        Assert.True(wait_for(() => started != null));
        Assert.True(started);

        DataEncryptor.clear_server_keys();
        started = null;
        Accounts.start_session();
        Assert.True(wait_for(() => started != null));
        Assert.False(started);
    }

    [Fact]
    public void google_play_is_attached_to_the_account()
    {
        start_with_account();
        sign_in_google_play();
        var results = new List<object>();
        AccountsManager.on_account_detach_event += (error) => results.Add(error);
        AccountsManager.on_account_attach_event += (info) => results.Add(info.ErrorCode);
        // Erasing the Google Play id from all accounts yields the single detach result; the
        // adapter's last login info is then cleared so the attach runs without it.
        Accounts.debug_erase_service_id_from_all_accounts(AccountServiceType.GooglePlayGames);
        Assert.True(wait_for(() => results.Count == 1));
        var adapter = Accounts.get_account_adapter(AccountServiceType.GooglePlayGames);
        typeof(AccountAdapterBase).GetProperty("LastLoginResponseInfo").SetValue(adapter, null);
        Accounts.attach_new_account(AccountServiceType.GooglePlayGames);
        // A second attach while the first runs is refused and leaves the first to finish.
        Accounts.attach_new_account(AccountServiceType.GooglePlayGames);
        Assert.True(wait_for(() => results.Count == 3));

        // Arrival order: detach None, then the refused second attach's UnknownError, which arrives
        // before the first attach finishes with None.
        Assert.Equal(new object[] { AccountsApiRelay.ErrorCode.None, AccountsApiRelay.ErrorCode.UnknownError, AccountsApiRelay.ErrorCode.None }, results);
        Assert.Equal(new[] { AccountServiceType.GooglePlayGames }, Accounts.get_current_attached_services());
        // Friends come back sorted by user name, and the Play Games user id is saved under
        // SAVE_KEY_PREFIX plus the service name and "user_id".
        Assert.Equal(new[] { "FriendOne", "FriendTwo" }, GCGooglePlayGamesManager.Instance.get_friends_sorted_by_name().Select((f) => f.UserName));
        Assert.Equal(PlayGamesPlatform.Instance.localUser.id, PlayerPrefs.GetString(AccountsManager.SAVE_KEY_PREFIX + "GooglePlayGamesuser_id"));
    }

    [Fact]
    public void ids_follow_the_login()
    {
        // Subscribed only around start_with_account, so the list holds just the id changes from
        // creating the account.
        var changed = new List<UserIDType>();
        UserIDs.on_user_id_changed_event += changed.Add;
        start_with_account();
        UserIDs.on_user_id_changed_event -= changed.Add;

        Assert.Contains(UserIDType.GCID, changed);
        Assert.Equal(Accounts.GCID, UserIDs.get_user_id());
        Assert.Equal(Accounts.GCID, UserIDs.get_all_available_ids()[UserIDs.GC_ID_KEY]);
        // The UserGUID id type returns the account's username.
        Assert.Equal(Accounts.GCUsername, UserIDs.get_user_id(UserIDType.UserGUID));
    }

    [Fact]
    public void a_nonce_is_read_from_the_reply_data()
    {
        start_with_account();
        // The constructor argument names the server call the nonce is for; set_url points the
        // relay at the accounts server before send.
        var relay = new GetNonce("sweepstakes/claim_entry");
        bool done = false;
        relay.on_call_finished_event += (r) => done = true;
        GetNonce.set_url(AccountsApiRelay.get_url());
        relay.send();
        Assert.True(wait_for(() => done));
        Assert.Equal(GetNonce.ErrorCode.None, relay.ResponseErrorCode);
        Assert.Equal(32, relay.Nonce.Length);
    }

    [Fact]
    public void a_skipped_google_play_sign_in_does_not_stop_the_token_renewal()
    {
        start_with_account();
        // Stores the Play Games user id as an attached service would and marks automatic sign-in
        // unavailable; the new manager's initialize must still renew the token.
        PlayerPrefs.SetString(AccountsManager.SAVE_KEY_PREFIX + "GooglePlayGamesuser_id", PlayGamesPlatform.Instance.localUser.id);
        PlayerPrefs.SetInt("GCGooglePlayGamesManager.AutoSignInAvailable", 0);
        fresh<AccountsManager>();
        Accounts.initialize();
        Assert.True(wait_for(() => Renewals.Contains(true)));
    }

    [Fact]
    public void the_unit_testing_environment_logs_in_with_the_display_name()
    {
        // Needs no start_services; Single fails unless the setup and shutdown raise exactly one
        // login.
        Accounts.set_up_unit_testing_environment("gc1", "tester", "Tester");
        Accounts.shut_down_unit_testing_environment();
        Assert.Equal("Tester", Logins.Single().DisplayName);
    }
}

public class AchievementsAndLeaderboardsTests : IdentityTest
{
    /// <summary>
    /// The Google Play achievement id that "first_win" is expected to be posted to.
    /// </summary>
    private const string GOOGLE_ID = "ach_placeholder_1";

    [Fact]
    public void an_achievement_is_completed_and_posted()
    {
        start_services();
        sign_in_google_play();
        var achievements = Singleton<AchievementsManager>.Instance;
        achievements.clear_achievements();
        var updates = new List<float>();
        AchievementsManager.on_achievement_updated_event += (a, delta) => updates.Add(delta);
        // With a target of 3, progress of 1 reports a delta of 1 and completing reports the
        // remaining 2, so updates are [1, 2] and the amount ends at 3.
        achievements.add_achievement("first_win", 3);
        achievements.update_progress("first_win", 1f);
        achievements.complete_achievement("first_win");
        achievements.post_data();

        Assert.Equal(new[] { 1f, 2f }, updates);
        Assert.Equal(3f, achievements.get_current_achievement_status("first_win").CurrentAmount);
        Assert.True(achievements.is_achievement_completed("first_win"));
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(GOOGLE_ID).IsUnlocked);
        Assert.Contains("first_win", PlayerPrefs.GetString("AchievementsManager::AchievementIDs"));

        // Progress that reaches the target completes the achievement as complete_achievement does.
        var completed = new List<string>();
        AchievementsManager.on_achievement_completed_event += (a) => completed.Add(a.Identifier);
        achievements.clear_achievements();
        // With a target of 2, progress of 2 reaches it and raises the completed event once.
        achievements.add_achievement("first_win", 2);
        achievements.update_progress("first_win", 2f);
        Assert.Equal(new[] { "first_win" }, completed);
    }

    [Fact]
    public void progress_is_refreshed_by_the_google_id_so_only_the_difference_is_sent()
    {
        start_services();
        sign_in_google_play();
        // refresh_data reads the server's steps by Google id, so the update to steps + 2 sends
        // only the difference: with 5 steps it sends 2 and the server ends at 7, not 12.
        PlayGamesPlatform.Instance.IncrementAchievement(GOOGLE_ID, 5, null);
        int steps = PlayGamesPlatform.Instance.GetAchievement(GOOGLE_ID).CurrentSteps;
        var adapter = AchievementsAdapterConfig.AchievementsAdapters[0];
        adapter.refresh_data();
        adapter.update_achievement_progress("first_win", 100f, steps + 2, true);
        Assert.Equal(steps + 2, PlayGamesPlatform.Instance.GetAchievement(GOOGLE_ID).CurrentSteps);

        // Posting leaves an achievement with only server progress, none recorded this session, as it is.
        typeof(PlayGamesPlatform).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A new PlayGamesPlatform, its private static instance nulled, with 5 steps, and a new
        // adapter that only ran init; post_data must not unlock the achievement.
        sign_in_google_play();
        PlayGamesPlatform.Instance.IncrementAchievement(GOOGLE_ID, 5, null);
        var fresh_adapter = ScriptableObject.CreateInstance<GooglePlayGamesAchievementsAdapter>();
        fresh_adapter.init();
        fresh_adapter.post_data();
        Assert.False(PlayGamesPlatform.Instance.GetAchievement(GOOGLE_ID).IsUnlocked);
    }

    [Fact]
    public void a_score_is_posted_to_the_leaderboard()
    {
        start_services();
        sign_in_google_play();
        var posted = new List<string>();
        LeaderboardsManager.s_post_success_event += posted.Add;
        // A score of 1200 for "high_score" must reach Play Games as a long under the leaderboard
        // id, and the success event must name the Google Play adapter.
        LeaderboardsManager.post_score(new Dictionary<string, int> { { "high_score", 1200 } });
        LeaderboardsManager.s_post_success_event -= posted.Add;

        Assert.Contains(new KeyValuePair<string, long>("lb_placeholder_1", 1200), PlayGamesPlatform.Instance.ReportedScores);
        Assert.Contains(GooglePlayGamesLeaderboardsAdapter.ADAPTER_NAME, posted);
    }
}

public class ABVariableTests : IdentityTest
{
    [Fact]
    public void values_come_from_the_default_or_the_override_file_and_go_into_the_dump()
    {
        // The file is written before the override singleton is reset, so the new instance reads
        // it.
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, ABVariableFileOverrides.OVERRIDE_FILE_NAME), "{ \"Test.Override.Port\": 2525, \"Test.Override.List\": [4, 5] }");
        fresh<ABVariableFileOverrides>();

        // File values win over defaults, 2525 over 587 and [4, 5] over [1, 2]; a name missing from
        // the file keeps its default.
        Assert.Equal(2525, new ABVariableInt("Test.Override.Port", 587).Value);
        Assert.Equal(new[] { 4, 5 }, new ABVariableArrayInt("Test.Override.List", 1, 2).Value);
        Assert.Equal("smtp.example", new ABVariableString("Test.Override.Host", "smtp.example").Value);
        // Default -1 lies below the range 0 to 1 and comes back as 0.
        Assert.Equal(0f, new ABVariableFloat("Test.Override.Rate", -1f, 0f, 1f).Value);
        Assert.Equal("gcs://core-dev.studio.example/core.php", ABVariables.get_string("CyleBex.Accounts.DevelopmentURL"));
        Assert.Contains("\"CyleBex.Accounts.DevelopmentURL\":\"gcs://core-dev.studio.example/core.php\"", string.Concat(ABTestManager.get_all_variables_as_json()));
    }

    [Fact]
    public void debug_values_replace_a_value_already_read_and_the_value_log_is_written()
    {
        var list = new ABVariableArrayInt("Test.Debug.List", 1, 2);
        Assert.Equal(new[] { 1, 2 }, list.Value);
        // debug_set_value replaces the value even though Value was read already.
        list.debug_set_value(new object[] { 7, 8, 9 });
        Assert.Equal(new[] { 7, 8, 9 }, list.Value);

        Assert.False(ABVariables.NOTIFICATION_DAY2_ENABLED.Value);
        // The static form sets a variable by name; debug_clear_set_value removes the debug value
        // again.
        ABVariableBool.debug_set_value("Notification.Day2.Enabled", true);
        Assert.True(ABVariables.NOTIFICATION_DAY2_ENABLED.Value);
        ABVariables.NOTIFICATION_DAY2_ENABLED.debug_clear_set_value();

        var logs = new List<string>();
        // Captures every log message while debug_log_variable_values runs; each line gives field
        // name, variable name and value.
        Application.LogCallback listener = (message, stack, type) => logs.Add(message);
        Application.logMessageReceived += listener;
        ABTestManager.debug_log_variable_values();
        Application.logMessageReceived -= listener;
        Assert.Contains(logs, (log) => log.Contains("NOTIFICATION_DAY2_ENABLED = Notification.Day2.Enabled: false"));
    }

    [Fact]
    public void a_metric_is_tracked_in_leanplum()
    {
        start_services();
        // Category, subcategory and name are joined with colons, so ("Win", "Game", "Level") is
        // tracked as "Game:Level:Win".
        Metrics.initialize(DeviceUtilities.AdvertiserID, false, false);
        Metrics.track_event(new MetricEventData("Win", "Game", "Level", null), MetricsLevel.High);
        Assert.Contains(LeanplumSDK.Leanplum.TrackedEvents, (e) => e.Item1 == "Game:Level:Win");
    }

    [Fact]
    public void the_heartbeat_keeps_its_failure_streak_until_a_beat_is_answered()
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVICES_SERVER");
        // The current server setting is kept for restoring; meanwhile beats go to a local port
        // with no listener, so they fail.
        Environment.SetEnvironmentVariable("GAME_SERVICES_SERVER", "http://127.0.0.1:" + free_port());
        fresh<MetricsHeartbeat>();
        start_services();
        // Pausing inside the condition stops the loop on the frame the failure timestamps are
        // first saved.
        Assert.True(wait_for(() => { EngineLoop.pause(true); return PlayerPrefs.HasKey("CyleBex.Metrics.HeartbeatFailureTimestamps"); }));

        EngineLoop.run_frames(2);
        Environment.SetEnvironmentVariable("GAME_SERVICES_SERVER", server);
        EngineLoop.pause(false);
        // After two paused frames, the real server and a resume, a beat must carry hb_fail_first,
        // so the streak outlasted the pause.
        Assert.True(wait_for(() => heartbeats().Any((beat) => beat.Contains("hb_fail_first"))));
    }

    [Fact]
    public void a_pause_and_resume_right_after_a_beat_is_answered_sends_another_beat()
    {
        // Beats recorded by earlier tests stay in the list, so only growth past this count counts.
        int sent = heartbeats().Count;
        fresh<MetricsHeartbeat>();
        start_services();
        FieldInfo sending = typeof(MetricsHeartbeat).GetField("m_is_sending_heartbeat", BindingFlags.NonPublic | BindingFlags.Instance);
        // Waiting for the private sending flag to clear makes sure the answered beat is fully
        // finished before the pause.
        Assert.True(wait_for(() => heartbeats().Count > sent && !(bool)sending.GetValue(Singleton<MetricsHeartbeat>.Instance)));

        EngineLoop.pause(true);
        EngineLoop.pause(false);
        Assert.True(wait_for(() => heartbeats().Count > sent + 1));
    }

    private static List<string> heartbeats()
    {
        // A copy taken under a lock on the list, so callers can count and search it without
        // holding the lock.
        lock (AccountsService.Heartbeats) { return AccountsService.Heartbeats.ToList(); }
    }
}
