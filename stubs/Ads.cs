// Stand-in for the Gley mobile ads plugin (Advertisements): banners and interstitials only log,
// an interstitial closes at once, a rewarded video is shown at once and reported watched.
using UnityEngine;
using UnityEngine.Events;

public class Advertisements
{
    private static Advertisements instance;
    public static Advertisements Instance { get { return instance ?? (instance = new Advertisements()); } }

    public void Initialize() { Debug.Log("Advertisements: initialized"); }

    public void ShowBanner(BannerPosition position, BannerType bannerType)
    {
        Debug.Log("Advertisements: banner " + bannerType + " at " + position);
    }

    public void HideBanner() { Debug.Log("Advertisements: banner hidden"); }

    public bool IsInterstitialAvailable() { return true; }

    public void ShowInterstitial(UnityAction InterstitialClosed = null)
    {
        Debug.Log("Advertisements: interstitial shown");
        InterstitialClosed?.Invoke();
    }

    public bool IsRewardVideoAvailable() { return true; }

    public void ShowRewardedVideo(UnityAction<bool> CompleteMethod)
    {
        Debug.Log("Advertisements: rewarded video watched");
        CompleteMethod?.Invoke(true);
    }
}

// SpeedBoostPopup imports Unity Ads' namespace without using any of its types.
namespace UnityEngine.Advertisements
{
    internal static class UnityAdsPlaceholder { }
}
