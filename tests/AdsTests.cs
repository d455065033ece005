/*
 * Exercises the ad services through the engine loop: advertiser ID change tracking across a pause,
 * ad limiter sets deciding over timed attempts, the internal banner answering a tap, and the
 * IronSource and MoPub adapters' calls to their Android bridges. The tests share static state such
 * as PlayerPrefs and NetworkStateManager.DebugConnectedState, so each test that forces the
 * connection state sets it back to null before it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdvertiserIdTests : EngineTest
{
    private const string LAST_KEY = "CyleBex.UserIDs.LastAdvertiserID";
    private const string HISTORY_KEY = "CyleBex.UserIDs.AdvertiserIDChangeDateHistory";

    [Fact]
    public void an_advertiser_id_change_is_recorded_in_the_history()
    {
        // Seeds a stored ID and a one-entry history in the "date : id" form, so the check that
        // follows sees a different current ID.
        PlayerPrefs.SetString(LAST_KEY, "old-id");
        PlayerPrefs.SetString(HISTORY_KEY, "2020-01-01T00:00:00 : old-id");
        start_services();
        // A pause followed by a resume is what triggers the advertiser ID check in this test.
        EngineLoop.pause(true);
        EngineLoop.pause(false);

        var history = AdvertiserIdChangeTracker.Instance.ChangeHistory.ToArray();
        Assert.Equal(2, history.Length);
        Assert.EndsWith(" : " + DeviceUtilities.AdvertiserID, history[1]);
        Assert.Equal(DeviceUtilities.AdvertiserID, PlayerPrefs.GetString(LAST_KEY));
        // The stored history is the in-memory list joined with '|'.
        Assert.Equal(string.Join("|", history), PlayerPrefs.GetString(HISTORY_KEY));
    }
}

public class AdLimiterTests : EngineTest
{
    /// <summary>
    /// Builds a limiter from name/value pairs as if they were read from configuration; values stay
    /// strings, e.g. ("Seconds", "3").
    /// </summary>
    private static T limiter<T>(params string[] pairs) where T : AdLimiter, new()
    {
        var limiter = new T();
        var parameters = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2) { parameters[pairs[i]] = pairs[i + 1]; }
        limiter.parse_parameters(parameters);
        return limiter;
    }

    /// <summary>
    /// Asks the set and records the show only when it is allowed, as a caller would, so a refused
    /// attempt leaves no trace in any limiter.
    /// </summary>
    private static bool attempt(AdLimiterSet set, AdLimiterSet global_set)
    {
        bool show = set.should_show(global_set);
        if (show) { set.shown(global_set); }
        return show;
    }

    [Fact]
    public void a_global_timeout_and_a_per_period_limit_decide_over_a_run_of_attempts()
    {
        var global_set = new AdLimiterSet();
        global_set.add_limiter(limiter<AdLimiterTimeout>("Seconds", "3"));
        var set = new AdLimiterSet();
        set.add_limiter(limiter<AdLimiterMaxPerPeriod>("Times", "2", "Seconds", "9"));

        var shown_at = new List<float>();
        // The ten attempts then fall at 0.5, 2.5, and so on up to 18.5 s.
        EngineLoop.run_seconds(0.5f);
        for (int i = 0; i < 10; i++)
        {
            // Rounding to a tenth absorbs float drift in the summed frame times, so the list
            // compares exactly. At 14.5 the last show was 6 s ago, and only the 8.5 show lies
            // within the last 9 s, so this attempt is shown.
            if (attempt(set, global_set)) { shown_at.Add(Mathf.Round(Time.time * 10f) / 10f); }
            EngineLoop.run_seconds(2f);
        }
        // Refused inside the 3 s timeout; at 12.5 the timeout passes but two shows are in the last 9 s.
        Assert.Equal(new[] { 4.5f, 8.5f, 14.5f, 18.5f }, shown_at);

        // Interval 2 skips every other attempt.
        var skip_set = new AdLimiterSet();
        skip_set.add_limiter(limiter<AdLimiterSkip>("Interval", "2"));
        // Passing null as the global set checks the set's own limiters alone.
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => attempt(skip_set, null)));
    }

    [Fact]
    public void a_set_that_ignores_the_global_limiters_neither_waits_for_them_nor_counts_in_them()
    {
        var global_set = new AdLimiterSet();
        global_set.add_limiter(limiter<AdLimiterTimeout>("Seconds", "3"));
        var set = new AdLimiterSet();
        var ignoring_set = new AdLimiterSet();
        ignoring_set.add_limiter(new AdLimiterIgnoreGlobal());
        var online_set = new AdLimiterSet();
        online_set.add_limiter(new AdLimiterHasInternet());

        // At 3.5 s the 3 s timeout has passed. The trace runs: set shown at 3.5, set refused at
        // 5.5, ignoring set shown at 5.5, set shown again at 7.5. A global show at 5.5 would have
        // blocked that last one.
        EngineLoop.run_seconds(3.5f);
        Assert.True(attempt(set, global_set));
        EngineLoop.run_seconds(2f);
        Assert.False(attempt(set, global_set));
        Assert.True(attempt(ignoring_set, global_set));
        EngineLoop.run_seconds(2f);
        Assert.True(attempt(set, global_set));
        // Forcing the connection off makes the internet limiter refuse, and resetting to null
        // hands the real state back for later tests.
        NetworkStateManager.DebugConnectedState = false;
        Assert.False(attempt(online_set, null));
        NetworkStateManager.DebugConnectedState = null;
    }
}

public class InternalBannerTests : EngineTest
{
    /// <summary>
    /// The test expects the banner to report clicks by calling banner_clicked_listener on the
    /// object named in initialize, here AdCallbacks.
    /// </summary>
    private class Receiver : MonoBehaviour
    {
        public readonly List<string> Clicks = new List<string>();
        private void banner_clicked_listener(string source) { Clicks.Add(source); }
    }

    [Fact]
    public void a_tap_on_the_banner_raises_its_event_and_opens_the_store_page()
    {
        NetworkStateManager.DebugConnectedState = true;
        start_services();
        var receiver = new GameObject("AdCallbacks").AddComponent<Receiver>();
        var banner = Resources.Load<InternalBanner>("InternalBanner");
        banner.initialize("AdCallbacks");
        var touched = new List<AppType>();
        System.Action<AppType> listener = (app) => touched.Add(app);
        InternalBanner.OnTouchedBannerEvent += listener;

        IBanner ibanner = banner;
        Assert.True(ibanner.enable(30, AdSystemBannerPosition.Bottom, "HasInternet"));
        ibanner.show();
        // Cleared so that only the URL opened by the tap is checked.
        Application.OpenedURLs.Clear();
        // Touch positions count from the bottom left. An x of 640 is half of UIRoot's default 1280
        // width, and a y of 50 sits near the bottom edge, where a Bottom banner is expected.
        Input.touch(new Vector2(640f, 50f), TouchPhase.Ended);
        EngineLoop.run_frame();
        // The static event outlives the test, so the listener is removed before the assertions.
        InternalBanner.OnTouchedBannerEvent -= listener;
        NetworkStateManager.DebugConnectedState = null;

        Assert.Single(touched);
        Assert.Equal(new[] { "InternalBanner" }, receiver.Clicks);
        // The expected store URL ends with the numeric value of the AppType that the event
        // reported.
        Assert.Equal(new[] { "https://store.example/apps/details?id=com.gameservices.promoted" + (int)touched[0] }, Application.OpenedURLs);
    }
}

public class AdAdapterTests : EngineTest
{
    [Fact]
    public void adapters_reach_their_bridges_with_the_app_ids()
    {
        NetworkStateManager.DebugConnectedState = true;
        start_services();
        // Cleared after start_services so that only the adapters' bridge calls are compared.
        AndroidJavaObject.Calls.Clear();
        var iron = ScriptableObject.CreateInstance<IronSourceAdapter>();
        iron.initialize("AdCallbacks");
        Assert.True(((IBanner)iron).enable(30, AdSystemBannerPosition.Bottom, "main_banner"));
        ((IInterstitial)iron).cache("level_end", "level_end");
        ((IInterstitial)iron).show("level_end", "level_end");
        ((IIncentivized)iron).show("bonus", "rewarded_video");
        ((IIncentivized)iron).show("wall", "main_offerwall");
        // Runs 15.1 s of frames before MoPub starts. The final assertion checks order, so any
        // IronSource calls made during this time must come before MoPub's.
        EngineLoop.run_seconds(15.1f);
        var mopub = ScriptableObject.CreateInstance<MoPubAdapter>();
        mopub.initialize("AdCallbacks");
        // MoPub's banner can't be enabled until its SDK reports initialization, which happens
        // through the callback proxy invoked next.
        Assert.False(((IBanner)mopub).enable(30, AdSystemBannerPosition.Top, ""));
        // The newest proxy is the initialize callback that was handed to the SDK, as the expected
        // call list shows.
        AndroidJavaObject.Proxies.Last().Invoke("onInitialized", new object[0]);
        Assert.True(((IBanner)mopub).enable(30, AdSystemBannerPosition.Top, ""));
        NetworkStateManager.DebugConnectedState = null;

        const string iron_plugin = "com.dalratec.GCIronSourceAndroid.instance.";
        const string mopub_banner = "com.dalratec.GCMoPubBanner.instance.";
        string[] expected = {
            iron_plugin + "specify_gdpr_consent(" + TermsOfServiceManager.IsGDPRPermissionGranted + ")",
            iron_plugin + "init(ironsource_placeholder, " + UserIDs.get_user_id(UserIDType.UserGUID) + ")",
            iron_plugin + "create_banner(1, main_banner)",
            iron_plugin + "request_interstitial(level_end, level_end, True)",
            iron_plugin + "request_interstitial(level_end, level_end, False)",
            iron_plugin + "request_incentivized(bonus, rewarded_video, False)",
            iron_plugin + "show_offerwall(wall)",
            iron_plugin + "check_offerwall_account()",
            "com.dalratec.GCMoPub.initialize_mopub_sdk_with_configuration(mopub_banner_placeholder, proxy com.dalratec.GCMoPubInitializeCallback)",
            mopub_banner + "init_banner(mopub_banner_placeholder)",
            mopub_banner + "banner_enable(30, 0)" };
        // Only expected calls are kept, and Distinct keeps each one's first occurrence. Extra or
        // repeated calls therefore pass, but the order of first calls must match. Caching sends
        // True and showing sends False as the last request_interstitial argument.
        Assert.Equal(expected, AndroidJavaObject.Calls.Where(c => expected.Contains(c)).Distinct());
    }
}
