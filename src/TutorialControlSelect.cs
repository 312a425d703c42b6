/*
 * Lets the player pick a control scheme: each of the three buttons stores its InputOptions value
 * in the settings manager and closes the popup. The ClosePopup override logs an analytics design
 * event naming the selected input before the base close runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControlSelect : GenericPopup
{
    [SerializeField]
    private Text titleText;

    public override void Start()
    {
        base.Start();

        titleText.text = TextLoaderManager.GetText(TextIds.ChooseControl.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "ArrowsButton")
        {
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Arrows;
            ClosePopup();
        }

        if (button.name == "TiltButton")
        {
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Tilt;
            ClosePopup();
        }

        if (button.name == "JoystickButton")
        {
            // JoystickButton maps to InputOptions.Wheel.
            GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Wheel;
            ClosePopup();
        }
    }

    public override void ClosePopup(bool _enableInterface = true, UnityEngine.Events.UnityAction actionWhenPopupCLoses = null)
    {
        // SelectedInput is read at close time, so the event carries the choice just stored, such
        // as "Controls:Tilt"; a close without a pick logs the setting already in place.
        GameManager.Instance.Analytics.NewDesignEvent("Controls:" + GameManager.Instance.SettingsManager.SelectedInput);

        base.ClosePopup(_enableInterface, actionWhenPopupCLoses);
    }
}
