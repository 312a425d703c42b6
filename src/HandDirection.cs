/// <summary>
/// Three hand directions; Bottom is 0, the default for unset fields.
/// </summary>
public enum HandDirection { Bottom, Left, Right }
