/// <summary>
/// Four control schemes; Keyboard is 0, the value of an unset field.
/// </summary>
public enum InputOptions { Keyboard, Wheel, Arrows, Tilt }
