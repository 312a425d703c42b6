/// <summary>
/// Six engine and ambient sound kinds, split into exterior and interior variants.
/// </summary>
public enum SoundType { ExteriorEngine, InteriorEngine, AmbientExteriorSound, AmbientInteriorSound, AmbientStormWavesInterior, AmbientStormWavesExterior}
