/*
 * Keeps a local cache of Google Play Games achievement progress, keyed by the game's own
 * achievement names, and sends it to PlayGamesPlatform either at once or later in a batch. init
 * builds the name-to-Play-ID map from AppIDs and pulls the current progress.
 * update_achievement_progress and complete_achievement either post immediately or only store the
 * value in UnsentProgress. post_data later walks the cached achievements, sends any recorded value
 * that differs from the known progress, and then reloads progress from the platform. Each posting,
 * showing or refreshing call does nothing unless GCGooglePlayGamesManager reports a logged-in
 * user.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;

public class GooglePlayGamesAchievementsAdapter : AchievementsAdapterBase
{
    public const string ADAPTER_NAME = "GooglePlayGamesAchievementsAdapter";

    public override string AdapterName
    {
        get
        {
            return ADAPTER_NAME;
        }
    }

    private event Action<List<AchievementBase>> on_achievement_progress_received_event;
    /// <summary>
    /// Explicit accessors forward subscriptions to the private backing event declared above.
    /// </summary>
    public override event Action<List<AchievementBase>> OnAchievementProgressReceivedEvent
    {
        add
        {
            on_achievement_progress_received_event += value;
        }
        remove
        {
            on_achievement_progress_received_event -= value;
        }
    }

    /// <summary>
    /// Mutable per-achievement cache entry. CurrentProgress mirrors what the platform reported,
    /// while UnsentProgress holds a value recorded with send_immediate false that is waiting for
    /// post_data.
    /// </summary>
    private class Achievement
    {
        public Achievement(string achievement_id)
        {
            this.AchievementId = achievement_id;
        }

        public string AchievementId { get; private set; }
        public bool Loaded { get; private set; }
        public Int32 UnsentProgress { get; set; }
        public Int32 CurrentProgress { get; set; }
        public Int32 TargetAmount { get; set; }

        /// <summary>
        /// This is the only place Loaded is set, and update_achievement_progress checks Loaded to
        /// skip fetching platform progress again.
        /// </summary>
        public void load_progress(Int32 amount)
        {
            this.CurrentProgress = amount;
            this.Loaded = true;
        }
    }

    private Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();

    public override void init()
    {
        // On Amazon or iOS the map stays empty, so later update or complete calls find no entry.
        if (Platforms.IsAmazon ||
            Platforms.IsiOS)
        {
            return;
        }

        // Process our AppIDs
        foreach(string ach_string in AppIDs.GooglePlayGamesAchievements)
        {
            // Each entry is expected as "name:playId". Entries that do not split into exactly two
            // parts are skipped, and a repeated name logs an error and the later entry replaces
            // the earlier one.
            string[] parts = ach_string.Split (':');
            if(parts.Length != 2)
            {
                continue;
            }

            if(this.m_achievements.ContainsKey(parts[0]))
            {
                DebugUtils.LogError(string.Format("{0} :: GooglePlayGamesAchievements list contains '{1}' already!! Overriding...", GooglePlayGamesAchievementsAdapter.ADAPTER_NAME, parts[0]));
            }
            this.m_achievements[parts[0]] = new Achievement(parts[1]);
        }

        // Pulls current progress for every mapped achievement, but only if the user is already
        // logged in.
        this.refresh_data();
    }

    public override void update_achievement_progress(string achievement_id, float target_amount, float new_amount, bool send_immediate)
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        Achievement ach;
        if(!m_achievements.TryGetValue(achievement_id, out ach))
        {
            DebugUtils.LogError(string.Format("{0} :: GooglePlayGamesAchievements list does not contain {1}!!! You need to update AppIDs", GooglePlayGamesAchievementsAdapter.ADAPTER_NAME, achievement_id));
            return;
        }

        // Floats are truncated to whole numbers here and below, so a target of 9.9 is stored as 9.
        ach.TargetAmount = (Int32)target_amount;
        // On the deferred path only the stored value changes, and post_data sends it later.
        if (!send_immediate)
        {
            ach.UnsentProgress = (Int32)new_amount;
            return;
        }

        // A target of exactly 1 is treated as a one-step achievement: reaching 1 completes it, and
        // anything lower only reveals it.
        if (target_amount == 1.0f)
        {
            // This is a 1 step achievement
            if (new_amount >= 1.0f)
            {
                this.complete_achievement(achievement_id, target_amount, send_immediate);
            }
            else
            {
                PlayGamesPlatform.Instance.reveal_achievement(this.m_achievements[achievement_id].AchievementId);
            }
            return;
        }

        // Platform progress is fetched on first use so the increment below is computed against the
        // platform's value.
        if (!ach.Loaded)
        {
            ach.load_progress(PlayGamesPlatform.Instance.get_current_progress (ach.AchievementId));
        }

        PlayGamesPlatform.Instance.reveal_achievement(ach.AchievementId);

        Int32 int_new_amount = (Int32)new_amount;
        // Play Games increments are relative, so only the gain is sent. For example, current 4 and
        // new 7.5 give 3.5, which is truncated to 3, and CurrentProgress becomes 7. A zero or
        // negative gain sends nothing.
        Int32 int_diff = (Int32)(new_amount - ach.CurrentProgress);
        if(int_diff <= 0)
        {
            return;
        }

        PlayGamesPlatform.Instance.IncrementAchievement(ach.AchievementId, int_diff, on_report_progress);
        ach.CurrentProgress = int_new_amount;
        ach.UnsentProgress = int_new_amount;
        this.m_achievements[achievement_id] = ach;
    }

    /// <summary>
    /// This works like a one-step update. Immediate sends report 100 percent, and deferred ones
    /// store the target as UnsentProgress so that post_data takes its completion branch.
    /// </summary>
    public override void complete_achievement(string achievement_name, float target_amount, bool send_immediate)
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        Achievement ach;
        if(!m_achievements.TryGetValue(achievement_name, out ach))
        {
            DebugUtils.LogError(string.Format("{0} :: GooglePlayGamesAchievements list does not contain {1}!!! You need to update AppIDs", GooglePlayGamesAchievementsAdapter.ADAPTER_NAME, achievement_name));
            return;
        }

        ach.TargetAmount = (Int32)target_amount;
        if (!send_immediate)
        {
            ach.UnsentProgress = (Int32)target_amount;
            return;
        }

        PlayGamesPlatform.Instance.ReportProgress(ach.AchievementId, 100f, on_report_progress);
        ach.CurrentProgress = (Int32)target_amount;
        ach.UnsentProgress = (Int32)target_amount;
        this.m_achievements[achievement_name] = ach;
    }

    public override void show_achievements()
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public override void post_data()
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        // Iterates a snapshot copy because complete_achievement and update_achievement_progress
        // write entries back into m_achievements during the loop.
        foreach(KeyValuePair<string, Achievement> pair in new List<KeyValuePair<string, Achievement>>(m_achievements))
        {
            Achievement ach = pair.Value;
            // A target of 0 means nothing was recorded for this achievement this session.
            if (ach.TargetAmount > 0 && ach.UnsentProgress != ach.CurrentProgress)
            {
                // Example: target 10 with UnsentProgress 10 completes the achievement, while
                // UnsentProgress 7 against CurrentProgress 4 sends an increment of 3.
                if (ach.UnsentProgress >= ach.TargetAmount)
                {
                    // If the cached progress is complete, then complete it. Else update progress
                    // This function will update the cache and post the data
                    this.complete_achievement(pair.Key, ach.TargetAmount, true);
                }
                else
                {
                    this.update_achievement_progress(pair.Key, ach.TargetAmount, ach.UnsentProgress, true);
                }
            }

            // Every entry, sent or not, is then reloaded with the value get_current_progress
            // returns.
            pair.Value.load_progress(PlayGamesPlatform.Instance.get_current_progress (ach.AchievementId));

        }
    }

    public override void refresh_data()
    {
        if(!GCGooglePlayGamesManager.Instance.IsLoggedIn)
        {
            return;
        }

        // Only the Achievement objects change, not the dictionary, so the dictionary is enumerated
        // without a copy.
        foreach(KeyValuePair<string, Achievement> pair in m_achievements)
        {
            pair.Value.load_progress(PlayGamesPlatform.Instance.get_current_progress (pair.Value.AchievementId));
        }
    }

    /// <summary>
    /// Shared completion callback for increments and completions; it only logs the success flag.
    /// </summary>
    private void on_report_progress(bool success)
    {
        DebugUtils.Log(string.Format("{0} :: Update success={1}", GooglePlayGamesAchievementsAdapter.ADAPTER_NAME, success));
    }

    #region DEBUGGING
    public static void DEBUG_reset_all_achievements()
    {
    }
    #endregion
}
