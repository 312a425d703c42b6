/// <summary>
/// Level outcome passed to progression events: Start 0, Complete 1, Fail 2.
/// </summary>
public enum LevelStatus { Start, Complete, Fail }
