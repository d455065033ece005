/*
 * Maps the game's level keys to Google Play Games leaderboard IDs and posts scores through
 * PlayGamesPlatform. The outcome of each post is relayed to PostSuccessEvent or PostFailEvent
 * subscribers. init fills the map from AppIDs in the same key:id form as the achievements adapter,
 * and post_score and show_leaderboards do nothing until GCGooglePlayGamesManager reports a login.
 * Per-level score queries return null or LeaderboardsManager.ERROR_CODE_NO_DATA_FOUND, since this
 * adapter keeps no score data.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

public class GooglePlayGamesLeaderboardsAdapter : LeaderboardsAdapterBase
{
    public const string ADAPTER_NAME = "GooglePlayGamesLeaderboardsAdapter";

    private Action<string> m_post_success_event;

    public override event Action<string> PostSuccessEvent
    {
        add
        {
            this.m_post_success_event += value;
        }
        remove
        {
            this.m_post_success_event -= value;
        }
    }

    private Action<string, string> m_post_fail_event;

    public override event Action<string, string> PostFailEvent
    {
        add
        {
            this.m_post_fail_event += value;
        }
        remove
        {
            this.m_post_fail_event -= value;
        }
    }

    public override string AdapterName
    {
        get
        {
            return ADAPTER_NAME;
        }
    }

    private Dictionary<string, string> m_leaderboard_ids = new Dictionary<string, string>();

    public override void init()
    {
        if (Platforms.IsAmazon ||
            Platforms.IsiOS)
        {
            return;
        }

        // Process our AppIDs
        foreach(string lb_string in AppIDs.GooglePlayGamesLeaderboards)
        {
            // Entries have the form "levelKey:leaderboardId". Malformed ones are skipped, and a
            // repeated key is logged, with the later ID winning.
            string[] parts = lb_string.Split (':');
            if(parts.Length != 2)
            {
                continue;
            }

            if(this.m_leaderboard_ids.ContainsKey(parts[0]))
            {
                DebugUtils.LogError(string.Format("{0} :: GooglePlayGamesLeaderboards list contains '{1}' already!! Overriding...", GooglePlayGamesLeaderboardsAdapter.ADAPTER_NAME, parts[0]));
            }
            this.m_leaderboard_ids[parts[0]] = parts[1];
        }
    }

    public override void post_score(Dictionary<string, int> level_value_pairs)
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        foreach(var level in level_value_pairs)
        {
            // Levels with no mapped leaderboard are skipped silently, so only mapped levels
            // produce a success or fail event.
            string lb_id = this.get_google_id(level.Key);
            if(string.IsNullOrEmpty(lb_id))
            {
                continue;
            }
            // Each report gets its own callback carrying the level key, so one event fires per
            // posted score rather than per call.
            PlayGamesPlatform.Instance.ReportScore(level.Value, lb_id, (bool success) => {
                this.on_post_complete(level.Key, success);
            });
        }
    }

    public override void show_leaderboards(string leaderboard_id)
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        // An empty ID opens the list of all leaderboards. Otherwise the ID is passed to the
        // platform as given, without going through m_leaderboard_ids.
        if (string.IsNullOrEmpty(leaderboard_id))
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        else
            PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderboard_id);
    }

    public override List<string> get_loaded_level_ids()
    {
        return null;
    }

    public override List<LevelUserScorePair> get_level_leaderboard(string level_id)
    {
        return null;
    }

    public override Int32 get_user_num_levels_completed(string user_id)
    {
        return LeaderboardsManager.ERROR_CODE_NO_DATA_FOUND;
    }

    public override int get_user_time_of_last_session(string user_id)
    {
        return LeaderboardsManager.ERROR_CODE_NO_DATA_FOUND;
    }

    private string get_google_id(string id)
    {
        string lb_id = string.Empty;
        // On a miss, TryGetValue sets lb_id to null, so callers get null rather than an empty
        // string; post_score checks for both.
        this.m_leaderboard_ids.TryGetValue(id, out lb_id);
        return lb_id;
    }

    void on_post_complete(string level_id, bool success)
    {
        if(success)
        {
            if(m_post_success_event != null)
            {
                m_post_success_event(this.AdapterName);
            }
        }
        else
        {
            if(m_post_fail_event != null)
            {
                // The platform callback gives only a bool, so there is no failure detail to pass
                // on.
                m_post_fail_event(this.AdapterName, "unknown error");
            }
        }
    }
}
