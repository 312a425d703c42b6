/// <summary>
/// Three docking modes; None is 0, so an unset field means no mode.
/// </summary>
public enum DockingMode { None, Captain, Autodocking}
