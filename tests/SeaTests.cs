/*
 * Tests for sailing: the start port, keyboard driving, the job board, docking, the speed boost,
 * cameras, radar, the day clock, refuel and repair points, and the SOS tow. The Boat and
 * DistanceTo helpers look up the boat through the LevelManager singleton on each call. Tests often
 * move the boat or set fuel, life or money directly, then let game time pass with "wait" before
 * checking. SailInto places the boat relative to fixed Bari objects, so it only fits spots in that
 * harbour.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SeaTests
{
    private static GameStatusTracker Status { get { return GameRun.Game.GameStatus; } }
    /// <summary>
    /// Fetched on every access, so it follows whichever boat the current level holds.
    /// </summary>
    private static Transform Boat { get { return LevelManager.Instance.GetBoatTransform(); } }

    private static float DistanceTo(string port)
    {
        // Measures to the port's parking transform. Enum.Parse throws on a name that is not an
        // AllPorts member.
        return Vector3.Distance(Boat.position, LevelManager.Instance.GetParkingTransform((AllPorts)Enum.Parse(typeof(AllPorts), port)).position);
    }

    [Fact]
    public void ANewGameStartsAtSeaAtTheChosenPort()
    {
        GameRun run = GameRun.AtSea("Athens");

        Assert.Contains("interface InGameInterface", run.Show());
        Assert.Equal("Athens", Status.GetCurrentPort());
        // The boat starts within 400 units of the Athens parking and more than 1000 units from
        // Bari's.
        Assert.True(DistanceTo("Athens") < 400f);
        Assert.True(DistanceTo("Bari") > 1000f);
    }

    [Fact]
    public void HeldKeysMoveTheBoatTurnItAndBurnFuel()
    {
        GameRun run = GameRun.AtSea(input: InputOptions.Keyboard);
        Vector3 start = Boat.position;
        float heading = Boat.eulerAngles.y, fuel = LevelManager.Instance.boatEngine.GetBoatFuel();

        // Shift raises the throttle, eight seconds of driving follow, and then the left arrow
        // turns the boat.
        run.Do("key LeftShift 1", "wait 8", "key LeftArrow 3");

        Assert.True(Vector3.Distance(start, Boat.position) > 10f);
        // DeltaAngle wraps around: from 350 to 10 degrees it gives 20, not -340.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, Boat.eulerAngles.y)) > 5f);
        Assert.True(LevelManager.Instance.boatEngine.GetBoatFuel() < fuel);
        string screen = run.Show();
        // The trailing newline rejects only a value of exactly 0, so a line such as "SpeedText:
        // 0.4" still passes.
        Assert.DoesNotContain("SpeedText: 0\n", screen);
        Assert.DoesNotContain("Engines/MainEngine/Rpm: 0\n", screen);
        // "Fuel = 0.9" matches any value starting 0.9, such as 0.93.
        Assert.Contains("Fuel = 0.9", screen);
        Assert.Contains("Damage = 1", screen);

        // D raises the back engine and does not steer: the bridge wheel stays centred.
        run.Do("key D 1");
        Transform wheel = Boat.GetComponentsInChildren<Transform>().First(t => t.name == "BridgeWheel");
        // DeltaAngle maps 359.96 to -0.04. Precision 1 then rounds both values to one decimal
        // place before comparing.
        Assert.Equal(0f, Mathf.DeltaAngle(0f, wheel.localEulerAngles.z), 1);
        Assert.True(LevelManager.Instance.boatEngine.GetBoatBackEngineRPM() != 0f);
    }

    [Fact]
    public void TheJobBoardOpensAtTheSelectMissionPointAndTheJobTakenIsSaved()
    {
        // Thirty seconds at full main engine reach the select-mission point, where the job board
        // opens.
        GameRun run = GameRun.AtSea().Do("set Engines/MainEngine 1", "wait 30");
        Assert.Contains("popup SelectMissionPopup", run.Show());

        run.Do("click PortButton");
        string destination = Status.GetDestinationPort();
        Assert.True(Status.ActiveMission);

        // The active job and its destination survive a reload.
        run.Restart();
        Assert.True(Status.ActiveMission);
        Assert.Equal(destination, Status.GetDestinationPort());
    }

    [Fact]
    public void DockingAtTheDestinationAndDroppingTheAnchorCompletesTheJob()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob();
        int coins = Status.TotalCoins, credits = Status.TotalCredits, xp = Status.TotalXP;
        // SkipToDestination puts the boat near the destination, and three seconds later the
        // docking popup shows.
        LevelManager.Instance.SkipToDestination();
        run.Do("wait 3");
        Assert.Contains("popup DockingModePopup", run.Show());

        // The wait after the engines stop lets the boat settle. The six seconds after the anchor
        // let the completion popup come up.
        run.Do("click CaptainModeButton", "set Engines/FrontEngine 1", "set Engines/BackEngine 1", "wait 4",
            "set Engines/FrontEngine 0", "set Engines/BackEngine 0", "wait 3", "click AncoraButton", "wait 6");
        Assert.Contains("popup LevelCompletePopup", run.Show());

        run.Do("click ContinueButton", "wait 2");
        Assert.True(Status.TotalCoins > coins);
        Assert.True(Status.TotalCredits > credits);
        Assert.True(Status.TotalXP > xp);
        Assert.False(Status.ActiveMission);

        // The next job, from this port's board: its anchor stays off until the boat is on that job's spot.
        Boat.position = GameObject.Find(Status.GetCurrentPort() + "_SelectMissionSpot").transform.position;
        // The boat sails off for 5 s before anchoring, so the anchor is dropped away from the new
        // job's spot and must not complete it.
        run.Do("wait 3", "click PortButton", "set Engines/MainEngine 1", "wait 5", "click AncoraButton", "wait 6");
        Assert.True(Status.ActiveMission);
        Assert.DoesNotContain("popup LevelCompletePopup", run.Show());
    }

    [Fact]
    public void AWatchedVideoGivesTheSpeedBoostFree()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob().Do("set Engines/MainEngine 1", "wait 20");
        int credits = Status.TotalCredits;

        run.Do("click SpeedBoostButton", "click VideoRewardButton");
        Assert.DoesNotContain("popup SpeedBoostPopup", run.Show());
        Assert.True(SpeedBoostManager.Instance.HasSpeedBoost);
        Assert.Equal(credits, Status.TotalCredits);
    }

    [Fact]
    public void ABoughtSpeedBoostSpeedsTheTrip()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob().Do("set Engines/MainEngine 1", "wait 20");
        string destination = Status.GetDestinationPort();
        // The baseline is the distance closed in 10 s without a boost. The boost has to beat 1.5
        // times that: a plain 100 units requires more than 150.
        float before = DistanceTo(destination);
        run.Do("wait 10");
        float plain = before - DistanceTo(destination);

        // The first click opens the boost popup, the second buys the boost with credits, and the
        // third click is expected to start it.
        run.Do("click SpeedBoostButton", "click BuyCreditsButton", "click SpeedBoostButton");
        Assert.True(SpeedBoostManager.Instance.IsActive());
        before = DistanceTo(destination);
        run.Do("wait 10");
        Assert.True(before - DistanceTo(destination) > 1.5f * plain);
    }

    [Fact]
    public void TheCameraButtonCyclesTheBoatsCameras()
    {
        GameRun run = GameRun.AtSea();
        int first = LevelManager.Instance.GetIntCameraNumber();

        run.Do("click Buttons/CameraButton");
        Assert.Contains("CameraNumberText: " + (first + 1), run.Show());
        // Four clicks in all bring the camera number back to where it started.
        run.Do("click Buttons/CameraButton", "click Buttons/CameraButton", "click Buttons/CameraButton");
        Assert.Equal(first, LevelManager.Instance.GetIntCameraNumber());
    }

    [Fact]
    public void TheRadarShowsTheDestinationsDistanceAndZooms()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob();
        string destination = Status.GetDestinationPort();
        Assert.Contains("Radar/DistanceText: " + destination + ": ", run.Show());

        Transform zoom = GameRun.Game.AssetsLoader.GetCurrentInterface().transform.Find("Radar/RadarMask/ZoomMap");
        run.Do("click ZoomInButton");
        Assert.Equal(1.5f, zoom.localScale.x);
        run.Do("click ZoomOutButton", "click ZoomOutButton");
        Assert.Equal(0.5f, zoom.localScale.x);
    }

    [Fact]
    public void TheGameClockTurnsDayToNight()
    {
        GameRun run = new GameRun().Do("click NewGameButton");
        // Every one-time screen is marked as seen, so none of them opens over the port map or the
        // sea.
        foreach (ShowOneTime item in Enum.GetValues(typeof(ShowOneTime)))
        {
            Status.MarkAsSeen(item);
        }
        // The clock is set to 14 h before the port is chosen.
        Status.GameTime = TimeSpan.FromHours(14);
        run.Do("click Bari", "wait 3");
        Light sun = GameObject.Find("Game_Directional_Light(Clone)").GetComponent<Light>();
        float day = sun.color.r + sun.color.g + sun.color.b;

        run.Do("wait 180");
        LevelManager.Instance.SaveCheckpoint();
        // The hour is taken as (6 + TotalHours) % 24. For example, 16 total hours gives 22, which
        // passes the 20.5 check.
        Assert.True((6 + Status.GameTime.TotalHours) % 24 > 20.5, "hour " + (6 + Status.GameTime.TotalHours) % 24);
        // The sun's colour, summed over red, green and blue, must fall below half of its daytime
        // sum.
        Assert.True(sun.color.r + sun.color.g + sun.color.b < day / 2f, "day " + day + " night " + (sun.color.r + sun.color.g + sun.color.b));
    }

    /// <summary>Puts the boat in the harbour 20 units before the spot, facing it from the harbour entrance, and sails in slowly.</summary>
    private static void SailInto(GameRun run, string spot)
    {
        Transform target = GameObject.Find(spot).transform;
        // The direction runs from Bari's select-mission spot to the target. The boat is placed 20
        // units back along it, facing the target, and sails in at half throttle for 20 s before
        // stopping.
        Vector3 along = (target.position - GameObject.Find("Bari_SelectMissionSpot").transform.position).normalized;
        Boat.position = target.position - along * 20f;
        Boat.rotation = Quaternion.LookRotation(along);
        run.Do("set Engines/MainEngine 0.5", "wait 20", "set Engines/MainEngine 0");
    }

    [Fact]
    public void TheRefuelPointSellsFuel()
    {
        GameRun run = GameRun.AtSea();
        Status.TotalCoins = 100000;
        // 400 fuel is below MaxFuel, and 100000 coins are given so the refuel can be paid.
        FuelManager.Instance.Fuel = 400;
        SailInto(run, "Bari_FuelSpot");
        Assert.Contains("popup RefuelPopup", run.Show());

        run.Do("click RefuelButton");
        // Precision 0 compares the values rounded to whole numbers.
        Assert.Equal(FuelManager.Instance.MaxFuel, FuelManager.Instance.Fuel, 0);
        Assert.True(Status.TotalCoins < 100000);
    }

    [Fact]
    public void TheRepairPointRepairsTheHull()
    {
        GameRun run = GameRun.AtSea();
        Status.TotalCoins = 1000000;
        // Life 40 leaves the hull short of MaxLife, and the coins are set to cover the repair.
        DamageManager.Instance.Life = 40;
        SailInto(run, "Bari_RepairSpot");
        Assert.Contains("popup RepairPopup", run.Show());

        run.Do("click RepairButton");
        Assert.Equal(DamageManager.Instance.MaxLife, DamageManager.Instance.Life, 0);
        Assert.True(Status.TotalCoins < 1000000);
    }

    [Fact]
    public void AnSOSTowsABoatOutOfFuelToTheNearestPort()
    {
        GameRun run = GameRun.AtSea().TakeFirstJob().Do("set Engines/MainEngine 1", "wait 20");
        Status.TotalCoins = 60000;
        // A warning already up does not cut the failure message short: it stays its 5 s.
        InGameInterface.TriggerShowTextEvent("SHALLOW WATER", 100, false);
        run.Do("wait 3");
        FuelManager.Instance.Fuel = 0;
        run.Do("wait 4");
        // Four seconds after the fuel runs out, the failure message is shown and the message box
        // sits at y 300.
        Assert.Contains("OUT OF FUEL", run.Show());
        Assert.Equal(300f, GameRun.Game.AssetsLoader.GetCurrentInterface().transform.Find("MessageBox").localPosition.y, 1);

        run.Do("click MessageBox/SosButton", "click SOSButton", "wait 2");
        // Going from 60000 to 10000 coins means the tow cost 50000, the same price the SOS label
        // shows in MoneyTests.
        Assert.Equal(10000, Status.TotalCoins);
        Assert.True(FuelManager.Instance.Fuel > 0);
        Assert.True(DistanceTo(Status.GetCurrentPort()) < 300f);
    }
}
