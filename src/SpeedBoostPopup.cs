/*
 * Shows the speed boost offer. Start fills the localized labels, the price labels and the speed
 * multiplier for each category once. Button clicks then lead to a credits purchase, the credits
 * shop or a rewarded video. Both paths that succeed end in BuySpeedBoost, which grants the boost
 * through SpeedBoostManager, saves GameStatus and closes the popup. The first time the speed boost
 * tutorial flag is still unseen, the close button is hidden and the flag is marked seen, so later
 * openings keep the close button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Popup that sells a timed speed boost for credits or a watched rewarded video; the coins price is
/// displayed here but only the credits purchase and the video are handled in this class.
/// </summary>
public class SpeedBoostPopup : GenericPopup
{
    [SerializeField]
    private Text speedBoostText;
    [SerializeField]
    private Text infoText;
    [SerializeField]
    private Text buyText;
    [SerializeField]
    private Text speedBoostCoinsPriceText;
    [SerializeField]
    private Text speedBoostCreditsPriceText;
    [SerializeField]
    private MyButton videoRewardButton;
    [SerializeField]
    private Image videoRewardImage;
    [SerializeField]
    private Text videoRewardText;
    [SerializeField]
    private Text xSpeedCoinsText;
    [SerializeField]
    private Text xSpeedVideoText;
    [SerializeField]
    private Text xSpeedCreditsText;
    [SerializeField]
    private GameObject closeButton;

    /// <summary>
    /// Used only for the price label; no click path here spends coins.
    /// </summary>
    private int speedBoostCoinsPrice = 5000;
    /// <summary>
    /// Deducted from GameStatus.TotalCredits when BuyCreditsButton is clicked and the player can
    /// afford it.
    /// </summary>
    private int speedBoostCreditsPrice = 25;

    /// <summary>
    /// Guards VideoRewardWasSeen so one popup instance grants the video boost at most once, even if
    /// the ad callback reports completion again.
    /// </summary>
    private bool videoRewardWasSeen = false;

    public override void Start()
    {
        base.Start();
        UpdateTexts();
        Refresh();

        // The flag is marked right after hiding the close button, so only this first showing loses
        // it; of the paths here, only BuySpeedBoost closes the popup then.
        if (GameStatus.CanShow(ShowOneTime.TutorialUseSpeedboost))
        {
            closeButton.SetActive(false);
            GameStatus.MarkAsSeen(ShowOneTime.TutorialUseSpeedboost);
        }
    }

    void UpdateTexts()
    {
        speedBoostText.text = TextLoaderManager.GetText(TextIds.SpeedBoost.ToString());
        infoText.text = TextLoaderManager.GetText(TextIds.InfoSpeedBoost.ToString());
        buyText.text = TextLoaderManager.GetText(TextIds.Buy.ToString());
        videoRewardText.text = TextLoaderManager.GetText(TextIds.Watch.ToString());

        // Availability is checked only here in Start, so the button stays enabled or dimmed for
        // the popup's life; dimming keeps the RGB and sets alpha to 0.5.
        if (!Advertisements.Instance.IsRewardVideoAvailable())
        {
            videoRewardButton.interactable = false;
            videoRewardImage.color = new Color(videoRewardImage.color.r, videoRewardImage.color.g, videoRewardImage.color.b, 0.5f);
            videoRewardText.color = new Color(videoRewardText.color.r, videoRewardText.color.g, videoRewardText.color.b, 0.5f);
        }

        // Each label is "x" plus the manager's multiplier for that category; a multiplier of 2
        // shows "x2".
        xSpeedCoinsText.text = "x" + SpeedBoostManager.Instance.GetXSpeedBoost(SpeedBoostCategory.Coins);
        xSpeedVideoText.text = "x" + SpeedBoostManager.Instance.GetXSpeedBoost(SpeedBoostCategory.VideoReward);

        xSpeedCreditsText.text = "x" + SpeedBoostManager.Instance.GetXSpeedBoost(SpeedBoostCategory.Credits);
    }

    void Refresh()
    {
        // N0 uses the current culture's group separators and no decimals, so 5000 reads "5,000"
        // under en-US.
        speedBoostCoinsPriceText.text = speedBoostCoinsPrice.ToString("N0");
        speedBoostCreditsPriceText.text = speedBoostCreditsPrice.ToString("N0");
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
            return;
        }

        if (button.name == "BuyCreditsButton")
        {
            // With 30 credits and a price of 25 the player keeps 5; at exactly 25 the purchase
            // still goes through because of the <=.
            if (speedBoostCreditsPrice <= GameStatus.TotalCredits)
            {
                GameStatus.TotalCredits -= speedBoostCreditsPrice;
                BuySpeedBoost(SpeedBoostCategory.Credits);

                return;
            }

            // The static shop type is set before AssetsLoader.Load, so it is already in place when
            // the shop popup is created; this popup is not closed.
            CoinsShopPopup.shopType = ShopType.Credits;
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString());

            return;
        }

        if (button.name == "VideoRewardButton")
        {
            // The result comes back later through VideoRewardWasSeen, which grants the boost only
            // for a completed view.
            Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);
        }
    }

    void BuySpeedBoost(SpeedBoostCategory category)
    {
        SpeedBoostManager.Instance.BuySpeedBoost(category);
        // Saving after the grant writes the new boost and any credits deducted just before in one
        // save.
        GameStatus.SaveGameStatus();
        ClosePopup();
    }

    void VideoRewardWasSeen(bool complete)
    {
        // An incomplete or skipped video grants nothing and leaves the popup open.
        if (complete == true)
        {
            if (videoRewardWasSeen == false)
            {
                videoRewardWasSeen = true;
                BuySpeedBoost(SpeedBoostCategory.VideoReward);
            }
        }
    }
}
