/// <summary>
/// Three ways to obtain a speed boost: coins, video reward or credits.
/// </summary>
public enum SpeedBoostCategory { Coins, VideoReward, Credits }
