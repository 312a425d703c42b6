/// <summary>
/// Three camera placements; Default is 0, the value of an unset field.
/// </summary>
public enum CameraPosition { Default, Body, Flag, }
