/*
 * Tests three foundation pieces against the frame loop: SessionManager's session count, events and
 * saved time in game across pauses and restarts; CoroutineManager's runs keyed by owner and name;
 * and a NamedValueRegistry value whose tracked change fires its event and restarts its time since
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SessionTests : EngineTest
{
    [Fact]
    public void sessions_are_counted_across_starts_and_time_in_game_is_saved_on_pause()
    {
        var events = new List<string>();
        // A new process starts a new session on resume; other tests in this process may have changed that.
        SessionManager.set_start_new_session_on_resume(true);
        start_services();
        SessionManager.OnApplicationPauseEvent += (n) => events.Add("pause:" + n);
        SessionManager.OnApplicationResumeEvent += (n) => events.Add("resume:" + n);
        SessionManager.OnApplicationQuitEvent += () => events.Add("quit");
        SessionManager.OnNewSessionCleanUpEvent += () => events.Add("cleanup");
        // Starting the services counts the first session of this run.
        Assert.Equal(1, SessionManager.get_num_sessions_played());

        EngineLoop.run_seconds(1f);
        EngineLoop.pause(true);
        // Read straight from PlayerPrefs, because the pause is what writes it, after one second of
        // run time.
        float saved = PlayerPrefs.GetFloat("SessionManager.GameTime.Elapsed");
        Assert.True(saved >= 1f, "time in game saved on pause: " + saved);

        SessionManager.set_start_new_session_on_resume(false);
        EngineLoop.pause(false);
        // With the flag off, this resume reports false and keeps the count at 1; the next pause
        // and resume reports true and counts session 2.
        Assert.Equal(1, SessionManager.get_num_sessions_played());
        EngineLoop.pause(true);
        EngineLoop.pause(false);
        Assert.Equal(2, SessionManager.get_num_sessions_played());
        restart();

        // Each new session fires cleanup before its pause, and the restart adds quit last.
        Assert.Equal(new[] { "cleanup", "pause:True", "resume:False", "cleanup", "pause:True", "resume:True", "quit" }, events);
        start_services();
        // After the restart, the saved count goes on to 3 and the saved time still holds the
        // second of play.
        Assert.Equal(3, SessionManager.get_num_sessions_played());
        Assert.True(SessionManager.TotalSecondsInGame >= 1f);
    }
}

public class CoroutineManagerTests : EngineTest
{
    /// <summary>
    /// Adds one tick and then yields, once for each frame, so a run of n frames leaves n ticks.
    /// </summary>
    private static IEnumerator count(List<int> ticks, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            ticks.Add(i);
            yield return null;
        }
    }

    [Fact]
    public void coroutines_are_started_by_owner_and_name_and_stopped_by_owner()
    {
        var owner = new object();
        var other = new object();
        var ticks = new List<int>();
        var other_ticks = new List<int>();

        // Starting runs the first step at once, so there is one tick before any frame.
        Assert.True(CoroutineManager.Instance.start_coroutine(owner, "count", count(ticks, 100)));
        Assert.Single(ticks);
        // The same owner and name while the first run is alive is refused and runs no step.
        Assert.False(CoroutineManager.Instance.start_coroutine(owner, "count", count(ticks, 100)));
        Assert.True(CoroutineManager.Instance.start_coroutine(other, "count", count(other_ticks, 2)));

        EngineLoop.run_frames(3);
        // 1 tick at start plus 3 frames gives 4, while the other owner's 2-step run ends within
        // those frames.
        Assert.Equal(4, ticks.Count);
        Assert.Equal(2, other_ticks.Count);
        // The other owner's run finished, so its name is free again.
        Assert.True(CoroutineManager.Instance.start_coroutine(other, "count", count(other_ticks, 1)));

        CoroutineManager.Instance.stop_coroutine(owner, "count");
        EngineLoop.run_frames(3);
        // After the stop, three more frames add nothing, and the name is free again for the owner.
        Assert.Equal(4, ticks.Count);
        Assert.True(CoroutineManager.Instance.start_coroutine(owner, "count", count(ticks, 1)));
    }
}

public class NamedValueTests : EngineTest
{
    [Fact]
    public void a_tracked_change_raises_its_event_and_records_the_time()
    {
        var registry = new NamedValueRegistry();
        var changed = new List<string>();
        var coins = registry.set_int("coins", 5);
        coins.on_changed_event += (v) => changed.Add(v.Name + "=" + ((NamedValueInt)v).Value);

        // The frames run first, so a zero right after the change comes from the change itself.
        EngineLoop.run_frames(4);
        coins.set_time_tracked_value(7);
        // Setting the same value again raises no event, so there is one entry.
        coins.set_time_tracked_value(7);
        Assert.Equal(new[] { "coins=7" }, changed);
        Assert.Equal(7, registry.get_int("coins"));
        Assert.Equal(0f, coins.SecondsSinceLastChange);
        EngineLoop.run_frames(2);
        Assert.True(coins.SecondsSinceLastChange > 0f);
    }
}
