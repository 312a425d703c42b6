/*
 * Gender values for analytics; Undefined is 0, the default for unset fields.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
