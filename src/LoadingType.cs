/// <summary>
/// The kind of item being loaded: a scene, an interface or a popup.
/// </summary>
public enum LoadingType { Scene, Interface, Popup }
