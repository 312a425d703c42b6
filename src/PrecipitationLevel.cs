/// <summary>
/// Three precipitation intensities; Light is 0, so an unset field means Light.
/// </summary>
public enum PrecipitationLevel { Light, Medium, Heavy }
