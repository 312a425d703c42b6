/// <summary>
/// Cloud operation kinds passed to CloudOperation callbacks: Save, Load and Login.
/// </summary>
public enum Operation {Save, Load, Login}
