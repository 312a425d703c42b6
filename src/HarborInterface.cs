/*
 * Runs the harbour hub screen. It fills the top-bar balances and button labels, shows a bottom
 * banner ad, and routes each button tap by its name to an interface, popup or scene load. It also
 * runs the rewarded-video cooldown: a time manager keyed "RewardedVideo_Time" counts six hours,
 * and a repeating invoke writes the remaining time into the watch label every 0.3 s. When the wait
 * ends, the manager's callback raises the static event, whose handler stops the polling and shows
 * the watch-video text. Start subscribes that handler and OnDestroy removes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HarborInterface : GenericInterfaceController
{
    #region SerializedFields

    [SerializeField]
    private Text coinsValueText;

    [SerializeField]
    private Text creditsValueText;

    [SerializeField]
    private Text xpValueText;

    [SerializeField]
    private Text changeBoatText;

    [SerializeField]
    private Text customizeText;

    [SerializeField]
    private Text mapText;

    [SerializeField]
    private Text watchText;

    [SerializeField]
    private Text specialOffersText;

    [SerializeField]
    private GameObject newBoatSymbol;

    #endregion SerializedFields

    #region Delegates

    public delegate void CanWatchRewardedVideo();

    #endregion

    #region Events

    /// <summary>
    /// Static so a timer callback or popup can signal video availability; the harbour removes its
    /// subscriber in OnDestroy.
    /// </summary>
    public static event CanWatchRewardedVideo onCanWatchRewardedVideo;

    #endregion

    #region Variables

    /// <summary>
    /// Cooldown timer for the rewarded video. It is created on entry and recreated by
    /// RenewTimeManager.
    /// </summary>
    internal TimeManager rewardedVideoTimeManager;

    /// <summary>
    /// Six-hour wait between rewarded videos.
    /// </summary>
    private TimeSpan timeToWatchRewardedVideo = new TimeSpan(6, 00, 00);

    #endregion Variables

    #region EventsTriggers

    public static void TriggerCanWatchRewardedVideoEvent()
    {
        // With no subscriber the event field is null, and invoking it would throw a
        // NullReferenceException.
        if (onCanWatchRewardedVideo != null)
        {
            onCanWatchRewardedVideo();
        }
    }

    #endregion

    public override void Start()
    {
        base.Start();
        RefreshTopBar();
        LevelManager.Instance.doNotResume = false;

        changeBoatText.text = TextLoaderManager.GetText(TextIds.ChangeBoat.ToString());
        customizeText.text = TextLoaderManager.GetText(TextIds.CustomizeBoat.ToString());
        mapText.text = TextLoaderManager.GetText(TextIds.Map.ToString());
        specialOffersText.text = TextLoaderManager.GetText(TextIds.SpecialOffers.ToString());

        HarborManager.Instance.MoveCameraInPosition(CameraPosition.Default);

        // Attached before CheckTimeForRewardedVideo, whose time manager may signal readiness
        // through this event.
        onCanWatchRewardedVideo += HarborInterface_onCanWatchRewardedVideo;
        CheckTimeForRewardedVideo();

        // When a boat category is missing, the player is sent straight to the boat shop.
        if (GameStatus.buyBoatCategoryMissing)
        {
            AssetsLoader.Load(GUIInterfaceNames.BuyBoatInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
        }

        if (GameStatus.NewBoatToShow)
        {
            newBoatSymbol.SetActive(true);
        }
        else
        {
            newBoatSymbol.SetActive(false);
        }

        // The buttons that leave the harbour hide this banner before loading.
        Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
    }

    #region UpdateInfo

    private void RefreshTopBar()
    {
        RefreshTotalCoins();
        RefreshTotalCredits();
        RefreshXP();
    }

    private void RefreshTotalCoins()
    {
        coinsValueText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private void RefreshTotalCredits()
    {
        creditsValueText.text = GameStatus.TotalCredits.ToString("N0");
    }

    private void RefreshXP()
    {
        xpValueText.text = GameStatus.TotalXP.ToString("N0");
    }

    private void HarborInterface_onCanWatchRewardedVideo()
    {
        // CancelInvoke with no name stops every pending invoke on this object, which here is the
        // ShowRemainingTime polling.
        CancelInvoke();

        watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString()) + " " + TextLoaderManager.GetText(TextIds.Video.ToString());
    }

    // Renew the remaining time when you watch the rewarded video
    internal void RenewTimeManager(bool writeInSave)
    {
        // Uses the same key as CheckTimeForRewardedVideo; writeInSave is passed on to the wrapper.
        rewardedVideoTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.
            CreateNewTimeManager("RewardedVideo_Time", timeToWatchRewardedVideo, ReadyToWatchRewardedVideo, writeInSave);

        // Started by name, so renaming ShowRemainingTime breaks the countdown without a compile
        // error. It first runs after a delay of 0, then every 0.3 s.
        InvokeRepeating("ShowRemainingTime", 0, 0.3f);

        watchText.text = string.Empty;
    }

    // Once you enter in Harbor, check if the rewarded video is ready
    private void CheckTimeForRewardedVideo()
    {
        rewardedVideoTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.
            CreateNewTimeManager("RewardedVideo_Time", timeToWatchRewardedVideo, ReadyToWatchRewardedVideo, false);

        // A saved entry means a cooldown was started before. Otherwise the timer is expired at
        // once, so the video is offered right away.
        if (rewardedVideoTimeManager.CheckIfExistInSave())
        {
            InvokeRepeating("ShowRemainingTime", 0, 0.3f);
            // Cleared first: a cooldown that ended while away calls back at once with "Watch Video".
            watchText.text = string.Empty;
            rewardedVideoTimeManager.InitWriteInSave();
        }
        else
        {
            // if it's the first time entering Harbor
            rewardedVideoTimeManager.TimeExipre();
            watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString()) + " " + TextLoaderManager.GetText(TextIds.Video.ToString());
        }
    }

    private void ShowRemainingTime()
    {
        // Polled until the ready event cancels the invoke.
        watchText.text = rewardedVideoTimeManager.GetRemainingTime();
    }

    /// <summary>
    /// Time-manager callback. Readiness is broadcast through the static event, so every subscriber,
    /// this screen included, updates.
    /// </summary>
    private void ReadyToWatchRewardedVideo(string _name)
    {
        TriggerCanWatchRewardedVideoEvent();
    }

    #endregion

    #region Sounds

    public override void TapButtonSound() { }

    #endregion

    #region OnClick_Functions

    public override void PerformClickActions(GameObject button, int id)
    {
        base.PerformClickActions(button, id);

        if (button.name == "PhotoButton")
        {
            Advertisements.Instance.HideBanner();
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoaderManager.stopAnimation = true;
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen);
            LevelManager.Instance.StartTakingPicture();
        }
        // Back and Return both leave the harbour for the in-game interface and disable the
        // harbour.
        if (button.name == "BackButton" || button.name == "ReturnButton")
        {
            Advertisements.Instance.HideBanner();
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen);
            LevelManager.Instance.DisableHarbor();
            DisableButtons();
        }

        if (button.name == "SosButton")
        {
            AssetsLoader.Load(PopupNames.SOSPopup.ToString(), this);
            DisableButtons();
        }

        if (button.name == "FacebookButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            // The success callback may grant a boat; see FacebookShareSuccess.
            FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
        }

        if (button.name == "SubscribeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.SubscribePopup.ToString(), this);
        }

        if (button.name == "ProgressButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
        }

        if (button.name == "CreditsButton")
        {
            CoinsShopPopup.shopType = ShopType.Credits;
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }

        if (button.name == "CoinsButton")
        {
            CoinsShopPopup.shopType = ShopType.Coins;
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }

        if (button.name == "MainMenuButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            SoundLoader.StopFxSounds();
            AssetsLoader.Load(SceneNames.Harbor.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen);
            Advertisements.Instance.HideBanner();
            DisableButtons();
        }

        if (button.name == "ChangeBoatButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(GUIInterfaceNames.BuyBoatInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
        }

        if (button.name == "CustomizeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(GUIInterfaceNames.CustomizeInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation);
        }

        if (button.name == "MapButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.MapPopup.ToString(), this);
        }

        // This button opens the daily reward popup rather than playing a video directly.
        if (button.name == "WatchVideoButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.DailyRewardPopup.ToString(), this);
        }

        if (button.name == "SpecialOffersButton")
        {
            CoinsShopPopup.shopType = ShopType.SpecialOffers;
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CoinsShopPopup.ToString(), this);
        }
    }

    #endregion OnClick_Functions

    private void FacebookShareSuccess()
    {
        // grant Cruise Boat 2 if player isn't already the owner of the boat
        if (!GameStatus.OwnedBoat(BoatName.Cruise_Ship_2))
        {
            // The share flag is set before the boat is bought, and both are saved together below.
            GameStatus.ShareOnFacebook = true;
            Singleton<GameManager>.Instance.BuyBoatManager.BuyBoat(BoatName.Cruise_Ship_2, null);
            GameStatus.SaveGameStatus(false);
        }
    }

    #region OnPopupWasClosed_Functions

    public override void PopupWasClosed(string name)
    {
        base.PopupWasClosed(name);
        RefreshTopBar();

        // Closing the SOS popup while LevelManager.SOS is set returns to the game. The flag is
        // then cleared, so a later close does not repeat the return.
        if (name == PopupNames.SOSPopup.ToString() &&
            LevelManager.Instance.SOS)
        {
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen);
            LevelManager.Instance.DisableHarbor();
            LevelManager.Instance.SOS = false;
        }
    }

    #endregion OnPopupWasClosed_Functions

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The event is static, so without this removal it would keep a reference to the destroyed
        // screen and call its handler.
        onCanWatchRewardedVideo -= HarborInterface_onCanWatchRewardedVideo;
    }
}
