/// <summary>
/// Ad kinds; None is 0, so an unset value means no ad.
/// </summary>
public enum SupportedAdTypes { None, Banner, Interstitial, Rewarded }
