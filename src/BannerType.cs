/// <summary>
/// Two banner kinds for a caller to choose between, with no further data attached.
/// </summary>
public enum BannerType
{
    Banner,
    SmartBanner
}
