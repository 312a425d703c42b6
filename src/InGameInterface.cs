/*
 * Drives the in-game boat HUD: it shows speed, engine RPM, lever LEDs, damage and fuel, turns
 * button clicks into game actions, and runs the one-time tutorial popups in sequence. Initialize
 * must run first: it subscribes to the static show-text event and the button up and down events,
 * caches the lights and speed boost images, and sets the localized labels. OnDestroy removes those
 * subscriptions. Each time a popup closes, PopupWasClosed saves game status and calls MakeActions,
 * which either opens the next unseen tutorial or resumes play and re-enables the controls.
 * UpdateInterface receives values from outside and refreshes the readouts, the lights sprite and
 * the speed boost button, while TriggerShowTextEvent messages pass a priority check and slide in a
 * box that hides itself after five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameInterface : GenericInterfaceController
{
    #region Structs

    /// <summary>
    /// Groups the widgets for one engine lever: its input script, its label, its RPM readout and
    /// the LED image that UpdateLeverLEDs switches between the move and stop sprites.
    /// </summary>
    [Serializable]
    public struct EngineProperties
    {
        public AccelerationScript accScript;
        public Text name;
        public Text rpm;
        public Image leverLED;
        public Sprite moveLEDSprite;
        public Sprite stopLEDSprite;
    }

    /// <summary>
    /// Pairs a slider with its label; UpdateInterface sets the slider to the ratio of the current
    /// value to the manager's maximum.
    /// </summary>
    [Serializable]
    public struct ConsumableProperties
    {
        public Slider slider;
        public Text name;
    }

    #endregion Structs

    [SerializeField]
    internal RadarManager radarManager;

    [SerializeField]
    private Text cameraNumberText;

    [Header("ENGINES")]
    [SerializeField]
    private EngineProperties mainEngine;

    [SerializeField]
    private EngineProperties frontEngine;

    [SerializeField]
    private EngineProperties backEngine;

    [SerializeField]
    private Text speedText;

    [Header("CONSUMABLE")]
    [SerializeField]
    private ConsumableProperties damageProperties;

    [SerializeField]
    private ConsumableProperties fuelProperties;

    [Header("BUTTONS")]
    [SerializeField]
    private List<ButtonProperties> buttonsList;

    [SerializeField]
    private GameObject arrowLeftButton;

    [SerializeField]
    private GameObject arrowRightButton;

    [SerializeField]
    private GameObject steeringWheelButton;

    [SerializeField]
    private MyButton ancoraButton;

    [SerializeField]
    private MyButton radioButton;

    [SerializeField]
    internal MyButton speedBoostButton;

    [SerializeField]
    private Sprite speedBoostToBuySprite;

    [SerializeField]
    private Sprite speedBoostInactiveSprite;

    [SerializeField]
    private Sprite speedBoostActiveSprite;

    [Header("MESSAGE")]
    [SerializeField]
    private GameObject messageBox;

    [SerializeField]
    private Text messageText;

    [SerializeField]
    private GameObject sosButton;

    [Header("TESTING")]
    [SerializeField]
    private GameObject sosButtonTesting;

    /// <summary>
    /// Pressed and released sprites for one listed button. ChangeSpriteOnButton finds entries by
    /// exact GameObject name and skips any whose switchable flag is false, leaving their sprite to
    /// other code such as the lights update in UpdateInterface.
    /// </summary>
    [Serializable]
    public class ButtonProperties
    {
        public MyButton button;
        public Sprite downSprite;
        public Sprite upSprite;
        public bool switchable = true;
    }

    /// <summary>
    /// Priority of the message now on screen. A new message replaces it only when its priority is
    /// at least this high, and HideBoxMessage resets it to 0 so any message can show next.
    /// </summary>
    private int currentPriority;
    /// <summary>
    /// True while the box is slid in, so a replacing message only updates the text and does not
    /// replay the slide-in tween.
    /// </summary>
    private bool boxMessageActive;

    //Speed Boost
    private SpeedBoostState speedBoostState = SpeedBoostState.NotBoughtCanUse;

    /// <summary>
    /// Last state applied to the speed boost button. UpdateSpeedBoostSprites reconfigures the
    /// button only when the newly computed state differs from this one.
    /// </summary>
    private SpeedBoostState lastSpeedBoostState = SpeedBoostState.BoughtAndCanUseAndActive;

    /// <summary>
    /// Found by name in Initialize and stays null if no listed button name contains Lights;
    /// UpdateInterface checks the cached image before touching it.
    /// </summary>
    private ButtonProperties lightsButton;
    private Image lightsButtonImage;

    private Image speedBoostButtonImage;

    /// <summary>
    /// Set when the side engines tutorial popup closes. While it is true, MakeActions locks the
    /// main engine slider and the anchor button, and SetAncoraButton does nothing. EnableMainEngine
    /// clears it.
    /// </summary>
    private bool disableMainEngine;

    //Screenshot
    private string filename;

    /// <summary>
    /// TakeScreenshot sets this folder and the file name together. Share and Discard reuse both to
    /// locate the last capture.
    /// </summary>
    private string path;

    /// <summary>
    /// Part of the capture file name. Only SaveButton advances it, so the next capture after Share
    /// or Discard reuses the same name, while a saved file keeps its name.
    /// </summary>
    private int screenshotIndex;

    //Audios
    private bool playRadioVoices;

    /// <summary>
    /// Last voice numbers played, so the random pickers never play the same clip twice in a row.
    /// The starting value of 0 matches no voice number.
    /// </summary>
    private int lastAreaDockingVoiceNumber;
    private int lastRadioVoiceNumber;

    /// <summary>
    /// Static, so any code can raise a message through TriggerShowTextEvent without holding a
    /// reference to this interface.
    /// </summary>
    public static event ShowText onShowText;

    public delegate void ShowText(string txt, int priority, bool showSos, SoundNames name);

    #region Trigger Events

    /// <summary>
    /// Raises the event only when a handler is subscribed; with no live interface the message is
    /// dropped. The sound defaults to the generic tap.
    /// </summary>
    public static void TriggerShowTextEvent(string txt, int priority, bool showSos, SoundNames name = SoundNames.ButtonGenericTap)
    {
        if (onShowText != null)
        {
            onShowText(txt, priority, showSos, name);
        }
    }

    #endregion Trigger Events

    /// <summary>
    /// Must be called before UpdateInterface or any speed boost update, because it caches the
    /// images those methods use. Side engine input stays off until the side engines tutorial has
    /// been seen; MakeActions turns it back on when it shows that tutorial.
    /// </summary>
    public void Initialize()
    {
        onShowText += InGameInterface_onShowText;
        UserInputManager.onButtonDown += UserInputManager_onButtonDown;
        UserInputManager.onButtonUp += UserInputManager_onButtonUp;
        // Matched by substring, so any listed button whose name contains Lights qualifies, and the
        // first one in list order wins.
        lightsButton = buttonsList.FirstOrDefault(cond => cond.button.gameObject.name.Contains("Lights"));
        if (lightsButton != null)
        {
            lightsButtonImage = lightsButton.button.GetComponent<Image>();
        }

        speedBoostButtonImage = speedBoostButton.GetComponent<Image>();

        mainEngine.name.text = TextLoaderManager.GetText(TextIds.Main.ToString(), true);
        frontEngine.name.text = TextLoaderManager.GetText(TextIds.Front.ToString(), true);
        backEngine.name.text = TextLoaderManager.GetText(TextIds.Back.ToString(), true);
        damageProperties.name.text = TextLoaderManager.GetText(TextIds.Damage.ToString(), true);
        fuelProperties.name.text = TextLoaderManager.GetText(TextIds.Fuel.ToString(), true);

        if (LevelManager.testingMode)
            sosButtonTesting.SetActive(true);
        else
            sosButtonTesting.SetActive(false);

        if (GameStatus.CanShow(ShowOneTime.TutorialSideEngines)) //Disable Moves in Tutorial
        {
            frontEngine.accScript.DisableInput();
            backEngine.accScript.DisableInput();
        }

        // Starts with the tilt layout, which hides every steering control until UpdateInput picks
        // another option.
        SetTiltInput();

        // The banner is hidden, then shown again at the top only if the level will resume. With
        // doNotResume set, the level starts with no banner.
        Advertisements.Instance.HideBanner();
        if (!LevelManager.Instance.doNotResume)
            Advertisements.Instance.ShowBanner(BannerPosition.TOP, BannerType.Banner);
    }

    public override void TapButtonSound()
    {
    }

    /// <summary>
    /// Runs once the interface assets finish loading. It unsubscribes itself so later loads do not
    /// rerun it, then calls MakeActions with resume set.
    /// </summary>
    public override void AllWasLoaded()
    {
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;

        MakeActions(true);
    }

    public Vector3 GetMainEnginePozition()
    {
        return mainEngine.leverLED.transform.position;
    }

    public Vector3 GetLeftEnginePoz()
    {
        return frontEngine.leverLED.transform.position;
    }

    public Vector3 GetRightEnginePoz()
    {
        return backEngine.leverLED.transform.position;
    }

    public GameObject GetAnchorButton()
    {
        ButtonProperties item = buttonsList.FirstOrDefault(cond => cond.button.gameObject.name == "AncoraButton");

        return item.button.gameObject;
    }

    public Vector3 GetSpeedBoostButtonPosition()
    {
        return speedBoostButton.transform.position;
    }

    public void EnableMainEngine()
    {
        disableMainEngine = false;
    }

    /// <summary>
    /// Decides what happens after loading or after any popup closes. The tutorial checks run in a
    /// fixed order and each one marks its tutorial as seen, so every call moves the sequence on by
    /// one popup. Several branches also require an earlier tutorial to have been seen. Only when no
    /// branch applies and no popup is open does it enable the controls. Example: a new player gets
    /// the control select tutorial first, and when it closes this runs again and moves on to tilt
    /// calibration or mission select.
    /// </summary>
    internal void MakeActions(bool resume)
    {
        if (GameStatus.CanShow(ShowOneTime.TutorialControlSelect))
        {
            AssetsLoader.Load(PopupNames.TutorialControlSelect.ToString(), this);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialControlSelect);
        }
        else
        {
            // Calibration is asked for once per level: the flag is set before the popup loads, and
            // the game stays paused while the popup is open.
            if (!LevelManager.Instance.tiltCalibrated && Singleton<GameManager>.Instance.SettingsManager.SelectedInput == InputOptions.Tilt)
            {
                LevelManager.Instance.tiltCalibrated = true;
                LevelManager.Instance.GamePause();
                AssetsLoader.Load(PopupNames.CalibrateTiltPopup.ToString(), this);
            }
            else if (GameStatus.CanShow(ShowOneTime.TutorialSelectMission))
            {
                AssetsLoader.Load(PopupNames.TutorialSelectMission.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialSelectMission);
            }
            else if (GameStatus.CanShow(ShowOneTime.TutorialAcceleration))
            {
                AssetsLoader.Load(PopupNames.TutorialAcceleration.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialAcceleration);
            }
            else if (!GameStatus.CanShow(ShowOneTime.CloseButtonSelectmission) && GameStatus.CanShow(ShowOneTime.TutorialRadar))
            {
                AssetsLoader.Load(PopupNames.TutorialRadar.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialRadar);
            }
            else if (!GameStatus.CanShow(ShowOneTime.TutorialSkipTime) && GameStatus.CanShow(ShowOneTime.TutorialParking))
            {
                AssetsLoader.Load(PopupNames.TutorialParking.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialParking);
            }
            else if (!GameStatus.CanShow(ShowOneTime.TutorialParking) && GameStatus.CanShow(ShowOneTime.TutorialSideEngines))
            {
                AssetsLoader.Load(PopupNames.TutorialSideEngines.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialSideEngines);
                // Side engine input was turned off in Initialize for this tutorial and is restored
                // here.
                frontEngine.accScript.EnableInput(); //enable input aftere the tutorial was shown
                backEngine.accScript.EnableInput();
            }
            else
            {
                // An open popup means its close will call this method again, so the controls are
                // not enabled now.
                if (popUpIsActive)
                {
                    return;
                }

                // With resume set, the game resumes and the camera number label is reloaded from
                // LevelManager. EnableButtons runs in either case.
                if (resume)
                {
                    LevelManager.Instance.GameResume();
                    cameraNumberText.text = LevelManager.Instance.GetIntCameraNumber().ToString();
                }
                EnableButtons();

                // Applied after EnableButtons so that re-enabling the controls does not leave the
                // main slider and the anchor usable during the side engines step.
                if (disableMainEngine)
                {
                    mainEngine.accScript.GetComponent<Slider>().interactable = false;
                    ancoraButton.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Both handlers pass the pressed object's name to ChangeSpriteOnButton. Buttons that are not
    /// listed are ignored there.
    /// </summary>
    private void UserInputManager_onButtonUp(GameObject button, int id)
    {
        ChangeSpriteOnButton(button.name, false);
    }

    private void UserInputManager_onButtonDown(GameObject button, int id)
    {
        ChangeSpriteOnButton(button.name, true);
    }

    /// <summary>
    /// The name match is exact. A null result means the button is not in buttonsList, and nothing
    /// changes.
    /// </summary>
    private void ChangeSpriteOnButton(string name, bool downState)
    {
        ButtonProperties item = buttonsList.FirstOrDefault(cond => cond.button.gameObject.name == name);
        if (item != null)
        {
            if (!item.switchable)
                return;

            if (downState)
            {
                item.button.GetComponent<Image>().sprite = item.downSprite;
            }
            else
            {
                item.button.GetComponent<Image>().sprite = item.upSprite;
            }
        }
    }

    public override void BackButtonPresssed()
    {
        base.BackButtonPresssed();
    }

    public AccelerationScript GetMainEngienScript()
    {
        return mainEngine.accScript;
    }

    public AccelerationScript GetFrontEngienScript()
    {
        return frontEngine.accScript;
    }

    public AccelerationScript GetBackEngienScript()
    {
        return backEngine.accScript;
    }

    /// <summary>
    /// Accepts a message when its priority is equal to or higher than the one on screen. The hide
    /// timer is stopped and started again, so the box stays for five seconds after the latest
    /// accepted message. Example: while a priority 2 message shows, a priority 1 message is
    /// ignored; once the box hides, currentPriority is 0 and the same message would be accepted.
    /// </summary>
    private void InGameInterface_onShowText(string txt, int priority, bool showSos, SoundNames name)
    {
        if (priority >= currentPriority)
        {
            currentPriority = priority;
            // Stopping by name only affects coroutines that were started by name, which is why
            // StartCoroutine below also passes the string.
            StopCoroutine("HideBoxMessage");
            messageText.text = txt;
            sosButton.SetActive(showSos);
            SoundLoader.AddFxSound(name, false);
            if (!boxMessageActive)
            {
                boxMessageActive = true;
                TweenManager tween = new TweenManager();
                // Slides the box to local y 300 over 0.2 seconds, keeping its x and z.
                tween.MakeTween(MoveTween.MoveTo, messageBox, messageBox.transform.localPosition.x, 300f, messageBox.transform.localPosition.z, 0.2f, iTween.EaseType.easeOutExpo, true, string.Empty, base.gameObject, 0.0f, string.Empty);
            }
            StartCoroutine("HideBoxMessage");
        }
    }

    /// <summary>
    /// Adds up scaled frame time to five seconds, so if Time.timeScale is 0 the count stops and the
    /// box stays on screen. It then slides the box to y 800 and clears the active flag and the
    /// priority.
    /// </summary>
    private IEnumerator HideBoxMessage()
    {
        float timeToHide = 5f;
        float elapsedTime = 0;
        while (elapsedTime < timeToHide)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        TweenManager tween = new TweenManager();
        tween.MakeTween(MoveTween.MoveTo, messageBox, messageBox.transform.localPosition.x, 800f, messageBox.transform.localPosition.z, 0.2f, iTween.EaseType.easeInBack, true, string.Empty, gameObject, 0.0f, string.Empty);
        boxMessageActive = false;
        currentPriority = 0;
    }

    #region ButtonActions

    /// <summary>
    /// Dispatches on the clicked object's name after the base handling. Each name is checked
    /// separately, so a click runs every block whose name matches. Most blocks play the generic tap
    /// sound themselves.
    /// </summary>
    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);
        if (button.name == "PauseButton")
        {
            Advertisements.Instance.HideBanner();
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);

            LevelManager.Instance.GamePause();

            // Outside a tutorial, pause opens the harbor interface behind a loading screen; during
            // a tutorial only the tutorial pause popup opens. In both cases the HUD controls are
            // disabled, and MakeActions re-enables them later.
            if (!LevelManager.Instance.tutorialIsActive)
            {
                AssetsLoader.Load(GUIInterfaceNames.HarborInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
                LevelManager.Instance.OpenHarbor();
            }
            else
            {
                AssetsLoader.Load(PopupNames.TutorialPausePopup.ToString(), this);
                LevelManager.Instance.GamePause();
            }

            DisableButtons();
        }

        if (button.name == "SpeedBoostButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);

            // Without a bought boost, the purchase popup opens with the game paused; otherwise the
            // manager's ModifySpeedBoost is called.
            if (!Singleton<SpeedBoostManager>.Instance.HasSpeedBoost)
            {
                AssetsLoader.Load(PopupNames.SpeedBoostPopup.ToString(), this);
                LevelManager.Instance.GamePause();
            }
            else
            {
                Singleton<SpeedBoostManager>.Instance.ModifySpeedBoost();
            }
        }

        if (button.name == "CameraButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);

            // After switching, the new camera number goes to both the HUD label and the screenshot
            // overlay, so the two show the same number.
            LevelManager.Instance.ChangeCamera();
            cameraNumberText.text = LevelManager.Instance.GetIntCameraNumber().ToString();
            LevelManager.Instance.SetCameraNumberOnScreenshot(LevelManager.Instance.GetIntCameraNumber());
        }

        if (button.name == "AncoraButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            LevelManager.Instance.DropTheAnchor();
        }

        if (button.name == "RadioButton")
        {
            PlayRadioVoices();
        }

        if (button.name == "RadarButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.MapPopup.ToString(), this);
            LevelManager.Instance.GamePause();
        }

        if (button.name == "SosButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.SOSPopup.ToString(), this);
        }

        if (button.name == "ZoomInButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            radarManager.ZoomMap(1);
        }
        if (button.name == "ZoomOutButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            radarManager.ZoomMap(-1);
        }
        if (button.name == "HornButton")
        {
            LevelManager.Instance.BoatHorn();
        }

        //Screenshot
        if (button.name == "ShareButton")
        {
            // Shares the last captured file, then swaps the share panel back to the capture panel.
            NativeShare share = new NativeShare();
            share.AddFile(path + "/" + filename, null);
            share.Share();
            LevelManager.Instance.ShareScreenshotInterface.gameObject.SetActive(false);
            LevelManager.Instance.MakeScreenshotInterface.SetActive(true);
        }
        if (button.name == "SaveButton")
        {
            screenshotIndex++;
            LevelManager.Instance.ShareScreenshotInterface.gameObject.SetActive(false);
            LevelManager.Instance.MakeScreenshotInterface.SetActive(true);
        }
        // Deletes the file only if it exists, so pressing Discard when no file has been written
        // simply closes the panel.
        if (button.name == "DiscardButton")
        {
            if (File.Exists(path + "/" + filename))
            {
                File.Delete(path + "/" + filename);
            }
            LevelManager.Instance.ShareScreenshotInterface.gameObject.SetActive(false);
            LevelManager.Instance.MakeScreenshotInterface.SetActive(true);
        }

        // The capture panel is hidden first so it does not appear in the image. On mobile
        // platforms Unity saves a relative file name under persistentDataPath, which is where
        // LoadPicture reads it from.
        if (button.name == "TakeScreenshot")
        {
            Debug.Log("TAKE");
            filename = "Screenshot-" + screenshotIndex + ".png";
            path = Application.persistentDataPath;
            LevelManager.Instance.MakeScreenshotInterface.SetActive(false);
            ScreenCapture.CaptureScreenshot(filename);
            StartCoroutine(LoadPicture(path + "/" + filename));
        }

        if (button.name == "SOSButtonTesting")
        {
            LevelManager.Instance.SOSBoatTest();
        }
    }

    #endregion ButtonActions

    /// <summary>
    /// Plays a random radio clip from RadioVoice_1 to RadioVoice_7 and locks the button. Range(1,
    /// 8) never returns 8. A repeat of the last number is raised by one and wrapped: 7 after 7
    /// becomes 1, and 3 after 3 becomes 4. The built name must match a SoundNames member, or
    /// Enum.Parse throws.
    /// </summary>
    private void PlayRadioVoices()
    {
        if (playRadioVoices)
            return;

        playRadioVoices = true;
        radioButton.interactable = false;

        int randomVoice = UnityEngine.Random.Range(1, 8);
        string voiceName;
        if (randomVoice != lastRadioVoiceNumber)
        {
            voiceName = "RadioVoice_" + randomVoice;
            lastRadioVoiceNumber = randomVoice;
        }
        else
        {
            randomVoice++;
            if (randomVoice >= 8)
                randomVoice = 1;
            voiceName = "RadioVoice_" + randomVoice;
            lastRadioVoiceNumber = randomVoice;
        }
        SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), voiceName);
        SoundLoader.AddFxSound(voice, false);
        // CanPlayRadioVoices is called by its name as a string, so renaming that method stops the
        // button from unlocking.
        Invoke("CanPlayRadioVoices", 8); //8 seconds is the duration of the longest voice
    }

    private void CanPlayRadioVoices()
    {
        playRadioVoices = false;
        radioButton.interactable = true;
    }

    /// <summary>
    /// Uses the same no-repeat picker over AreaDocking_1 to AreaDocking_4: Range(1, 5) yields 1 to
    /// 4, and 4 after 4 wraps to 1. PopupWasClosed also invokes it by name.
    /// </summary>
    private void PlayDockingVoice()
    {
        int randomVoice = UnityEngine.Random.Range(1, 5);
        string voiceName;
        if (randomVoice != lastAreaDockingVoiceNumber)
        {
            voiceName = "AreaDocking_" + randomVoice;
            lastAreaDockingVoiceNumber = randomVoice;
        }
        else
        {
            randomVoice++;
            if (randomVoice > 4)
                randomVoice = 1;
            voiceName = "AreaDocking_" + randomVoice;
            lastAreaDockingVoiceNumber = randomVoice;
        }
        SoundNames voice = (SoundNames)Enum.Parse(typeof(SoundNames), voiceName);
        SoundLoader.AddFxSound(voice, false);
    }

    /// <summary>
    /// Waits one second for the file to be written, then loads it through a file URL. It wraps the
    /// texture in a full-size sprite with a centered pivot at 100 pixels per unit and shows it on
    /// the share panel.
    /// </summary>
    private IEnumerator LoadPicture(string path)
    {
        Debug.Log(path);
        yield return new WaitForSeconds(1);
        WWW www = new WWW("file://" + path);
        while (!www.isDone)
            yield return null;

        Texture2D tex = www.texture;

        Sprite screenshot = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100);
        LevelManager.Instance.ShareScreenshotInterface.gameObject.SetActive(true);
        LevelManager.Instance.ShareScreenshotInterface.SetImage(screenshot);
    }

    /// <summary>
    /// Runs on every popup close. It unsubscribes, clears popUpIsActive, saves progress, handles
    /// the popup by name and ends with MakeActions. The income overview path returns early, so
    /// MakeActions waits for that popup's own close.
    /// </summary>
    public override void PopupWasClosed(string name)
    {
        AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
        popUpIsActive = false;

        GameStatus.SaveGameStatus(false);

        if (name == PopupNames.LevelCompletePopup.ToString())
        {
            // Every fourth completed job shows the income overview instead of an ad: JobsDone 8
            // opens it, while 9 shows an interstitial. A count of 0 also counts as a multiple of
            // four.
            if (GameStatus.JobsDone % 4 == 0)
            {
                AssetsLoader.Load(PopupNames.IncomeOverviewPopup.ToString(), this);
                return;
            }
            else
            {
                Advertisements.Instance.ShowInterstitial(null);
            }
        }
        if (name == PopupNames.IncomeOverviewPopup.ToString())
        {
            Advertisements.Instance.ShowInterstitial(null);
        }

        // Autodocking drops the anchor at once. Manual docking plays a docking voice now and again
        // 15 seconds later.
        if (name == PopupNames.DockingModePopup.ToString())
        {
            if (LevelManager.Instance.dockingMode == DockingMode.Autodocking)
            {
                LevelManager.Instance.DropTheAnchor();
            }
            else
            {
                PlayDockingVoice();
                Invoke("PlayDockingVoice", 15); //Play the voice one more time
            }
        }

        if (name == PopupNames.TutorialSideEngines.ToString())
            disableMainEngine = true;

        if (name == PopupNames.SpeedBoostPopup.ToString() && Singleton<SpeedBoostManager>.Instance.HasSpeedBoost)
        {
        }

        MakeActions(true);
    }

    /// <summary>
    /// Refreshes every readout from the values passed in. Speed is multiplied by 5 and truncated
    /// before formatting, so 3.4 gives 17. Each RPM shows its truncated absolute value, so -120.7
    /// shows 120. The fuel and damage sliders take current over maximum. The lights sprite is
    /// assigned only when it differs from the sprite wanted.
    /// </summary>
    internal void UpdateInterface(float mainAcc, float frontAcc, float backAcc, float speed, float rpm, float frontRpm, float backRpm, float _fuel, float _damage, bool canUseSpeedBoost, bool lightsOn)
    {
        speedText.text = GeneralFunctions.GetSpeed((int)(speed * 5f)) + "\n" + GeneralFunctions.GetSpeedUnit();
        mainEngine.rpm.text = Mathf.Abs((int)rpm).ToString();
        frontEngine.rpm.text = Mathf.Abs((int)frontRpm).ToString();
        backEngine.rpm.text = Mathf.Abs((int)backRpm).ToString();
        damageProperties.slider.value = _damage / DamageManager.Instance.MaxLife;
        fuelProperties.slider.value = _fuel / FuelManager.Instance.MaxFuel;
        if (lightsOn && lightsButtonImage != null && lightsButtonImage.sprite != lightsButton.downSprite)
        {
            lightsButtonImage.sprite = lightsButton.downSprite;
        }
        else if (!lightsOn && lightsButtonImage != null && lightsButtonImage.sprite != lightsButton.upSprite)
        {
            lightsButtonImage.sprite = lightsButton.upSprite;
        }
        UpdateLeverLEDs(mainAcc, frontAcc, backAcc);
        UpdateSpeedBoostSprites(canUseSpeedBoost);
    }

    /// <summary>
    /// Works out the speed boost state. The two tutorial branches pause the game, show their popup
    /// and return before any state comparison. SetSpeedBoostButton runs only when the state
    /// changes, so calling this on every update does not reset the button or repeat messages.
    /// </summary>
    private void UpdateSpeedBoostSprites(bool canUseSpeedBoost)
    {
        if (canUseSpeedBoost)
        {
            if (GameStatus.CanShow(ShowOneTime.TutorialSkipTime) && GameStatus.ActiveMission)
            {
                LevelManager.Instance.GamePause();
                AssetsLoader.Load(PopupNames.TutorialSkipTime.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialSkipTime);
                return;
            }
            else if (!GameStatus.CanShow(ShowOneTime.TutorialAnchor) && GameStatus.CanShow(ShowOneTime.TutorialBuySpeedboost))
            {
                LevelManager.Instance.GamePause();
                AssetsLoader.Load(PopupNames.TutorialBuySpeedboost.ToString(), this);
                GameStatus.MarkAsSeen(ShowOneTime.TutorialBuySpeedboost);
                return;
            }
            else if (!Singleton<SpeedBoostManager>.Instance.HasSpeedBoost)
            {
                speedBoostState = SpeedBoostState.NotBoughtCanUse;
            }
            else if (!Singleton<SpeedBoostManager>.Instance.IsActive())
            {
                speedBoostState = SpeedBoostState.BoughtAndCanUseAndNotActive;
            }
            else
            {
                speedBoostState = SpeedBoostState.BoughtAndCanUseAndActive;
            }
        }
        else
        {
            speedBoostState = SpeedBoostState.CannotUse;
        }

        if (lastSpeedBoostState != speedBoostState)
        {
            SetSpeedBoostButton(speedBoostState);
            lastSpeedBoostState = speedBoostState;
        }
    }

    /// <summary>
    /// Each state sets the button's interactability, sprite and animator. Where the animator is
    /// turned off, the scale is reset to one so the button does not keep a size the animation left
    /// behind. The bought-but-inactive state turns the animator on and leaves the scale to it.
    /// </summary>
    private void SetSpeedBoostButton(SpeedBoostState _speedBoostState)
    {
        switch (_speedBoostState)
        {
            case SpeedBoostState.CannotUse:
                {
                    speedBoostButton.interactable = false;
                    speedBoostButtonImage.sprite = speedBoostInactiveSprite;
                    speedBoostButton.GetComponent<Animator>().enabled = false;
                    speedBoostButton.transform.localScale = Vector3.one;
                    // CanUseSpeedBoostMessageShow flips between this case and NotBoughtCanUse, so
                    // the dock area message and the cleared message each show once per switch
                    // between those two states.
                    if (LevelManager.Instance.CanUseSpeedBoostMessageShow)
                    {
                        LevelManager.Instance.CanUseSpeedBoostMessageShow = false;
                        TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.DockArea.ToString(), true), 1, false, SoundNames.MessageBoard);
                    }
                    break;
                }

            case SpeedBoostState.BoughtAndCanUseAndActive:
                {
                    speedBoostButton.interactable = true;
                    speedBoostButtonImage.sprite = speedBoostActiveSprite;
                    speedBoostButton.GetComponent<Animator>().enabled = false;
                    speedBoostButton.transform.localScale = Vector3.one;
                    break;
                }

            case SpeedBoostState.BoughtAndCanUseAndNotActive:
                {
                    speedBoostButton.interactable = true;
                    speedBoostButtonImage.sprite = speedBoostInactiveSprite;
                    speedBoostButton.GetComponent<Animator>().enabled = true;
                    break;
                }

            case SpeedBoostState.NotBoughtCanUse:
                {
                    speedBoostButton.interactable = true;
                    speedBoostButtonImage.sprite = speedBoostToBuySprite;
                    speedBoostButton.GetComponent<Animator>().enabled = false;
                    speedBoostButton.transform.localScale = Vector3.one;
                    if (!LevelManager.Instance.CanUseSpeedBoostMessageShow)
                    {
                        LevelManager.Instance.CanUseSpeedBoostMessageShow = true;
                        TriggerShowTextEvent(TextLoaderManager.GetText(TextIds.DockAreaCleared.ToString(), true), 1, false, SoundNames.MessageBoard);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Any nonzero value, negative included, shows the move sprite; only exactly 0 shows stop.
    /// </summary>
    private void UpdateLeverLEDs(float mainAcc, float frontAcc, float backAcc)
    {
        if (mainAcc == 0)
            mainEngine.leverLED.sprite = mainEngine.stopLEDSprite;
        else
            mainEngine.leverLED.sprite = mainEngine.moveLEDSprite;

        if (frontAcc == 0)
            frontEngine.leverLED.sprite = frontEngine.stopLEDSprite;
        else
            frontEngine.leverLED.sprite = frontEngine.moveLEDSprite;

        if (backAcc == 0)
            backEngine.leverLED.sprite = backEngine.stopLEDSprite;
        else
            backEngine.leverLED.sprite = backEngine.moveLEDSprite;
    }

    /// <summary>
    /// Tilt and Keyboard both hide the arrows and the wheel. Any value not listed leaves the layout
    /// unchanged.
    /// </summary>
    internal void UpdateInput(InputOptions input)
    {
        switch (input)
        {
            case InputOptions.Keyboard:
                {
                    SetKeyboardinput();
                    break;
                }
            case InputOptions.Arrows:
                {
                    SetArowsinput();
                    break;
                }
            case InputOptions.Tilt:
                {
                    SetTiltInput();
                    break;
                }
            case InputOptions.Wheel:
                {
                    SetSteeringWheelInput();
                    break;
                }
        }
    }

    /// <summary>
    /// Engine input is turned on only when going from disabled to enabled, and not while
    /// doNotResume is set. The base class then handles the shared buttons and their flag.
    /// </summary>
    public override void EnableButtons()
    {
        if (!buttonsAreEnabled && !LevelManager.Instance.doNotResume) //acceleration should be enable only if the game should be resume
        {
            mainEngine.accScript.EnableInput();
            frontEngine.accScript.EnableInput();
            backEngine.accScript.EnableInput();
        }

        base.EnableButtons();
    }

    /// <summary>
    /// Mirrors EnableButtons: engine input is turned off only if the buttons were enabled.
    /// </summary>
    public override void DisableButtons()
    {
        if (buttonsAreEnabled)
        {
            mainEngine.accScript.DisableInput();
            frontEngine.accScript.DisableInput();
            backEngine.accScript.DisableInput();
        }

        base.DisableButtons();
    }

    private void SetSteeringWheelInput()
    {
        arrowLeftButton.SetActive(false);
        arrowRightButton.SetActive(false);
        steeringWheelButton.SetActive(true);
    }

    private void SetTiltInput()
    {
        arrowLeftButton.SetActive(false);
        arrowRightButton.SetActive(false);
        steeringWheelButton.SetActive(false);
    }

    private void SetArowsinput()
    {
        arrowLeftButton.SetActive(true);
        arrowRightButton.SetActive(true);
        steeringWheelButton.SetActive(false);
    }

    private void SetKeyboardinput()
    {
        arrowLeftButton.SetActive(false);
        arrowRightButton.SetActive(false);
        steeringWheelButton.SetActive(false);
    }

    /// <summary>
    /// Does nothing while disableMainEngine is set. The button is changed only when its state
    /// differs, so repeated calls with the same value do not restart its animator. Available means
    /// animated and tinted; unavailable means plain white.
    /// </summary>
    internal void SetAncoraButton(bool val)
    {
        if (disableMainEngine)
            return;

        if (ancoraButton.interactable != val)
        {
            ancoraButton.interactable = val;
            ancoraButton.GetComponent<Animator>().enabled = val;
            if (val == true)
            {
                ancoraButton.GetComponent<Image>().color = new Color32(241, 51, 51, 255); // red color
            }
            else
            {
                ancoraButton.GetComponent<Image>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// These methods only request popups. What follows each one happens in PopupWasClosed when that
    /// popup is closed.
    /// </summary>
    internal void DestinationReach()
    {
        AssetsLoader.Load(PopupNames.DestinationReachPopup.ToString(), this);
    }

    internal void LevelComplete()
    {
        AssetsLoader.Load(PopupNames.LevelCompletePopup.ToString(), this);
    }

    internal void LevelFail()
    {
        AssetsLoader.Load(PopupNames.LevelFailPopup.ToString(), this);
    }

    internal void SelectMission()
    {
        AssetsLoader.Load(PopupNames.SelectMissionPopup.ToString(), this);
    }

    internal void RepairBoat()
    {
        AssetsLoader.Load(PopupNames.RepairPopup.ToString(), this);
    }

    internal void RefuelBoat()
    {
        AssetsLoader.Load(PopupNames.RefuelPopup.ToString(), this);
    }

    internal void ShowDockingModePopup()
    {
        AssetsLoader.Load(PopupNames.DockingModePopup.ToString(), this);
    }

    private void Update()
    {
    }

    /// <summary>
    /// The static events outlive this object, so the handlers are removed here to stop calls into a
    /// destroyed interface.
    /// </summary>
    public override void OnDestroy()
    {
        StopAllCoroutines();
        base.OnDestroy();
        onShowText -= InGameInterface_onShowText;
        UserInputManager.onButtonDown -= UserInputManager_onButtonDown;
        UserInputManager.onButtonUp -= UserInputManager_onButtonUp;
    }
}
