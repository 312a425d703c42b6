/// <summary>
/// Four free-coin task categories; InstallGame is 0, the default for unset fields.
/// </summary>
public enum FreeCoinsCategory { InstallGame, SubscribeYoutube, SubscribeInstagram, LikeFacebook} 
