/// <summary>
/// String constants naming four control buttons; const values are compiled into each use site.
/// </summary>
public struct ButtonNames {
	public const string turnLeftButton = "TurnLeft";
	public const string turnRightButton = "TurnRight";
	public const string steeringWheelButton = "SteeringWheel";
	public const string lightsOnButton = "LightsButton";
}
