using System;
using System.Collections.Generic;

/// <summary>
/// A leaderboards service as LeaderboardsManager forwards scores and queries to it.
/// </summary>
public interface ILeaderboardsAdapter
{
    event Action<string> LeaderboardsLoadedEvent;
    event Action<string> PostSuccessEvent;
    event Action<string, string> PostFailEvent;

    void init();
    void post_score(Dictionary<string, int> level_value_pairs);
    List<string> get_loaded_level_ids();
    List<LevelUserScorePair> get_level_leaderboard(string level_id);
    int get_user_num_levels_completed(string user_id);
    int get_user_time_of_last_session(string user_id);
}
