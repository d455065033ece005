// Stands for the Google Play Games plugin for Unity (namespace GooglePlayGames): the platform object the
// code signs in with. Sign-in succeeds with a local player, server auth codes are handed out fresh on
// each request, achievements and scores are accepted and remembered in memory, the friends list holds
// two stand-in players, and the native UIs only log that they were shown.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        /// <summary>
        /// Every method of this builder ignores its argument and keeps nothing, and Build gives an
        /// empty configuration. The plugin's builder records these settings for sign-in.
        /// </summary>
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public Builder RequestServerAuthCode(bool force_refresh) { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    /// <summary>An achievement as the service keeps it for the signed-in player.</summary>
    public class Achievement
    {
        public int CurrentSteps { get; set; }
        public bool IsUnlocked { get; set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        public PlayGamesUserProfile(string id, string user_name) { this.id = id; userName = user_name; }
        public string userName { get; private set; }
        public string id { get; private set; }
        public Texture2D image { get { return null; } }
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        private readonly PlayGamesPlatform m_platform;
        internal PlayGamesLocalUser(PlayGamesPlatform platform) : base("g1000000001", "StandInPlayer") { m_platform = platform; }
        public void Authenticate(Action<bool> callback) { m_platform.Authenticate(callback, false); }
        public IUserProfile[] friends
        {
            get { return new IUserProfile[] { new PlayGamesUserProfile("g2000000001", "FriendOne"), new PlayGamesUserProfile("g2000000002", "FriendTwo") }; }
        }
    }

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_instance;
        private readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();
        private bool m_authenticated;
        private int m_auth_codes;

        /// <summary>Stand-in only: every score reported, in order (leaderboard id, score).</summary>
        public readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        private PlayGamesPlatform() { localUser = new PlayGamesLocalUser(this); }

        public static bool DebugLogEnabled { get; set; }
        public ILocalUser localUser { get; private set; }

        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
        }

        /// <summary>As the plugin: a second call is ignored.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_instance == null) { s_instance = new PlayGamesPlatform(); }
        }

        public static PlayGamesPlatform Activate() { return Instance; }

        /// <summary>
        /// Sign-in always succeeds here, and `silent` is ignored. The plugin passes false when
        /// sign-in fails or is cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            m_authenticated = true;
            callback?.Invoke(true);
        }

        public bool IsAuthenticated() { return m_authenticated; }
        public void SignOut() { m_authenticated = false; }
        public string GetUserDisplayName() { return m_authenticated ? localUser.userName : string.Empty; }

        public void GetAnotherServerAuthCode(bool reauthenticate_if_needed, Action<string> callback)
        {
            callback(m_authenticated ? "4/stand-in-auth-code-" + (++m_auth_codes) + "-" + Guid.NewGuid().ToString("N") : null);
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback) { callback(m_authenticated); }

        public Achievement GetAchievement(string achievement_id)
        {
            Achievement a;
            return m_authenticated && m_achievements.TryGetValue(achievement_id, out a) ? a : null;
        }

        private void update(string achievement_id, Action<Achievement> change, Action<bool> callback)
        {
            if (m_authenticated)
            {
                Achievement a;
                if (!m_achievements.TryGetValue(achievement_id, out a)) { m_achievements[achievement_id] = a = new Achievement(); }
                change(a);
            }
            callback?.Invoke(m_authenticated);
        }

        public void RevealAchievement(string achievement_id, Action<bool> callback = null) { update(achievement_id, a => { }, callback); }

        public void IncrementAchievement(string achievement_id, int steps, Action<bool> callback)
        {
            update(achievement_id, a => a.CurrentSteps += steps, callback);
        }

        /// <summary>100 (percent) unlocks the achievement; 0 reveals it.</summary>
        public void ReportProgress(string achievement_id, double progress, Action<bool> callback)
        {
            update(achievement_id, a => a.IsUnlocked |= progress >= 100.0, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_authenticated) { ReportedScores.Add(new KeyValuePair<string, long>(board, score)); }
            callback?.Invoke(m_authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log("[PlayGames] achievements UI shown"); }
        public void ShowLeaderboardUI() { Debug.Log("[PlayGames] leaderboards UI shown"); }
        public void ShowLeaderboardUI(string board) { Debug.Log("[PlayGames] leaderboard UI shown: " + board); }
    }
}
