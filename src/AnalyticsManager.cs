using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thin forwarder from the game's analytics interface to GameAnalytics.
/// </summary>
public class AnalyticsManager : MonoBehaviour, ICustomAnalytics {
    public void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) {
        GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
    }

    public void NewDesignEvent(string message) {
        GameAnalytics.NewDesignEvent(message);
    }

    public void NewDesignEvent(string message, float value) {
        GameAnalytics.NewDesignEvent(message, value);
    }

    public void NewProgressionEvent(LevelStatus levelStatus, string levelName) {
        // The cast goes by value, and GAProgressionStatus starts with Undefined, so each status
        // arrives one lower: Start as Undefined, Complete as Start and Fail as Complete.
        GameAnalytics.NewProgressionEvent((GAProgressionStatus)levelStatus, levelName);
    }

    public void InitializeSDK() {
        GameAnalytics.Initialize();
    }
    
    /// <summary>
    /// Only logs the conversion data; nothing is forwarded to GameAnalytics.
    /// </summary>
    public void didReceiveConversionData(string conversionData) {
        print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }

    public void TrackRichEvent(string eventName, Dictionary<string, string> purchaseEvent) {
    }
}
