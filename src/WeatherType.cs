/// <summary>
/// Three weather kinds; ClearSky is 0, the default for unset fields.
/// </summary>
public enum WeatherType { ClearSky, Rain, Fog }
