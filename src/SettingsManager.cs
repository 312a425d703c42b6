/*
 * Holds the player's settings as serializable data and applies them to the screen resolution,
 * graphics quality and language. Init loads the saved settings, or on first run builds defaults
 * and saves them, then applies resolution, quality and language. Init must run before any property
 * is used, since all of them read the loaded settings. Each setter writes its value into the
 * settings, persists the whole object through Save and then applies its effect where it has one.
 */
using UnityEngine;

[System.Serializable]
public class DeviceResolution
{
    public float width;
    public float height;

    public DeviceResolution(float _width, float _height)
    {
        width = _width;
        height = _height;
    }
}

[System.Serializable]
public class Quality
{
    /// <summary>
    /// Two independent levels: one for the graphics quality index, one for the render resolution
    /// scale.
    /// </summary>
    public QualityLevel qualityLevel;
    public QualityLevel resolutionLevel;

    public Quality(QualityLevel _qualityLevel, QualityLevel _resolutionLevel)
    {
        qualityLevel = _qualityLevel;
        resolutionLevel = _resolutionLevel;
    }
}

[System.Serializable]
public class SettingsProperties
{
    public float soundVolume;
    public Metrics metric;
    public DeviceResolution defaultDeviceResolution;
    public Quality quality;
    public SuportedLanguages language;
    public InputOptions input;
    public float tiltSensitivity;

    public SettingsProperties(float _soundVolume, Metrics _metric, DeviceResolution _defaultDeviceResolution,
        Quality _quality, SuportedLanguages _language, InputOptions _input, float _tiltSensitivity)
    {
        soundVolume = _soundVolume;
        metric = _metric;
        defaultDeviceResolution = _defaultDeviceResolution;
        quality = _quality;
        language = _language;
        input = _input;
        tiltSensitivity = _tiltSensitivity;
    }
}

public class SettingsManager : MonoBehaviour
{
    private GameStatusTracker gameStatus;
    private SettingsProperties settings;
    public DeviceValues deviceValues;
    /// <summary>
    /// True only when LoadValues had to build default settings.
    /// </summary>
    public bool autoSet;

    public GameStatusTracker GameStatus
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

    public void Init()
    {
        // Settings must be loaded first, since SetResolution and the QualityLevel setter read
        // them; assigning QualityLevel also runs Save, so every Init persists the settings. The
        // text XML is read before the language is chosen.
        settings = LoadValues();
        SetResolution(ResolutionLevel);
        QualityLevel = settings.quality.qualityLevel;
        TextLoaderManager.ReadXML("GameTextXML");
        ChangeLanguage(settings.language);
    }

    private SettingsProperties LoadValues()
    {
        // Device values are read on every run, for the RAM checks of the quality level.
        deviceValues = GetDeviceValues();
        if (GameStatus.GetSavedGameProperties().settings == null)
        {
            // First-run defaults: volume 1, knots, the current screen size as reference
            // resolution, Medium for both levels, the device language, arrow input and tilt 1.
            var defaultSettings = new SettingsProperties(1, Metrics.Knots,
                new DeviceResolution(Screen.width, Screen.height),
                new Quality(QualityLevel.Medium, QualityLevel.Medium), GetDefaultLanguage(),
                InputOptions.Arrows, 1);
            // Applies quality index 1 directly; Init then applies the saved Medium level again
            // through the QualityLevel setter.
            QualitySettings.SetQualityLevel(1);
            autoSet = true;

            GameStatus.GetSavedGameProperties().settings = defaultSettings;
            GameStatus.SaveGameStatus(true);
            return defaultSettings;
        }

        autoSet = false;
        return GameStatus.GetSavedGameProperties().settings;
    }

    private SuportedLanguages GetDefaultLanguage()
    {
        return LanguageDetection.GetDeviceLanguage();
    }

    public SuportedLanguages Language
    {
        get { return settings.language; }
        set
        {
            settings.language = value;
            Save();
            ChangeLanguage(value);
        }
    }

    private void ChangeLanguage(SuportedLanguages lang)
    {
        TextLoaderManager.SetCurrentLanguage(lang);
    }

    public InputOptions SelectedInput
    {
        get { return settings.input; }
        set
        {
            settings.input = value;
            Save();
        }
    }

    private DeviceValues GetDeviceValues()
    {
        var deviceValues = new DeviceValues();
        // RAM and VRAM sizes in megabytes as reported by SystemInfo; the level checks below
        // compare against these.
        deviceValues.ram = SystemInfo.systemMemorySize;
        deviceValues.vram = SystemInfo.graphicsMemorySize;
        deviceValues.shaderLevel = SystemInfo.graphicsShaderLevel;
        return deviceValues;
    }

    public struct DeviceValues
    {
        public int ram;
        public int vram;
        public int shaderLevel;
    }

    /// <summary>
    /// RAM bands: 2800 MB or more gives High, 1300 to 2799 gives Medium, below 1300 Low.
    /// </summary>
    private QualityLevel ResolutionLevelAtStart()
    {
        if (deviceValues.ram >= 2800)
        {
            return QualityLevel.High;
        }

        if (deviceValues.ram >= 1300 && deviceValues.ram < 2800)
        {
            return QualityLevel.Medium;
        }

        return QualityLevel.Low;
    }

