/*
 * Grants and displays the rewards for a finished mission. Start computes the coin, credit and XP
 * prizes and adds them, plus a possible perfect-parking credit bonus, to the GameStatus totals. It
 * also counts the job and the distance, shows the stars, resets the mission and checkpoints the
 * level. It then checks achievement thresholds against the updated totals. A rewarded video can
 * later pay the coin prize once more, and OnDestroy clears LevelManager's level-complete flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePopup : GenericPopup
{
    [SerializeField]
    private Text missionCompleteText;

    [SerializeField]
    private Text statisticsText;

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
    private Text parkingQualityText;

    [SerializeField]
    private Text continueText;

    [SerializeField]
    private Button videoRewardButton;

    [SerializeField]
    private Image videoRewardImage;

    [SerializeField]
    private Text videoRewardText;

    [SerializeField]
    private Transform starHolder;

    [SerializeField]
    private Sprite starFullSprite;

    [SerializeField]
    private Sprite starEmptySprite;

    [SerializeField]
    private GameObject bonusParkingObject;

    [SerializeField]
    private Text creditsBonusValueText;

    /// <summary>
    /// Set by the first completed rewarded video, so the extra coin payment cannot happen twice.
    /// </summary>
    private bool videoRewardWasSeen;

    private int missionCoinsPrize;
    private int missionCreditsPrize;
    private int missionXPPrize;

    /// <summary>
    /// The star count minus one, used as the index of the last full star; -1 means no stars.
    /// </summary>
    private int starResult;

    private int creditsBonusForParking = 2;

    public override void Start()
    {
        base.Start();

        UpdateTexts();

        missionCoinsPrize = GameStatus.GetCurrentMissionPrize();
        // The integer overload of Range excludes its upper bound, so the credit prize is 4, 5 or
        // 6.
        missionCreditsPrize = UnityEngine.Random.Range(4, 7);

        missionXPPrize = Singleton<XPManager>.Instance.MissionXP + Singleton<XPManager>.Instance.BonusXP + Singleton<XPManager>.Instance.GetDockingBonus(LevelManager.Instance.dockingMode);

        // Night means before 7 or after 21. Hour 6 or 22 earns the night bonus; hours 7 through 21
        // do not.
        if (LevelManager.Instance.gameTimeManager.GetHourOfDay() < 7 || LevelManager.Instance.gameTimeManager.GetHourOfDay() > 21)
        {
            missionXPPrize += Singleton<XPManager>.Instance.BonusXPNightParking;
        }

        starResult = LevelManager.Instance.GetStarsFromParkingQuality() - 1;

        // Only a five-star result (starResult 4) pays the 2-credit bonus, which also counts toward
        // AllTimeCredits.
        if (starResult == 4)
        {
            GameStatus.TotalCredits += creditsBonusForParking;
            GameStatus.AllTimeCredits += creditsBonusForParking;

            bonusParkingObject.SetActive(true);
            creditsBonusValueText.text = "+" + creditsBonusForParking.ToString();
        }
        else
        {
            bonusParkingObject.SetActive(false);
        }

        GameStatus.TotalCoins += missionCoinsPrize;
        GameStatus.AllTimeCoins += missionCoinsPrize;

        GameStatus.TotalCredits += missionCreditsPrize;
        GameStatus.AllTimeCredits += missionCreditsPrize;

        GameStatus.TotalXP += missionXPPrize;

        // This is incremented before CheckForAchievements runs, so the third completed job sees
        // JobsDone equal to 3.
        GameStatus.JobsDone++;

        GameStatus.DistanceTraveled += GameStatus.GetCurrentMissionDistance();

        creditsValueText.text = missionCreditsPrize.ToString("N0");
        coinsValueText.text = missionCoinsPrize.ToString("N0");
        xpPointsValueText.text = missionXPPrize.ToString("N0");

        ShowStars();

        // Called with fixed arguments whatever mission finished. The prize and distance reads of
        // the current mission happen above, so this call must stay after them.
        GameStatus.SaveMission(false, AllPorts.Alexandria, 0, 0);

        Singleton<SpeedBoostManager>.Instance.RemoveSpeedBoost();
        LevelManager.Instance.SaveCheckpoint();
        LevelManager.Instance.RefreshSelectMissionSpots();

        // When no rewarded video is ready, the button is disabled and its image and label fade to
        // half alpha, the same look used after a tap.
        if (!Advertisements.Instance.IsRewardVideoAvailable())
        {
            videoRewardButton.interactable = false;
            videoRewardImage.color = new Color(videoRewardImage.color.r, videoRewardImage.color.g, videoRewardImage.color.b, 0.5f);
            videoRewardText.color = new Color(videoRewardText.color.r, videoRewardText.color.g, videoRewardText.color.b, 0.5f);
        }

        GameStatus.DockingMode = DockingMode.None;

        // JobsDone milestones use equality, so each fires only on its exact count. Distance and XP
        // level use thresholds, so they are submitted again on every later completion.
        CheckForAchievements();
    }

    public override void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.MissionComplete);
    }

    private void CheckForAchievements()
    {
        if (GameStatus.JobsDone == 3)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.Trainee);
        }

        if (GameStatus.JobsDone == 10)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.SecondOfficer);
        }

        if (GameStatus.JobsDone == 20)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.SeniorFirstOfficer);
        }

        if (GameStatus.JobsDone == 50)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.Dedicated);
        }

        if (GameStatus.JobsDone == 100)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.ILiveToSail);
        }

        if (GameStatus.DistanceTraveled >= 1000000)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.SeniorCaptain);
        }

        if (GameStatus.GetUserXPLevel >= 5)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.FirstMate);
        }

        if (GameStatus.GetUserXPLevel >= 10)
        {
            GameServices.Instance.SubmitAchievement(AchievementNames.ShipCaptain);
        }
    }

    private void UpdateTexts()
    {
        missionCompleteText.text = TextLoaderManager.GetText(TextIds.MissionComplete.ToString());
        statisticsText.text = TextLoaderManager.GetText(TextIds.Statistics.ToString());
        creditsText.text = TextLoaderManager.GetText(TextIds.Credits.ToString());
        coinsText.text = TextLoaderManager.GetText(TextIds.Coins.ToString());
        xpPointsText.text = "XP " + TextLoaderManager.GetText(TextIds.Points.ToString());
        parkingQualityText.text = TextLoaderManager.GetText(TextIds.ParkingQuality.ToString());
        continueText.text = TextLoaderManager.GetText(TextIds.Continue.ToString());
    }

    private void ShowStars()
    {
        // Children of starHolder are filled in order. With starResult 2, children 0 to 2 get the
        // full sprite and the rest get the empty one. With -1, all get the empty sprite and fade
        // to half alpha.
        for (int i = 0; i < starHolder.childCount; i++)
        {
            if (starResult < 0)
            {
                Image image = starHolder.GetChild(i).GetComponent<Image>();
                image.sprite = starEmptySprite;
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f);
            }
            else
            {
                if (i <= starResult)
                {
                    starHolder.GetChild(i).GetComponent<Image>().sprite = starFullSprite;
                }
                else
                {
                    starHolder.GetChild(i).GetComponent<Image>().sprite = starEmptySprite;
                }
            }
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "ContinueButton")
        {
            ClosePopup();
            // Totals changed in Start are saved here, after the popup closes.
            GameStatus.SaveGameStatus();
        }

        if (button.name == "RewardVideoButton")
        {
            // The button is disabled before the video plays, so the reward cannot be requested
            // twice from this popup.
            videoRewardButton.interactable = false;
            videoRewardImage.color = new Color(videoRewardImage.color.r, videoRewardImage.color.g, videoRewardImage.color.b, 0.5f);
            videoRewardText.color = new Color(videoRewardText.color.r, videoRewardText.color.g, videoRewardText.color.b, 0.5f);

            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);
        }

        if (button.name == "FacebookButton")
        {
            FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
        }

        if (button.name == "GooglePlusButton")
        {
            Application.OpenURL("https://plus.google.com/share?url=https%3A//play.google.com/store/apps/details?id=com.selvonex.flightsim2018");
        }
    }

    private void FacebookShareSuccess()
    {
    }

    /// <summary>
    /// Pays the original coin prize a second time, then doubles the displayed value: a 100-coin
    /// prize adds another 100 and shows 200. Incomplete or repeated callbacks do nothing.
    /// </summary>
    private void VideoRewardWasSeen(bool complete)
    {
        if (complete && !videoRewardWasSeen)
        {
            videoRewardWasSeen = true;

            GameStatus.TotalCoins += missionCoinsPrize;
            GameStatus.AllTimeCoins += missionCoinsPrize;

            missionCoinsPrize *= 2;
            coinsValueText.text = missionCoinsPrize.ToString("N0");
        }
    }

    public override void OnDestroy()
    {
        // Resets the level-complete flag whenever this popup is destroyed, however it was closed.
        LevelManager.Instance.levelComplete = false;
        base.OnDestroy();
    }
}
