/*
 * Exercises the cloud save manager end to end: saves are posted through its queue, then read back
 * as a header and loaded by save type, with each outcome seen only through the manager's static
 * events. The constructor returns the manager's static posting flag, queue and header to a new
 * process's state, then subscribes handlers that turn each event into a string in m_events.
 * Dispose removes those handlers again. Each test posts or loads, then waits with seen for the
 * string that step should produce before going on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary> Cloud saves of a new device account against the game server stand-in. </summary>
public class CloudSaveTests : IdentityTest, IDisposable
{
    /// <summary>
    /// Event log in arrival order: "posted", "header", "&lt;SaveType&gt; &lt;json&gt;" for a loaded
    /// state and "failed &lt;error&gt;" for a failed load.
    /// </summary>
    private readonly List<string> m_events = new List<string>();
    /// <summary>
    /// The handlers are kept in fields so Dispose can unsubscribe the very same delegates.
    /// </summary>
    private readonly Action m_posted, m_header;
    private readonly Action<string> m_failed;
    private readonly Action<CloudSaveInfo, string> m_loaded;

    public CloudSaveTests()
    {
        // A new process's manager: nothing queued, no post in flight, no header.
        typeof(GCCloudSaveManager).GetField("s_is_posting_data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        ((Queue<PostSaveData>)typeof(GCCloudSaveManager).GetField("s_post_data_queue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        GCCloudSaveManager.get_header().Clear();
        GCCloudSaveManager.OnSaveStatePostSuccessEvent += m_posted = () => m_events.Add("posted");
        GCCloudSaveManager.OnHeaderInfoLoadSuccessEvent += m_header = () => m_events.Add("header");
        GCCloudSaveManager.OnSaveStateLoadSuccessEvent += m_loaded = (info, json) => m_events.Add(info.SaveType + " " + json);
        GCCloudSaveManager.OnSaveStateLoadFailedEvent += m_failed = (error) => m_events.Add("failed " + error);
    }

    /// <summary>
    /// Listing IDisposable again on this class makes the interface call reach this method rather
    /// than the base one. Without the unsubscribes, the static events would keep this instance's
    /// handlers, and they would log into its list during later tests.
    /// </summary>
    public new void Dispose()
    {
        GCCloudSaveManager.OnSaveStatePostSuccessEvent -= m_posted;
        GCCloudSaveManager.OnHeaderInfoLoadSuccessEvent -= m_header;
        GCCloudSaveManager.OnSaveStateLoadSuccessEvent -= m_loaded;
        GCCloudSaveManager.OnSaveStateLoadFailedEvent -= m_failed;
        base.Dispose();
    }

    /// <summary>
    /// True once e appears at least count times, as wait_for reports it; counting matches lets a
    /// test wait for the third post rather than the first.
    /// </summary>
    private bool seen(string e, int count = 1) { return wait_for(() => m_events.FindAll(x => x == e).Count >= count); }

    [Fact]
    public void saves_posted_come_back_by_type_after_a_restart_the_latest_first()
    {
        start_with_account();
        GCCloudSaveManager.post_state("Profile", "{\"level\":1}");
        GCCloudSaveManager.post_state("Profile", "{\"level\":2}");
        GCCloudSaveManager.post_state("Settings", "{\"music\":false}");
        Assert.True(seen("posted", 3));
        restart();
        fresh<AccountsManager>();
        // Cleared so the header wait below counts only this run's event.
        m_events.Clear();
        start_services();
        Assert.True(seen("header"));
        // Two Profile posts and one Settings post were made, so the header lists every save,
        // grouped by type.
        Assert.Equal(2, GCCloudSaveManager.get_available_save_states("Profile").Count);
        Assert.Single(GCCloudSaveManager.get_available_save_states("Settings"));
        GCCloudSaveManager.load_latest_save_state("Profile");
        Assert.True(seen("Profile {\"level\":2}"));
        GCCloudSaveManager.load_latest_save_state("Settings");
        Assert.True(seen("Settings {\"music\":false}"));
    }

    [Fact]
    public void a_post_made_offline_is_sent_when_the_connection_comes_up()
    {
        // This run's connection poll: the network state of a new process.
        NetworkTests.new_process();
        NetworkStateManager.DebugConnectedState = true;
        start_with_account();
        // The account is made while the debug state reads connected; the post below is then made
        // while it and isConnected both read not connected.
        NetworkStateManager.DebugConnectedState = false;
        GCCloudSaveManager.post_state("Profile", "{\"offline\":true}");
        NetworkStateManager.isConnected = false;
        EngineLoop.run_seconds(1.5f);
        Assert.DoesNotContain("posted", m_events);
        // Clearing the override and raising isConnected lets the queued post go out without
        // another post_state call.
        NetworkStateManager.DebugConnectedState = null;
        NetworkStateManager.isConnected = true;
        Assert.True(seen("posted"));
    }

    [Fact]
    public void a_save_whose_data_no_longer_matches_its_checksum_is_refused()
    {
        start_with_account();
        GCCloudSaveManager.post_state("Profile", "{\"gold\":10}");
        Assert.True(seen("posted"));
        // Only the stored checksum is replaced, with the hash of other data; the saved JSON stays
        // as posted.
        CloudDataService.Saves[Accounts.GCID][0].Checksum = CryptoUtilities.gc_md5("tampered");
        GCCloudSaveManager.load_header();
        // A count of 2 waits for the header event this reload brings, past the one already logged.
        Assert.True(seen("header", 2));
        GCCloudSaveManager.load_latest_save_state("Profile");
        Assert.True(seen("failed 2:InvalidData"));
    }
}
