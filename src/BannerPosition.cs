/// <summary>
/// Banner placement with two values; an unset field reads as TOP.
/// </summary>
public enum BannerPosition
{
    TOP,
    BOTTOM
}
