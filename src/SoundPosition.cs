/// <summary>
/// Declares two values, Interior (0) and Exterior (1), and no others.
/// </summary>
public enum SoundPosition { Interior, Exterior}
