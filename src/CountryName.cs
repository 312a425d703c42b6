/// <summary>
/// Country values, with None as the first (default) entry, used to key sound sets.
/// </summary>
public enum CountryName { None, France, Italy, Spain, Greece, Oriental } 
