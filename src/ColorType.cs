/// <summary>
/// Five material slots, Material0 through Material4, valued 0 through 4.
/// </summary>
public enum ColorType { Material0, Material1, Material2, Material3, Material4 } 
