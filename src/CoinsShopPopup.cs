/*
 * Runs the shop popup: it sizes and scrolls a horizontal product strip, hides products the player
 * already owns, and buys products through IAPManager. It also offers two rewarded-video rewards
 * (coins and credits), each behind its own saved five-minute cooldown timer. Button clicks arrive
 * through PerformClickActionsPopup. Purchases flow from BuyItem to PurchaseComplete, using the
 * three category flags set before the store call. Each timer's expiry callback raises a static
 * event, which any open shop handles to re-enable that reward, so Start subscribes and OnDestroy
 * must unsubscribe.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinsShopPopup : GenericPopup
{
    [SerializeField]
    private GameObject removeAdsButton;
    [SerializeField]
    private GameObject buyAllBoatsButton;
    [SerializeField]
    private RectTransform itemsHolder;
    [SerializeField]
    private Text shopText;
    [SerializeField]
    private Text restorePurchaseText;
    [SerializeField]
    private MyButton rewardButtonCoins;
    [SerializeField]
    private MyButton rewardButtonCredits;
    [SerializeField]
    private GameObject restorePurchaseButton;
    [SerializeField]
    private Scrollbar scroolbar;
    [SerializeField]
    [Header("Tabs")]
    private Image specialOfferButtonImage;
    [SerializeField]
    private Image coinsButtonImage;
    [SerializeField]
    private Image creditsButtonImage;
    [SerializeField]
    private Image coinsSymbolImage;
    [SerializeField]
    private Image creditsSymbolImage;
    [SerializeField]
    private Text specialOfferButtonText;
    [SerializeField]
    private Text coinsButtonText;
    [SerializeField]
    private Text creditsButtonText;
    [SerializeField]
    private Sprite selectedTabSprite;
    [SerializeField]
    private Sprite unselectedTabSprite;

    /// <summary>
    /// Cooldown between rewarded videos for each reward: 0 hours, 5 minutes, 0 seconds.
    /// </summary>
    TimeSpan timeToWatchRewardedVideo = new TimeSpan(0, 5, 0);
    private ShopProductElement freeCoinsElement;
    private ShopProductElement freeCreditsElement;
    private TimeManager rewardedVideoDollarsTimeManager;
    private TimeManager rewardedVideoCoinsTimeManager;
    /// <summary>
    /// Placeholder value only; Start replaces it with the store's value for FreeCoins before any
    /// video can pay out.
    /// </summary>
    private int rewardCoins=30000;
    /// <summary>
    /// Placeholder value only; Start replaces it with the store's value for FreeCredits.
    /// </summary>
    private int rewardCredits=5;
    /// <summary>
    /// Category flags set by BuyItem and read by PurchaseComplete once the store answers; every
    /// outcome clears all three.
    /// </summary>
    bool shopSoftCurrency = false;
    bool shopHardCurrency = false;
    bool shopAdsFree = false;
    /// <summary>
    /// Static, so a caller sets it before loading the popup (for example, the docking popup picks
    /// Credits) to choose the tab that opens first.
    /// </summary>
    public static ShopType shopType;
    /// <summary>
    /// Scrollbar positions for each tab; they also serve as the boundaries ChangeSpriteOnTabs uses
    /// to decide which tab is highlighted.
    /// </summary>
    float scroolBarValueCoins = 0.32f;
    float scroolBarValueCredits = 0.8f;
    /// <summary>
    /// Never assigned, so it keeps the float default of 0, the far left of the strip.
    /// </summary>
    float scroolBarValueSpecialOffers;

    /// <summary>
    /// The event triggered when the player can watch a rewarded video in dollars shop. Also triggered when the video was watched.
    /// </summary>
    public static event CanWatchRewardedVideoInDollarsShop onCanWatchRewardedVideoInDollarsShop;

    /// <summary>
    /// Raises the static event only if it has subscribers, which avoids invoking a null delegate
    /// when no shop is open.
    /// </summary>
    public static void TriggerCanWatchRewardedVideoInDollarsShopEvent()
    {
        if (onCanWatchRewardedVideoInDollarsShop != null)
        {
            onCanWatchRewardedVideoInDollarsShop();
        }
    }

    /// <summary>
    /// The event triggered when the player can watch a rewarded video in coins shop. Also triggered when the video was watched.
    /// </summary>
    public static event CanWatchRewardedVideoInCoinsShop onCanWatchRewardedVideoInCoinsShop;

    public static void TriggerCanWatchRewardedVideoInCoinsShopEvent()
    {
        if (onCanWatchRewardedVideoInCoinsShop != null)
        {
            onCanWatchRewardedVideoInCoinsShop();
        }
    }
    
    //started by base after the prefab was instantiated
    public override void Start()
    {
        // Both reward elements must be fetched before the two checks below, because those checks
        // write to their price labels.
        base.Start();
        onCanWatchRewardedVideoInDollarsShop += CoinsShopPopup_onCanWatchRewardedVideoInDollarsShop;//add listener for rewarded watched notification in dollars shop
        onCanWatchRewardedVideoInCoinsShop += CoinsShopPopup_onCanWatchRewardedVideoInCoinsShop;
        freeCoinsElement = rewardButtonCoins.gameObject.GetComponent<ShopProductElement>();
        freeCreditsElement = rewardButtonCredits.gameObject.GetComponent<ShopProductElement>();
        CheckTimeForRewardedVideoDollars();//check the for the video watched
        CheckTimeForRewardedVideoCoins();//check the for the video watched
        rewardCoins = IAPManager.Instance.GetValue(ShopProductNames.FreeCoins);
        rewardCredits = IAPManager.Instance.GetValue(ShopProductNames.FreeCredits);
        restorePurchaseText.text = TextLoaderManager.GetText(TextIds.RestorePurchase.ToString());
        shopText.text = TextLoaderManager.GetText(TextIds.Shop.ToString());
        Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Initiate");
        // Runs before SetupTheShop, but it applies the same AdsFree and boat-ownership rules
        // itself, so the width already leaves out the products that will be hidden.
        SetScroolRectDimmension();
        //activete/desactivate the products
        SetupTheShop();
        // Hiding products shortens the strip, so each tab sits at a different relative position.
        // With both products hidden, Coins moves from 0.32 to 0.19; with one hidden, it moves to
        // 0.26.
        if (GameStatus.AdsFree && GameStatus.BuyAllBoats)
        {
            scroolBarValueCoins = 0.19f;
            scroolBarValueCredits = 0.75f;
        }
        else if (GameStatus.AdsFree || GameStatus.BuyAllBoats)
        {
            scroolBarValueCoins = 0.26f;
            scroolBarValueCredits = 0.78f;
        }
        if (shopType == ShopType.Credits)
        {
            scroolbar.value = scroolBarValueCredits;
        }
        else if (shopType == ShopType.Coins)
        {
            scroolbar.value = scroolBarValueCoins;
        }
        else
        {
            scroolbar.value = scroolBarValueSpecialOffers;
        }
        specialOfferButtonText.text = TextLoaderManager.GetText(TextIds.SpecialOffers.ToString());
        coinsButtonText.text = TextLoaderManager.GetText(TextIds.Coins.ToString());
        creditsButtonText.text = TextLoaderManager.GetText(TextIds.Credits.ToString());
        // Syncs the tabs with the starting position once, then keeps them in step as the user
        // drags the strip.
        ChangeSpriteOnTabs(scroolbar.value);
        scroolbar.onValueChanged.AddListener(ChangeSpriteOnTabs);
    }

    //called when rewarded video was watched
    private void CoinsShopPopup_onCanWatchRewardedVideoInCoinsShop()
    {
        // Timer expired while the popup is open: it stops the countdown label, enables the credits
        // reward if an ad is ready, and restores the Watch text.
        CancelInvoke("ShowRemainingTimeCoins");
        if (Advertisements.Instance.IsRewardVideoAvailable())
        {
            rewardButtonCredits.interactable = true;
            freeCreditsElement.InteractableButton(true);
        }
        freeCreditsElement.price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
    }

    void SetScroolRectDimmension()
    {
        // Assumes every child is as wide as the first. Example: padding.left 10, width 300,
        // spacing 20 and 5 visible children gives 20 + 1500 + 80 = 1600, which is added to the
        // current width.
        var widthOfChild = itemsHolder.GetChild(0).GetComponent<RectTransform>().rect.width;
        var spacing = itemsHolder.GetComponent<HorizontalLayoutGroup>().spacing;
        var childCount = itemsHolder.childCount;
        // One fewer slot for the hidden remove-ads product.
        if (GameStatus.AdsFree)
        {
            childCount -= 1;
        }
        int boatsNumber = Enum.GetValues(typeof(BoatName)).Length;
        // One fewer slot when the all-boats product is hidden, either because it was bought or
        // because every BoatName is already owned.
        if (GameStatus.BuyAllBoats || boatsNumber == GameStatus.GetMyOwnedBoatNumber())
        {
            childCount -= 1;
        }
        float toAdd = itemsHolder.GetComponent<HorizontalLayoutGroup>().padding.left * 2 + widthOfChild * (childCount) + spacing * (childCount - 1);
        itemsHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsHolder.GetComponent<RectTransform>().sizeDelta.x + toAdd, itemsHolder.GetComponent<RectTransform>().sizeDelta.y);
    }
    //called when rewarded video was watched
    private void CoinsShopPopup_onCanWatchRewardedVideoInDollarsShop()
    {
        // Counterpart of the credits handler for the coins reward, which uses the timer named
        // Dollars.
        CancelInvoke("ShowRemainingTimeDollars");
        if (Advertisements.Instance.IsRewardVideoAvailable())
        {
            rewardButtonCoins.interactable = true;
            freeCoinsElement.InteractableButton(true);
        }
        freeCoinsElement.price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
    }

    void SetupTheShop()
    {
        // The restore button is hidden unconditionally here.
        restorePurchaseButton.SetActive(false);
        if (GameStatus.AdsFree)
        {
            removeAdsButton.SetActive(false);
        }
        int boatsNumber = Enum.GetValues(typeof(BoatName)).Length;
        if (GameStatus.BuyAllBoats || boatsNumber == GameStatus.GetMyOwnedBoatNumber())
        {
            buyAllBoatsButton.SetActive(false);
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
        // Product buttons are recognised by this substring and must carry a ShopProductElement,
        // whose product name is sent to the store.
        if (button.name.Contains("Button_"))
        {
            var p = button.GetComponent<ShopProductElement>();
            BuyItem(p.productName);
        }
        if (button.name == "CloseButton")
        {
            AssetsLoader.Load(PopupNames.ParentPopup.ToString());
        }
        if (button.name == "WatchVideoCoinsButton")
        {
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("VideoWatched:ShopDollars");
            // The analytics label says Dollars, but the callback grants coins.
            Advertisements.Instance.ShowRewardedVideo(VideoWatchedCoins);
        }
        if (button.name == "WatchVideoCreditsButton")
        {
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("VideoWatched:ShopCoins");
            Advertisements.Instance.ShowRewardedVideo(VideoWatchedCredits);
        }
        if (button.name == "RestorePurchaseButton")
        {
            IAPManager.Instance.RestorePurchases(this.CheckForRestore);
        }
        if (button.name == "SpecialOffersButton")
        {
            // Tab buttons jump the strip and update the highlight directly, without waiting for
            // the scrollbar listener.
            scroolbar.value = scroolBarValueSpecialOffers;
            ChangeSpriteOnTabs(scroolBarValueSpecialOffers);
        }
        if (button.name == "CoinsButton")
        {
            scroolbar.value = scroolBarValueCoins;
            ChangeSpriteOnTabs(scroolBarValueCoins);
        }
        if (button.name == "CreditsButton")
        {
            scroolbar.value = scroolBarValueCredits;
            ChangeSpriteOnTabs(scroolBarValueCredits);
        }
    }

    /// <summary>
    /// Used to change the tabs color and tab content
    /// </summary>
    /// <param name="val">The value of the scrollbar.</param>
    void ChangeSpriteOnTabs(float val)
    {
        // Rounds to two decimals so that a drag value such as 0.318 counts as 0.32 and selects the
        // Coins tab instead of Special Offers.
        val = Mathf.Round(val * 100) / 100;
        // Below the Coins boundary means Special Offers. From the Coins boundary up to the Credits
        // boundary means Coins. Anything at or above the Credits boundary means Credits. The
        // unselected currency symbol is drawn at half alpha.
        if (val < scroolBarValueCoins)
        {
            specialOfferButtonImage.sprite = selectedTabSprite;
            coinsButtonImage.sprite = unselectedTabSprite;
            coinsSymbolImage.color = new Color(1f, 1f, 1f, 0.5f);
            creditsButtonImage.sprite = unselectedTabSprite;
            creditsSymbolImage.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else if (val >= scroolBarValueCoins && val < scroolBarValueCredits)
        {
            specialOfferButtonImage.sprite = unselectedTabSprite;
            coinsButtonImage.sprite = selectedTabSprite;
            coinsSymbolImage.color = new Color(1f, 1f, 1f, 1f);
            creditsButtonImage.sprite = unselectedTabSprite;
            creditsSymbolImage.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            specialOfferButtonImage.sprite = unselectedTabSprite;
            coinsButtonImage.sprite = unselectedTabSprite;
            coinsSymbolImage.color = new Color(1f, 1f, 1f, 0.5f);
            creditsButtonImage.sprite = selectedTabSprite;
            creditsSymbolImage.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Called when the store is restoring the purchases
    /// </summary>
    /// <param name="status">if the purchase were successfully restored.</param>
    /// <param name="error">the error information in case the restore fails.</param>
    /// <param name="shopElement">the product restored.</param>
    void CheckForRestore(GleyEasyIAP.Status status, string error, GleyEasyIAP.StoreProduct shopElement)
    {
        // A failed restore changes nothing and saves nothing.
        if (status == GleyEasyIAP.Status.Success)
        {
            if (shopElement.productType == GleyEasyIAP.ProductType.NonConsumable)
            {
                if (shopElement.active)
                {
                    // Only an active non-consumable restores ownership: AdsFree sets the flag, and
                    // BuyAllBoats also grants the boats.
                    if (shopElement.productName == ShopProductNames.AdsFree.ToString())
                    {
                        GameStatus.AdsFree = true;
                    }
                }

                if (shopElement.active)
                {
                    if (shopElement.productName == ShopProductNames.BuyAllBoats.ToString())
                    {
                        GameStatus.BuyAllBoats = true;
                        BuyAllBoats();
                    }
                }
            }
            if (shopElement.productType == GleyEasyIAP.ProductType.Subscription)
            {
                if (shopElement.active)
                {
                    // Any active subscription sets the flag, whatever its product name.
                    GameStatus.Subscription = true;
                }
            }
            // Saves once, after every field this callback changed.
            GameStatus.SaveGameStatus(false);
        }
    }

    //called when rewarded for watching a video was granted
    void VideoWatchedCoins(bool complete)
    {
        if (complete)
        {
            // The reward is paid only for a completed video, but the cooldown below starts either
            // way.
            GameStatus.TotalCoins += rewardCoins;
            GameStatus.AllTimeCoins += rewardCoins;
            GameStatus.SaveGameStatus(false);
        }
        // Passes true when starting the cooldown, while the check methods pass false. Both timers
        // are then re-checked, so a single watch also disables the other reward's button while
        // this cooldown runs.
        rewardedVideoDollarsTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time_Dollars", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoDollars, true);
        CheckTimeForRewardedVideoDollars();
        CheckTimeForRewardedVideoCoins();
    }

    void CheckTimeForRewardedVideoDollars()
    {
        CancelInvoke("ShowRemainingTimeDollars");
        // Re-creates the timer with false, then reads whether a countdown is stored in the save.
        rewardedVideoDollarsTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time_Dollars", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoDollars, false);
        freeCoinsElement.price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
        if (rewardedVideoDollarsTimeManager.CheckIfExistInSave())
        {
            // Countdown active: it refreshes the label every 0.3 seconds from time 0 and disables
            // the reward until the expiry callback fires.
            InvokeRepeating("ShowRemainingTimeDollars", 0, 0.3f);
            rewardButtonCoins.interactable = false;
            freeCoinsElement.InteractableButton(false);
            rewardedVideoDollarsTimeManager.InitWriteInSave();
        }
        else
        {
            // No countdown stored: the reward is enabled only if an ad can be shown right now;
            // otherwise it stays disabled until a later check or expiry event.
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                rewardedVideoDollarsTimeManager.TimeExipre();
                rewardButtonCoins.interactable = true;
                freeCoinsElement.InteractableButton(true);
            }
            else
            {
                rewardButtonCoins.interactable = false;
                freeCoinsElement.InteractableButton(false);
            }
        }
    }

    void ShowRemainingTimeDollars()
    {
        freeCoinsElement.price.text = rewardedVideoDollarsTimeManager.GetRemainingTime();
    }

    /// <summary>
    /// Timer callback; the name argument is ignored. It broadcasts through the static event so that
    /// the handler also runs in any open shop.
    /// </summary>
    void ReadyToWatchRewardedVideoDollars(string _name)
    {
        TriggerCanWatchRewardedVideoInDollarsShopEvent();
    }

    //called when rewarded for watching a video was granted
    void VideoWatchedCredits(bool complete)
    {
        if (complete)
        {
            // Credits counterpart of VideoWatchedCoins, using the timer named Coins.
            GameStatus.TotalCredits += rewardCredits;
            GameStatus.AllTimeCredits += rewardCredits;
            GameStatus.SaveGameStatus(false);
        }
        rewardedVideoCoinsTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time_Coins", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoCoins, true);
        CheckTimeForRewardedVideoCoins();
        CheckTimeForRewardedVideoDollars();
    }

    void CheckTimeForRewardedVideoCoins()
    {
        CancelInvoke("ShowRemainingTimeCoins");
        // Mirrors CheckTimeForRewardedVideoDollars for the credits reward and its Coins-named
        // timer.
        rewardedVideoCoinsTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time_Coins", timeToWatchRewardedVideo, ReadyToWatchRewardedVideoCoins, false);
        freeCreditsElement.price.text = TextLoaderManager.GetText(TextIds.Watch.ToString());
        if (rewardedVideoCoinsTimeManager.CheckIfExistInSave())
        {
            InvokeRepeating("ShowRemainingTimeCoins", 0, 0.3f);
            rewardButtonCredits.interactable = false;
            freeCreditsElement.InteractableButton(false);
            rewardedVideoCoinsTimeManager.InitWriteInSave();
        }
        else
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                rewardedVideoCoinsTimeManager.TimeExipre();
                rewardButtonCredits.interactable = true;
                freeCreditsElement.InteractableButton(true);
            }
            else
            {
                rewardButtonCredits.interactable = false;
                freeCreditsElement.InteractableButton(false);
            }
        }
    }

    void ShowRemainingTimeCoins()
    {
        freeCreditsElement.price.text = rewardedVideoCoinsTimeManager.GetRemainingTime();
    }

    void ReadyToWatchRewardedVideoCoins(string _name)
    {
        TriggerCanWatchRewardedVideoInCoinsShopEvent();
    }

    void BuyItem(ShopProductNames buttonName)
    {
        // Sorts the product by its enum name. Names containing Hard count as credits, names
        // containing Ads count as ads-free, and every other name, including BuyAllBoats and the
        // packs, sets the soft-currency flag.
        if (buttonName.ToString().Contains("Hard"))
        {
            shopHardCurrency = true;
        }
        else if (buttonName.ToString().Contains("Ads"))
        {
            shopAdsFree = true;
        }
        else
        {
            shopSoftCurrency = true;
        }
        // Shows the loading indicator and disables the popup before the store call, so no second
        // purchase can start while this one is pending.
        BuyProcessStarted();
        IAPManager.Instance.BuyProduct(buttonName, PurchaseComplete);
    }

    void PurchaseComplete(GleyEasyIAP.Status status, string error, GleyEasyIAP.StoreProduct shopElement)
    {
        if (status == GleyEasyIAP.Status.Success)
        {
            // Adds the store-reported value to both the spendable and the lifetime totals.
            if (shopSoftCurrency)
            {
                GameStatus.TotalCoins += shopElement.value;
                GameStatus.AllTimeCoins += shopElement.value;
            }
            if (shopHardCurrency)
            {
                GameStatus.TotalCredits += shopElement.value;
                GameStatus.AllTimeCredits += shopElement.value;
            }

            if (shopAdsFree)
            {
                GameStatus.AdsFree = true;
                removeAdsButton.SetActive(false);
                Advertisements.Instance.HideBanner();
            }
            // Named products are handled by product name, in addition to whatever category flag
            // BuyItem set.
            if (shopElement.productName == ShopProductNames.BuyAllBoats.ToString())
            {
                GameStatus.BuyAllBoats = true;
                buyAllBoatsButton.SetActive(false);
                BuyAllBoats();
            }
            if (shopElement.productName == ShopProductNames.ExplorerPack.ToString())
            {
                // Packs grant fixed amounts of coins and credits held on GameStatus.
                GameStatus.TotalCoins += GameStatus.explorerPackCoins;
                GameStatus.AllTimeCoins += GameStatus.explorerPackCoins;
                GameStatus.TotalCredits += GameStatus.explorerPackCredits;
                GameStatus.AllTimeCredits += GameStatus.explorerPackCredits;

            }
            if (shopElement.productName == ShopProductNames.NavigatorPack.ToString())
            {
                GameStatus.TotalCoins += GameStatus.navigatorPackCoins;
                GameStatus.AllTimeCoins += GameStatus.navigatorPackCoins;
                GameStatus.TotalCredits += GameStatus.navigatorPackCredits;
                GameStatus.AllTimeCredits += GameStatus.navigatorPackCredits;

            }
            shopSoftCurrency = false;
            shopHardCurrency = false;
            shopAdsFree = false;
            // The progress is saved, then the product is logged to analytics under its name.
            GameStatus.SaveGameStatus(false);
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:" + shopElement.productName);
        }
        else
        {
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Failed");
        }
        // These resets also cover the failure path, so a failed purchase cannot leave a flag set
        // for the next one.
        shopSoftCurrency = false;
        shopHardCurrency = false;
        shopAdsFree = false;
        // Always re-enables the popup and stops the indicator, whatever the status.
        BuyProcessCompleted();
    }

    void BuyAllBoats()
    {
        Singleton<GameManager>.Instance.BuyBoatManager.BuyAllBoats();
    }

    void BuyProcessStarted()
    {
        GeneralFunctions.StartLoadingIndicator();
        DisablePopup();
    }

    void BuyProcessCompleted()
    {
        GeneralFunctions.StopLoadingIndicator();
        EnablePopup();
    }

    /// <summary>
    /// This method is called when the object is destroyed. Common actions associated with this method are removing the listeners for various events.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // The events are static, so removing these handlers keeps a destroyed popup from being
        // called when a timer later expires.
        onCanWatchRewardedVideoInDollarsShop -= CoinsShopPopup_onCanWatchRewardedVideoInDollarsShop;
        onCanWatchRewardedVideoInCoinsShop -= CoinsShopPopup_onCanWatchRewardedVideoInCoinsShop;
        // Removes the tab-sync listener added in Start.
        scroolbar.onValueChanged.RemoveAllListeners();
        GameStatus.SaveGameStatus(false);
    }

    [Serializable]
    public struct ProductVariable
    {
        public ShopProductNames name;
        public Text valueReceived;
        public Text price;
        public Text buyText;
    }
}
