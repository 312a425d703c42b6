/*
 * xUnit tests that drive a whole game through GameRun step scripts such as "click Name", "wait
 * seconds" and "set Engines/X value", then check coins, credits, owned boats, cooldown timers and
 * saved progress. The static Status and Popup properties read whatever game the latest GameRun
 * built, so one test can chain several runs. Show returns a text dump of the screen and Logged
 * returns the log text written during the given steps. Most tests check with string Contains, and
 * most repeat their checks after Restart to see that the values survive a reload of the save.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoneyTests
{
    /// <summary>
    /// Read through GameRun.Game on every access, so after Restart or a new GameRun this is the new
    /// game's tracker and not one cached from earlier.
    /// </summary>
    private static GameStatusTracker Status { get { return GameRun.Game.GameStatus; } }
    /// <summary>
    /// Looked up again on each access. A component taken from it, such as tabs in the first test,
    /// stays bound to the popup that was open when it was taken.
    /// </summary>
    private static GameObject Popup { get { return GameRun.Game.AssetsLoader.CurrentPopUp(); } }

    /// <summary>A new game at sea, then the pause button into the harbour.</summary>
    private static GameRun AtHarbour()
    {
        // The wait after the pause click gives the harbour screen time to come up before callers
        // click its buttons.
        return GameRun.AtSea().Do("click PauseButton", "wait 3");
    }

    [Fact]
    public void TheShopsTabsScrollToTheirPacksAndAnUnpaidPackGrantsNothing()
    {
        GameRun run = AtHarbour().Do("click CoinsButton");
        // Fetched once with includeInactive true. The same Scrollbar is then checked after each
        // tab click, so each tab button must move this one scrollbar rather than open another
        // popup.
        Scrollbar tabs = Popup.GetComponentInChildren<Scrollbar>(true);
        Assert.Equal(0.32f, tabs.value);
        run.Do("click CreditsButton");
        Assert.Equal(0.8f, tabs.value);
        run.Do("click SpecialOffersButton");
        Assert.Equal(0f, tabs.value);

        int coins = Status.TotalCoins, credits = Status.TotalCredits, boats = Status.GetMyOwnedBoatNumber();
        // Only children whose names start with "Button_" count as packs. Any other
        // ShopProductElement in the popup is left out of the loop.
        foreach (ShopProductElement pack in Popup.GetComponentsInChildren<ShopProductElement>().Where(p => p.name.StartsWith("Button_")))
        {
            // With testPurchasesSucceed left false, each pack click must log the unavailable
            // message. The CanvasGroup check then shows that a failed purchase leaves the shop
            // usable for the next click.
            Assert.Contains("IAPManager: purchase of " + pack.productName + " not available", run.Logged("click itemsHolder/" + pack.name));
            Assert.True(Popup.GetComponent<CanvasGroup>().interactable);
        }
        Assert.Equal(coins, Status.TotalCoins);
        Assert.Equal(credits, Status.TotalCredits);
        Assert.Equal(boats, Status.GetMyOwnedBoatNumber());
        Assert.False(Status.AdsFree);
        // The shop is still the open popup after every failed purchase.
        Assert.Contains("popup CoinsShopPopup", run.Show());
    }

    [Fact]
    public void APaidPackGrantsItsCoinsCreditsOrBoats()
    {
        GameRun run = AtHarbour().Do("click CoinsButton");
        int coins = Status.TotalCoins, credits = Status.TotalCredits;
        // The flag lives on the IAPManager singleton, so the finally block resets it even when a
        // click throws. Otherwise later tests would see purchases succeed.
        IAPManager.Instance.testPurchasesSucceed = true;
        try
        {
            run.Do("click itemsHolder/Button_TraineePack", "click itemsHolder/Button_TraineePackHard", "click itemsHolder/Button_ExplorerPack",
                "click itemsHolder/Button_AdsFree", "click itemsHolder/Button_BuyAllBoats");
        }
        finally
        {
            IAPManager.Instance.testPurchasesSucceed = false;
        }
        // The fixed 1000000 coins and 50 credits are what the two trainee packs together are
        // expected to add. The explorer pack amounts are read from the tracker's own fields, so
        // changing those fields does not break this check.
        Assert.Equal(coins + 1000000 + Status.explorerPackCoins, Status.TotalCoins);
        Assert.Equal(credits + 50 + Status.explorerPackCredits, Status.TotalCredits);
        Assert.True(Status.AdsFree);
        // Owning one boat of every BoatName value makes the count equal the enum's length.
        Assert.Equal(Enum.GetValues(typeof(BoatName)).Length, Status.GetMyOwnedBoatNumber());
        string screen = run.Show();
        // Once bought, the one-time packs no longer appear in the screen dump.
        Assert.DoesNotContain("Button_AdsFree", screen);
        Assert.DoesNotContain("Button_BuyAllBoats", screen);
    }

    [Fact]
    public void TheShopsFreeVideosPayOnceAndThenWaitFiveMinutes()
    {
        GameRun run = AtHarbour().Do("click CoinsButton");
        int coins = Status.TotalCoins, credits = Status.TotalCredits;

        run.Do("click itemsHolder/WatchVideoCoinsButton", "click itemsHolder/WatchVideoCreditsButton");
        // Each video pays once: 30000 coins and 5 credits in total.
        Assert.Equal(coins + 30000, Status.TotalCoins);
        Assert.Equal(credits + 5, Status.TotalCredits);
        string screen = run.Show();
        // The prefix "00:04:5" matches any countdown from 00:04:50 to 00:04:59, which is within
        // ten seconds of five minutes.
        Assert.Contains("WatchVideoCoinsButton/price: 00:04:5", screen);
        Assert.Contains("WatchVideoCreditsButton/price: 00:04:5", screen);

        // Clicking again during the cooldown pays nothing, so the totals stay as they were.
        run.Do("click itemsHolder/WatchVideoCoinsButton", "click itemsHolder/WatchVideoCreditsButton");
        Assert.Equal(coins + 30000, Status.TotalCoins);
        Assert.Equal(credits + 5, Status.TotalCredits);

        // After the restart, only "00:04:" is required because time has passed. The coins still
        // show that the payout was not repeated on reload.
        run.Restart().Do("click ContinueButton", "wait 3", "click PauseButton", "wait 3", "click CoinsButton");
        Assert.Contains("WatchVideoCoinsButton/price: 00:04:", run.Show());
        Assert.Equal(coins + 30000, Status.TotalCoins);
    }

    [Fact]
    public void TheDailyRewardPaysHalfAMillionAndCountsDownSixHoursKeptInTheSave()
    {
        GameRun run = AtHarbour();
        int coins = Status.TotalCoins;
        // Two clicks pay only once: the total rises by 500000, not 1000000.
        run.Do("click WatchVideoButton", "click WatchVideoButton");
        Assert.Equal(coins + 500000, Status.TotalCoins);
        // "05:59:5" means the six-hour countdown started less than ten seconds ago.
        Assert.Contains("watchText: 05:59:5", run.Show());
        run.Do("click CloseButton");
        // The expected text is formatted with "N0", which uses the current culture's group
        // separator. For example, 500000 becomes "500,000" under en-US.
        Assert.Contains("coinsValueText: " + (coins + 500000).ToString("N0"), run.Show());

        // The timer reads the wall clock (DateTime.Now): six hours pass by moving the saved start back, to 5 s before its end.
        DateTime end = DateTime.Now.AddSeconds(5);
        // The running entry is removed first, so only the back-dated entry remains under this key.
        Status.DeleteTimeFromTimeHolder("RewardedVideo_Time");
        // The start is stored as DateTime.ToBinary text with a "06:00:00" duration. A start of end
        // minus 6 h therefore makes the cooldown finish at end, 5 s from now. SaveGameStatus
        // writes it out so that Restart loads it.
        Status.AddTimeToTimeHolder("RewardedVideo_Time", end.AddHours(-6).ToBinary().ToString(), "06:00:00");
        Status.SaveGameStatus(true);
        run = run.Restart().Do("click ContinueButton", "wait 3", "click PauseButton", "wait 3");
        // "00:00:0" shows that under ten seconds are left after the reload.
        Assert.Contains("WatchVideoButton/Text: 00:00:0", run.Show());

        // This sleeps past the real end with a 200 ms margin, then lets one game second pass so
        // the button text can refresh.
        Thread.Sleep(end - DateTime.Now + TimeSpan.FromMilliseconds(200));
        run.Do("wait 1");
        Assert.Contains("WatchVideoButton/Text: WATCH VIDEO", run.Show());
        // An expired entry is dropped from the time holder, not just hidden.
        Assert.False(Status.CheckIfExistInTimeHolder("RewardedVideo_Time"));
        run.Do("click WatchVideoButton", "click WatchVideoButton");
        // The second reward adds another 500000, giving coins + 1000000 in all.
        Assert.Equal(coins + 1000000, Status.TotalCoins);

        // A cooldown that ended while the player was away offers the video at once.
        Status.DeleteTimeFromTimeHolder("RewardedVideo_Time");
        // A start 7 h back with a 6 h duration ended an hour ago.
        Status.AddTimeToTimeHolder("RewardedVideo_Time", DateTime.Now.AddHours(-7).ToBinary().ToString(), "06:00:00");
        Status.SaveGameStatus(true);
        run = run.Restart().Do("click ContinueButton", "wait 3", "click PauseButton", "wait 3");
        Assert.Contains("WatchVideoButton/Text: WATCH VIDEO", run.Show());
    }

    [Fact]
    public void EachSubscribeLinkPaysTenCreditsOnceAndOpensEachTime()
    {
        GameRun run = AtHarbour().Do("click SubscribeButton");
        int credits = Status.TotalCredits;
        Assert.Contains("youTubePrizeText: +10", run.Show());

        // Splitting on the text gives one more piece than it has occurrences, so Length - 1 counts
        // the opens: 2 here. Credits still rise by only 10.
        string log = run.Logged("click SubscribeYoutubeButton", "click SubscribeButton", "click SubscribeYoutubeButton");
        Assert.Equal(2, log.Split("OpenURL http://www.youtube.com/examplestudio").Length - 1);
        Assert.Equal(credits + 10, Status.TotalCredits);

        // The popup is reopened before each of the other two links. Each link pays 10, which
        // brings the total to credits + 30.
        log = run.Logged("click SubscribeButton", "click FollowUsInstagramButton", "click SubscribeButton", "click LikeOnFacebookButton");
        Assert.Contains("OpenURL https://www.instagram.com/examplestudio/", log);
        Assert.Contains("OpenURL https://www.facebook.com/examplestudio/", log);
        Assert.Equal(credits + 30, Status.TotalCredits);

        run.Restart().Do("click ContinueButton", "wait 3", "click PauseButton", "wait 3", "click SubscribeButton");
        // After the reload, no link still shows its +10 prize, so each claim was saved.
        Assert.DoesNotContain("+10", run.Show());
        Assert.Equal(credits + 30, Status.TotalCredits);
    }

    [Fact]
    public void SharingOnTheTitleOrHarbourGrantsTheCruiseShipOnce()
    {
        // Clicked twice on the title screen: the ship is granted once and is the only boat owned.
        new GameRun().Do("click FacebookButton", "click FacebookButton");
        Assert.True(Status.OwnedBoat(BoatName.Cruise_Ship_2));
        Assert.True(Status.ShareOnFacebook);
        Assert.Equal(1, Status.GetMyOwnedBoatNumber());

        // A fresh game from AtHarbour starts without the ship, so the grant is tested again from
        // the harbour's own button.
        GameRun run = AtHarbour();
        int boats = Status.GetMyOwnedBoatNumber();
        Assert.False(Status.OwnedBoat(BoatName.Cruise_Ship_2));
        run.Do("click FacebookButton", "click FacebookButton");
        Assert.True(Status.OwnedBoat(BoatName.Cruise_Ship_2));
        Assert.Equal(boats + 1, Status.GetMyOwnedBoatNumber());

        run.Restart();
        Assert.Equal(boats + 1, Status.GetMyOwnedBoatNumber());

        // A share flag kept without the ship: browsing the shop grants the cruise ship, not the ship on show.
        run = AtHarbour();
        // Setting the flag directly skips the grant that the button makes, which leaves the flag
        // without the ship.
        Status.ShareOnFacebook = true;
        run.Do("click ChangeBoatButton", "click RightArrowButton");
        Assert.True(Status.OwnedBoat(BoatName.Cruise_Ship_2));
        Assert.False(Status.OwnedBoat(BoatName.Tanker_Ship_1));
    }

    [Fact]
    public void AnSOSFromTheHarbourForAVideoTowsTheBoatToTheNearestPort()
    {
        // Twenty seconds at full main engine take the boat out of port with a job. Fuel is then
        // set nearly empty.
        GameRun run = GameRun.AtSea().TakeFirstJob().Do("set Engines/MainEngine 1", "wait 20");
        FuelManager.Instance.Fuel = 0.5f;
        int coins = Status.TotalCoins;
        run.Do("click PauseButton", "wait 3", "click SosButton");
        // The SOS price label reads 50,000, with a group separator.
        Assert.Contains("priceToRescueText: 50,000", run.Show());

        run.Do("click VideoRewardButton", "wait 3");
        Assert.Contains("interface InGameInterface", run.Show());
        Assert.Equal(coins, Status.TotalCoins);
        Assert.True(FuelManager.Instance.Fuel > 0.5f);
        // Enum.Parse throws if the saved port name is not an AllPorts member.
        Transform port = LevelManager.Instance.GetParkingTransform((AllPorts)Enum.Parse(typeof(AllPorts), Status.GetCurrentPort()));
        Assert.True(Vector3.Distance(LevelManager.Instance.GetBoatTransform().position, port.position) < 300f);
    }

    [Fact]
    public void TooLittleMoneyOpensTheShopOnItsTab()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob().Do("set Engines/MainEngine 1", "wait 20");
        // Ten credits are too few for the boost, so BuyCreditsButton opens the shop on its Credits
        // tab instead of buying anything.
        Status.TotalCredits = 10;
        run.Do("click SpeedBoostButton", "click BuyCreditsButton");
        Assert.Contains("popup CoinsShopPopup", run.Show());
        // shopType is static on CoinsShopPopup, so it is read without a popup instance.
        Assert.Equal(ShopType.Credits, CoinsShopPopup.shopType);
        Assert.Equal(10, Status.TotalCredits);
        Assert.False(SpeedBoostManager.Instance.HasSpeedBoost);

        // 10000 coins are below the 50,000 SOS price, so the SOS request also opens the shop, this
        // time on its Coins tab, and leaves the coins untouched.
        Status.TotalCoins = 10000;
        FuelManager.Instance.Fuel = 0.5f;
        run.Do("click CloseButton", "click CloseButton", "wait 5", "click MessageBox/SosButton", "click SOSButton");
        Assert.Contains("popup CoinsShopPopup", run.Show());
        Assert.Equal(ShopType.Coins, CoinsShopPopup.shopType);
        Assert.Equal(10000, Status.TotalCoins);
    }

    [Fact]
    public void TheCloudSavesTheProgressAndLoadsItBack()
    {
        GameRun run = new GameRun();
        Status.TotalCoins = 123456;
        // The coin total is set before logging in, so the cloud copy holds 123456.
        run.Do("click CloudSaveButton", "click LoginButton", "click SaveGameButton");
        Assert.Contains("stateText: SUCCESSFUL", run.Show());

        run.Do("click CloseButton");
        // The local value is changed so that a successful load has to bring back 123456.
        Status.TotalCoins = 5;
        run.Do("click CloudSaveButton", "click LoadGameButton");
        string screen = run.Show();
        Assert.Contains("titlePopup: LOAD GAME", screen);
        Assert.Contains("stateText: SUCCESSFUL", screen);
        Assert.Equal(123456, Status.TotalCoins);

        run.Restart();
        Assert.Equal(123456, Status.TotalCoins);
    }

    [Fact]
    public void ANewGameOverASaveAsksFirstAndThenClearsTheProgress()
    {
        GameRun run = GameRun.AtSea();
        Status.TotalCoins = 777777;
        // Writing a save is what makes NewGame ask before it clears the progress.
        Status.SaveGameStatus(true);
        run = run.Restart().Do("click NewGameButton");
        Assert.Contains("YOUR CURRENT PROGRESS WILL BE LOST", run.Show());

        run.Do("click NoButton");
        Assert.DoesNotContain("popup", run.Show());
        Assert.Equal(777777, Status.TotalCoins);

        // Yes wipes the progress: coins go to 0, no save remains, and the port map opens for a new
        // start.
        run.Do("click NewGameButton", "click YesButton");
        Assert.Contains("popup MapPopup", run.Show());
        Assert.Equal(0, Status.TotalCoins);
        Assert.False(Status.HasSave());
    }

    [Fact]
    public void TheFourthJobsVideoDoublesThePrizeAndTheMonthsIncomeIsShown()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob();
        // Setting three jobs done makes this completion the fourth. The prize and the month's
        // income are read before arriving.
        Status.JobsDone = 3;
        int coins = Status.TotalCoins, prize = Status.GetCurrentMissionPrize(), income = Status.CoinsCurrentBalance.income;
        LevelManager.Instance.SkipToDestination();
        // The docking steps match those in SeaTests: captain mode, both engines for 4 s, a stop,
        // then the anchor.
        run.Do("wait 3", "click CaptainModeButton", "set Engines/FrontEngine 1", "set Engines/BackEngine 1", "wait 4",
            "set Engines/FrontEngine 0", "set Engines/BackEngine 0", "wait 3", "click AncoraButton", "wait 6", "click RewardVideoButton");
        // The video doubles the prize. For example, a prize of 20000 must show as 40,000.
        Assert.Contains("coinsValueText: " + (2 * prize).ToString("N0"), run.Show());
        Assert.Equal(coins + 2 * prize, Status.TotalCoins);

        // Continuing closes the month: the income, including the doubled prize, moves to the
        // previous balance and the current balance restarts at 0.
        run.Do("click ContinueButton", "wait 2");
        string screen = run.Show();
        Assert.Contains("popup IncomeOverviewPopup", screen);
        Assert.Contains("coinsStats/incomeLine/valueCurrentMonthText: " + (income + 2 * prize).ToString("N0"), screen);
        Assert.Equal(income + 2 * prize, Status.CoinsPreviousBalance.income);
        Assert.Equal(0, Status.CoinsCurrentBalance.income);

        run.Do("click CloseButton", "wait 2");
        Assert.DoesNotContain("popup", run.Show());
        run.Restart();
        Assert.Equal(coins + 2 * prize, Status.TotalCoins);
        Assert.Equal(income + 2 * prize, Status.CoinsPreviousBalance.income);
        Assert.Equal(4, Status.JobsDone);
    }

    [Fact]
    public void APhotoFromTheHarbourIsSavedSharedOrDiscarded()
    {
        GameRun run = AtHarbour().Do("click PhotoButton", "wait 3", "click TakeScreenshot", "wait 2");
        // Files are numbered from 0 in the run's DataDir.
        Assert.True(File.Exists(Path.Combine(run.DataDir, "Screenshot-0.png")));
        Assert.True(LevelManager.Instance.ShareScreenshotInterface.gameObject.activeSelf);

        run.Do("click SaveButton");
        Assert.True(LevelManager.Instance.MakeScreenshotInterface.activeSelf);
        // After Save, the next shot is numbered 1 and sharing logs its full path.
        string log = run.Logged("click TakeScreenshot", "wait 2", "click ShareButton");
        Assert.Contains("sharing " + Path.Combine(run.DataDir, "Screenshot-1.png"), log);

        // After Discard, no Screenshot-1.png remains, while the saved Screenshot-0.png is kept.
        run.Do("click TakeScreenshot", "wait 2", "click DiscardButton");
        Assert.False(File.Exists(Path.Combine(run.DataDir, "Screenshot-1.png")));
        Assert.True(File.Exists(Path.Combine(run.DataDir, "Screenshot-0.png")));
        Assert.False(LevelManager.Instance.ShareScreenshotInterface.gameObject.activeSelf);
    }

    [Fact]
    public void TheAboutLinksOpenAndYesOnTheExitPopupEndsTheGame()
    {
        GameRun run = new GameRun().Do("click AboutButton");
        string log = run.Logged("click SelvonexButton", "click FacebookButton", "click InstagramButton", "click YoutubeButton", "click PrivacyPolicyButton", "click CloseButton");
        // Five link buttons, then Close. Splitting on "OpenURL " gives one more piece than the
        // number of opens.
        Assert.Equal(5, log.Split("OpenURL ").Length - 1);
        Assert.Contains("OpenURL http://www.studio.example/privacy-policy/", log);

        run.Do("click ExitButton", "click NoButton");
        Assert.DoesNotContain("popup", run.Show());
        // Host.Quit records whether the game asked to quit. No must leave it false.
        Assert.False(run.Host.Quit);
        run.Do("click ExitButton", "click YesButton");
        Assert.True(run.Host.Quit);
    }
}
