/// <summary>
/// Interior is 0, so an unset position reads as Interior.
/// </summary>
public enum SoundPosition { Interior, Exterior}
/// <summary>
/// Storm waves come in interior and exterior forms, matching SoundPosition.
/// </summary>
public enum SoundType { ExteriorEngine, InteriorEngine, AmbientExteriorSound, AmbientInteriorSound, AmbientStormWavesInterior, AmbientStormWavesExterior}
