/// <summary>
/// Interface transition choice: a loading screen or an interface animation.
/// </summary>
public enum InterfaceLoadingType { UseLoadingScreen, UseInterfaceAnimation }
