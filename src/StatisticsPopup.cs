/*
 * Fills a statistics screen once in Start from the GameStatus totals, derives the level labels and
 * the progress toward the next level, and routes button clicks to the game services for
 * leaderboards, achievements and score submission. Nothing is refreshed after Start, so the values
 * shown are those at the moment the popup opened. SubmitScores sends four totals, each to its own
 * leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StatisticsPopup : GenericPopup
{
    [SerializeField]
    private Text progressText;
    [SerializeField]
    private Text creditsText;
    [SerializeField]
    private Text creditsValueText;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private Text coinsValueText;
    [SerializeField]
    private Text xpPointsText;
    [SerializeField]
    private Text xpPointsValueText;
    [SerializeField]
    private Text distanceTraveledText;
    [SerializeField]
    private Text distanceTraveledValueText;
    [SerializeField]
    private Text playTimeText;
    [SerializeField]
    private Text playTimeValueText;
    [SerializeField]
    private Text jobsDoneText;
    [SerializeField]
    private Text jobsDoneValueText;
    [SerializeField]
    private Text viewScoreText;
    [SerializeField]
    private Text submitScoreText;
    [SerializeField]
    private Text achievementsText;

    [SerializeField]
    private Text levelLeftText;
    [SerializeField]
    private Text levelRightText;
    [SerializeField]
    private Text xpToNextLevelText;
    [SerializeField]
    private Transform levelProgressBar;

    public override void Start()
    {
        base.Start();
        SetupTexts();
    }

    void SetupTexts()
    {
        progressText.text = TextLoaderManager.GetText(TextIds.Statistics.ToString());
        creditsText.text = TextLoaderManager.GetText(TextIds.Credits.ToString());
        coinsText.text = TextLoaderManager.GetText(TextIds.Coins.ToString());
        xpPointsText.text = "XP " + TextLoaderManager.GetText(TextIds.Points.ToString());
        distanceTraveledText.text = TextLoaderManager.GetText(TextIds.DistanceTraveled.ToString());
        playTimeText.text = TextLoaderManager.GetText(TextIds.PlayTime.ToString());
        jobsDoneText.text = TextLoaderManager.GetText(TextIds.JobsDone.ToString());
        viewScoreText.text = TextLoaderManager.GetText(TextIds.ViewScore.ToString());
        submitScoreText.text = TextLoaderManager.GetText(TextIds.SubmitScore.ToString());
        achievementsText.text = TextLoaderManager.GetText(TextIds.Achievements.ToString());

        // GetUserXPLevel is shown one higher: a stored level of 2 labels the bar "Level 3" on the
        // left and "Level 4" on the right.
        levelLeftText.text = TextLoaderManager.GetText(TextIds.Level.ToString()) + " " + (GameStatus.GetUserXPLevel + 1);
        levelRightText.text = TextLoaderManager.GetText(TextIds.Level.ToString()) + " " + (GameStatus.GetUserXPLevel + 2);

        // Example with xpToLevelUp 1000, level 2 and TotalXP 2350: nextLevelPoints is 3000, 650
        // points are missing, xpTo is 350 and the label reads "350 / 1,000". xpTo stays within
        // 0..xpToLevelUp while TotalXP lies in the current level's band, from level*xpToLevelUp to
        // (level+1)*xpToLevelUp.
        int nextLevelPoints = (GameStatus.GetUserXPLevel + 1) * GameStatus.xpToLevelUp;
        int pointsMissingFromNextLevel = nextLevelPoints - GameStatus.TotalXP;
        int xpTo = (GameStatus.xpToLevelUp - pointsMissingFromNextLevel);
        xpToNextLevelText.text = xpTo.ToString("N0") + " / " + GameStatus.xpToLevelUp.ToString("N0");

        // Scales only the bar's x axis by the fraction reached, 0.35 in the example above; the
        // float cast avoids integer division, which would give 0 for any partial level.
        levelProgressBar.localScale = new Vector3(xpTo / (float)GameStatus.xpToLevelUp, levelProgressBar.localScale.y, levelProgressBar.localScale.z);

        creditsValueText.text = GameStatus.AllTimeCredits.ToString("N0");
        coinsValueText.text = GameStatus.AllTimeCoins.ToString("N0");

        // The raw distance goes through GeneralFunctions for both the value and the unit suffix;
        // the value gets group separators and no decimals.
        distanceTraveledValueText.text = GeneralFunctions.GetDistance(GameStatus.DistanceTraveled).ToString("N0") + GeneralFunctions.GetDistanceUnit();
        // Unlike the other totals, XP is printed without group separators.
        xpPointsValueText.text = GameStatus.TotalXP.ToString();

        #region Time played

        TimeSpan ts = GameStatus.RealGameTime;
        // Days, hours, minutes and seconds are each padded to at least two digits, so 1 day 2 h 3
        // min 4 s reads "01:02:03:04"; 100 days or more prints three digits.
        playTimeValueText.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);

        #endregion

        jobsDoneValueText.text = GameStatus.JobsDone.ToString("N0");

    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        //close the popup
        if (button.name == "CloseButton")
        {
            ClosePopup();
            return;
        }

        //open leaderboards ui
        if (button.name == "ViewScoreButton")
        {
            ShowLeaderboards();
            return;
        }

        // Scores are sent only when the player presses this button, not when the popup opens.
        if (button.name == "SubmitScoreButton")
        {
            SubmitScores();
            return;
        }

        if (button.name == "AchievementsButton")
        {
            ShowAchievements();
            return;
        }
    }

    private void SubmitScores()
    {
        GameServices.Instance.SubmitScore(GameStatus.AllTimeCoins, LeaderboardNames.AllTimeEarnings);
        GameServices.Instance.SubmitScore((long)GameStatus.DistanceTraveled, LeaderboardNames.OverallDistanceSailed);
        GameServices.Instance.SubmitScore(GameStatus.TotalXP, LeaderboardNames.LevelReached);
        // TotalMilliseconds is a double; the cast to long truncates it to whole milliseconds.
        GameServices.Instance.SubmitScore((long)GameStatus.RealGameTime.TotalMilliseconds, LeaderboardNames.HoursPlayed);
    }

    void ShowLeaderboards()
    {
        GameServices.Instance.ShowLeaderboadsUI();
    }

    void ShowAchievements()
    {
        GameServices.Instance.ShowAchievementsUI();
    }
}
