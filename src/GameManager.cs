/*
 * Central persistent manager that lazily creates or finds the game's service components on its own
 * object, boots them in a fixed order in Start, and, one second later, loads the first scene or
 * interface. The in-app purchase callback turns store ownership into saved status flags.
 * GameTimeManager is a plain class that turns frame time into an accelerated in-game clock and
 * formats it as an hour or a clock string.
 */
using System.Collections.Generic;
using UnityEngine;
using GleyEasyIAP;
using System;

public class GameManager : Singleton<GameManager>
{
    [HideInInspector]
    public bool clearSave;
    [HideInInspector]
    public bool showTitleScreen;
    [HideInInspector]
    public LoadingType typeToLoad;
    public string whatToLoad;
    [HideInInspector]
    public SceneNames sceneNames;
    [HideInInspector]
    public GUIInterfaceNames interfaceNames;
    [HideInInspector]
    public PopupNames popupNames;
    [HideInInspector]
    public bool runGameFromStart;

    GameStatusTracker gameStatus;
    /// <summary>
    /// Each lazy accessor below adds its component to this object on first use and caches it, so
    /// callers never see null; touching a property is enough to create that service.
    /// </summary>
    public GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = gameObject.AddComponent<GameStatusTracker>();
            }
            return gameStatus;
        }
    }

    BuyBoatManager buyBoatManager;
    public BuyBoatManager BuyBoatManager
    {
        get
        {
            if (buyBoatManager == null)
            {
                buyBoatManager = gameObject.AddComponent<BuyBoatManager>();
            }
            return buyBoatManager;
        }
    }

    AssetsLoaderManager assetsLoader;
    public AssetsLoaderManager AssetsLoader
    {
        get
        {
            if (assetsLoader == null)
            {
                assetsLoader = gameObject.AddComponent<AssetsLoaderManager>();
            }
            return assetsLoader;
        }
    }

    SoundLoaderManager soundLoader;
    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = gameObject.AddComponent<SoundLoaderManager>();
            }
            return soundLoader;
        }
    }

    AllSounds allSounds;
    /// <summary>
    /// Unlike the others this only looks up an existing AllSounds component and never adds one, so
    /// it returns null if none is attached.
    /// </summary>
    public AllSounds AllGameSounds
    {
        get
        {
            if (allSounds == null)
            {
                allSounds = gameObject.GetComponent<AllSounds>();
            }
            return allSounds;
        }
    }

    AnalyticsManager analyticsManager;
    public AnalyticsManager Analytics
    {
        get
        {
            if (analyticsManager == null)
            {
                analyticsManager = gameObject.AddComponent<AnalyticsManager>();
            }
            return analyticsManager;
        }
    }

    FbFunctions fbFunctions;
    public FbFunctions FbFunctions
    {
        get
        {
            if (fbFunctions == null)
            {
                fbFunctions = gameObject.AddComponent<FbFunctions>();
            }
            return fbFunctions;
        }
    }

    SettingsManager settingsManager;
    public SettingsManager SettingsManager
    {
        get
        {
            if (settingsManager == null)
            {
                settingsManager = gameObject.AddComponent<SettingsManager>();
            }
            return settingsManager;
        }
    }

    PlayFabManager playFabManager;
    public PlayFabManager PlayFabManager
    {
        get
        {
            if (playFabManager == null)
            {
                playFabManager = gameObject.AddComponent<PlayFabManager>();
            }
            return playFabManager;
        }
    }

    Transform listenerHolder;
    /// <summary>
    /// Searches the direct children for one named "AudioListener"; while none is found it stays
    /// null and the search repeats on every access.
    /// </summary>
    public Transform ListenerHolder
    {
        get
        {
            if (listenerHolder == null)
            {
                listenerHolder = gameObject.transform.Find("AudioListener");
            }
            return listenerHolder;
        }
    }

    TimeManagerWrapper timeManagerWrapper;
    public TimeManagerWrapper TimeManagerWrapper
    {
        get
        {
            if (timeManagerWrapper == null)
            {
                timeManagerWrapper = gameObject.AddComponent<TimeManagerWrapper>();
            }
            return timeManagerWrapper;
        }
    }

    void Start()
    {
        // Keeps this object, and with it every service component it holds, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        gameObject.AddComponent<UserInputManager>();

        // Status is loaded before the store callback can set purchase flags on it.
        GameStatus.LoadGameStatus();
        FbFunctions.CallFBInit();

        IAPManager.Instance.InitializeIAPManager(IAPManagerInitialized);
        Advertisements.Instance.Initialize();
        Analytics.InitializeSDK();


        GameServices.Instance.LogIn(null);

        // Settings must be initialized before the sound loader reads SoundVolume from them.
        SettingsManager.Init();
        SoundLoader.InitializeSoundManager(SettingsManager.SoundVolume);

        // Delays the first load by one second.
        Invoke("LoadGraphics", 1);

        //register a new session
        GameStatus.NumberOfGameEntries += 1;
    }

    /// <summary>
    /// Runs when the store finishes initializing; on any status other than Success it changes
    /// nothing.
    /// </summary>
    void IAPManagerInitialized(Status status, string error, List<StoreProduct> shopElementList)
    {
        if (status == Status.Success)
        {
            for (int i = 0; i < shopElementList.Count; i++)
            {
                // Owned non-consumables only switch flags on and are never cleared here; owning
                // the all-boats product also unlocks every boat right away.
                if (shopElementList[i].productType == ProductType.NonConsumable)
                {
                    if (shopElementList[i].active)
                    {
                        if (shopElementList[i].productName == ShopProductNames.AdsFree.ToString())
                        {
                            GameStatus.AdsFree = true;
                        }
                    }
                    if (shopElementList[i].active)
                    {
                        if (shopElementList[i].productName == ShopProductNames.BuyAllBoats.ToString())
                        {
                            GameStatus.BuyAllBoats = true;
                            BuyBoatManager.BuyAllBoats();
                        }
                    }
                }

                // The subscription flag follows the active state of each subscription product in
                // turn, so with several of them the last one in the list decides.
                if (shopElementList[i].productType == ProductType.Subscription)
                {
                    if (shopElementList[i].active)
                    {
                        GameStatus.Subscription = true;
                    }
                    else
                    {
                        GameStatus.Subscription = false;
                    }
                }
            }
            // Saves once after the whole list has been applied.
            GameStatus.SaveGameStatus(false);
        }
    }

    void LoadGraphics()
    {
        // With the title screen on and runGameFromStart false, whatToLoad is loaded as a scene,
        // popup or interface by typeToLoad; with runGameFromStart true, the Harbor scene opens
        // with the title screen interface.
        if (showTitleScreen)
        {
            if (runGameFromStart == false)
            {
                Debug.Log("LOADING: " + whatToLoad);
                if (typeToLoad == LoadingType.Scene)
                {
                    AssetsLoader.Load(whatToLoad, LoadingType.Scene, InterfaceLoadingType.UseLoadingScreen, false);
                }

                if (typeToLoad == LoadingType.Popup)
                {
                    AssetsLoader.Load(whatToLoad, (GenericInterfaceController)null);
                }

                if (typeToLoad == LoadingType.Interface)
                {
                    AssetsLoader.Load(whatToLoad, LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
                }
            }
            else
            {
                AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
            }
        }
        else
        {
            Debug.Log("NOT FIRST SCENE");
            // When the title screen is off, it waits one more second and then raises the
            // interface-loaded event instead of loading anything.
            Invoke("StartFromAnotherScene", 1);
        }
    }

    void StartFromAnotherScene()
    {
        AssetsLoaderManager.TriggerInterfaceWasLoadedEvent();
    }
}

