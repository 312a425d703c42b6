/*
 * Pause screen used during the tutorial: Resume closes the popup, while Main Menu resets tutorial
 * progress and returns to the title screen in the harbor scene. Each handled button plays the
 * generic tap sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPausePopup : GenericPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Text resumeButton;
    [SerializeField]
    private Text resetTutorialText;
    [SerializeField]
    private Text maineMenuButton;


    // Use this for initialization
    public override void Start()
    {
        base.Start();

        mainText.text = TextLoaderManager.GetText(TextIds.TutorialPause.ToString());
        titleText.text = TextLoaderManager.GetText(TextIds.Tutorial.ToString());

        resumeButton.text = TextLoaderManager.GetText(TextIds.Resume.ToString());
        maineMenuButton.text = TextLoaderManager.GetText(TextIds.MainMenu.ToString());
        resetTutorialText.text = TextLoaderManager.GetText(TextIds.TutorialReset.ToString());
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        //resume game
        if (button.name == "ResumeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            ClosePopup();
        }

        //main menu button
        if (button.name == "MainMenuButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            SoundLoader.StopFxSounds();
            // The tutorial reset runs before the scene load, so progress is already cleared when
            // the title screen comes up.
            GameStatus.ResetTutorial();

            // Loads the Harbor scene with TitleScreenInterface behind a loading screen, then hides
            // the banner ad; this branch does not call ClosePopup.
            AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
            Advertisements.Instance.HideBanner();
        }
    }
}
