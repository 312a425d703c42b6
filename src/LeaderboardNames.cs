/// <summary>
/// Four leaderboard identifiers, AllTimeEarnings 0 through HoursPlayed 3.
/// </summary>
public enum LeaderboardNames { AllTimeEarnings, OverallDistanceSailed, LevelReached, HoursPlayed }
