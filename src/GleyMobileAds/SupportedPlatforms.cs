/*
 * Three target platforms: Android 0, iOS 1 and Windows 2.
 */
namespace GleyMobileAds
{
    public enum SupportedPlatforms
    {
        Android,
        iOS,
        Windows
    }
}
