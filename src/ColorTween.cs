/// <summary>
/// Color tween direction: toward a target value or from it; ColorTo is 0.
/// </summary>
public enum ColorTween { ColorTo, ColorFrom } 
