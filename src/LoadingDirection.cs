/// <summary>
/// Five transition directions; the last means none and uses interface animation instead.
/// </summary>
public enum LoadingDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom, None_UseInterfaceAnimation}
