/// <summary>
/// Five ambient and rain sound identifiers, valued 0 through 4.
/// </summary>
public enum GenericSound { AmbientPortIndustrial, AmbientCalmWavesPort, AmbientStormWavesPort, RainInterior, RainExterior }
