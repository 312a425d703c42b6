/*
 * Drives the game through GameRun's text commands into the harbour and its screens and popups,
 * then checks what Show prints, the scene objects, and the state held by GameStatusTracker. The
 * static helpers read the game anew at each use, so they follow whatever GameManager.Instance is
 * at that moment, including after a restart. Persistence is checked with BackToHarbour, which
 * starts a fresh host on the same save folder. Every assertion made after that call sees only what
 * survived the restart.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class HarbourTests
{
    /// <summary>
    /// Read through GameRun.Game at each use, never cached, so after BackToHarbour it is the new
    /// host's tracker.
    /// </summary>
    private static GameStatusTracker Status { get { return GameRun.Game.GameStatus; } }
    private static GameObject Screen { get { return GameRun.Game.AssetsLoader.GetCurrentInterface(); } }
    private static GameObject Popup { get { return GameRun.Game.AssetsLoader.CurrentPopUp(); } }
    /// <summary>The ship that the harbour shows at the quay.</summary>
    private static Transform Ship { get { return HarborManager.Instance.GetBoatVisual().transform; } }
    /// <summary>
    /// The customisation record kept for the currently selected ship. Tests compare it with the
    /// ship's renderers to tell an unpaid preview, which changes only the renderers, from a saved
    /// change.
    /// </summary>
    private static UpgradeVisual SavedLook { get { return Status.GetMyBoatVisualUpgrade(Status.SelectedBoat); } }

    /// <summary>A new game at sea, then the pause button into the harbour.</summary>
    private static GameRun AtHarbour()
    {
        return GameRun.AtSea().Do("click PauseButton", "wait 3");
    }

    /// <summary>A fresh start of the host on the same save, continued into the harbour.</summary>
    private static GameRun BackToHarbour(GameRun run)
    {
        return run.Restart().Do("click ContinueButton", "wait 3", "click PauseButton", "wait 3");
    }

    /// <summary>
    /// Throws a NullReferenceException rather than returning false when the current interface has
    /// no child of that name, so a misspelt button fails the test loudly.
    /// </summary>
    private static bool Shown(string name)
    {
        return Screen.transform.Find(name).gameObject.activeInHierarchy;
    }

    /// <summary>
    /// The slot is the index into the hull renderer's materials array. The paint editor's "SLOT 4"
    /// is index 3.
    /// </summary>
    private static Color HullColour(int slot)
    {
        return Ship.Find("Body/Hull").GetComponent<Renderer>().materials[slot].color;
    }

    /// <summary>A tap on the job board's card for the category; every card is named PortButton.</summary>
    private static MissionInfo TapJobFor(GameRun run, BoatCategory category)
    {
        // FindIndex gives -1 when no job of the category is on the board. The click then targets
        // PortButton#0, and indexing missionInfo[-1] throws ArgumentOutOfRangeException.
        int index = Status.missionInfo.FindIndex(m => m.category == category);
        // The board's cards are numbered from 1 in the click command, hence index + 1.
        run.Do("click PortButton#" + (index + 1));
        return Status.missionInfo[index];
    }

    /// <summary>Fingers on the map's MoveCameraButton: each frame moves them by the deltas given.</summary>
    private static void Touch(GameRun run, Vector2[] start, Vector2[] delta, int frames)
    {
        // Each finger is pressed on this button by pointer id and released at the end. The
        // per-frame positions go only through Input.touches.
        MyButton area = Popup.transform.Find("MoveCameraButton").GetComponent<MyButton>();
        // Cloned so the caller's start array is not advanced frame by frame.
        Vector2[] at = (Vector2[])start.Clone();
        Input.touches.Clear();
        for (int i = 0; i < at.Length; i++)
        {
            // Began touches and OnPointerDown are both set up before the first step, so the button
            // already holds every finger when the first frame runs.
            Input.touches.Add(new UnityEngine.Touch { fingerId = i, position = at[i], phase = TouchPhase.Began });
            area.OnPointerDown(new PointerEventData(null) { pointerId = i });
        }
        for (int frame = 0; frame < frames; frame++)
        {
            for (int i = 0; i < at.Length; i++)
            {
                at[i] += delta[i];
                // Replaced in place, since Touch is a struct; deltaPosition carries the per-frame
                // move. For example, fingers starting 100 apart and moving by -20 and +20 end 40
                // further apart after each frame.
                Input.touches[i] = new UnityEngine.Touch { fingerId = i, position = at[i], deltaPosition = delta[i], phase = TouchPhase.Moved };
            }
            run.Host.Step();
        }
        for (int i = 0; i < at.Length; i++)
        {
            area.OnPointerUp(new PointerEventData(null) { pointerId = i });
        }
        Input.touches.Clear();
        // One more step after release and clearing, so the game sees no fingers before the next
        // command.
        run.Host.Step();
    }

    [Fact]
    public void TheHarbourShowsTheBalancesAndLeadsBackToSeaOrToTheTitle()
    {
        GameRun run = GameRun.AtSea();
        // Balances are set directly on the tracker before entering the harbour, so the harbour's
        // text fields must read them on opening.
        Status.TotalCoins = 1234567;
        Status.TotalCredits = 89;
        Status.TotalXP = 4321;
        run.Do("click PauseButton", "wait 3");
        string screen = run.Show();
        Assert.Contains("interface HarborInterface", screen);
        // Coins and XP show thousands separators, while 89 has none to add. The trailing \n pins
        // the whole value.
        Assert.Contains("coinsValueText: 1,234,567\n", screen);
        Assert.Contains("creditsValueText: 89\n", screen);
        Assert.Contains("xpValueText: 4,321\n", screen);
        Assert.Equal(Status.SelectedBoat.ToString(), Ship.name);

        run.Do("click BackButton", "wait 3");
        Assert.Contains("interface InGameInterface", run.Show());
        // Besides BackButton, the pause popup's ReturnButton also leads back to sea, and
        // MainMenuButton leads to the title.
        run.Do("click PauseButton", "wait 3", "click ReturnButton", "wait 3");
        Assert.Contains("interface InGameInterface", run.Show());
        run.Do("click PauseButton", "wait 3", "click MainMenuButton", "wait 3");
        Assert.Contains("interface TitleScreenInterface", run.Show());
    }

    [Fact]
    public void EachHarbourButtonOpensItsPopup()
    {
        GameRun run = AtHarbour();
        // Three buttons share CoinsShopPopup. Each pair is opened and then closed before the next.
        var pairs = new[] {
            ("CoinsButton", "CoinsShopPopup"), ("CreditsButton", "CoinsShopPopup"), ("SpecialOffersButton", "CoinsShopPopup"),
            ("ProgressButton", "StatisticsPopup"), ("MapButton", "MapPopup"), ("WatchVideoButton", "DailyRewardPopup"),
            ("SubscribeButton", "SubscribePopup"), ("SosButton", "SOSPopup") };
        foreach ((string button, string popup) in pairs)
        {
            run.Do("click " + button);
            Assert.Contains("popup " + popup, run.Show());
            run.Do("click CloseButton");
            // No "popup" text at all in Show proves CloseButton removed the popup rather than
            // covering it.
            Assert.DoesNotContain("popup", run.Show());
        }
    }

    [Fact]
    public void TheBuyScreenBrowsesEachCategorysShipsWithTheirStats()
    {
        GameRun run = AtHarbour().Do("click ChangeBoatButton");
        string screen = run.Show();
        // The buy screen opens on the first tanker, which the new game starts with, so
        // SelectBoatButton is offered for it instead of a price.
        Assert.Equal("Tanker_Ship_0", Ship.name);
        foreach (string stat in new[] { "topSpeedChar/valueText: 16", "rangeChar/valueText: 8,000", "cargoCapacityChar/valueText: 25,000",
            "cargoCapacityChar/valueUnitText: BBL", "lengthChar/valueText: 120", "weightChar/valueText: 8,000", "earningsChar/valueText: x1" })
        {
            Assert.Contains(stat + "\n", screen);
        }
        Assert.True(Shown("SelectBoatButton"));

        run.Do("click RightArrowButton");
        Assert.Equal("Tanker_Ship_1", Ship.name);
        Assert.Contains("priceCoinsText: 1,200,000\n", run.Show());
        Assert.Contains("earningsChar/valueText: x1.15\n", run.Show());
        Assert.True(Shown("BuyCoinsBoatButton") && !Shown("BuyCreditsBoatButton"));

        // Two lefts from Tanker_Ship_1 land on Tanker_Ship_4, so left from the first ship wraps
        // round to the last tanker.
        run.Do("click LeftArrowButton", "click LeftArrowButton");
        Assert.Equal("Tanker_Ship_4", Ship.name);
        Assert.Contains("priceCreditsText: 450\n", run.Show());
        Assert.Contains("earningsChar/valueText: x2\n", run.Show());
        // A ship is priced in coins or in credits, never both, and only the matching buy button
        // shows.
        Assert.True(Shown("BuyCreditsBoatButton") && !Shown("BuyCoinsBoatButton"));

        run.Do("click ContainerButton");
        Assert.Equal("Container_Ship_0", Ship.name);
        Assert.Contains("cargoCapacityChar/valueText: 1,000\n", run.Show());
        run.Do("click CruiseButton");
        // The cruise category opens on Cruise_Ship_2, not index 0. That ship shows ShareButton and
        // neither buy button.
        Assert.Equal("Cruise_Ship_2", Ship.name);
        Assert.True(Shown("ShareButton") && !Shown("BuyCoinsBoatButton") && !Shown("BuyCreditsBoatButton"));

        run.Do("click BackButton");
        Assert.Contains("interface HarborInterface", run.Show());
        // Leaving the buy screen puts the selected ship back at the quay, whatever was browsed.
        Assert.Equal("Tanker_Ship_0", Ship.name);
    }

    [Fact]
    public void AShipIsBoughtWithCoinsOrCreditsByItsPriceAndAnOwnedOneIsSelectedFree()
    {
        GameRun run = AtHarbour();
        Status.TotalCoins = 1300000;
        Status.TotalCredits = 500;
        run.Do("click ChangeBoatButton", "click RightArrowButton", "click BuyCoinsBoatButton", "wait 2");
        Assert.Contains("interface HarborInterface", run.Show());
        // 1,300,000 coins less the 1,200,000 price shown for Tanker_Ship_1 leaves 100,000.
        Assert.Equal(100000, Status.TotalCoins);
        Assert.Equal(BoatName.Tanker_Ship_1, Status.SelectedBoat);
        Assert.Equal("Tanker_Ship_1", Ship.name);

        run.Do("click ChangeBoatButton", "click LeftArrowButton", "click LeftArrowButton", "click BuyCreditsBoatButton", "wait 2");
        // 500 credits less the 450 price shown for Tanker_Ship_4 leaves 50.
        Assert.Equal(50, Status.TotalCredits);
        Assert.Equal(BoatName.Tanker_Ship_4, Status.SelectedBoat);
        Assert.Equal("Tanker_Ship_4", Ship.name);

        // The buy screen reopens on the selected Tanker_Ship_4, and one right wraps to
        // Tanker_Ship_0. It is owned already, so selecting it costs nothing.
        run.Do("click ChangeBoatButton", "click RightArrowButton", "click SelectBoatButton", "wait 2");
        Assert.Equal(BoatName.Tanker_Ship_0, Status.SelectedBoat);
        Assert.Equal("Tanker_Ship_0", Ship.name);

        BackToHarbour(run);
        // After a fresh host on the same save: both bought ships, the free reselection and both
        // balances must have been stored.
        Assert.True(Status.OwnedBoat(BoatName.Tanker_Ship_1) && Status.OwnedBoat(BoatName.Tanker_Ship_4));
        Assert.Equal(BoatName.Tanker_Ship_0, Status.SelectedBoat);
        Assert.Equal(100000, Status.TotalCoins);
        Assert.Equal(50, Status.TotalCredits);
    }

    [Fact]
    public void TooLittleMoneyForAShipOpensTheMatchingShopAndBuysNothing()
    {
        GameRun run = AtHarbour();
        Status.TotalCoins = 1000;
        Status.TotalCredits = 10;
        // 1,000 coins is below the 1,200,000 price, so the coins shop opens instead of a purchase.
        run.Do("click ChangeBoatButton", "click RightArrowButton", "click BuyCoinsBoatButton");
        Assert.Contains("popup CoinsShopPopup", run.Show());
        // shopType is static, so it records which tab the failed purchase asked for.
        Assert.Equal(ShopType.Coins, CoinsShopPopup.shopType);

        run.Do("click CloseButton", "click LeftArrowButton", "click LeftArrowButton", "click BuyCreditsBoatButton");
        Assert.Contains("popup CoinsShopPopup", run.Show());
        Assert.Equal(ShopType.Credits, CoinsShopPopup.shopType);
        // Still only the starting ship, and both balances are untouched.
        Assert.Equal(1, Status.GetMyOwnedBoatNumber());
        Assert.Equal(1000, Status.TotalCoins);
        Assert.Equal(10, Status.TotalCredits);
    }

    [Fact]
    public void TheCustomizeScreenOpensItsThreeEditors()
    {
        GameRun run = AtHarbour().Do("click CustomizeButton");
        string screen = run.Show();
        Assert.Contains("interface CustomizeInterface", screen);
        Assert.Contains("CustomizeTextButton/Text: TEXT\n", screen);
        Assert.Contains("CustomizePaintButton/Text: PAINT\n", screen);
        Assert.Contains("CustomizeFlagsButton/Text: FLAGS\n", screen);

        foreach (string editor in new[] { "Text", "Paint", "Flags" })
        {
            // Each editor is reached from the customise screen, and its BackButton goes to the
            // harbour, not to the customise screen. That is why CustomizeButton is clicked again
            // at the end of each pass.
            run.Do("click Customize" + editor + "Button");
            Assert.Contains("interface Customize" + editor + "Interface", run.Show());
            run.Do("click BackButton");
            Assert.Contains("interface HarborInterface", run.Show());
            run.Do("click CustomizeButton");
        }
        run.Do("click BackButton");
        Assert.Contains("interface HarborInterface", run.Show());
    }

    [Fact]
    public void APaintedSlotCostsThirtyCreditsAndIsKeptOnTheShip()
    {
        GameRun run = AtHarbour();
        Status.TotalCredits = 100;
        // One LeftArrow from the first slot shows SLOT 4, which is materials index 3. The pick is
        // applied to the ship at once.
        run.Do("click CustomizeButton", "click CustomizePaintButton", "click LeftArrow", "set colorPicker #FF0000");
        Assert.Contains("slotText: SLOT 4\n", run.Show());
        Assert.Equal(Color.red, HullColour(3));
        // The funnel follows the colour of slot 4 too.
        Assert.Equal(Color.red, Ship.Find("Body/Funnel").GetComponent<Renderer>().material.color);
        // The saved blue channel is still 1, so the red pick is only a preview until it is paid
        // for.
        Assert.Equal(1f, SavedLook.bodyColor[3].b);

        run.Do("click ApplyTextColorButton");
        // Applying costs 30 credits: 100 becomes 70.
        Assert.Contains("creditsValueText: 70\n", run.Show());

        BackToHarbour(run);
        Assert.Equal(70, Status.TotalCredits);
        // After the restart the saved slot is red, with blue 0. Slot 0 was never painted and stays
        // white.
        Assert.Equal(0f, SavedLook.bodyColor[3].b);
        Assert.Equal(Color.red, HullColour(3));
        Assert.Equal(Color.white, HullColour(0));
    }

    [Fact]
    public void AColourPickedAfterAPaidApplyIsNotSavedWithoutPaying()
    {
        GameRun run = AtHarbour();
        Status.TotalCredits = 100;
        // Red is applied and paid for on slot 0, then blue is picked on the same slot without
        // applying.
        run.Do("click CustomizeButton", "click CustomizePaintButton", "set colorPicker #FF0000", "click ApplyTextColorButton",
            "set colorPicker #0000FF");
        Assert.Equal(Color.blue, HullColour(0));
        // The ship previews blue, but the saved colour is still the paid red, with blue 0.
        Assert.Equal(0f, SavedLook.bodyColor[0].b);

        run.Do("click BackButton");
        // Leaving the editor drops the unpaid preview, and no further credits were taken (still
        // 100 - 30).
        Assert.Equal(Color.red, HullColour(0));
        Assert.Equal(70, Status.TotalCredits);
        BackToHarbour(run);
        Assert.Equal(Color.red, HullColour(0));
    }

    [Fact]
    public void TheHullWordCostsFiftyCreditsItsColourTwentyAndBothAreKeptOnTheShip()
    {
        GameRun run = AtHarbour();
        Status.TotalCredits = 100;
        run.Do("click CustomizeButton", "click CustomizeTextButton", "set inputField NEPTUNE");
        // Typing shows the word on the port-side name at once, before anything is paid.
        Assert.Equal("NEPTUNE", Ship.Find("Body/NamePort").GetComponent<TextMeshPro>().text);
        run.Do("click ApplyTextButton");
        // The word costs 50: 100 becomes 50. Its colour then costs 20: 50 becomes 30.
        Assert.Contains("creditsValueText: 50\n", run.Show());
        run.Do("set colorPicker #FFFF00", "click ApplyTextColorButton");
        Assert.Contains("creditsValueText: 30\n", run.Show());

        BackToHarbour(run);
        Assert.Equal(30, Status.TotalCredits);
        Assert.Equal("NEPTUNE", SavedLook.textBody[0].word);
        // The one saved word and colour appear on all three name plates after the restart.
        foreach (string side in new[] { "Body/NamePort", "Body/NameStarboard", "Body/NameStern" })
        {
            TextMeshPro name = Ship.Find(side).GetComponent<TextMeshPro>();
            Assert.Equal("NEPTUNE", name.text);
            Assert.Equal(new Color(1f, 1f, 0f), name.color);
        }
    }

    [Fact]
    public void AnUnownedFlagCostsSeventyCreditsAndAnOwnedOneIsChosenFree()
    {
        GameRun run = AtHarbour();
        Status.TotalCredits = 100;
        // LeftArrow moves to a flag not owned yet. Apply and discard are offered, but the saved
        // flag stays Selvonex until it is bought.
        run.Do("click CustomizeButton", "click CustomizeFlagsButton", "click LeftArrow");
        Assert.True(Shown("ApplyFlagButton") && Shown("DiscardFlagButton"));
        Assert.Equal(FlagsEnum.Selvonex, SavedLook.currentFlag);

        run.Do("click ApplyFlagButton");
        // The flag costs 70: 100 becomes 30, and once owned its apply button is hidden.
        Assert.Contains("creditsValueText: 30\n", run.Show());
        Assert.False(Shown("ApplyFlagButton"));
        run.Do("click RightArrow");
        // Going right back to Selvonex, an owned flag, saves it as current at once.
        Assert.Equal(FlagsEnum.Selvonex, SavedLook.currentFlag);
        run.Do("click LeftArrow");
        // Returning to the now-owned USA flag takes no credits; the balance is still 30.
        Assert.Equal(30, Status.TotalCredits);

        BackToHarbour(run);
        Assert.Equal(FlagsEnum.USA, SavedLook.currentFlag);
        // Owned flags are stored in the order they were gained, the starting one first.
        Assert.Equal(new[] { FlagsEnum.Selvonex, FlagsEnum.USA }, SavedLook.ownedFlags);
        Assert.EndsWith("USA", Ship.Find("Body/Flag").GetComponent<Renderer>().material.mainTexture.name);
    }

    [Fact]
    public void TooFewCreditsInAnEditorOpenTheCreditsShopAndChangeNothing()
    {
        GameRun run = AtHarbour();
        Status.TotalCredits = 10;
        // Each entry is one editor's steps, joined by '|' and split into separate commands.
        foreach (string step in new[] { "click CustomizePaintButton|set colorPicker #FF0000|click ApplyTextColorButton",
            "click CustomizeTextButton|set inputField NEPTUNE|click ApplyTextButton",
            "click CustomizeTextButton|set colorPicker #FF0000|click ApplyTextColorButton",
            "click CustomizeFlagsButton|click RightArrow|click ApplyFlagButton" })
        {
            // Reset before every pass, so seeing Credits afterwards proves this step opened the
            // credits shop. A value left over from the previous pass would not pass.
            CoinsShopPopup.shopType = ShopType.Coins;
            run.Do("click CustomizeButton").Do(step.Split('|'));
            Assert.Contains("popup CoinsShopPopup", run.Show());
            Assert.Equal(ShopType.Credits, CoinsShopPopup.shopType);
            // CloseButton removes the shop, and BackButton leaves the editor for the harbour,
            // ready for the next pass.
            run.Do("click CloseButton", "click BackButton");
        }
        // With 10 credits, none of the four purchases went through: balance, slot 0, word, flags
        // and hull are all as at the start.
        Assert.Equal(10, Status.TotalCredits);
        Assert.Equal(1f, SavedLook.bodyColor[0].b);
        Assert.Equal("SELVONEX", SavedLook.textBody[0].word);
        Assert.Equal(new[] { FlagsEnum.Selvonex }, SavedLook.ownedFlags);
        Assert.Equal(Color.white, HullColour(0));
    }

    [Fact]
    public void TheStatisticsShowTheCareerAndReachTheGameServices()
    {
        GameRun run = AtHarbour();
        // 6,250 XP shows as level 2 with 1,250 of 5,000 toward level 3. The bar scale is 1,250 /
        // 5,000 = 0.25.
        Status.TotalXP = 6250;
        Status.AllTimeCoins = 2500000;
        Status.AllTimeCredits = 321;
        // 1,234.4 shows as 1,234NM, whether the decimals are rounded or cut.
        Status.DistanceTraveled = 1234.4f;
        Status.JobsDone = 7;
        // TimeSpan(1, 2, 3, 0) is one day, two hours, three minutes and no seconds, shown in that
        // order as 01:02:03:0.
        Status.RealGameTime = new TimeSpan(1, 2, 3, 0);
        run.Do("click ProgressButton");
        string screen = run.Show();
        foreach (string line in new[] { "levelLeftText: LEVEL 2", "levelRightText: LEVEL 3", "xpToNextLevelText: 1,250 / 5,000",
            "xpPointsValueText: 6250", "coinsValueText: 2,500,000", "creditsValueText: 321", "distanceTraveledValueText: 1,234NM",
            "jobsDoneValueText: 7", "playTimeValueText: 01:02:03:0" })
        {
            Assert.Contains(line, screen);
        }
        Assert.Equal(0.25f, Popup.transform.Find("levelProgressBar").localScale.x);

        // Logged captures console output, so the three game-service calls are checked by their log
        // lines.
        string log = run.Logged("click ViewScoreButton", "click SubmitScoreButton", "click AchievementsButton");
        Assert.Contains("GameServices: leaderboards", log);
        // The all-time coin total goes to AllTimeEarnings, and the raw XP goes to LevelReached.
        Assert.Contains("GameServices: score 2500000 on AllTimeEarnings", log);
        Assert.Contains("GameServices: score 6250 on LevelReached", log);
        Assert.Contains("GameServices: achievements", log);
    }

    [Fact]
    public void TheMapShowsTheBoatTheRouteToTheDestinationAndThePortsAtSeaAndInTheHarbour()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob();
        string destination = Status.GetDestinationPort();
        // The map is opened twice: once from the radar at sea, once from the harbour's MapButton
        // via the pause button. The same checks hold for both.
        foreach (string[] open in new[] { new[] { "click RadarButton" }, new[] { "click CloseButton", "click PauseButton", "wait 3", "click MapButton" } })
        {
            run.Do(open);
            string screen = run.Show();
            Assert.Contains("popup MapPopup", screen);
            Assert.Contains("legendRows0/textDescription:  - YOUR SHIP\n", screen);
            Assert.Contains("legendRows1/textDescription:  - DESTINATION PORT\n", screen);
            Transform map = Popup.transform.Find("ZoomMap/ScrollRectMap");
            // One name tag per value of AllPorts.
            Assert.Equal(Enum.GetValues(typeof(AllPorts)).Length, map.GetComponentsInChildren<PortNameTag>().Length);
            Assert.Contains("ScrollRectMap/" + destination + "/", screen);
            Transform boat = map.Find("PlayerBoat");
            LineRenderer route = Popup.transform.Find("lineRenderer").GetComponent<LineRenderer>();
            // The route line runs from the boat to the destination port, in the map's local
            // coordinates.
            Assert.Equal(boat.localPosition, route.GetPosition(0));
            Assert.Equal(map.Find(destination).localPosition, route.GetPosition(1));
            // The map is offset by minus the boat's position, so the boat sits at the centre of
            // the view.
            Assert.Equal(-boat.localPosition, map.localPosition);
            // The first job was taken just after leaving Bari, so the boat is still within 50
            // units of it.
            Assert.True(Vector3.Distance(boat.localPosition, map.Find("Bari").localPosition) < 50f, boat.localPosition + " " + map.Find("Bari").localPosition);
        }
    }

    [Fact]
    public void TheMapZoomsBetweenItsLimitsAndScrollsUnderAFinger()
    {
        GameRun run = AtHarbour().Do("click MapButton");
        Transform zoom = Popup.transform.Find("ZoomMap"), map = zoom.Find("ScrollRectMap");
        // The map opens at a zoom of 1.5.
        Assert.Equal(1.5f, zoom.localScale.x);

        // Two fingers spreading 40 apart per frame for 30 frames grow the gap by 1,200. The zoom
        // stops at 2 rather than growing with the gap.
        Touch(run, new[] { new Vector2(900, 500), new Vector2(1000, 500) }, new[] { new Vector2(-20, 0), new Vector2(20, 0) }, 30);
        Assert.Equal(2f, zoom.localScale.x);
        // Pinching the fingers together for 30 frames stops the zoom at 1.
        Touch(run, new[] { new Vector2(100, 500), new Vector2(1800, 500) }, new[] { new Vector2(20, 0), new Vector2(-20, 0) }, 30);
        Assert.Equal(1f, zoom.localScale.x);

        Vector3 before = map.localPosition;
        // One finger dragging right moves the map right.
        Touch(run, new[] { new Vector2(900, 500) }, new[] { new Vector2(10, 0) }, 5);
        Assert.True(map.localPosition.x > before.x);
        // 60 frames of 100 each carry the map to its edge. Ten more frames must leave x unchanged,
        // showing the scroll is clamped.
        Touch(run, new[] { new Vector2(900, 500) }, new[] { new Vector2(100, 0) }, 60);
        float limit = map.localPosition.x;
        Touch(run, new[] { new Vector2(900, 500) }, new[] { new Vector2(100, 0) }, 10);
        Assert.Equal(limit, map.localPosition.x);
    }

    [Fact]
    public void AJobForAnotherCategoryLeadsToItsBuyScreenAndIsKeptWithTheNewShip()
    {
        // Thirty seconds at full engine reach the port's job board without taking a job. The coins
        // are set afterwards, before the Container job is tapped.
        GameRun run = GameRun.AtSea().Do("set Engines/MainEngine 1", "wait 30");
        Status.TotalCoins = 1000000;
        MissionInfo job = TapJobFor(run, BoatCategory.Container);
        Assert.Contains("popup ChangeBoatPopup", run.Show());
        // The tapped job is not active yet, because the current ship is of another category.
        Assert.False(Status.ActiveMission);

        run.Do("click YesButton", "wait 3");
        Assert.Contains("interface BuyBoatInterface", run.Show());
        Assert.Equal("Container_Ship_0", Ship.name);
        run.Do("click BuyCoinsBoatButton", "wait 2", "click BackButton", "wait 4");
        Assert.Contains("interface InGameInterface", run.Show());
        Assert.Equal(BoatName.Container_Ship_0, Status.SelectedBoat);
        Assert.True(Status.ActiveMission);
        // The job chosen before the purchase is activated after buying, with the destination port
        // of that job.
        Assert.Equal(job.portName.ToString(), Status.GetDestinationPort());
    }
}
