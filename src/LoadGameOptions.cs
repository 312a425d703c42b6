/// <summary>
/// Four game start modes; Default is 0, so an unset field means Default.
/// </summary>
public enum LoadGameOptions { Default, NewGame, LoadFromCheckpoint, BoatChanged }
