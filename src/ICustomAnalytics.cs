/// <summary>
/// Analytics contract: InitializeSDK, plus design, progression, Google Play purchase and rich
/// events; each progression event carries a LevelStatus and a level name.
/// </summary>
public interface ICustomAnalytics
{
    void NewDesignEvent(string message);
    void NewProgressionEvent(LevelStatus levelStatus, string levelName);
    void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature);
    void InitializeSDK();
    void TrackRichEvent(string eventName, System.Collections.Generic.Dictionary<string, string> purchaseEvent);
}
