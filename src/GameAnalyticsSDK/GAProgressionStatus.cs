/*
 * Progression states Start, Complete and Fail, with Undefined at value 0.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