/// <summary>
/// In-game clock: elapsed seconds since construction, scaled by 32, added to a starting time.
/// </summary>
public class GameTimeManager
{
    float time;
    bool initialized;
    float speedLevel;
    private TimeSpan initialTime;
    private float deltaTime;

    const float scaleforTime = 32; // here you decide the general speed of time

    public GameTimeManager(TimeSpan initialTime)
    {
        this.initialTime = initialTime;
        time = 0;
        initialized = true;
    }

    public void Disable()
    {
        initialized = false;
    }

    public void Enable()
    {
        initialized = true;
    }

    /// <summary>
    /// While enabled, each call adds the frame's time times 32; at 60 fps about 0.0167 s becomes
    /// about 0.533 game seconds. Disabled calls leave both time and the last delta unchanged.
    /// </summary>
    public void UpdateTimeManager(float speedLevel)
    {
        if (initialized)
        {
            this.speedLevel = speedLevel;
            deltaTime = Time.deltaTime * scaleforTime;
            time += deltaTime;
        }
    }

    /// <summary>
    /// Returns zero while the level is paused, otherwise the delta from the latest update.
    /// </summary>
    public float GetDeltaTime()
    {
        if (LevelManager.Instance.isPaused)
        {
            return 0;
        }
        return deltaTime;
    }

    public TimeSpan GetGameTime()
    {
        return initialTime.Add(TimeSpan.FromSeconds(time));
    }

    /// <summary>
    /// The sum becomes a DateTime from its ticks, so it must not be negative, and is shown 7 hours
    /// later. For example, initialTime zero and one elapsed hour give "08:00" in metric or "8:00
    /// AM" otherwise.
    /// </summary>
    public string GetTimeOfTheDay()
    {
        TimeSpan t = initialTime.Add(TimeSpan.FromSeconds(time));
        DateTime dateTime = new DateTime(t.Ticks);
        dateTime += new TimeSpan(7, 0, 0);

        if (GameManager.Instance.SettingsManager.Metric == Metrics.Metric)
        {
            return dateTime.ToString("HH:mm");
        }
        return dateTime.ToString("h:mm tt");
    }

    /// <summary>
    /// Adds 6 hours and wraps at 24, so one elapsed hour from a zero start gives 7.0.
    /// </summary>
    public float GetHourOfDay()
    {
        TimeSpan t = initialTime.Add(TimeSpan.FromSeconds(time));
        return (float)((6 + t.TotalHours) % 24);
    }

}
