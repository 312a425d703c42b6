/// <summary>
/// Lists eleven achievement identifiers; TryingNewThings is 0, the default for unset fields.
/// </summary>
public enum AchievementNames { TryingNewThings, ILikeShips, FirstMate, ShipCaptain, PuttingInTheHours, SeniorCaptain, Trainee, SecondOfficer, SeniorFirstOfficer, Dedicated, ILiveToSail };
