using GooglePlayGames;

/// <summary>
/// The achievement calls of the Google Play Games platform the adapters use by their snake_case names.
/// </summary>
public static class PlayGamesPlatformExtensions
{
    public static void reveal_achievement(this PlayGamesPlatform platform, string achievement_id)
    {
        platform.RevealAchievement(achievement_id);
    }

    /// <summary>
    /// The steps the player has on the achievement, 0 when the service does not know it.
    /// </summary>
    public static int get_current_progress(this PlayGamesPlatform platform, string achievement_id)
    {
        var achievement = platform.GetAchievement(achievement_id);
        return achievement == null ? 0 : achievement.CurrentSteps;
    }
}
