/*
 * Runs one sailing level. Start builds the XP, ports, boat, interface, input, cameras, weather,
 * water and speed boost objects in a fixed order, because each later step reads what an earlier
 * one created. Update reads input, advances game time, shifts the map against the boat's velocity
 * for speed boost, and runs throttled checks for ports, shallow water, ambient sound and radio
 * voice. FixedUpdate moves the boat, water and camera. The isPaused, initialized and doNotResume
 * flags gate both loops. Live state is copied into the shared GameStatus by SaveCheckpoint, and
 * the harbor and screenshot flows run from one-shot handlers on AssetsLoaderManager transition
 * events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Transform of the scene object named "WorldMap". It is restored from GameStatus on load,
    /// moved every frame in Update, hidden while the harbor is shown, and saved back in
    /// SaveCheckpoint.
    /// </summary>
    private Transform mapTerrain;
    /// <summary>
    /// SetBuildingsLights treats element 0 as the state of the whole set, so this array must hold
    /// at least one material.
    /// </summary>
    [SerializeField]
    private Material[] buildingsMaterials;

    private SoundLoaderManager soundLoader;
    /// <summary>
    /// Fetched from the GameManager singleton on first use and cached afterwards. The two private
    /// properties below follow the same pattern.
    /// </summary>
    public SoundLoaderManager SoundLoader
    {
        get
        {
            if (soundLoader == null)
            {
                soundLoader = Singleton<GameManager>.Instance.SoundLoader;
            }
            return soundLoader;
        }
    }

    private GameStatusTracker gameStatus;
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    private AssetsLoaderManager assetsLoader;
    private AssetsLoaderManager AssetsLoader
    {
        get
        {
            if(assetsLoader == null)
            {
                assetsLoader = Singleton<GameManager>.Instance.AssetsLoader;
            }
            return assetsLoader;
        }
    }

    public static bool testingMode = false;

    /// <summary>
    /// Assigned in Start only while still null and cleared in OnDestroy, so the first LevelManager
    /// to start keeps the slot.
    /// </summary>
    public static LevelManager Instance;
    internal bool isPaused;
    internal WeatherManager weatherManager;
    internal GameTimeManager gameTimeManager;
    internal bool tutorialIsActive;

    #region Boat Controls
    private IUserInput userInput;
    internal InGameInterface inGameInterface;
    public BoatEngine boatEngine;
    private InputProperties inputProperties;
    #endregion

    #region CameraControls
    private CameraManager cameraManager;

    private CameraInputProperties cameraInputProperties = new CameraInputProperties();
    internal CameraInput cameraInput;
    #endregion

    private BoatSounds boatSounds;
    private BoatVisual boatVisuals;

    private WaterManager waterManager;
    private double realGameTime;

    internal bool levelComplete;
    private bool levelFail;
    private bool initialized;
    private bool movingCrane;
    private CraneController craneController;

    private PortsManager portsManager;
    private float updatePortsTimeElapsed;
    private float instantiateBotTimeElapsed;
    private float checkIfBoatIsInShallowWaters;
    private float checkIfStormTime;
    private GameObject botHolder;

    private ParkingResult parkingResult;
    private float parkingAngle;

    private RadarManager radarManager;
    private SpeedBoostManager speedBoostManager;
    /// <summary>
    /// Reads and writes GameStatus directly, so the docking mode is kept with the saved status
    /// rather than in this object.
    /// </summary>
    internal DockingMode dockingMode { get { return GameStatus.DockingMode; } set { GameStatus.DockingMode = value; } }
    private bool isInteriorCamera;
    /// <summary>
    /// Set by GetPrizeForParkingResult when the anchor drops, and read back through
    /// GetStarsFromParkingQuality.
    /// </summary>
    private int starNumberFromParking = 0;


    /// <summary>
    /// Seconds of unpaused play between radio voice chances. With 300, at most one voice plays
    /// every five minutes.
    /// </summary>
    private float timeRadioVoice = 300.0f;
    private XPManager xpManager;

    public bool CanUseSpeedBoostMessageShow { get; set; }

    private BoatName currentSelectedBoat;
    private BoatCategory currentSelectedBoatCategory;
    internal SeagullSound seagullSound;

    private bool landIsClose;

    //Torre Radio SOS
    private float elapsedTimeRadioVoice;

    #region TEST SOS
    /// <summary>
    /// Index into AllPorts used by SOSBoatTest. It wraps to 0 once it reaches the number of enum
    /// values.
    /// </summary>
    private int currentPort;
    internal bool SOS;
    #endregion

    #region Tilt
    internal bool tiltCalibrated;
    private float tiltValue;
    #endregion


    #region Screenshot
    public GameObject MakeScreenshotInterface;
    public MakeScreenshot makeScreenshot;
    public ShareScreenshot ShareScreenshotInterface;
    #endregion
    /// <summary>
    /// Set by StartTakingPicture. It makes GamePause and GameResume return at once, and keeps
    /// camera zoom and rotation running in Update and FixedUpdate while the game is paused.
    /// </summary>
    internal bool doNotResume;

    private void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Game time resumes from the saved GameTime value, not from zero.
        gameTimeManager = new GameTimeManager(GameStatus.GameTime);

        //Load Harbor to disable
        SceneManager.LoadScene(SceneNames.Harbor.ToString(), LoadSceneMode.Additive);
        // Subscribed after LoadScene, which works because additive loading completes later in the
        // frame, so the sceneLoaded callback still fires for Harbor; OnDestroy removes this
        // handler.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;

        seagullSound = gameObject.AddComponent<SeagullSound>();

        //stop the music
        SoundLoader.FadeOutLoop();


        ParkingScript.onParking += CheckParkingResult;
        RadarManager.onPortLimitReached += RadarManager_onPortLimitReached;

        // LoadLevel must run before LoadPlayer, because LoadPlayer asks portsManager for the start
        // transform and the closest port's country.
        LoadLevel();
        LoadPlayer();

        currentSelectedBoat = GameStatus.SelectedBoat;
        currentSelectedBoatCategory = GameStatus.GetBoatCategory();


        // LoadInterface has to come before UpdateInput, which wires the input to the interface's
        // engine scripts. LoadCameras needs boatEngine and boatVisuals from LoadPlayer.
        LoadInterface();
        UpdateInput(GameStatus.BoatLights, GameStatus.MainAcceleration, GameStatus.FrontAcceleration, GameStatus.BackAcceleration);
        LoadCameras();

        // Weather is seeded with the current hour and the boat position, so gameTimeManager and
        // boatEngine must already exist.
        InstatntiateWeather();

        //initialize input for rotate and zoom inout
        cameraInput = new CameraInput();
        cameraInput.InitializeInput();

        waterManager = gameObject.AddComponent<WaterManager>();
        waterManager.LoadWater(Singleton<GameManager>.Instance.SettingsManager.QualityLevel);
        waterManager.SetWaterPosition(boatEngine.transform.position);
        realGameTime = GameStatus.RealGameTime.TotalSeconds;

        instantiateBotTimeElapsed = 10f;


        speedBoostManager = gameObject.AddComponent<SpeedBoostManager>();
        speedBoostManager.Initialize(GameStatus.BoatSpeedBoost, GameStatus.SpeedBoostCategory);

        // The anchor tutorial is active only while its one-time popup has not been seen. This
        // restricts front and back thrust in FixedUpdate and suppresses the docking popup.
        if (GameStatus.CanShow(ShowOneTime.TutorialAnchor))
        {
            tutorialIsActive = true;
        }

        // A boat whose category differs from the mission's category is sent through SOSBoat(true),
        // which moves it to the closest parking and drops the mission. This runs last because it
        // uses ports, radar, camera and speed boost objects created above.
        if ((GameStatus.GetBoatCategory() != GameStatus.GetMissionCategory()))
        {
            SOSBoat(true);
        }

        // Set only after every dependency exists, so Update and FixedUpdate skip their work until
        // setup is done.
        initialized = true;
    }

    /// <summary>
    /// Hides the harbor once its additive load completes. Scenes with any other name are ignored.
    /// </summary>
    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == SceneNames.Harbor.ToString())
        {
            HarborManager.Instance.ShowHarbor(false);
        }
    }

    /// <summary>
    /// Night is any hour before 7 or after 20. For example, hour 21.5 sets emission 1 and glow 0.1
    /// on every material, and hour 12 sets both to 0. The loops write only when element 0 still
    /// shows the opposite state, so the per-frame call changes materials only at the switch-over.
    /// An emission value other than 0 or 1 is left untouched.
    /// </summary>
    private void SetBuildingsLights(float hour)
    {
        if (hour < 7.0f || hour > 20.0f)
        {
            if (buildingsMaterials[0].GetFloat("_Emission") == 0f)
            {
                for (int i = 0; i < buildingsMaterials.Length; i++)
                {
                    buildingsMaterials[i].SetFloat("_Emission", 1.0f);
                    buildingsMaterials[i].SetFloat("_MKGlowTexStrength", 0.1f);
                }
            }
        }
        else
        {
            if (buildingsMaterials[0].GetFloat("_Emission") == 1f)
            {
                for (int i = 0; i < buildingsMaterials.Length; i++)
                {
                    buildingsMaterials[i].SetFloat("_Emission", 0.0f);
                    buildingsMaterials[i].SetFloat("_MKGlowTexStrength", 0.0f);
                }
            }
        }
    }

    internal List<ReferencePoint> GetPortsList()
    {
        return portsManager.GetAllPorts();
    }

    /// <summary>
    /// Creates the XP manager from saved XP and puts the world map back at its saved position and
    /// rotation. It then builds the ports manager over that map, which LoadPlayer and the per-frame
    /// port updates depend on.
    /// </summary>
    private void LoadLevel()
    {
        /*Start XPManager*/
        xpManager = gameObject.AddComponent<XPManager>();
        xpManager.Initialize(GameStatus.MissionXP, GameStatus.BonusXP);

        mapTerrain = GameObject.Find("WorldMap").transform;
        /* get the map position and rotation from gameStatus*/
        mapTerrain.position = GameStatus.MapSerializableTransform.position;
        mapTerrain.eulerAngles = GameStatus.MapSerializableTransform.rotation;


        //load land info
        portsManager = gameObject.AddComponent<PortsManager>();
        portsManager.Initialize(mapTerrain, null);
    }

    /// <summary>
    /// Builds the in-game interface only when the loader holds none, and otherwise reuses the
    /// existing one. It is parented to InterfaceCanvas without keeping world position, moved to
    /// sibling index 0 so it draws behind other canvas children, and renamed so
    /// GameObject.Find("InGameInterface") can locate it later. Start and DeactivateHarbor both call
    /// this, so radarManager is initialized again each time.
    /// </summary>
    private void LoadInterface()
    {
        if (AssetsLoader.GetCurrentInterface() == null)
        {

            AssetsLoader.SetCurrentInterface(Instantiate(Resources.Load("Interfaces/InGameInterface")) as GameObject);

            AssetsLoader.GetCurrentInterface().transform.SetParent(GameObject.Find("InterfaceCanvas").transform, false);

            //Send to back in hierarchy
            AssetsLoader.GetCurrentInterface().transform.SetSiblingIndex(0);

            //Remove (clone)
            AssetsLoader.GetCurrentInterface().name = "InGameInterface";
        }


        inGameInterface = AssetsLoader.GetCurrentInterface().GetComponent<InGameInterface>();
        inGameInterface.Initialize();

        radarManager = inGameInterface.radarManager;
        radarManager.Initialize();

        inGameInterface.SetAncoraButton(false);
    }


    /// <summary>
    /// Enum.Parse throws if the name is not an AllPorts member, so callers must pass exact port
    /// names.
    /// </summary>
    internal void RefreshParkingSpots(string portName)
    {
        portsManager.UpdateParking((AllPorts)Enum.Parse(typeof(AllPorts), portName));
    }

    internal void RefreshSelectMissionSpots()
    {
        portsManager.UpdateSelectMissionSpots((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetCurrentPort()));
    }


    private void InstatntiateWeather()
    {
        var weatherObject = Instantiate(Resources.Load("Light/WeatherObject")) as GameObject;
        weatherManager = weatherObject.GetComponent<WeatherManager>();
        weatherManager.Initialize(gameTimeManager.GetHourOfDay(), GetBoatPosition(), Singleton<GameManager>.Instance.SettingsManager.QualityLevel);
    }

    /// <summary>
    /// The engine prefab is loaded from Boats/Engines and the graphics prefab from Boats/Graphics,
    /// both by the selected boat's name, with the graphics parented under the engine. A saved
    /// position of exactly zero counts as no save, so the boat starts at the current port's start
    /// transform. Height is forced to 0 in both branches.
    /// </summary>
    private void LoadPlayer()
    {
        var myBoat = Instantiate(Resources.Load("Boats/Engines/" + GameStatus.SelectedBoat)) as GameObject;

        //get the boat position and rotation from gameStatus
        if (GameStatus.BoatSerializableTransform.position == Vector3.zero)
        {
            var startTransform = portsManager.GetStartTransform((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetCurrentPort()));
            myBoat.transform.position = new Vector3(startTransform.position.x, 0f, startTransform.position.z);
            myBoat.transform.eulerAngles = startTransform.eulerAngles;


        }
        else
        {
            myBoat.transform.position = new Vector3(GameStatus.BoatSerializableTransform.position.x, 0.0f, GameStatus.BoatSerializableTransform.position.z);
            myBoat.transform.eulerAngles = GameStatus.BoatSerializableTransform.rotation;
        }

        boatEngine = myBoat.GetComponent<BoatEngine>();

        boatVisuals = Instantiate(Resources.Load<GameObject>("Boats/Graphics/" + GameStatus.SelectedBoat), boatEngine.transform).GetComponent<BoatVisual>();

        // The boat resumes with the saved RPM, main acceleration, velocity, fuel and life, so a
        // reload continues the previous motion.
        boatEngine.InitalizeBoat(boatVisuals, GameStatus.GetMyBoatVisualUpgrade(GameStatus.SelectedBoat),
            GameStatus.BoatRPM, GameStatus.MainAcceleration,
            GameStatus.BoatVelocity,
            GameStatus.GetBoatFuel(GameStatus.SelectedBoat), GameStatus.GetBoatLife(GameStatus.SelectedBoat), Singleton<GameManager>.Instance.SettingsManager.QualityLevel, 300f);

        boatSounds = boatVisuals.GetComponent<BoatSounds>();
        // The country sound is chosen from whichever port is closest to the boat's new position.
        ChangeCountryAudioClip(portsManager.GetCountry(portsManager.GetClosestPortName()));

        if (GameStatus.ActiveMission)
        {
            /*Activate cargo if there is an acres mission*/
            ShowCargo(true);
        }
    }

    /// <summary>
    /// The cameras are built around the boat's watch point, the cameras on its visuals and its
    /// dimensions. ChangeBoat calls this again after destroying the old cameras.
    /// </summary>
    private void LoadCameras()
    {
        cameraManager = gameObject.AddComponent<CameraManager>();
        cameraManager.InitializeCameraManager(boatEngine.watchPoint, boatVisuals.boatCameras, 0, Singleton<GameManager>.Instance.SettingsManager.QualityLevel, Singleton<GameManager>.Instance.ListenerHolder, boatEngine.GetCameraProperties(), boatEngine.GetBoatDimmensionMare(), boatEngine.GetBoatDimmensionMica(), boatEngine.GetBackFocar(), boatEngine.GetFrontFocar());
    }

    /// <summary>
    /// Copies time, boat and map transforms, accelerations, velocity, RPM, speed boost, fuel, life,
    /// XP and lights into GameStatus, then saves. GamePause, StopBoat, SOSBoat and ChangeBoat all
    /// call it, so userInput, speedBoostManager and xpManager must already exist.
    /// </summary>
    public void SaveCheckpoint()
    {
        //update gameTime
        GameStatus.GameTime = gameTimeManager.GetGameTime();
        GameStatus.RealGameTime = TimeSpan.FromSeconds(realGameTime);

        //update boat transform
        GameStatus.BoatSerializableTransform = new SerializableTransform(boatEngine.transform);

        //update map transform
        GameStatus.MapSerializableTransform = new SerializableTransform(mapTerrain);

        //accelerations
        GameStatus.MainAcceleration = userInput.GetMainAcceleration();
        GameStatus.FrontAcceleration = userInput.GetFrontAcceleration();
        GameStatus.BackAcceleration = userInput.GetBackAcceleration();
        GameStatus.BoatVelocity = boatEngine.Velocity;
        GameStatus.BoatRPM = boatEngine.GetBoatRPM();
        GameStatus.BoatSpeedBoost = speedBoostManager.HasSpeedBoost;

        GameStatus.SetBoatFuel(boatEngine.GetBoatFuel());
        GameStatus.SetBoatLife(boatEngine.GetBoatLife());

        GameStatus.MissionXP = xpManager.MissionXP;
        GameStatus.BonusXP = xpManager.BonusXP;

        GameStatus.BoatLights = boatEngine.GetLightStatus();


        GameStatus.SaveGameStatus(false);
    }

    /// <summary>
    /// Disables the previous input before replacing it, then builds a new one from the selected
    /// input option. It links the new input to the interface's three engine scripts, seeds lights
    /// and the three accelerations, and reapplies the stored tilt origin. Finally it takes an input
    /// snapshot, so FixedUpdate has values before the next Update.
    /// </summary>
    private void UpdateInput(bool _lights,  float acc = 0, float frontAcc = 0, float backAcc = 0)
    {
        //stop engine sound +update input+play new engine sound
        if (userInput != null)
        {
            userInput.DisableInput();
        }

        var inputOption = Singleton<GameManager>.Instance.SettingsManager.SelectedInput;
        switch (inputOption)
        {
            case InputOptions.Keyboard:
                userInput = new KeyboardInput();
                break;
            case InputOptions.Arrows:
                userInput = new ArrowsInput();
                break;
            case InputOptions.Tilt:
                userInput = new TiltInput();
                break;
            case InputOptions.Wheel:
                userInput = new WheelInput();
                break;

        }

        //update UserInput
        inGameInterface.UpdateInput(inputOption);
        userInput.InitializeInput(inGameInterface.GetMainEngienScript(), inGameInterface.GetFrontEngienScript(), inGameInterface.GetBackEngienScript(), _lights, Singleton<GameManager>.Instance.SettingsManager.TiltSensitivity , acc, frontAcc, backAcc);
        userInput.UpdateTilt(tiltValue);
        inputProperties = userInput.GetUserInput();
    }

    internal Vector3 GetBoatVelocity()
    {
        return boatEngine.Velocity;
    }

    /// <summary>
    /// Ignored once the level is complete or while paused. Perfect, on-parking and wrong-way
    /// results enable the anchor button only when a mission is active, and any other result
    /// disables it whatever the mission state. Only a perfect result records the angle used for
    /// stars.
    /// </summary>
    private void CheckParkingResult(ParkingResult result, float _angle)
    {
        if (levelComplete || isPaused)
            return;
        parkingResult = result;

        if (parkingResult == ParkingResult.PerfectParking)
        {
            parkingAngle = _angle;
            if (GameStatus.ActiveMission)
            {
                inGameInterface.SetAncoraButton(true);
            }
        }
        else if (parkingResult == ParkingResult.OnParking)
        {
            if (GameStatus.ActiveMission)
            {
                inGameInterface.SetAncoraButton(true);
            }
        }
        else if (parkingResult == ParkingResult.WrongWay)
        {
            if (GameStatus.ActiveMission)
            {
                inGameInterface.SetAncoraButton(true);
            }
        }
        else
        {
            inGameInterface.SetAncoraButton(false);
        }

        // The first perfect parking during the tutorial pauses and stops the boat, opens the
        // anchor tutorial popup and marks it seen. It then hides the anchor button and re-enables
        // the main engine.
        if (tutorialIsActive && result == ParkingResult.PerfectParking && GameStatus.CanShow(ShowOneTime.TutorialAnchor))
        {
            GamePause();
            StopBoat();
            AssetsLoader.Load(PopupNames.TutorialAnchor.ToString(), inGameInterface);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialAnchor);
            inGameInterface.SetAncoraButton(false);
            inGameInterface.EnableMainEngine();
            return;

        }
    }

    /// <summary>
    /// Runs the port distance refresh and the speed boost check about every 0.3 seconds instead of
    /// every frame.
    /// </summary>
    private void UpdatePorts()
    {
        // update distance from ports   

        updatePortsTimeElapsed += Time.deltaTime;

        if (updatePortsTimeElapsed >= 0.3f)
        {
            // Resetting to 0 drops any overshoot, so the interval is at least 0.3 seconds and
            // drifts slightly later each time.
            updatePortsTimeElapsed = 0;
            portsManager.UpdatePorts(boatEngine.transform.position);
            // when anchoring disable speed boost else update speed boost satus
         

            landIsClose = !boatEngine.BoatIsClearOfLand();

            // Speed boost needs all five conditions. Nearby land, a nearby port, any docking mode,
            // zero life or zero fuel each disable it; for example, fuel at 0 gives false even in
            // open water.
            speedBoostManager.CanUseSpeedBoost = !landIsClose
                && !speedBoostManager.PortIsClose
                && GameStatus.DockingMode == DockingMode.None
                && boatEngine.GetBoatLife() > 0
                && boatEngine.GetBoatFuel() > 0;

        }
    }

    private void UpdateWarningMessageShallowWaters()
    {
        checkIfBoatIsInShallowWaters += Time.deltaTime;

        // Checks for shallow water every 2 seconds, and shows a red warning with the radar warning
        // sound while the boat is in it.
        if (checkIfBoatIsInShallowWaters >= 2f)
        {
            checkIfBoatIsInShallowWaters = 0;
            if (boatEngine.BoatIsInShallowWaters())
            {
                InGameInterface.TriggerShowTextEvent(GeneralFunctions.ColoredText(TextLoaderManager.GetText(TextIds.ShallowWater.ToString(), true), Color.red), 100, false, SoundNames.RadarWarning);
            }
        }
    }

    public void ChangeCountryAudioClip(CountryName country)
    {
        boatSounds.ChangeCountryAudioClip(country);
    }

    private void UpdateAudioClipSounds()
    {

        checkIfStormTime += Time.deltaTime;

        // Every 3 seconds the ambient port wave clip is switched to match whether the weather
        // manager reports rain.
        if (checkIfStormTime >= 3f)
        {
            checkIfStormTime = 0;

            if (!weatherManager.IsRaining)
            {
                boatSounds.ChangeAmbientPortWawesAudioClip(false);
            }

            else
            {
                boatSounds.ChangeAmbientPortWawesAudioClip(true);
            }
        }

    }

    private void CheckIfCanPlayRadioVoice()
    {

        elapsedTimeRadioVoice += Time.deltaTime;

        // The timer resets even when no voice plays. A missed chance, while docking or without a
        // mission, waits another full 300 seconds.
        if (elapsedTimeRadioVoice >= timeRadioVoice)
        {
            elapsedTimeRadioVoice = 0;
            if (dockingMode == DockingMode.None && GameStatus.ActiveMission)
            {
                PlayRandomRadioVoice();

            }
        }
    }
    /*
     * BOAT ENGINE
     * 
     * */
    private void FixedUpdate()
    {
        // Physics work runs only when the game is unpaused and Start has finished.
        if (!isPaused && initialized)
        {

            if (tutorialIsActive)
            {
                // In the tutorial, front and back thrust are both zeroed unless both are at least
                // 0.9. For example, front 1.0 and back 0.5 give 0 for both. Update replaces
                // inputProperties every frame, so the change lasts only until the next read.
                if (inputProperties.accelerationEngineFrontPercent < 0.9f || inputProperties.accelerationEngineBackPercent < 0.9f)
                {
                    inputProperties.accelerationEngineFrontPercent = 0;
                    inputProperties.accelerationEngineBackPercent = 0;
                }
            }

            // Move also receives the speed level, the interior camera flag, the distance to the
            // closest port, the rain volume and the hour.
            boatEngine.Move(inputProperties, speedBoostManager.GetSpeedLevel, isInteriorCamera, portsManager.GetDistanceToClosestPort(), weatherManager.GetRainVolume(), gameTimeManager.GetHourOfDay());
            waterManager.UpdateWater(boatEngine.transform.position);
            cameraManager.UpdateCamera(0, 0, 0);
            cameraManager.RotateCamera(cameraInputProperties.rotateCamera, boatEngine.watchPoint.transform);
        }
        // While a screenshot is being set up the game is paused, but the camera keeps following
        // and rotating so shots can be framed.
        if (doNotResume)
        {
            cameraManager.UpdateCamera(0, 0, 0);
            cameraManager.RotateCamera(cameraInputProperties.rotateCamera, boatEngine.watchPoint.transform);
        }
    }
    /*
    * MAIN GAME UPDATE
    * 
    * */
    private void Update()
    {
        // Real play time grows every frame, even while paused, and is saved as RealGameTime.
        // OpenHarbor checks it for the five-hour achievement.
        realGameTime = realGameTime + Time.deltaTime;

        if (!isPaused && initialized)
        {

            //reset to normal timeSpeed when port is close
            speedBoostManager.UpdateSpeedBoost(portsManager.GetDistanceToClosestPort(), boatEngine.GetDistanceFromBoatToLand(), portsManager.IsArriving());

            // Game time advances at the current speed level, so boosting also speeds up the day.
            gameTimeManager.UpdateTimeManager(speedBoostManager.GetSpeedLevel);

            // Input is read once per frame here, and FixedUpdate reuses this snapshot until the
            // next read.
            inputProperties = userInput.GetUserInput();


            cameraInputProperties = cameraInput.GetCameraInput();

            cameraManager.ZoomCamera(cameraInputProperties.zoomInOutCamera);
            cameraManager.ResetCameraPosition(cameraInputProperties.doubleTap);

            inGameInterface.UpdateInterface(inputProperties.accelerationEngineMainPercent, inputProperties.accelerationEngineFrontPercent, inputProperties.accelerationEngineBackPercent, boatEngine.GetBoatSpeed(), boatEngine.GetBoatRPM(), boatEngine.GetBoatFrontEngineRPM(), boatEngine.GetBoatBackEngineRPM(), boatEngine.GetBoatFuel(), boatEngine.GetBoatLife(), speedBoostManager.CanUseSpeedBoost, boatEngine.GetLightStatus());

            // The map moves against the boat's velocity, scaled by the speed level minus one. At
            // level 1 it stays still; with velocity (0,0,10), level 3 and a frame of 0.02 seconds,
            // it moves by (0,0,-0.4).
            mapTerrain.transform.position = mapTerrain.transform.position - (boatEngine.Velocity * (speedBoostManager.GetSpeedLevel - 1) * Time.deltaTime);
            weatherManager.SetDayTime(gameTimeManager.GetHourOfDay());
            weatherManager.SetWeather(gameTimeManager.GetHourOfDay(), GetBoatPosition());
            // The weather object follows the map on x and z and stays at height 0, so it moves
            // with the scenery.
            weatherManager.transform.position = new Vector3(mapTerrain.transform.position.x, 0.0f, mapTerrain.transform.position.z);

            SetBuildingsLights(gameTimeManager.GetHourOfDay());

            UpdatePorts();
            UpdateWarningMessageShallowWaters();
            UpdateAudioClipSounds();
            CheckIfCanPlayRadioVoice();
        }

        if (doNotResume)
        {
            cameraInputProperties = cameraInput.GetCameraInput();

            cameraManager.ZoomCamera(cameraInputProperties.zoomInOutCamera);
            cameraManager.ResetCameraPosition(cameraInputProperties.doubleTap);
        }
        
    }

    /// <summary>
    /// Disables the active camera, makes the destination the current port and removes its parking
    /// spot. It then idles and freezes the boat and snaps it onto the parking transform, keeping
    /// its height. StopBoat saves a checkpoint that already holds the new port. Stars are computed
    /// before LevelComplete runs 4 seconds later through Invoke by name, which OnDestroy cancels
    /// with CancelInvoke.
    /// </summary>
    public void DropTheAnchor()
    {
        cameraManager.GetActiveCamera().enabled = false;
      
        GameStatus.SetCurrentPort(GameStatus.GetDestinationPort());
        portsManager.DestroyParkingSpot((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetCurrentPort()));
      

        userInput.SetAccelerationToIdle();
        boatEngine.FreezeBoat();
        //get transform
        Transform exactPort = portsManager.GetParkingTransform((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetCurrentPort()));
        boatEngine.transform.position = new Vector3(exactPort.position.x, boatEngine.transform.position.y, exactPort.position.z);
        boatEngine.transform.eulerAngles = exactPort.eulerAngles;
        PauseBoat();
        StopBoat();
        boatEngine.DropAnchor();
        GetPrizeForParkingResult();
        inGameInterface.SetAncoraButton(false);
        Invoke("LevelComplete", 4.0f);

    }


    /// <summary>
    /// Places the boat on the current port's parking transform and drops the anchor. It does not
    /// change the port, stop the engine, award stars or schedule LevelComplete.
    /// </summary>
    public void DropTheAnchorTest()
    {
        cameraManager.GetActiveCamera().enabled = false;


        userInput.SetAccelerationToIdle();
        boatEngine.FreezeBoat();
        //get transform

        Transform exactPort = portsManager.GetParkingTransform((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetCurrentPort()));
        boatEngine.transform.position = new Vector3(exactPort.position.x, boatEngine.transform.position.y, exactPort.position.z);
        boatEngine.transform.eulerAngles = exactPort.eulerAngles;
        PauseBoat();
        boatEngine.DropAnchor();

    }

    /// <summary>
    /// Autodocking earns 0 stars. On-parking and wrong-way earn 3. A perfect parking earns 5 at an
    /// angle of 12 or less, otherwise 4; for example, 8 gives 5 and 15 gives 4. Any other result
    /// leaves the previous star count unchanged.
    /// </summary>
    private void GetPrizeForParkingResult()
    {

        if (dockingMode == DockingMode.Autodocking)
        {
            starNumberFromParking = 0;
            return;
        }
        if (parkingResult == ParkingResult.OnParking || parkingResult == ParkingResult.WrongWay)
        {
            starNumberFromParking = 3;
        }
        else if (parkingResult == ParkingResult.PerfectParking)
        {
            if (parkingAngle <= 12)
                starNumberFromParking = 5;
            else
            {
                starNumberFromParking = 4;
            }
        }
    }

    public int GetStarsFromParkingQuality()
    {
        return starNumberFromParking;
    }

    /// <summary>
    /// Runs once per level: switches back from the anchor camera and removes the destination mark
    /// from the radar. When the license tutorial popup is shown instead, levelComplete stays false
    /// and cargo, anchor and tutorial state are left as they are.
    /// </summary>
    internal void LevelComplete()
    {
        if (levelComplete)
            return;

        boatEngine.GetDropAnchorCamera().enabled = false;
        cameraManager.GetActiveCamera().enabled = true;
        radarManager.RemoveDestinationImage();

        if (GameStatus.CanShow(ShowOneTime.TutorialLicense))
        {
            AssetsLoader.Load(PopupNames.TutorialLicense.ToString(), inGameInterface);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialLicense);
            return;
        }

        levelComplete = true;
        ShowCargo(false);
        inGameInterface.LevelComplete();
        boatEngine.LiftAnchor();
        tutorialIsActive = false;
    }

    /// <summary>
    /// Pauses, which saves, then stops the engine, which saves again, before the mission selection
    /// panel opens. RepairBoat and RefuelBoat below follow the same order.
    /// </summary>
    public void SelectMission()
    {
        GamePause();
        StopBoat();
        inGameInterface.SelectMission();
    }

    public void RepairBoat()
    {
        GamePause();
        StopBoat();
        inGameInterface.RepairBoat();
    }

    public void RefuelBoat()
    {
        GamePause();
        StopBoat();
        inGameInterface.RefuelBoat();
    }

    /// <summary>
    /// Without a category change, the boat is moved to the closest SOS transform. With one, it goes
    /// to the closest parking, the mission is saved as inactive with zero values, and the boost and
    /// cargo are removed. Either way it ends stopped at a port, with port spots refreshed and a
    /// checkpoint saved.
    /// </summary>
    public void SOSBoat(bool categoryWasChanged = false)
    {
        GamePause();
        StopBoat();
        Transform exactPort;

        if (!categoryWasChanged)
        {
            exactPort = portsManager.GetClosestSOSTransform();
        }
        else
        {
            exactPort = portsManager.GetClosestParkingTransform();

            //You switched boats and boat does not match mission category
            radarManager.RemoveDestinationImage();
            GameStatus.SaveMission(false, AllPorts.Alexandria, 0, 0);
            Singleton<SpeedBoostManager>.Instance.RemoveSpeedBoost();
            ShowCargo(false);
        }

        boatEngine.transform.position = new Vector3(exactPort.position.x, boatEngine.transform.position.y, exactPort.position.z);
        boatEngine.transform.eulerAngles = exactPort.eulerAngles;
        boatEngine.BoatSOS();
        // The port name is the transform's object name up to the first underscore; for example,
        // "Alexandria_Parking" gives "Alexandria". It must match an AllPorts member, or
        // RefreshParkingSpots throws.
        string portName = (exactPort.gameObject).name.Split('_')[0];
        GameStatus.SetCurrentPort(portName);
        speedBoostManager.CanUseSpeedBoost = false;
        GameStatus.DockingMode = DockingMode.None;
        RefreshSelectMissionSpots();
        RefreshParkingSpots(portName);
        cameraManager.SetCameraPosition();
        SaveCheckpoint();
    }

    #region Tilt

    /// <summary>
    /// The value is only stored here. It takes effect the next time UpdateInput runs.
    /// </summary>
    internal void UpdateOrigin(float value)
    {
        tiltValue = value;
    }
    #endregion

    /// <summary>
    /// Cycles through ports on each call by casting the index to AllPorts, which assumes the enum
    /// values run from 0 up to the member count minus one. The boat is frozen and placed without
    /// saving, changing the current port or pausing.
    /// </summary>
    public void SOSBoatTest()
    {
        var count = System.Enum.GetValues(typeof(AllPorts)).Length;
        if (currentPort >= count)
        {
            currentPort = 0;
        }
        userInput.SetAccelerationToIdle();
        boatEngine.FreezeBoat();

        Transform exactPort = portsManager.GetSOSTransform((AllPorts)currentPort);
        boatEngine.transform.position = new Vector3(exactPort.position.x, boatEngine.transform.position.y, exactPort.position.z);
        boatEngine.transform.eulerAngles = exactPort.eulerAngles;
        boatEngine.BoatSOS();
        currentPort++;
    }

    /// <summary>
    /// Subscribed by DisableHarbor. Once the interface show animation ends it refetches the
    /// interface and unsubscribes, so it runs once per subscription.
    /// </summary>
    private void InterfaceAnimationDone(AnimatorStateInfo stateinfo)
    {
        if (stateinfo.IsName("ShowInterfaceAnimation"))
        {
            inGameInterface = AssetsLoader.GetCurrentInterface().GetComponent<InGameInterface>();
            AnimatorManager.onDoneAnimation -= InterfaceAnimationDone;
        }
    }

    /// <summary>
    /// The docking choice popup is skipped during the tutorial. Otherwise the popup opens, and then
    /// the game pauses and saves.
    /// </summary>
    private void RadarManager_onPortLimitReached()
    {
        if (tutorialIsActive)
        {
            return;
        }
        inGameInterface.ShowDockingModePopup();
        GamePause();
    }

    /// <summary>
    /// Moves to the next camera. A fixed camera turns on the speed boost slowdown, and an interior
    /// camera sets the flag that Move receives and moves the boat sounds inside, keeping the
    /// current rain state.
    /// </summary>
    internal void ChangeCamera()
    {
        cameraManager.NextCamera();

        //Toggle the timeSpeed
        if (cameraManager.IsFixedCamera())
        {
            speedBoostManager.CameraSlowDown = true;
        }
        else
        {
            speedBoostManager.CameraSlowDown = false;
        }

        if (cameraManager.IsInteriorCamera())
        {
            isInteriorCamera = true;
            boatSounds.ChangeSoundPosition(SoundPosition.Interior, weatherManager.IsRaining);
        }
        else
        {
            isInteriorCamera = false;
            boatSounds.ChangeSoundPosition(SoundPosition.Exterior, weatherManager.IsRaining);
        }

    }
    /// <summary>
    /// The harbor itself opens at the middle of the loading transition through a one-shot handler.
    /// inGameInterface stays null until DeactivateHarbor reloads it. The achievement needs at least
    /// 5 hours of real game time.
    /// </summary>
    public void OpenHarbor()
    {
        AssetsLoaderManager.onMiddleTransitionReached += ActivateHarbor;

        inGameInterface = null;

        if (GameStatus.RealGameTime.TotalHours >= 5)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.PuttingInTheHours);
        }
    }

    /// <summary>
    /// Unsubscribes first so it runs once per OpenHarbor. It then shows the harbor and its boat,
    /// hides the map and water, disables the level camera and starts harbor sound and seagulls.
    /// </summary>
    private void ActivateHarbor()
    {
        AssetsLoaderManager.onMiddleTransitionReached -= ActivateHarbor;
        HarborManager.Instance.ShowHarbor(true);


        mapTerrain.gameObject.SetActive(false);
        waterManager.ShowWaterPlane(false);


        HarborManager.Instance.InstantiateBoat(GameStatus.SelectedBoat, true);

        cameraManager.GetActiveCamera().enabled = false;

        SoundLoader.AddLoopSound(SoundNames.HarborSound, true, true);

        seagullSound.AllowSound = true;
    }

    /// <summary>
    /// Both handlers run later: DeactivateHarbor at the middle of the transition, and
    /// InterfaceAnimationDone when the interface animation ends.
    /// </summary>
    public void DisableHarbor()
    {
        AnimatorManager.onDoneAnimation += InterfaceAnimationDone;
        AssetsLoaderManager.onMiddleTransitionReached += DeactivateHarbor;


    }

    /// <summary>
    /// Reverses ActivateHarbor. LoadInterface must run before ChangeBoat, because ChangeBoat may
    /// call SOSBoat and SelectMission, which use radarManager and inGameInterface.
    /// </summary>
    private void DeactivateHarbor()
    {
        seagullSound.AllowSound = false;
        HarborManager.Instance.ShowHarbor(false);

        mapTerrain.gameObject.SetActive(true);
        waterManager.ShowWaterPlane(true);

        SoundLoader.FadeOutLoop();
        SoundLoader.StopFxSounds();

        LoadInterface();
        ChangeBoat();

        weatherManager.SetDayTime(gameTimeManager.GetHourOfDay());
        cameraManager.GetActiveCamera().enabled = true;

        AssetsLoaderManager.onMiddleTransitionReached -= DeactivateHarbor;
    }

    /// <summary>
    /// Does nothing in screenshot mode. Otherwise it sets the pause flag, saves, pauses every sound
    /// and records the selected boat, so a boat switch made while paused is detected later.
    /// </summary>
    public void GamePause()
    {
        if (doNotResume)
            return;
        isPaused = true;
        SaveCheckpoint();

        Singleton<SoundsEffects>.Instance.PauseAllSounds();
        PauseBoat();
    }

    /// <summary>
    /// If the boat changed during the pause, the input is rebuilt with zero accelerations.
    /// Otherwise the saved accelerations are restored. The water is recentered on the boat before
    /// sounds and the engine resume.
    /// </summary>
    public void GameResume()
    {
        if (doNotResume)
            return;

        isPaused = false;

        if (currentSelectedBoat != GameStatus.SelectedBoat)
        {
            userInput.SetAccelerationToIdle();
            UpdateInput(GameStatus.BoatLights, 0, 0, 0);
        }
        else
        {
            UpdateInput(GameStatus.BoatLights, GameStatus.MainAcceleration, GameStatus.FrontAcceleration, GameStatus.BackAcceleration);
        }
        waterManager.SetWaterPosition(boatEngine.transform.position);

        Singleton<SoundsEffects>.Instance.ResumeAllSounds();
        ResumeBoat();
    }

    /// <summary>
    /// The checkpoint is saved after idling, so the stored accelerations reflect the stopped
    /// engine.
    /// </summary>
    public void StopBoat()
    {
        boatEngine.StopBoatEngie();
        userInput.SetAccelerationToIdle();
        SaveCheckpoint();
    }

    /// <summary>
    /// Snapshots the selected boat and its category, which GameResume and ChangeBoat compare
    /// against GameStatus to detect a switch.
    /// </summary>
    private void PauseBoat()
    {
        currentSelectedBoat = GameStatus.SelectedBoat;
        currentSelectedBoatCategory = GameStatus.GetBoatCategory();
        boatEngine.PauseBoat();
        boatSounds.PauseSounds();
    }
    private void ResumeBoat()
    {
        boatEngine.ResumeBoat();
        boatSounds.ResumeSounds();
    }

    /// <summary>
    /// For a new boat, the old cameras and boat are destroyed and the selected one is loaded. If
    /// the category changed and differs from the pending mission's category, or nothing is pending,
    /// the boat goes through SOSBoat(true) and rain stops. Otherwise the pending mission is
    /// accepted. Visuals, cameras, parking spots, cargo and the rain object are then rebuilt. For
    /// the same boat, any pending mission is cleared and mission selection opens.
    /// </summary>
    private void ChangeBoat()
    {
        if (currentSelectedBoat != GameStatus.SelectedBoat)
        {
            cameraManager.DestroyAllCameras();
            Destroy(boatEngine.gameObject);
            LoadPlayer();
            if (currentSelectedBoatCategory != GameStatus.GetBoatCategory())
            {

                if (GameStatus.GetBoatCategory() != GameStatus.boatCategoryMissing || GameStatus.missionCategoryMissing == null)
                {
                    //You switched boats and boat does not match mission category
                    SOSBoat(true);
                    GameStatus.missionCategoryMissing = null;
                    IsRaining(false);
                }
                else
                {
                    //You switched boat and you can accept the mission after your boat finished up the repairs.
                    GameStatus.SaveMission(true, GameStatus.missionCategoryMissing.portName, GameStatus.missionCategoryMissing.prize, (int)GameStatus.missionCategoryMissing.distance);
                    // Both XP values are a tenth of the mission distance, truncated; for example,
                    // a distance of 1234.5 gives 123 each.
                    Singleton<XPManager>.Instance.BonusXP = (int)(GameStatus.missionCategoryMissing.distance / 10);
                    Singleton<XPManager>.Instance.MissionXP = (int)(GameStatus.missionCategoryMissing.distance / 10);
                    SaveCheckpoint();
                    RefreshSelectMissionSpots();
                    ShowCargo(true);
                    GameStatus.SaveGameStatus(false);
                    GameStatus.missionCategoryMissing = null;
                }

            }
            boatEngine.ApplyVisual();
            LoadCameras();
            if (GameStatus.ActiveMission)
            {
                RefreshParkingSpots(GameStatus.GetDestinationPort());
                ShowCargo(true);

            }
            weatherManager.InstantiateStropiPloaie();
        }
        else
        {
            if (GameStatus.missionCategoryMissing != null)
            {
                GameStatus.missionCategoryMissing = null;
                SelectMission();
            }
            boatEngine.ApplyVisual(GameStatus.GetMyBoatVisualUpgrade(GameStatus.SelectedBoat));
        }
    }

    /// <summary>
    /// Snaps the boat onto the destination's parking transform, then moves it 5 units against that
    /// transform's right axis in world space. For example, with right (1,0,0) the boat ends 5 units
    /// toward -x. Ports, camera and water are updated to the new spot before the boat stops and a
    /// checkpoint is saved.
    /// </summary>
    public void SkipToDestination()
    {
      
        var exactPort = portsManager.GetParkingTransform((AllPorts)Enum.Parse(typeof(AllPorts), GameStatus.GetDestinationPort()));
        boatEngine.transform.position = new Vector3(exactPort.position.x, boatEngine.transform.position.y, exactPort.position.z);
        boatEngine.transform.rotation = exactPort.rotation;
        boatEngine.transform.Translate(-5 * exactPort.right, Space.World);
        portsManager.UpdatePorts(boatEngine.transform.position);
        cameraManager.SetCameraAtStart(90);
        waterManager.SetWaterPosition(boatEngine.transform.position);
        StopBoat();

        
    }

    /// <summary>
    /// Screenshot mode starts here, and from now on GamePause and GameResume do nothing. The
    /// screenshot interface is built at the middle of the transition.
    /// </summary>
    internal void StartTakingPicture()
    {
        doNotResume = true;
        AssetsLoaderManager.onMiddleTransitionReached += DeActivateGarageCameraScreenshot;
    }

    /// <summary>
    /// Tears down the harbor and finds the interface by the name LoadInterface gives it. It adds
    /// the make-screenshot and hidden share-screenshot panels under the interface, then swaps its
    /// own one-shot subscription for PauseForScreenshot.
    /// </summary>
    void DeActivateGarageCameraScreenshot()
    {
        DeactivateHarbor();        
        inGameInterface = GameObject.Find("InGameInterface").GetComponent<InGameInterface>();
        MakeScreenshotInterface = Instantiate(Resources.Load<GameObject>("Interfaces/MakeScreenshot"));
        MakeScreenshotInterface.transform.SetParent(inGameInterface.transform, false);
        makeScreenshot = MakeScreenshotInterface.GetComponent<MakeScreenshot>();
        GameObject ShareScreenshotInterfaceObject = Instantiate(Resources.Load<GameObject>("Interfaces/ShareScreenshot"));
        ShareScreenshotInterfaceObject.transform.SetParent(inGameInterface.transform, false);
        ShareScreenshotInterface = ShareScreenshotInterfaceObject.GetComponent<ShareScreenshot>();
        ShareScreenshotInterfaceObject.SetActive(false);
        AssetsLoaderManager.onMiddleTransitionReached -= DeActivateGarageCameraScreenshot;
        AssetsLoaderManager.onInterfaceWasLoaded += PauseForScreenshot;
    }

    /// <summary>
    /// makeScreenshot is set only once the screenshot flow has built its interface, so calls before
    /// that are ignored.
    /// </summary>
    public void SetCameraNumberOnScreenshot(int nr)
    {
       
        if(makeScreenshot != null)
        {
            makeScreenshot.SetCameraNumberText(nr);
        }
      
    }

    /// <summary>
    /// Removes itself, so it runs once per subscription.
    /// </summary>
    private void PauseForScreenshot()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= PauseForScreenshot;
    }

    public int GetIntCameraNumber()
    {
        return cameraManager.GetIntCurrentCamera();
    }

    /**************************************/
    /****************EVENTS****************/
    /**************************************/
    public void BoatHorn()
    {
        boatVisuals.BoatHornSound();
    }

    public Vector3 GetBoatPosition()
    {
        return boatEngine.transform.position;
    }

    public Vector3 GetBoatForward()
    {
        return boatEngine.transform.forward;
    }
    public Transform GetBoatTransform()
    {
        return boatEngine.transform;
    }

    public Vector3 GetMapPosition()
    {
        return mapTerrain.transform.position;
    }

    public Transform GetMapTransform()
    {
        return mapTerrain.transform;
    }

    public float GetBoatSpeed()
    {
        return boatEngine.Velocity.magnitude;
    }

    public PortProperties GetPortList()
    {
        return portsManager.GetPortsList();
    }

    public Transform GetParkingTransform(AllPorts name)
    {
        return portsManager.GetParkingTransform(name);
    }

    public float GetDistanceFromStorm()
    {
        return weatherManager.GetDistanceFromStorm();
    }

    public float GetBoatLength()
    {
        return boatEngine.GetBoatDimmensionMare();
    }

    public float GetBoatBeam()
    {
        return boatEngine.GetBoatDimmensionMica();
    }

    public bool IsInteriorCamera()
    {
        return isInteriorCamera;
    }

    /// <summary>
    /// Updates the rain flag, then picks the ambient wave clip from the rain state and whether the
    /// camera is inside.
    /// </summary>
    public void IsRaining(bool val)
    {
        weatherManager.IsRaining = val;
        boatSounds.ChangeAmbientWawesAudioClip(val, cameraManager.IsInteriorCamera());
    }

    public void PrecipitaionLevel(PrecipitationLevel level)
    {
        weatherManager.PrecipitationLevel = level;
    }


    /// <summary>
    /// Only container boats show cargo. The call does nothing for other categories.
    /// </summary>
    public void ShowCargo(bool val)
    {
        // activate/ deactivate cargo on boat if is needed
        if (GameStatus.GetBoatCategory() == BoatCategory.Container)
        {
            boatVisuals.ShowCargo(val);
        }
    }

    public void ShakeCamera()
    {
        cameraManager.StartCameraShake();
    }

    /// <summary>
    /// The integer Range excludes its upper bound, so number is 1 to 4, giving AreaDocking_1
    /// through AreaDocking_4. Each of these must exist in SoundNames, or Enum.Parse throws.
    /// </summary>
    private void PlayRandomRadioVoice()
    {
        var number = UnityEngine.Random.Range(1, 5);
        string radioName = "AreaDocking_" + number;
        SoundNames soundToPlay = (SoundNames)Enum.Parse(typeof(SoundNames), radioName);
        SoundLoader.AddFxSound(soundToPlay, false);
    }
    /// <summary>
    /// Cancels a pending LevelComplete, resets time scale to 1 and removes every static event
    /// handler this class added, so a destroyed level is not called back. It also clears the
    /// instance slot and tears down the damage and fuel managers if they exist.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        Time.timeScale = 1;
        ParkingScript.onParking -= CheckParkingResult;
        RadarManager.onPortLimitReached -= RadarManager_onPortLimitReached;
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        Instance = null;
        if (DamageManager.Instance != null)
        {
            DamageManager.Instance.DestroyInstance();
        }
        if (FuelManager.Instance != null)
        {
            FuelManager.Instance.DestroyInstance();
        }
    }
}
