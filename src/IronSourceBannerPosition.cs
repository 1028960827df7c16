/// <summary>
/// Banner placement values numbered from 1, with TOP as 1 and BOTTOM as 2.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2,
}
