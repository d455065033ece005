/// <summary>
/// Where a banner sits; the plugins receive it as an int, so the order is fixed.
/// </summary>
public enum AdSystemBannerPosition
{
    Top = 0,
    Bottom = 1
}
