/*
 * Drives a GameRun with text commands and checks the screen text it renders, plus the settings and
 * Unity state read through the static GameRun.Game. The tests cover the title screen's English
 * text and button list, every settings row surviving a restart, and popups closing back to a bare
 * title screen.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheTitleScreenComesUpInEnglish()
    {
        GameRun run = new GameRun();

        string screen = run.Show();
        Assert.Contains("interface TitleScreenInterface", screen);
        Assert.Contains("NEW GAME", screen);
        // Stripping carriage returns makes the trailing "\n" match on any platform, and that
        // newline pins ExitButton as the last listed button.
        Assert.Contains("buttons: NewGameButton, SettingsButton, CloudSaveButton, AboutButton, FacebookButton, ExitButton\n", screen.Replace("\r", ""));
        // Startup must leave no errors in Engine.Errors.
        Assert.Empty(Engine.Errors);

        // A name that the screen does not hold is refused and nothing is made.
        run.Do("click MadeUpButton");
        Assert.Contains("no button MadeUpButton on TitleScreenInterface", run.Output.ToString());
        // Comparing against the text captured before the click proves the refused click changed
        // nothing.
        Assert.Equal(screen, run.Show());
    }

    [Fact]
    public void EachSettingsRowIsKeptAfterARestart()
    {
        // Each row gets one right-arrow click; the values asserted after the restart are what
        // those single steps must produce.
        GameRun run = new GameRun().Do("click SettingsButton",
            "click RightArrowUnitsButton", "click RightArrowLanguageButton", "click RightArrowSteeringButton",
            "click RightArrowGraphicsButton", "click RightArrowResolutionButton",
            "set volumeStructure/slider 0.25", "set tiltSensivityStructure/slider 0.5");
        // The French title shows the language change is applied while the panel is still open.
        Assert.Contains("languageStructure/title: LANGUE", run.Show());
        run.Do("click CloseButton");

        // Restart hands back a new run, and the settings are then read from the static
        // GameRun.Game.
        run = run.Restart();
        SettingsManager settings = GameRun.Game.SettingsManager;
        Assert.Equal(Metrics.Metric, settings.Metric);
        Assert.Equal(SuportedLanguages.FR, settings.Language);
        Assert.Equal(InputOptions.Tilt, settings.SelectedInput);
        Assert.Equal(QualityLevel.High, settings.QualityLevel);
        // The quality index must reach Unity's QualitySettings, not only the stored setting.
        Assert.Equal((int)QualityLevel.High, QualitySettings.GetQualityLevel());
        Assert.Equal(QualityLevel.High, settings.ResolutionLevel);
        Assert.Equal(0.25f, settings.SoundVolume);
        Assert.Equal(0.5f, settings.TiltSensitivity);
        Assert.Contains("NOUVELLE PARTIE", run.Show());
    }

    [Fact]
    public void ClosingTheLastPopupOfAChainGivesTheTitleScreenBack()
    {
        GameRun run = new GameRun().Do("click CloudSaveButton", "click SaveGameButton");
        Assert.Contains("popup SaveLoadCloudPopup", run.Show());

        run.Do("click CloseButton");
        // Closing the save popup opened from the cloud popup leaves no popup in the chain.
        Assert.DoesNotContain("popup", run.Show());

        run.Do("click AboutButton");
        Assert.Contains("popup AboutPopup", run.Show());
        // Escape closes AboutPopup the same way CloseButton closes the chain above.
        run.Do("key Escape 0.1");
        Assert.DoesNotContain("popup", run.Show());
    }
}
