/*
 * Lets the player pick a docking mode before docking. Captain mode is free and shows its XP bonus.
 * Autodocking is paid for either with credits or with a completed rewarded video. Each choice
 * writes the mode to both LevelManager and GameStatus and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DockingModePopup : GenericPopup
{
    [SerializeField]
    private Text dockingOptionsText;
    [SerializeField]
    private Text autoText;
    [SerializeField]
    private Text captainText;
    [SerializeField]
    private Text dockAutoText;
    [SerializeField]
    private Text dockCaptainText;
    [SerializeField]
    private Text xpBonusText;
    [SerializeField]
    private MyButton videoButton;
    [SerializeField]
    private Text coinValue;


    /// <summary>
    /// Cost of autodocking, taken from TotalCredits despite the button's Coins name.
    /// </summary>
    private int autodockingPrice = 3;


    //started by base after the prefab was instantiated
    public override void Start()
    {
        base.Start();
        UpdateTexts();
    }

    void UpdateTexts()
    {
        dockingOptionsText.text = TextLoaderManager.GetText(TextIds.DockingOptions.ToString());
        autoText.text = TextLoaderManager.GetText(TextIds.Auto.ToString());
        captainText.text = TextLoaderManager.GetText(TextIds.Captain.ToString());
        dockAutoText.text = TextLoaderManager.GetText(TextIds.Dock.ToString());
        dockCaptainText.text = TextLoaderManager.GetText(TextIds.Dock.ToString());
        xpBonusText.text = "+" + Singleton<XPManager>.Instance.GetDockingBonus(DockingMode.Captain) + " XP";
        coinValue.text = autodockingPrice.ToString("N0");
        // Ad availability is checked only once, when the popup opens, so the video button stays
        // disabled even if an ad becomes ready later.
        if (!Advertisements.Instance.IsRewardVideoAvailable())
        {
            videoButton.interactable = false;
        }

    }

    /// <summary>
    /// Used to respond to the button clicks.
    /// </summary>
    /// <param name="button">The name of the clicked button.</param>
    /// <param name="id">The order of the clicked button if we have multiple buttons with the same name.</param>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CaptainModeButton")
        {
            LevelManager.Instance.dockingMode = GameStatus.DockingMode = DockingMode.Captain;
            ClosePopup(true);
        }
        if (button.name == "AutodockingCoinsButton")
        {
            // With exactly 3 credits the purchase succeeds and leaves 0. With fewer, nothing is
            // charged and the shop opens on its Credits tab.
            if (GameStatus.TotalCredits >= autodockingPrice)
            {
                GameStatus.TotalCredits -= autodockingPrice;
                LevelManager.Instance.dockingMode = GameStatus.DockingMode = DockingMode.Autodocking;
                ClosePopup(true);
            }
            else
            {
                CoinsShopPopup.shopType = ShopType.Credits;
                AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString());
            }
        }
        if (button.name == "AutodockingVideoButton")
        {
            Advertisements.Instance.ShowRewardedVideo(VideoComplete);
        }

    }
    void VideoComplete(bool complete)
    {
        // An unfinished video leaves the mode unchanged and keeps the popup open.
        if (complete)
        {
            LevelManager.Instance.dockingMode = GameStatus.DockingMode = DockingMode.Autodocking;
            ClosePopup(true);
        }
    }
}
