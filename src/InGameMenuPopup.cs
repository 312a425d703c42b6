/*
 * Handles taps in the in-game menu by matching the tapped button's name. The garage button loads
 * the harbor scene behind the loading screen. Resume closes the menu. Four other buttons set the
 * chosen input method in the settings manager and then close the menu.
 */
using UnityEngine;
public class InGameMenuPopup : GenericPopup
{

    public InGameMenuPopup()
        : base()
    {
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        // The base handler runs first for every tap. The name checks below are separate ifs, but a
        // button has one name, so at most one of them acts.
        base.PerformClickActionsPopup(button, id);

        if (button.name == "GarageButton")
        {
            AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
        }

        if (button.name == "ResumeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            ClosePopup();
        }

        if (button.name == "KeyBoardButton")
        {
            Singleton<GameManager>.Instance.SettingsManager.SelectedInput = InputOptions.Keyboard;
            ClosePopup();
        }

        if (button.name == "ArrowsButton")
        {
            Singleton<GameManager>.Instance.SettingsManager.SelectedInput = InputOptions.Arrows;
            ClosePopup();
        }

        if (button.name == "TiltButton")
        {
            Singleton<GameManager>.Instance.SettingsManager.SelectedInput = InputOptions.Tilt;
            ClosePopup();
        }

        if (button.name == "SteeringWheelButton")
        {
            Singleton<GameManager>.Instance.SettingsManager.SelectedInput = InputOptions.Wheel;
            ClosePopup();
        }
    }

    private void ShowAds()
    {
        // The shared counter rises on every call. An interstitial shows only when the counter is a
        // multiple of interstitialFrequency, one is ready, and AdsFree is off. With a frequency of
        // 3, calls 3, 6 and 9 qualify.
        GameStatus.showInterstitialNumber++;

        if (GameStatus.showInterstitialNumber % GameStatus.interstitialFrequency == 0 && Advertisements.Instance.IsInterstitialAvailable() && !GameStatus.AdsFree)
        {
            Advertisements.Instance.ShowInterstitial(CompleteMethodInterstitial);
        }
    }

    private void CompleteMethodInterstitial()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
