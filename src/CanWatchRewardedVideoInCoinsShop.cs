/// <summary>
/// Parameterless callback signature; it signals the event itself and passes no data.
/// </summary>
public delegate void CanWatchRewardedVideoInCoinsShop();
