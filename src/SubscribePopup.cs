/*
 * Offers one-time social rewards for YouTube, Instagram and Facebook. For each service, Start
 * shows either the "with prize" or the "without prize" holder, and a subscribed or unsubscribed
 * sprite, depending on whether GameStatus has recorded that category's reward. A click on a
 * service's button pays the prize into TotalCredits if that category was not yet rewarded, records
 * the category and saves. It then opens the service's page in the browser and closes the popup.
 * The reward is granted on the click itself, before the page opens; once the category is recorded,
 * later clicks only open the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscribePopup : GenericPopup
{
    [SerializeField]
    private GameObject subscribeYoutubeWithPrizeHolder;
    [SerializeField]
    private GameObject subscribeYoutubeWithoutPrizeHolder;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text subscribeYoutubeWithPrizeText;
    [SerializeField]
    private Text subscribeWithoutWithoutPrizeText;
    [SerializeField]
    private Text youTubePrizeText;
    [SerializeField]
    private Text subscribeTitle;
    [SerializeField]
    private GameObject subscribeInstagramWithPrizeHolder;
    [SerializeField]
    private GameObject subscribeInstagramWithoutPrizeHolder;
    [SerializeField]
    private Text subscribeInstagramWithPrizeText;
    [SerializeField]
    private Text subscribeInstagramWithoutPrizeText;
    [SerializeField]
    private Text instagramPrizeText;
    [SerializeField]
    private Text followTitle;
    [SerializeField]
    private GameObject likeFacebookWithPrizeHolder;
    [SerializeField]
    private GameObject likeFacebookWithoutPrizeHolder;
    [SerializeField]
    private Text likeFacebookWithPrizeText;
    [SerializeField]
    private Text likeFacebookWithoutPrizeText;
    [SerializeField]
    private Text facebookPrizeText;
    [SerializeField]
    private Text likeFacebookTitle;

    [SerializeField]
    private Image youtubeSubscribeImage;
    [SerializeField]
    private Image instagramSubscribeImage;
    [SerializeField]
    private Image facebookSubscribeImage;
    [SerializeField]
    private Sprite subscribedSprite;
    [SerializeField]
    private Sprite unsubscribedSprite;

    /// <summary>
    /// The same amount for each service; it is added to GameStatus.TotalCredits and shown as "+10"
    /// on each prize label.
    /// </summary>
    private int prize = 10;

    public override void Start()
    {
        base.Start();

        // The title joins two localized words with a space.
        titleText.text = TextLoaderManager.GetText(TextIds.Free.ToString()) + " " + TextLoaderManager.GetText(TextIds.Coins.ToString());

        subscribeYoutubeWithPrizeText.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString());
        subscribeWithoutWithoutPrizeText.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString());
        // The service name is added as a fixed uppercase literal, not a localized text.
        subscribeTitle.text = TextLoaderManager.GetText(TextIds.Subscribe.ToString()) + " " + TextLoaderManager.GetText(TextIds.On.ToString()) + " YOUTUBE";
        youTubePrizeText.text = "+" + prize.ToString();

        // The holder and sprite chosen here reflect only the state when the popup opened; a click
        // does not update them, and it closes the popup anyway.
        if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeYoutube) == false)
        {
            subscribeYoutubeWithPrizeHolder.SetActive(true);
            subscribeYoutubeWithoutPrizeHolder.SetActive(false);

            youtubeSubscribeImage.sprite = unsubscribedSprite;
        }
        else
        {
            subscribeYoutubeWithPrizeHolder.SetActive(false);
            subscribeYoutubeWithoutPrizeHolder.SetActive(true);

            youtubeSubscribeImage.sprite = subscribedSprite;
        }

        subscribeInstagramWithPrizeText.text = TextLoaderManager.GetText(TextIds.Follow.ToString());
        subscribeInstagramWithoutPrizeText.text = TextLoaderManager.GetText(TextIds.Follow.ToString());
        followTitle.text = TextLoaderManager.GetText(TextIds.FollowUs.ToString()) + " " + TextLoaderManager.GetText(TextIds.On.ToString()) + " INSTAGRAM";
        instagramPrizeText.text = "+" + prize.ToString();

        if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeInstagram) == false)
        {
            subscribeInstagramWithPrizeHolder.SetActive(true);
            subscribeInstagramWithoutPrizeHolder.SetActive(false);

            instagramSubscribeImage.sprite = unsubscribedSprite;
        }
        else
        {
            subscribeInstagramWithPrizeHolder.SetActive(false);
            subscribeInstagramWithoutPrizeHolder.SetActive(true);

            instagramSubscribeImage.sprite = subscribedSprite;
        }

        // The Facebook labels use the fixed English "LIKE" and "ON FACEBOOK" around one localized
        // word.
        likeFacebookWithPrizeText.text = "LIKE";
        likeFacebookWithoutPrizeText.text = "LIKE";
        likeFacebookTitle.text = "LIKE " + TextLoaderManager.GetText(TextIds.Us.ToString()) + " ON FACEBOOK";
        facebookPrizeText.text = "+" + prize.ToString();

        if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.LikeFacebook) == false)
        {
            likeFacebookWithPrizeHolder.SetActive(true);
            likeFacebookWithoutPrizeHolder.SetActive(false);

            facebookSubscribeImage.sprite = unsubscribedSprite;
        }
        else
        {
            likeFacebookWithPrizeHolder.SetActive(false);
            likeFacebookWithoutPrizeHolder.SetActive(true);

            facebookSubscribeImage.sprite = subscribedSprite;
        }
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        if (button.name == "CloseButton")
        {
            ClosePopup();
            return;
        }

        if (button.name == "SubscribeYoutubeButton")
        {
            // This check makes the reward one-time per category: the prize is added, the category
            // is recorded, and the state is saved at once so the record survives a restart.
            if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeYoutube) == false)
            {
                GameStatus.TotalCredits += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.SubscribeYoutube);
                GameStatus.SaveGameStatus();
            }

            // The page opens and the popup closes whether or not a prize was paid.
            Application.OpenURL("http://www.youtube.com/examplestudio");
            ClosePopup();
            return;
        }

        if (button.name == "FollowUsInstagramButton")
        {
            if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.SubscribeInstagram) == false)
            {
                GameStatus.TotalCredits += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.SubscribeInstagram);
                GameStatus.SaveGameStatus();
            }

            Application.OpenURL("https://www.instagram.com/examplestudio/");

            ClosePopup();
            return;
        }

        if (button.name == "LikeOnFacebookButton")
        {            
            // Same pattern as YouTube and Instagram, keyed on the LikeFacebook category.
            if (GameStatus.FreeCoinsWasGived(FreeCoinsCategory.LikeFacebook) == false)
            {
                GameStatus.TotalCredits += prize;
                GameStatus.AddFreeCoinsCategory(FreeCoinsCategory.LikeFacebook);
                GameStatus.SaveGameStatus();
            }

            Application.OpenURL("https://www.facebook.com/examplestudio/");

            ClosePopup();
            return;
        }
    }
}
