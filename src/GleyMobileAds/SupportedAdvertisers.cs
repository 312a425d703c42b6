/*
 * Seven ad network identifiers, Admob 0 through AppLovin 6; reordering them changes their integer
 * values.
 */
using UnityEngine;

namespace GleyMobileAds
{
    [System.Serializable]
    public enum SupportedAdvertisers
    {
        Admob,
        Vungle,
        AdColony,
        Chartboost,
        Unity,
        Heyzap,
        AppLovin
    }
}
