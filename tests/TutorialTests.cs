/*
 * Plays the first voyage's tutorial through text commands. At each step a helper checks the
 * expected popup and its one-time flag. A restart then checks that every flag was kept. A second
 * test checks that pausing freezes the boat, resuming moves it again, and leaving to the main menu
 * sends the tutorial back to its start.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Both accessors read the live static game, so they still point at the current run after a
    /// Restart.
    /// </summary>
    private static GameStatusTracker Status { get { return GameRun.Game.GameStatus; } }
    private static Transform Boat { get { return LevelManager.Instance.GetBoatTransform(); } }

    /// <summary>Runs the commands, then checks that the named popup is open and that its step is marked seen.</summary>
    private static void Step(GameRun run, string popup, ShowOneTime? seen, params string[] commands)
    {
        run.Do(commands);
        // The trailing newline makes the popup name match whole, so a longer name that begins with
        // it cannot pass.
        Assert.Contains("popup " + popup + "\n", run.Show().Replace("\r", ""));
        // Pass null for popups that have no one-time flag, such as CalibrateTiltPopup and
        // LevelCompletePopup.
        if (seen.HasValue)
        {
            // CanShow returning false means the step is already recorded as seen.
            Assert.False(Status.CanShow(seen.Value), seen + " not marked seen");
        }
    }

    [Fact]
    public void TheFirstVoyageWalksThroughEachTutorialStep()
    {
        GameRun run = new GameRun();
        Step(run, "TutorialControlSelect", ShowOneTime.TutorialControlSelect, "click NewGameButton", "click Bari", "wait 3");
        Step(run, "CalibrateTiltPopup", null, "click TiltButton");
        Assert.Equal(InputOptions.Tilt, GameRun.Game.SettingsManager.SelectedInput);
        Step(run, "TutorialSelectMission", ShowOneTime.TutorialSelectMission, "click Screen");
        Step(run, "TutorialAcceleration", ShowOneTime.TutorialAcceleration, "click CloseButton");
        run.Do("click CloseButton", "set Engines/MainEngine 1", "wait 30", "click CloseButton");
        // Output accumulates across commands, so this reads the whole log: a CloseButton click was
        // reported hidden at this point.
        Assert.Contains("CloseButton is hidden", run.Output.ToString());
        Step(run, "TutorialRadar", ShowOneTime.TutorialRadar, "click PortButton");
        Step(run, "TutorialSkipTime", ShowOneTime.TutorialSkipTime, "click CloseButton", "wait 2");
        Step(run, "TutorialParking", ShowOneTime.TutorialParking, "click CloseButton", "wait 3");
        Step(run, "TutorialSideEngines", ShowOneTime.TutorialSideEngines, "click CloseButton");
        Step(run, "TutorialAnchor", ShowOneTime.TutorialAnchor, "click CloseButton", "set Engines/MainEngine 1", "set Engines/FrontEngine 1", "set Engines/BackEngine 1", "wait 4",
            "set Engines/FrontEngine 0", "set Engines/BackEngine 0", "wait 3");
        // During the anchor step the log must report the main engine as locked.
        Assert.Contains("Engines/MainEngine is locked", run.Output.ToString());
        Step(run, "TutorialLicense", ShowOneTime.TutorialLicense, "click CloseButton", "wait 6");
        Step(run, "LevelCompletePopup", null, "click CloseButton", "wait 3");
        Step(run, "TutorialBuySpeedboost", ShowOneTime.TutorialBuySpeedboost, "click ContinueButton", "wait 3", "set Engines/MainEngine 1", "wait 40");
        // The speed boost popup is tied to the TutorialUseSpeedboost flag, not to one named after
        // the popup.
        Step(run, "SpeedBoostPopup", ShowOneTime.TutorialUseSpeedboost, "click CloseButton");
        run.Do("click BuyCreditsButton");
        Assert.True(SpeedBoostManager.Instance.HasSpeedBoost);

        run.Restart();
        // Every ShowOneTime value is checked, so any new enum member must also be reached and
        // marked seen in this walk.
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime)))
        {
            Assert.False(Status.CanShow(item), item + " not kept as seen");
        }
    }

    [Fact]
    public void ThePausedTutorialResumesOrGoesBackToTheMainMenuFromTheStart()
    {
        // ArrowsButton picks the arrow controls, so no calibration popup comes between the two
        // CloseButton clicks.
        GameRun run = new GameRun().Do("click NewGameButton", "click Bari", "wait 3", "click ArrowsButton", "click CloseButton", "click CloseButton",
            "set Engines/MainEngine 1", "wait 5");
        Step(run, "TutorialPausePopup", null, "click PauseButton");
        Vector3 paused = Boat.position;
        run.Do("wait 3");
        // An exactly equal position shows the boat did not move at all while paused.
        Assert.Equal(paused, Boat.position);

        run.Do("click ResumeButton", "wait 3");
        Assert.DoesNotContain("popup", run.Show());
        // After resuming, the boat must have moved more than one unit.
        Assert.True(Vector3.Distance(paused, Boat.position) > 1f);

        run.Do("click PauseButton", "click MainMenuButton", "wait 3");
        Assert.Contains("interface TitleScreenInterface", run.Show());
        // Leaving for the main menu leaves the first tutorial flag showable again.
        Assert.True(Status.CanShow(ShowOneTime.TutorialControlSelect));
        run = run.Restart();
        Assert.DoesNotContain("CONTINUE", run.Show());
        // Null skips the flag check; only the popup's return after a restart is asserted.
        Step(run, "TutorialControlSelect", null, "click NewGameButton", "click Bari", "wait 3");
    }
}
