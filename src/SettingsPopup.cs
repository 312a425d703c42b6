/*
 * Lets the player cycle units, language, steering mode, graphics quality and resolution with arrow
 * buttons, and set volume and tilt sensitivity with sliders. Each change is written straight to
 * SettingsManager. Every Update...Value method takes a step of -1, 0 or +1, and a step of 0 only
 * normalizes and displays the stored value, which is how Start fills the screen. Language and
 * steering changes call RefreshTexts, which reloads every title and, through the graphics and
 * resolution text methods, their value labels too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingsPopup : GenericPopup 
{
	[SerializeField] Text            titleText;
	[SerializeField] LanguageStructure languageStructure;
	[SerializeField] UnitsStructure unitsStructure;
	[SerializeField] VolumeStructure volumeStructure;
    [SerializeField] GraphicsStructure graphicsStructure;
    [SerializeField] ResolutionStructure resolutionStructure;
    [SerializeField] SteeringStructure steeringStructure;
    [SerializeField] TiltSensivityStructure tiltSensivityStructure;

    /// <summary>
    /// Number of language values, used to wrap intCurrentLanguage.
    /// </summary>
    int languageNumber;
    SuportedLanguages currentlanguage;
    /// <summary>
    /// Kept across clicks; unlike the other rows, the language step starts from this field rather
    /// than re-reading SettingsManager.
    /// </summary>
    int intCurrentLanguage;

    public override void Start()
    {
        base.Start();
        languageNumber = System.Enum.GetValues(typeof(SuportedLanguages)).Length;
        
        currentlanguage = SettingsManager.Language;
        intCurrentLanguage = (int)currentlanguage;

        // Applies and displays the stored language, which already calls RefreshTexts, so the next
        // call repeats that work.
        UpdateLanguageValue(0);

        RefreshTexts();
        
        UpdateUnitsValue(0);
        UpdateVolumeValue(SettingsManager.SoundVolume);
        // The slider is set before its listener is added, so this first assignment does not
        // trigger UpdateVolumeValue.
        volumeStructure.slider.value = SettingsManager.SoundVolume;
        volumeStructure.slider.onValueChanged.AddListener(delegate { UpdateVolumeValue(volumeStructure.slider.value); });
        UpdateTiltSensitivityValue(SettingsManager.TiltSensitivity);
        tiltSensivityStructure.slider.value = SettingsManager.TiltSensitivity;
        tiltSensivityStructure.slider.onValueChanged.AddListener(delegate { UpdateTiltSensitivityValue(tiltSensivityStructure.slider.value); });
        UpdateGraphicsValue(0);
        UpdateResolutionValue(0);
        UpdateSteeringValue(0);
    }

	void RefreshTexts()
	{
		titleText.text = TextLoaderManager.GetText(TextIds.Settings.ToString());

        UpdateUnitsTexts();
        UpdateLanguageTexts();
        UpdateVolumeTexts();
        UpdateTiltSensitivityTexts();
        UpdateGraphicsTexts();
        UpdateResolutionTexts();
        UpdateSteeringTexts();
	}

    #region UNITS
    void UpdateUnitsTexts()
    {
        unitsStructure.title.text = TextLoaderManager.GetText(TextIds.Units.ToString());
    }

    void UpdateUnitsValue(int val)
	{
		// Wraps both ways: with three units, +1 from the last gives the first and -1 from the
		// first gives the last.
		int numberOfUnits = System.Enum.GetValues(typeof(Metrics)).Length;
		Metrics currentUnit = SettingsManager.Metric;

		int intCurrentUnit = (int)currentUnit;
		intCurrentUnit += val;
		
		if (intCurrentUnit >= numberOfUnits)
			intCurrentUnit = 0;
		else if (intCurrentUnit < 0)
			intCurrentUnit = (numberOfUnits - 1);

		currentUnit = (Metrics)intCurrentUnit;

		// Any unit other than Metric and Imperial is labelled KNOTS, and these labels are fixed
		// strings, not translated.
		if (currentUnit == Metrics.Metric)
            unitsStructure.value.text = "KMH";
        else if (currentUnit == Metrics.Imperial)
            unitsStructure.value.text = "MPH";
        else
            unitsStructure.value.text = "KNOTS";

        SettingsManager.Metric = currentUnit;
    }
    #endregion

	
    #region LANGUAGE
	void UpdateLanguageTexts()
    {
        languageStructure.title.text = TextLoaderManager.GetText(TextIds.Language.ToString());
	}
	
    void UpdateLanguageValue(int val)
    {
        intCurrentLanguage += val;

        if (intCurrentLanguage >= languageNumber)
            intCurrentLanguage = 0;
        else if (intCurrentLanguage < 0)
            intCurrentLanguage = (languageNumber - 1);
        
        currentlanguage = (SuportedLanguages)intCurrentLanguage;

        // First throws unless languageFlags has an entry for every reachable language.
        languageStructure.flagHolder.sprite = languageStructure.languageFlags.First(cond => cond.language == currentlanguage).flagSprite;
        SettingsManager.Language = (SuportedLanguages)intCurrentLanguage;
		RefreshTexts();
    }
    #endregion

    #region Steering
    void UpdateSteeringTexts()
    {
        steeringStructure.title.text = TextLoaderManager.GetText(TextIds.SteeringMode.ToString());
    }

    void UpdateSteeringValue(int val)
    {
        int length = System.Enum.GetValues(typeof(InputOptions)).Length;
        InputOptions value = SettingsManager.SelectedInput;

        int tempVal = (int)value;
        tempVal += val;

        // Value 0 is never selected. With four values the cycle is 1, 2, 3: +1 from 3 gives 1, -1
        // from 1 gives 3, and a stored 0 shown with a step of 0 becomes 3.
        if (tempVal >= length)
            tempVal = 1;
        else if (tempVal < 1)
            tempVal = length - 1;

        value = (InputOptions)tempVal;

        // First throws when steeringSprite has no entry for the chosen mode.
        steeringStructure.valueImage.sprite = steeringStructure.steeringSprite.First(cond => cond.controlType == value).controlSprite;

        SettingsManager.SelectedInput = value;
        RefreshTexts();
    }

    #endregion
    
    #region MUSIC VOLUME
    void UpdateVolumeTexts()
    {
        volumeStructure.title.text = TextLoaderManager.GetText(TextIds.Volume.ToString());
    }

    /// <summary>
    /// Called on every slider change, and the value is stored as it comes, within the slider's
    /// range.
    /// </summary>
    void UpdateVolumeValue(float val)
    {
        SettingsManager.SoundVolume = val;
    }
    #endregion

    #region TILT SENSITIVITY
    void UpdateTiltSensitivityTexts()
    {
        tiltSensivityStructure.title.text = TextLoaderManager.GetText(TextIds.TiltSensitivity.ToString());
    }

    void UpdateTiltSensitivityValue(float val)
    {
        SettingsManager.TiltSensitivity = val;
    }
    #endregion

    #region GRAPHICS
    void UpdateGraphicsTexts()
    {
        graphicsStructure.title.text = TextLoaderManager.GetText(TextIds.Graphics.ToString());
        // Repeated here so the quality label is translated again whenever the titles are
        // refreshed.
        UpdateGraphicsValue(0);
    }
    
    void UpdateGraphicsValue(int val)
    {
        int length = System.Enum.GetValues(typeof(QualityLevel)).Length;
        QualityLevel value = SettingsManager.QualityLevel;

        int tempVal = (int)value;
        tempVal += val;

        if (tempVal >= length)
            tempVal = 0;
        else if (tempVal < 0)
            tempVal = length - 1;

        value = (QualityLevel)tempVal;

        // The enum name doubles as the text id.
        graphicsStructure.value.text = TextLoaderManager.GetText(value.ToString());

        SettingsManager.QualityLevel = value;
    }
    #endregion

    #region RESOLUTION
    void UpdateResolutionTexts()
    {
        resolutionStructure.title.text = TextLoaderManager.GetText(TextIds.Resolution.ToString());
        UpdateResolutionValue(0);
    }

    void UpdateResolutionValue(int val)
    {
        // Resolution steps through the QualityLevel values and labels, the same way graphics does.
        int length = System.Enum.GetValues(typeof(QualityLevel)).Length;
        QualityLevel value = SettingsManager.ResolutionLevel;

        int tempVal = (int)value;
        tempVal += val;

        if (tempVal >= length)
            tempVal = 0;
        else if (tempVal < 0)
            tempVal = length - 1;

        value = (QualityLevel)tempVal;

        resolutionStructure.value.text = TextLoaderManager.GetText(value.ToString());

        SettingsManager.ResolutionLevel = value;
    }
    #endregion

    /// <summary>
    /// Each arrow button passes -1 or +1 to its row, and button names must match exactly.
    /// </summary>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
            ClosePopup();

        if (button.name == "LeftArrowUnitsButton")
            UpdateUnitsValue(-1);

        if (button.name == "RightArrowUnitsButton")
            UpdateUnitsValue(1);
        
        if (button.name == "LeftArrowLanguageButton")
            UpdateLanguageValue(-1);
		
		if(button.name == "RightArrowLanguageButton")
			UpdateLanguageValue(1);

		if (button.name == "LeftArrowSteeringButton")
			UpdateSteeringValue(-1);

		if (button.name == "RightArrowSteeringButton")
			UpdateSteeringValue(1);

		if (button.name == "LeftArrowGraphicsButton")
			UpdateGraphicsValue(-1);
		
		if(button.name == "RightArrowGraphicsButton")
			UpdateGraphicsValue(1);

		if (button.name == "LeftArrowResolutionButton")
			UpdateResolutionValue(-1);

		if (button.name == "RightArrowResolutionButton")
			UpdateResolutionValue(1);
	}

    public override void DestroyPopup()
    {
        base.DestroyPopup();
        // Only the volume slider's listeners are removed here.
        volumeStructure.slider.onValueChanged.RemoveAllListeners();
    }

    #region STRUCTURES
    /// <summary>
    /// Serializable so Unity can fill these groups of UI references from the Inspector.
    /// </summary>
    [System.Serializable]
    public struct ControlTypeStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct GraphicsStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct LanguageFlags
    {
        public SuportedLanguages language;
        public Sprite flagSprite;
    }

    [System.Serializable]
    public struct LanguageStructure
    {
        public Text title;
        public Image flagHolder;
        public LanguageFlags[] languageFlags;
    }

    [System.Serializable]
    public struct ResolutionStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct SteeringSprite
    {
        public InputOptions controlType;
        public Sprite controlSprite;
    }

    [System.Serializable]
    public struct SteeringStructure
    {
        public Text title;
        public Image valueImage;
        public SteeringSprite[] steeringSprite;
    }

    [System.Serializable]
    public struct TiltSensivityStructure
    {
        public Text title;
        public Slider slider;
    }

    [System.Serializable]
    public struct UnitsStructure
    {
        public Text title;
        public Text value;
    }

    [System.Serializable]
    public struct VolumeStructure
    {
        public Text title;
        public Slider slider;
    }
    #endregion
}
