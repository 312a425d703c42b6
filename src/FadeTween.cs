/// <summary>
/// Fade direction: toward a target value or from it; FadeTo is 0.
/// </summary>
public enum FadeTween { FadeTo, FadeFrom }