    /// <summary>
    /// Same RAM bands, then lowered by shader level or VRAM; e.g. 2000 MB RAM with shader level 35
    /// gives Low, and 4000 MB with 512 MB VRAM gives Medium.
    /// </summary>
    private QualityLevel GraphicQualityLevelAtStart()
    {
        if (deviceValues.ram >= 2800)
        {
            if (deviceValues.shaderLevel < 50 || deviceValues.vram < 900)
            {
                return QualityLevel.Medium;
            }

            return QualityLevel.High;
        }

        if (deviceValues.ram >= 1300 && deviceValues.ram < 2800)
        {
            if (deviceValues.shaderLevel < 40)
            {
                return QualityLevel.Low;
            }

            return QualityLevel.Medium;
        }

        return QualityLevel.Low;
    }

    private bool GetShadowValueAtStart()
    {
        return false;
    }

    /// <summary>
    /// Mirrors are on for 2800 MB or more, off below 1300 MB, and in between only with shader level
    /// 40 or higher.
    /// </summary>
    private bool GetMirrorValueAtStart()
    {
        if (deviceValues.ram >= 2800)
        {
            return true;
        }

        if (deviceValues.ram >= 1300 && deviceValues.ram < 2800)
        {
            if (deviceValues.shaderLevel < 40)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the whole settings object back into the saved game properties and saves the game
    /// status, so every setter persists every field.
    /// </summary>
    private void Save()
    {
        GameStatus.GetSavedGameProperties().settings = settings;
        GameStatus.SaveGameStatus(true);
    }

    /// <summary>
    /// Scales the reference resolution stored at first run, not the current screen size, so
    /// repeated calls do not compound. The factor depends on the reference width band (above 1920,
    /// above 1280, otherwise) and the level; e.g. 2560x1440 at Medium uses 0.62, giving 1587x892
    /// after truncation, fullscreen.
    /// </summary>
    private void SetResolution(QualityLevel level)
    {
        var deviceResolution = GetDefaultResolution();

        if (deviceResolution.width > 1920)
        {
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.5f), (int) (deviceResolution.height * 0.5f),
                    true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.62f), (int) (deviceResolution.height * 0.62f),
                    true);
            }
            else
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.75f), (int) (deviceResolution.height * 0.75f),
                    true);
            }
        }
        else if (deviceResolution.width <= 1920 && deviceResolution.width > 1280)
        {
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.65f), (int) (deviceResolution.height * 0.65f),
                    true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.75f), (int) (deviceResolution.height * 0.75f),
                    true);
            }
            else
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.9f), (int) (deviceResolution.height * 0.9f),
                    true);
            }
        }
        else
        {
            if (level == QualityLevel.Low)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.8f), (int) (deviceResolution.height * 0.8f),
                    true);
            }
            else if (level == QualityLevel.Medium)
            {
                Screen.SetResolution((int) (deviceResolution.width * 0.9f), (int) (deviceResolution.height * 0.9f),
                    true);
            }
            else
            {
                // High on a reference width of 1280 or less keeps the full reference resolution.
                Screen.SetResolution((int) deviceResolution.width, (int) deviceResolution.height,
                    true);
            }
        }
    }

    public QualityLevel ResolutionLevel
    {
        get { return settings.quality.resolutionLevel; }
        set
        {
            settings.quality.resolutionLevel = value;
            Save();
            SetResolution(settings.quality.resolutionLevel);
        }
    }

    private DeviceResolution GetDefaultResolution()
    {
        return settings.defaultDeviceResolution;
    }

    /// <summary>
    /// The requested level is always stored, but with 1300 MB of RAM or less any level other than
    /// Low applies QualitySettings index 3; otherwise the enum's integer value is used directly as
    /// the index.
    /// </summary>
    public QualityLevel QualityLevel
    {
        get { return settings.quality.qualityLevel; }
        set
        {
            settings.quality.qualityLevel = value;
            Save();

            if (deviceValues.ram <= 1300)
            {
                if (value == QualityLevel.Low)
                {
                    QualitySettings.SetQualityLevel((int) value);
                }
                else
                {
                    QualitySettings.SetQualityLevel(3);
                }
            }
            else
            {
                QualitySettings.SetQualityLevel((int) value);
            }
        }
    }

    /// <summary>
    /// Pushes the new volume to the sound loader before saving.
    /// </summary>
    public float SoundVolume
    {
        get => settings.soundVolume;
        set
        {
            settings.soundVolume = value;
            Singleton<GameManager>.Instance.SoundLoader.SetSoundVolume(settings.soundVolume);
            Save();
        }
    }

    public float TiltSensitivity
    {
        get => settings.tiltSensitivity;
        set
        {
            settings.tiltSensitivity = value;
            Save();
        }
    }

    public Metrics Metric
    {
        get => settings.metric;
        set
        {
            settings.metric = value;
            Save();
        }
    }
}
