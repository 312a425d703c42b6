/// <summary>
/// Three quality tiers; Low is 0, the value of an unset field.
/// </summary>
public enum QualityLevel { Low, Medium, High }
