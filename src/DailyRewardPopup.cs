using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily reward popup offering a fixed coin prize for a rewarded video. The cooldown timer belongs
/// to the HarborInterface on the parent and is shared with it.
/// </summary>
public class DailyRewardPopup : GenericPopup
{
    [SerializeField]
    private Text dailyRewardText;
    [SerializeField]
    private Text prizeText;
    [SerializeField]
    private Text watchText;
    [SerializeField]
    private MyButton watchVideoButton;
    [SerializeField]
    private Image coinsSymbolImage;
    
    private TimeManager rewardedVideoTimeManager;//reference to the time manager for the daily reward video
    
    private int prize = 500000;

    //started by base after the prefab was instantiated
    public override void Start()
    {
        base.Start();
        // The parent must have a HarborInterface component.
        rewardedVideoTimeManager = parent.GetComponent<HarborInterface>().rewardedVideoTimeManager;//get the reference from parent
        HarborInterface.onCanWatchRewardedVideo += DailyRewardPopup_onCanWatchRewardedVideo;//add listener for rewarded watched notification
        CheckTimeForRewardedVideo();//check the time for the video
        dailyRewardText.text = TextLoaderManager.GetText(TextIds.DailyReward.ToString());
        // "N0" adds group separators for the current culture, for example 500,000.
        prizeText.text = prize.ToString("N0");
    }

    /// <summary>
    /// Called when the video might be available
    /// </summary>
    void VideoRewardAvailable(bool val)
    {
        watchVideoButton.interactable = val;
        if (val)
        {
            // Only alpha changes, so the colors set in the prefab are kept.
            coinsSymbolImage.color = new Color(coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 1f);
            prizeText.color = new Color(prizeText.color.r, prizeText.color.g, prizeText.color.b, 1f);
        }
        else
        {
            coinsSymbolImage.color = new Color(coinsSymbolImage.color.r, coinsSymbolImage.color.g, coinsSymbolImage.color.b, 0.5f);
            prizeText.color = new Color(prizeText.color.r, prizeText.color.g, prizeText.color.b, 0.5f);
        }
    }

    private void DailyRewardPopup_onCanWatchRewardedVideo()
    {
        // With no arguments this cancels every Invoke on this component, including the countdown.
        CancelInvoke();
        VideoRewardAvailable(true);
        watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString()) + " " + TextLoaderManager.GetText(TextIds.Video.ToString());
    }

    /// <summary>
    /// Used to check if you can watch the rewarded video
    /// </summary>
    void CheckTimeForRewardedVideo()
    {
        if (rewardedVideoTimeManager.CheckIfExistInSave())
        {//time didn't expire
            InvokeRepeating("ShowRemainingTime", 0, 0.3f);//show remaining time to complete
            VideoRewardAvailable(false);
            watchText.text = string.Empty;
        }
        else
        {//time expired
            // The label is the same in both branches; only whether the button responds differs.
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                VideoRewardAvailable(true);
                watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString()) + " " + TextLoaderManager.GetText(TextIds.Video.ToString());            
            }
            else
            {
                VideoRewardAvailable(false);
                watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString()) + " " + TextLoaderManager.GetText(TextIds.Video.ToString());
            }
        }
    }
    
    void ShowRemainingTime()
    {
        watchText.text = rewardedVideoTimeManager.GetRemainingTime();
    }

    /// <summary>
    /// Called when the video was watched
    /// </summary>
    void VideoWatched(bool complete)
    {
        if (complete)
        {
            GameStatus.TotalCoins += prize;
            GameStatus.AllTimeCoins += prize;
            GameStatus.SaveGameStatus(false);
        }
        // The timer restarts even for an incomplete video. HarborInterface replaces its time
        // manager, so the reference is fetched again.
        parent.GetComponent<HarborInterface>().RenewTimeManager(true);
        rewardedVideoTimeManager = parent.GetComponent<HarborInterface>().rewardedVideoTimeManager;
        CheckTimeForRewardedVideo();
    }

    /// <summary>
    /// Used to respond to the button clicks.
    /// </summary>
    /// <param name="button">The name of the clicked button.</param>
    /// <param name="id">The order of the clicked button if we have multiple buttons with the same name.</param>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "WatchVideoButton")
        {
            // Disabling first blocks a second click while the video is showing.
            VideoRewardAvailable(false);
            Advertisements.Instance.ShowRewardedVideo(VideoWatched);
        }
        if (button.name == "CloseButton")
        {
            ClosePopup(true);
        }
    }

    /// <summary>
    /// This method is called when the object is destroyed. Common actions associated with this method are removing the listeners for various events.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        HarborInterface.onCanWatchRewardedVideo -= DailyRewardPopup_onCanWatchRewardedVideo;
    }
}
