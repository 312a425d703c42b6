/// <summary>
/// Shared constants. PlayFabManager imports PlayerPref; no key is used yet.
/// </summary>
public static class Constants
{
    public static class PlayerPref
    {
    }
}
