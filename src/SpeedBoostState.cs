/// <summary>
/// Four speed boost states, from CannotUse at 0 through the active state at 3.
/// </summary>
public enum SpeedBoostState { CannotUse, NotBoughtCanUse, BoughtAndCanUseAndNotActive, BoughtAndCanUseAndActive}
