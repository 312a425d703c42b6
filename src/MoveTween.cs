/// <summary>
/// Seven transform tween kinds covering move, scale and rotate; MoveTo is 0.
/// </summary>
public enum MoveTween { MoveTo, ScaleTo, MoveFrom, ScaleFrom, RotateTo, RotateFrom, RotateBy }
