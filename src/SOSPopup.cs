/*
 * Offers a rescue of the player's boat, paid either with a fixed coin price or by watching a
 * rewarded video. Start fills the labels and dims the video option when no rewarded video is
 * available. PerformClickActionsPopup then handles the close, pay and video buttons. Both rescue
 * paths end the same way: LevelManager.Instance.SOSBoat() runs, LevelManager.Instance.SOS is set
 * to true, the popup closes and the banner is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SOSPopup : GenericPopup
{
    [SerializeField] Text           sosText;
    [SerializeField] Text           infoText;
    [SerializeField] Text           rescueText;
    [SerializeField] Text           yourCoinsText;
    [SerializeField] Text           priceToRescueText;
    [SerializeField] Text           totalMoneyText;
    [SerializeField] MyButton       videoRewardButton;
    [SerializeField] Image          videoRewardImage;
    [SerializeField] Text           videoRewardText;
    [SerializeField] Text           videoRewardRescueText;

    /// <summary>
    /// Coin cost of a paid rescue. The "N0" format shows it with group separators and no decimals,
    /// e.g. 50000 becomes "50,000" in an English culture.
    /// </summary>
    private int sosPrice = 50000;
    /// <summary>
    /// Set by the first completed video callback, so a second callback cannot rescue the boat
    /// again.
    /// </summary>
    private bool videoRewardWasSeen;

    public override void Start()
    {
        base.Start();
        UpdateTexts();
        Refresh();
        if(!Advertisements.Instance.IsRewardVideoAvailable())
        {
            // A half-transparent image and label mark the video option as unavailable, and the
            // button stays disabled for this popup instance.
            videoRewardButton.interactable = false;
            videoRewardImage.color = new Color(videoRewardImage.color.r, videoRewardImage.color.g, 
                                               videoRewardImage.color.b, 0.5f);
            videoRewardText.color = new Color(videoRewardText.color.r, videoRewardText.color.g, 
                                              videoRewardText.color.b, 0.5f);
        }
    }

    void UpdateTexts()
    {
        sosText.text = "SOS";
        infoText.text = TextLoaderManager.GetText(TextIds.InfoSOS.ToString());
        rescueText.text = TextLoaderManager.GetText(TextIds.Rescue.ToString());
        yourCoinsText.text = TextLoaderManager.GetText(TextIds.YourCoins.ToString());
        videoRewardText.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
        videoRewardRescueText.text = TextLoaderManager.GetText(TextIds.Rescue.ToString());
    }

    void Refresh()
    {
        priceToRescueText.text = sosPrice.ToString("N0");
        totalMoneyText.text = GameStatus.TotalCoins.ToString("N0");
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if(button.name == "CloseButton")
            ClosePopup();

        if(button.name == "SOSButton")
        {
            // Coins are deducted and saved only when the balance covers the full price, and an
            // interstitial ad follows the rescue.
            if(sosPrice <= GameStatus.TotalCoins)
            {
                GameStatus.TotalCoins -= sosPrice;
                GameStatus.SaveGameStatus();
                LevelManager.Instance.SOSBoat();
                LevelManager.Instance.SOS = true;
                ClosePopup();
                Advertisements.Instance.HideBanner();
                Advertisements.Instance.ShowInterstitial();
            }
            else
            {
                // With too few coins, the shop popup is loaded with its coin tab preselected, and
                // this popup stays open.
                CoinsShopPopup.shopType = ShopType.Coins;
                AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString());
            }
        }
        if(button.name == "VideoRewardButton")
        {
            // The button is disabled before the video starts, so only one video can be requested
            // per popup, even if that video is not finished.
            videoRewardButton.interactable = false;
            videoRewardImage.color = new Color(videoRewardImage.color.r, videoRewardImage.color.g,
                                               videoRewardImage.color.b, 0.5f);
            videoRewardText.color = new Color(videoRewardText.color.r, videoRewardText.color.g,
                                              videoRewardText.color.b, 0.5f);
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);
        }
    }

    void VideoRewardWasSeen(bool complete)
    {
        // The rescue is granted only for a completed video; it costs no coins and is not followed
        // by an interstitial.
        if(complete &! videoRewardWasSeen)
        {
            videoRewardWasSeen = true;
            LevelManager.Instance.SOSBoat();
            LevelManager.Instance.SOS = true;
            ClosePopup();
            Advertisements.Instance.HideBanner();
        }
    }
}
