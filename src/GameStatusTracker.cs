/*
 * Keeps the player's saved progress and the game-wide flags in two serializable objects, and
 * exposes them through properties whose setters set a dirty flag. LoadGameStatus fills both
 * objects from the Game and Player files under the persistent data path. When a load does not
 * succeed, a fresh object is used instead. SaveGameStatus writes both files back only while the
 * dirty flag is set or a save is forced, and a successful completion clears the flag. The coin and
 * credit setters also play a pay or receive sound and add the difference to the current income
 * overview. The other types are the serialized records and an AudioSource wrapper that scales
 * volume by the FX setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Most members read savedPlayerProperties or savedGameProperties, which start as null.
/// LoadGameStatus, SetUserSavedProperties or ClearProgress must have assigned them before any of
/// those members run, or access throws NullReferenceException.
/// </summary>
public class GameStatusTracker : MonoBehaviour {
    public bool rateWasSeenThisSession;
    /// <summary>
    /// Divisor for GetUserXPLevel; each full multiple of this value in TotalXP counts as one level.
    /// </summary>
    public int xpToLevelUp = 5000;
    /// <summary>
    /// Returned by GetCurrentPort while no current port is stored, so a new profile starts at this
    /// port.
    /// </summary>
    internal AllPorts defaultPort = AllPorts.Bari;
    /// <summary>
    /// Used by SelectedBoat when no boat name is stored; it is both handed to the buy manager and
    /// returned.
    /// </summary>
    BoatName defaultBoat = BoatName.Tanker_Ship_0;
    public int frequencyToShowRatePopup = 5;
    public BoatCategory boatCategoryMissing;
    public bool buyBoatCategoryMissing;
    public MissionInfo missionCategoryMissing;

    public int navigatorPackCoins = 20000000;
    public int navigatorPackCredits = 900;
    public int explorerPackCoins = 35000000;
    public int explorerPackCredits = 1500;

    /// <summary>
    /// Boats announced as new. NewBoatToShow compares each entry against the names the player has
    /// already been shown, which are stored in savedPlayerProperties.newBoats.
    /// </summary>
    NewBoats[] newBoats = new NewBoats[] { new NewBoats(BoatName.Container_Ship_1, BoatCategory.Container) };


    public const float maxFuel = 1600;
    public const float maxLife = 100;

    /// <summary>
    /// Integer division drops the remainder: with TotalXP 12000 and xpToLevelUp 5000 the level is
    /// 2, and 14999 is still 2.
    /// </summary>
    public int GetUserXPLevel {
        get {
            return TotalXP / xpToLevelUp;
        }
    }

    /// <summary>
    /// Returns true as soon as any entry in newBoats is missing from the saved seen list. It
    /// returns false only when every entry has been recorded through AddNewBoatWasSeen.
    /// </summary>
    public bool NewBoatToShow {
        get {
            for (int i = 0; i < newBoats.Length; i++) {
                //safe for NullReferenceException or IndexOutOfRangeException
                var name = savedPlayerProperties.newBoats.FirstOrDefault(cond => cond == newBoats[i].name);
                if (name != newBoats[i].name) {
                    return true;
                }
            }
            return false;
        }
    }

    public NewBoats[] NewBoatsName {
        get {
            return newBoats;
        }
    }

    /// <summary>
    /// Appends without checking for duplicates, so calling it twice for one boat stores the name
    /// twice; lookups still treat it as seen.
    /// </summary>
    public void AddNewBoatWasSeen(BoatName boat) {
        savedPlayerProperties.newBoats.Add(boat);
        saveGameRequested = true;
    }
    /// <summary>
    /// FirstOrDefault yields the enum's default value when the name is absent, so the equality test
    /// decides whether the boat is in the seen list.
    /// </summary>
    public bool BoatWasSeen(BoatName _boat) {

        //safe for NullReferenceException or IndexOutOfRangeException
        var boat = savedPlayerProperties.newBoats.FirstOrDefault(cond => cond == _boat);
        if (boat == _boat) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like the other persisted properties below, the setter only updates the in-memory object and
    /// sets the dirty flag. Nothing reaches disk until SaveGameStatus runs.
    /// </summary>
    public SerializableTransform BoatSerializableTransform {
        get {
            return savedPlayerProperties.boatTransform;
        }

        set {
            savedPlayerProperties.boatTransform = value;
            saveGameRequested = true;
        }
    }
    public SerializableTransform MapSerializableTransform {
        get {
            return savedPlayerProperties.mapTransform;
        }

        set {
            savedPlayerProperties.mapTransform = value;
            saveGameRequested = true;
        }
    }
    public Vector3 BoatVelocity {
        get {
            return savedPlayerProperties.boatVelocity;
        }

        set {
            savedPlayerProperties.boatVelocity = value;
            saveGameRequested = true;
        }
    }
    internal float GetCurrentMissionDistance() {
        return savedPlayerProperties.missionDistance;
    }

    public float MainAcceleration {
        get {
            return savedPlayerProperties.accMainPercent;
        }

        set {
            savedPlayerProperties.accMainPercent = value;
            saveGameRequested = true;
        }
    }
    public float FrontAcceleration {
        get {
            return savedPlayerProperties.accFrontPercent;
        }

        set {
            savedPlayerProperties.accFrontPercent = value;
            saveGameRequested = true;
        }
    }
    public float BackAcceleration {
        get {
            return savedPlayerProperties.accBackPercent;
        }

        set {
            savedPlayerProperties.accBackPercent = value;
            saveGameRequested = true;
        }
    }
    public DockingMode DockingMode {
        get {
            return savedPlayerProperties.dockingMode;
        }

        set {
            savedPlayerProperties.dockingMode = value;
            saveGameRequested = true;
        }
    }
    public float BoatRPM {
        get {
            return savedPlayerProperties.RPM;
        }
        set {
            savedPlayerProperties.RPM = value;
            saveGameRequested = true;
        }
    }

    public bool BoatLights {
        get {
            return savedPlayerProperties.lightsOn;
        }

        set {
            savedPlayerProperties.lightsOn = value;
            saveGameRequested = true;
        }
    }

    public bool BoatSpeedBoost {
        get {
            return savedPlayerProperties.haveSpeedBoost;
        }

        set {
            savedPlayerProperties.haveSpeedBoost = value;
            saveGameRequested = true;
        }
    }

    public SpeedBoostCategory SpeedBoostCategory {
        get {
            return savedPlayerProperties.speedBoostType;
        }

        set {
            savedPlayerProperties.speedBoostType = value;
            saveGameRequested = true;
        }
    }

    /// <summary>
    /// Returns 0 both when no boats are owned and when the named boat is not among them, so a 0
    /// here does not by itself mean the tank is empty.
    /// </summary>
    public float GetBoatFuel(BoatName boatName) {
        if (savedPlayerProperties.owenedBoats.Count > 0) {
            MyBoat boat = savedPlayerProperties.owenedBoats.FirstOrDefault(cond => cond.name == boatName);
            if (boat != null) {
                return boat.fuel;
            }

        }
        return 0;
    }
    /// <summary>
    /// Writes to the currently selected boat. First throws InvalidOperationException if
    /// SelectedBoat is not in the owned list, so the selected boat must have been added through
    /// BuyBoat beforehand.
    /// </summary>
    public void SetBoatFuel(float fuel) {
        savedPlayerProperties.owenedBoats.First(cond => cond.name == SelectedBoat).fuel = fuel;
        saveGameRequested = true;
    }

    /// <summary>
    /// Returns the boat's stored damage field; like GetBoatFuel, it yields 0 for an unknown boat or
    /// an empty list.
    /// </summary>
    public float GetBoatLife(BoatName boatName) {
        if (savedPlayerProperties.owenedBoats.Count > 0) {
            MyBoat boat = savedPlayerProperties.owenedBoats.FirstOrDefault(cond => cond.name == boatName);
            if (boat != null) {
                return boat.damage;
            }

        }
        return 0;
    }
    /// <summary>
    /// Stores the value in the selected boat's damage field, with the same precondition as
    /// SetBoatFuel: the selected boat must be owned.
    /// </summary>
    public void SetBoatLife(float life) {

        savedPlayerProperties.owenedBoats.First(cond => cond.name == SelectedBoat).damage = life;
        saveGameRequested = true;
    }

    /// <summary>
    /// Persisted as raw ticks in a long, so the full TimeSpan precision survives a save and load.
    /// </summary>
    public TimeSpan GameTime {
        get {
            return new TimeSpan(savedPlayerProperties.gameTime);
        }
        set {
            savedPlayerProperties.gameTime = value.Ticks;
            saveGameRequested = true;
        }
    }

    public bool Subscription {
        get {
            return savedGameProperties.subscription;
        }
        set {
            savedGameProperties.subscription = value;
            saveGameRequested = true;
        }
    }

    public int TotalCoins {
        get {
            return savedPlayerProperties.totalCoins;
        }

        set {
            // The sign of the change picks the branch. With 1000 coins, setting 700 plays the pay
            // sound and adds 300 to spending; setting 1300 plays the receive sound and adds 300 to
            // income. Setting the same value takes the else branch, adds 0 to income and still
            // plays the receive sound.
            if (savedPlayerProperties.totalCoins > value) {
                Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.PayButton);
                CoinsCurrentBalance.spending += (savedPlayerProperties.totalCoins - value);
            } else {
                Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.ReceiveMoney);
                CoinsCurrentBalance.income += (value - savedPlayerProperties.totalCoins);
            }


            savedPlayerProperties.totalCoins = value;
            saveGameRequested = true;
        }
    }

    public int TotalCredits {
        get {
            return savedPlayerProperties.totalCredits;
        }

        set {
            // Same bookkeeping as TotalCoins, applied to credits and to CreditsCurrentBalance.
            if (savedPlayerProperties.totalCredits > value) {
                Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.PayButton);
                CreditsCurrentBalance.spending += (savedPlayerProperties.totalCredits - value);
            } else {
                Singleton<GameManager>.Instance.SoundLoader.AddFxSound(SoundNames.ReceiveMoney);

                CreditsCurrentBalance.income += (value - savedPlayerProperties.totalCredits);
            }


            savedPlayerProperties.totalCredits = value;
            saveGameRequested = true;
        }
    }

    /// <summary>
    /// Unlike the money setters, this writes the value directly with no sound or balance tracking;
    /// GetUserXPLevel derives the level from it.
    /// </summary>
    public int TotalXP {
        get {
            return savedPlayerProperties.totalXp;
        }

        set {
            savedPlayerProperties.totalXp = value;
            saveGameRequested = true;
        }

    }

    public int AllTimeCredits {
        get {
            return savedPlayerProperties.allTimeCredits;
        }

        set {
            savedPlayerProperties.allTimeCredits = value;
            saveGameRequested = true;
        }
    }

    public int AllTimeCoins {
        get {
            return savedPlayerProperties.allTimeCoins;
        }

        set {
            savedPlayerProperties.allTimeCoins = value;
            saveGameRequested = true;
        }
    }

    public int JobsDone {
        get {
            return savedPlayerProperties.jobsDone;
        }

        set {
            savedPlayerProperties.jobsDone = value;
            saveGameRequested = true;
        }
    }

    public int MissionXP {
        get {
            return savedPlayerProperties.missionXP;
        }

        set {
            savedPlayerProperties.missionXP = value;
            saveGameRequested = true;
        }
    }

    public float DistanceTraveled {
        get {
            return savedPlayerProperties.distanceTraveled;
        }

        set {
            savedPlayerProperties.distanceTraveled = value;
            saveGameRequested = true;
        }
    }

    public int BonusXP {
        get {
            return savedPlayerProperties.bonusXP;
        }

        set {
            savedPlayerProperties.bonusXP = value;
            saveGameRequested = true;
        }
    }

    public IncomeOverview CoinsCurrentBalance {
        get {
            return savedPlayerProperties.coinsCurrentBalance;
        }
        set {
            savedPlayerProperties.coinsCurrentBalance = value;
            saveGameRequested = true;
        }
    }
    public IncomeOverview CreditsCurrentBalance {
        get {
            return savedPlayerProperties.creditsCurrentBalance;
        }
        set {
            savedPlayerProperties.creditsCurrentBalance = value;
            saveGameRequested = true;
        }
    }
    public IncomeOverview CoinsPreviousBalance {
        get {
            return savedPlayerProperties.coinsPreviousBalance;
        }
        set {
            savedPlayerProperties.coinsPreviousBalance = value;
            saveGameRequested = true;
        }
    }
    public IncomeOverview CreditsPreviousBalance {
        get {
            return savedPlayerProperties.creditsPreviousBalance;
        }
        set {
            savedPlayerProperties.creditsPreviousBalance = value;
            saveGameRequested = true;
        }
    }

    internal SavedPlayerProperties GetUserSavedProperties() {
        return savedPlayerProperties;
    }
    internal SavedGameProperties GetSavedGameProperties() {
        return savedGameProperties;
    }
    /// <summary>
    /// Stored as a double number of seconds, unlike GameTime, which stores ticks.
    /// </summary>
    public TimeSpan RealGameTime {
        get {
            return TimeSpan.FromSeconds(savedPlayerProperties.realGameTime);
        }
        set {
            savedPlayerProperties.realGameTime = value.TotalSeconds;
            saveGameRequested = true;
        }
    }


    /// <summary>
    /// Replaces the whole player object and writes it at once. The dirty flag is set first because
    /// SaveGameStatus skips writing when the flag is clear.
    /// </summary>
    internal void SetUserSavedProperties(SavedPlayerProperties deserializedData) {
        savedPlayerProperties = deserializedData;
        saveGameRequested = true;
        SaveGameStatus();
    }

    public void SetCurrentPort(string portName) {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not an
        // AllPorts member. Storing port.ToString() keeps the saved text in the enum's own
        // spelling. The save is issued immediately rather than waiting for a later SaveGameStatus
        // call.
        AllPorts port = (AllPorts)Enum.Parse(typeof(AllPorts), portName);
        savedPlayerProperties.currentPort = port.ToString();
        saveGameRequested = true;
        SaveGameStatus();
    }

    /// <summary>
    /// Treats both null and empty as "no port yet" and falls back to defaultPort.
    /// </summary>
    public string GetCurrentPort() {
        if (string.IsNullOrEmpty(savedPlayerProperties.currentPort)) {
            return defaultPort.ToString();
        } else {
            return savedPlayerProperties.currentPort;
        }

    }

    public string GetDestinationPort() {
        return savedPlayerProperties.destinationPort;
    }

    public BoatCategory GetMissionCategory() {
        return savedPlayerProperties.missionCategory;
    }

    /// <summary>
    /// A mission counts as active only while a destination port is stored; SaveMission with
    /// hasDestination false clears it.
    /// </summary>
    public bool ActiveMission {
        get {
            return !string.IsNullOrEmpty(GetDestinationPort());
        }
    }

    public int GetCurrentMissionPrize() {
        return savedPlayerProperties.prize;
    }

    /// <summary>
    /// Resets the in-memory missionInfo list and overwrites the prize, distance and category of the
    /// stored mission. When hasDestination is false, portName is ignored and the destination
    /// becomes null, which ends the active mission.
    /// </summary>
    public void SaveMission(bool hasDestination, AllPorts portName, int prize, int missionDistance) {
        missionInfo = new List<MissionInfo>();
        if (!hasDestination) {
            savedPlayerProperties.destinationPort = null;
        }
        else {
            savedPlayerProperties.destinationPort = portName.ToString();
        }
        savedPlayerProperties.prize = prize;
        savedPlayerProperties.missionDistance = missionDistance;
        // The mission category is taken from the boat selected at the time of saving, through
        // GetBoatCategory.
        savedPlayerProperties.missionCategory = GetBoatCategory();
        saveGameRequested = true;
    }
    /// <summary>
    /// Reading this property can have a side effect. If no boat name is stored, it asks the buy
    /// manager to buy defaultBoat and returns defaultBoat without writing the name here.
    /// </summary>
    public BoatName SelectedBoat {
        get {
            if (string.IsNullOrEmpty(savedPlayerProperties.selectedBoat)) {
                Singleton<GameManager>.Instance.BuyBoatManager.BuyBoat(defaultBoat, null);
                return defaultBoat;
            }
            // Parsing ignores case, so a stored name that differs from the enum member only in
            // case still resolves.
            return (BoatName)Enum.Parse(typeof(BoatName), savedPlayerProperties.selectedBoat, true);
        }
        set {
            savedPlayerProperties.selectedBoat = value.ToString();
            saveGameRequested = true;
        }
    }

    /// <summary>
    /// Looks up the selected boat's entry in the static characteristic list and returns its
    /// category.
    /// </summary>
    public BoatCategory GetBoatCategory() {
        BoatCharacteristic boat = BoatCharacteristicList.boatCharacteristicList.FirstOrDefault(cond => cond.boatName == SelectedBoat);
        return boat.boatCategory;
    }

    public void BuyBoat(MyBoat myBoat) {
        savedPlayerProperties.owenedBoats.Add(myBoat);
        saveGameRequested = true;
    }

    /// <summary>
    /// Returns null when the boat is not owned, so callers must handle a missing upgrade.
    /// </summary>
    public UpgradeVisual GetMyBoatVisualUpgrade(BoatName boat) {
        if (savedPlayerProperties.owenedBoats.Count > 0) {
            MyBoat myBoat = savedPlayerProperties.owenedBoats.FirstOrDefault(cond => cond.name == boat);
            if (myBoat != null) {
                return myBoat.upgradeVisual;
            }

        }
        return null;
    }
    public void SetMyBoatVisualUpgrade(UpgradeVisual upgr) {
        savedPlayerProperties.owenedBoats.First(cond => cond.name == SelectedBoat).upgradeVisual = upgr;
        saveGameRequested = true;
    }

    public int GetMyOwnedBoatNumber() {
        return savedPlayerProperties.owenedBoats.Count;
    }

    /// <summary>
    /// Ownership means an entry with this name exists in the saved owned-boats list.
    /// </summary>
    public bool OwnedBoat(BoatName boatName) {
        MyBoat boat = savedPlayerProperties.owenedBoats.FirstOrDefault(cond => cond.name == boatName);
        if (boat != null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records each category at most once, so a category already in the list is neither added again
    /// nor marks a save.
    /// </summary>
    public void AddFreeCoinsCategory(FreeCoinsCategory category) {
        if (!FreeCoinsWasGived(category)) {
            savedGameProperties.freeCoinsGived.Add(category);
            saveGameRequested = true;
        }
    }

    public bool FreeCoinsWasGived(FreeCoinsCategory category) {
        for (int i = 0; i < savedGameProperties.freeCoinsGived.Count; i++) {
            if (savedGameProperties.freeCoinsGived[i] == category)
                return true;
        }
        return false;
    }

    public int NumberOfGameEntries {
        get {
            return savedGameProperties.numberOfGameEnteries;
        }
        set {
            savedGameProperties.numberOfGameEnteries = value;
            saveGameRequested = true;
        }
    }

    public bool AdsFree {
        get {
            return savedGameProperties.adsFree;
        }
        set {
            savedGameProperties.adsFree = value;
            saveGameRequested = true;
        }
    }

    public bool BuyAllBoats {
        get {
            return savedGameProperties.buyAllBoats;
        }
        set {
            savedGameProperties.buyAllBoats = value;
            saveGameRequested = true;
        }
    }
    public bool RateSeen {
        get {
            return true;
        }
        set {
            savedGameProperties.rateSeen = value;
            saveGameRequested = true;
        }
    }

    /// <summary>
    /// Appends without checking for an existing entry of the same name. Lookups and deletes then
    /// act on the first match only.
    /// </summary>
    public void AddTimeToTimeHolder(string timeName, string time, string expireTime) {
        TimeHolder newTime = new TimeHolder(timeName, time, expireTime);
        savedPlayerProperties.timeHolder.Add(newTime);
        saveGameRequested = true;
    }

    /// <summary>
    /// Removes only the first entry with this name, and sets the dirty flag only when something was
    /// removed.
    /// </summary>
    public void DeleteTimeFromTimeHolder(string timeName) {
        TimeHolder time = savedPlayerProperties.timeHolder.FirstOrDefault(cond => cond.timeName == timeName);
        if (time != null) {
            savedPlayerProperties.timeHolder.Remove(time);
            saveGameRequested = true;
        }
    }

    public bool CheckIfExistInTimeHolder(string timeName) {
        TimeHolder time = savedPlayerProperties.timeHolder.FirstOrDefault(cond => cond.timeName == timeName);
        if (time != null) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// First throws InvalidOperationException when no entry has this name, so check
    /// CheckIfExistInTimeHolder first.
    /// </summary>
    public string GetValueFromKeyTimeHodler(string timeName) {
        return savedPlayerProperties.timeHolder.First(cond => cond.timeName == timeName).time;
    }

    /// <summary>
    /// Loads the game-wide file and the player file independently. Each result is applied by its
    /// own completion callback.
    /// </summary>
    public void LoadGameStatus() {
        SaveManager.Instance.Load<SavedGameProperties>(Application.persistentDataPath + "/Game", LoadGameComplete, encrypted);
        SaveManager.Instance.Load<SavedPlayerProperties>(Application.persistentDataPath + "/Player", LoadPlayerComplete, encrypted);
    }


    /// <summary>
    /// A profile counts as having a save once the TutorialAnchor item has been marked as seen.
    /// </summary>
    public bool HasSave() {
        return !CanShow(ShowOneTime.TutorialAnchor);
    }

    /// <summary>
    /// Resets only the player object; game-wide properties such as purchases and settings stay.
    /// forceSave writes both files even if the dirty flag is clear.
    /// </summary>
    public void ClearProgress() {
        savedPlayerProperties = new SavedPlayerProperties();
        SaveGameStatus(true);
    }

    /// <summary>
    /// Any result other than Success gives a fresh SavedPlayerProperties with its field defaults,
    /// so the tracker never keeps a null player object after this callback runs.
    /// </summary>
    void LoadPlayerComplete(SavedPlayerProperties data, SaveResult result, string message) {
        if (result == SaveResult.Success) {
            savedPlayerProperties = data;
        }
        else {
            savedPlayerProperties = new SavedPlayerProperties();
        }
    }
    void LoadGameComplete(SavedGameProperties data, SaveResult result, string message) {
        if (result == SaveResult.Success) {
            savedGameProperties = data;
        }
        else {
            savedGameProperties = new SavedGameProperties();
        }
    }

    /// <summary>
    /// Writes both files with the same encryption setting. The dirty flag stays set until one of
    /// the completion callbacks reports success.
    /// </summary>
    public void SaveGameStatus(bool forceSave = false) {
        if (saveGameRequested || forceSave) {
            SaveManager.Instance.Save(savedGameProperties, Application.persistentDataPath + "/Game", SaveGameComplete, encrypted);
            SaveManager.Instance.Save(savedPlayerProperties, Application.persistentDataPath + "/Player", SavePlayerComplete, encrypted);
        }
    }
    /// <summary>
    /// Either callback clears the shared dirty flag on success. A failure only logs the message and
    /// leaves the flag set, so the next SaveGameStatus call tries again.
    /// </summary>
    void SavePlayerComplete(SaveResult result, string message) {
        if (result == SaveResult.Success) {
            saveGameRequested = false;
        }
        else {
            Debug.LogError(message);
        }
    }
    void SaveGameComplete(SaveResult result, string message) {
        if (result == SaveResult.Success) {
            saveGameRequested = false;
        }
        else {
            Debug.LogError(message);
        }
    }

    public bool ShareOnFacebook {
        get {
            return savedGameProperties.shareOnFacebook;
        }
        set {
            savedGameProperties.shareOnFacebook = value;
            saveGameRequested = true;
        }
    }

    /// <summary>
    /// An item can be shown until it is added to the showOneTime list.
    /// </summary>
    public bool CanShow(ShowOneTime item) {
        return !savedPlayerProperties.showOneTime.Contains(item);
    }

    /// <summary>
    /// Guards against duplicates. Unlike the setters, it does not set the dirty flag, so the change
    /// is written only with the next save triggered elsewhere or forced.
    /// </summary>
    public void MarkAsSeen(ShowOneTime item) {
        if (!savedPlayerProperties.showOneTime.Contains(item)) {
            savedPlayerProperties.showOneTime.Add(item);
        }
    }

    /// <summary>
    /// Clearing the list makes every one-time item showable again, including TutorialAnchor, so
    /// HasSave then returns false. This also does not set the dirty flag.
    /// </summary>
    public void ResetTutorial() {
        savedPlayerProperties.showOneTime = new List<ShowOneTime>();
    }

    public LoadGameOptions currentLoadingOption = LoadGameOptions.NewGame;
    /// <summary>
    /// Passed to every Load and Save call, so both files are read and written under the same
    /// encryption setting.
    /// </summary>
    public static bool encrypted = true;
    SavedGameProperties savedGameProperties;
    SavedPlayerProperties savedPlayerProperties;
    /// <summary>
    /// Dirty flag: set by setters, read by SaveGameStatus, cleared by a successful save callback.
    /// </summary>
    bool saveGameRequested;

    public const string gameFileName = "Game";
    public const string playerFileName = "Player";
    public Operation saveLoadCloudOperation;
    /// <summary>
    /// Replaced with an empty list each time SaveMission runs.
    /// </summary>
    public List<MissionInfo> missionInfo = new List<MissionInfo>();
    public int interstitialFrequency = 2;
    public int showInterstitialNumber = 1;
}

/// <summary>
/// Game-wide data written to the Game file; ClearProgress leaves it untouched.
/// </summary>
[Serializable]
public class SavedGameProperties {

    public bool rateSeen;
    public SettingsProperties settings;
    public int numberOfGameEnteries;
    public bool playerRate;
    public bool adsFree;
    public bool subscription;
    public bool shareOnFacebook;
    public bool buyAllBoats;
    public List<FreeCoinsCategory> freeCoinsGived = new List<FreeCoinsCategory>();
}

[Serializable]
public class SavedPlayerProperties {
    public int totalCoins;
    /// <summary>
    /// A fresh profile, including one created after a failed load or by ClearProgress, starts with
    /// 50 credits.
    /// </summary>
    public int totalCredits = 50;
    public int totalXp;
    public int allTimeCredits;
    public int allTimeCoins;
    public int jobsDone;
    public float distanceTraveled;
    public long gameTime;
    public double realGameTime;
    public string selectedBoat;
    /// <summary>
    /// Owned boats with their per-boat fuel, damage and visual upgrade; the fuel and life accessors
    /// look entries up here by name.
    /// </summary>
    public List<MyBoat> owenedBoats = new List<MyBoat>();
    public string currentPort;
    public string destinationPort;
    public BoatCategory missionCategory;
    public SerializableTransform boatTransform = new SerializableTransform();
    public SerializableTransform mapTransform = new SerializableTransform(new Vector3(0f, -128f, 0f));
    public Vector3 boatVelocity = Vector3.zero;

    public float accMainPercent;
    public float accFrontPercent;
    public float accBackPercent;
    public bool lightsOn;
    public float RPM;
    public int missionXP;
    public int bonusXP;
    public int prize;
    public int missionDistance;
    public float fuel = -1;
    public float life = -1;
    public DockingMode dockingMode;
    public bool haveSpeedBoost;
    public SpeedBoostCategory speedBoostType;
    public List<TimeHolder> timeHolder = new List<TimeHolder>();
    public List<ShowOneTime> showOneTime = new List<ShowOneTime>();
    public string selectMissionPort;
    public List<BoatName> newBoats = new List<BoatName>();

    public IncomeOverview coinsCurrentBalance = new IncomeOverview(0, 0);
    public IncomeOverview creditsCurrentBalance = new IncomeOverview(0, 0);
    public IncomeOverview coinsPreviousBalance = new IncomeOverview(0, 0);
    public IncomeOverview creditsPreviousBalance = new IncomeOverview(0, 0);
}

/// <summary>
/// Named time entry kept in the player data. Names are not unique, so lookups by name use the first
/// match.
/// </summary>
[Serializable]
public class TimeHolder {
    public string timeName;
    public string time;
    public string expireTime;

    public TimeHolder(string timeName, string time, string expireTime) {
        this.timeName = timeName;
        this.time = time;
        this.expireTime = expireTime;
    }
}

/// <summary>
/// Per-boat state saved inside the player's owned-boats list.
/// </summary>
[Serializable]
public class MyBoat {

    public BoatName name;
    public float fuel;
    public float damage;
    public UpgradeVisual upgradeVisual;

    public MyBoat(BoatName _name, UpgradeVisual _upgradeVisual, float _fuel, float _damage) {
        name = _name;
        fuel = _fuel;
        damage = _damage;
        upgradeVisual = _upgradeVisual;
    }
}

[Serializable]
public class CustomColor {
    public float r;
    public float g;
    public float b;
    public float a;

    public CustomColor(float _r, float _g, float _b, float _a) {
        r = _r;
        g = _g;
        b = _b;
        a = _a;
    }
}

/// <summary>
/// Running totals that the TotalCoins and TotalCredits setters add to: income for increases,
/// spending for decreases.
/// </summary>
[Serializable]
public class IncomeOverview {
    public int income;
    public int spending;
    public IncomeOverview(int _income, int _spending) {
        income = _income;
        spending = _spending;
    }
}

/// <summary>
/// Wraps one AudioSource and applies the FX volume setting to every volume that is set.
/// </summary>
public class SpecialSounds {

    public AudioClip audioClip;
    public AudioSource audioSource;
    public Transform parent;
    public float minPitch;
    public float maxPitch;
    public float minVolume;
    public float maxVolume;

    /// <summary>
    /// When no source is passed in, a child GameObject named after the clip is created at the
    /// parent's local origin with its own AudioSource. In that case audioClip must not be null,
    /// because its name is read.
    /// </summary>
    public SpecialSounds(AudioClip _audioClip, Transform _parent, float _minVolume = 1, float _maxVolume = 1, float _minPitch = 1, float _maxPitch = 1, AudioSource _audioSource = null) {
        audioClip = _audioClip;
        audioSource = _audioSource;
        minVolume = _minVolume;
        maxVolume = _maxVolume;
        minPitch = _minPitch;
        maxPitch = _maxPitch;
        parent = _parent;

        if (audioSource == null) {
            GameObject newObj = new GameObject(audioClip.name);
            newObj.transform.SetParent(parent);
            newObj.transform.localPosition = Vector3.zero;
            audioSource = newObj.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// AudioSource is a Unity object, so this comparison also reports false once the source has
    /// been destroyed.
    /// </summary>
    public bool isInitialized {
        get {
            if (audioSource != null) { return true; }
            return false;
        }
    }
    public void SetAudiosource(AudioSource _audioSource) {
        audioSource = _audioSource;
    }

    public void SetDefaultVolumeAndPitch(float _minVolume = 1, float _maxVolume = 1, float _minPitch = 1, float _maxPitch = 1) {
        minVolume = _minVolume;
        maxVolume = _maxVolume;
        minPitch = _minPitch;
        maxPitch = _maxPitch;
    }

    /// <summary>
    /// Replaces the clip and its loop setting and starts playback at once. playOnAwake is turned
    /// off so the source does not start again by itself when its object is enabled.
    /// </summary>
    public void SetClip(AudioClip audioClip, bool loop, float _minVolume = 1, float _maxVolume = 1, float _minPitch = 1, float _maxPitch = 1) {
        minVolume = _minVolume;
        maxVolume = _maxVolume;
        minPitch = _minPitch;
        maxPitch = _maxPitch;
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.playOnAwake = false;
        audioSource.Play();
    }

    public void SetPitch(float pitch) {
        audioSource.pitch = pitch;
    }

    public float GetPitch() {
        return audioSource.pitch;
    }

    /// <summary>
    /// Scales the requested volume by the FX volume: 0.5 with an FX volume of 0.8 sets 0.4.
    /// </summary>
    public void SetVolume(float volume) {
        audioSource.volume = volume * Singleton<GameManager>.Instance.SoundLoader.GetFxVolume();

    }

    /// <summary>
    /// Returns the scaled value stored on the source, not the value last passed to SetVolume.
    /// </summary>
    public float GetVolume() {
        return audioSource.volume;
    }

    public bool IsPlaying() {
        return audioSource.isPlaying;
    }

    public void PlaySound() {
        audioSource.Play();
    }

    public void StopSound() {
        audioSource.Stop();
    }
    /// <summary>
    /// Any exception from Pause is caught and discarded, so this call never throws, unlike
    /// StopSound or ResumeSound.
    /// </summary>
    public void PauseSound() {
        try {
            audioSource.Pause();
        }
        catch { }
    }

    internal void ResumeSound() {
        audioSource.UnPause();
    }
}
