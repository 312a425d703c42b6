/// <summary>
/// Three positions: Left 0, Right 1 and Up 2; there is no Down member.
/// </summary>
public enum Position { Left, Right, Up }
