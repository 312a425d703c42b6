// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): every event only logs.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() { Debug.Log("GameAnalytics: initialized"); }

        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics: design " + eventName); }

        public static void NewDesignEvent(string eventName, float eventValue) { Debug.Log("GameAnalytics: design " + eventName + " = " + eventValue); }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01);
        }

        /// <summary>
        /// The cart type, receipt and signature are ignored here. The SDK sends the receipt and
        /// signature with the event so the purchase can be validated.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GameAnalytics: business " + itemType + ":" + itemId + " " + amount + " " + currency);
        }
    }
}
