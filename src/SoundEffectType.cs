/// <summary>
/// Single-member enum; Thunder is 0, so every unset value equals Thunder.
/// </summary>
public enum SoundEffectType {Thunder }
