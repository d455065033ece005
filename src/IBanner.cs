/// <summary>
/// A banner ad: enable creates it at the position (false when it cannot be had now), next rotates it.
/// </summary>
public interface IBanner
{
    bool enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in);
    void disable();
    void show();
    void hide();
    void next();
}
