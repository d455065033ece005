/// <summary>
/// The ad system's banner state that the on-screen tools read, and the banner priority cycle that
/// a banner restarts when its display time ends.
/// </summary>
public static class AdSystem
{
    public enum AdPosition { TOP, BOTTOM }

    private static int s_banner_priority_index = 0;

    public static bool BannerVisible { get; set; }
    public static AdPosition BannerPosition { get; set; }

    /// <summary> The next banner comes from the highest priority network again. </summary>
    public static void reset_banner_priority_cycle()
    {
        s_banner_priority_index = 0;
    }
}
