/*
 * Runs the taxi and cargo jobs through scripts that enter a vehicle with FastIn, start the job,
 * move to the marker and confirm with BtnAction, then checks messages, timers, pay and money. Pay
 * is compared with the printed distance field times 1.5, cast to int, rather than with a fixed
 * sum. TaxiToPickup is the shared prefix that gets the passenger aboard, and several tests append
 * their own steps to it.
 */
using Xunit;

/// <summary>Jobs 1, 2 and 8: taxi and cargo jobs, the navigation arrow and the route ribbon.</summary>
public class TaxiCargoTests
{
    /// <summary>
    /// Enters the taxi, starts the job, moves to the marker and presses the action button. The
    /// five-second wait gives the passenger time to take the seat.
    /// </summary>
    const string TaxiToPickup = @"
call Player DriveVehicle.FastIn Car Taxi
wait 0.5
click BtnStartMission
wait 1
move Taxi StopPlace
wait 1
click BtnAction
wait 5
";

    [Fact]
    public void TaxiJobPaysOneAndAHalfADistanceUnitAndWaitsFifteenSeconds()
    {
        string output = Start.Run(TaxiToPickup + @"
show @Passenger
show MissionTaxi
move Taxi StopPlace
wait 1
click BtnAction
wait 2
call Player DriveVehicle.FastIn Car Taxi
wait 0.5
");
        Assert.Contains("taxi_start", output);
        Assert.Contains("parent Seat1 root Taxi", output);
        // Pay is the last printed distance times 1.5, cast to int so any fraction is dropped.
        // Money is then 1000$, the start of a fresh run, plus that pay.
        int pay = (int)(Start.Field(output, "distance") * 1.5f);
        Assert.Equal(pay, Start.Last(output, "Mission complete,"));
        Assert.Equal(1000 + pay, Start.Last(output, "Money:"));
        Assert.Contains("taxi_complete", output);
        Assert.Contains("achievement: TAXI_ACHIEVEMENT_ID", output);
        Assert.Contains("ad: MainMenu", output);
        // After the drop-off the output shows the mission timer at 0:12.
        Assert.Contains("MissionTimer: 0:12", output);
    }

    [Fact]
    public void CargoJobLoadsTheCrateAndPaysForTheDistance()
    {
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Truck
click BtnStartMission
wait 1
show Crate(Clone)
move Truck StopPlace
wait 1
click BtnAction
wait 1
show Crate(Clone)
show MissionCargo
move Truck StopPlace
wait 1
click BtnAction
wait 1
");
        Assert.Contains("MessageText: Take the cargo", output);
        Assert.Contains("Crate(Clone) active", output);
        Assert.Contains("Crate(Clone) inactive", output);
        int pay = (int)(Start.Field(output, "distance") * 1.5f);
        Assert.Equal(pay, Start.Last(output, "Mission complete,"));
        Assert.Equal(1000 + pay, Start.Last(output, "Money:"));
        Assert.Contains("cargo_complete", output);
    }

    [Fact]
    public void PayIsTruncated()
    {
        string output = Start.Run(TaxiToPickup + @"
move Taxi StopPlace
wait 1
set MissionTaxi MissionTaxi.distance 200.9
click BtnAction
");
        Assert.Contains("Mission complete, 301$", output);
    }

    [Fact]
    public void PoliceStarsRefuseTheStart()
    {
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Taxi
set Managers PoliceManager.stars 1
click BtnStartMission
wait 1
");
        Assert.Contains("Lose your police tail", output);
        Assert.DoesNotContain("taxi_start", output);
    }

    [Fact]
    public void LeavingTheTaxiCancelsTheJob()
    {
        string output = Start.Run(TaxiToPickup + @"
show Seat1
click OutVeh
wait 1
show Seat1
call Player DriveVehicle.FastIn Car Taxi
wait 0.5
");
        Assert.Contains("MessageText: Mission canceled", output);
        Assert.Contains("parent Taxi root Taxi children 1", output);
        Assert.Contains("parent Taxi root Taxi children 0", output);
        // Only the output after the last call is searched, so the start button has to be offered
        // again once the player is back in the taxi.
        Assert.Contains("shown BtnStartMission", output.Substring(output.LastIndexOf("> call")));
        Assert.DoesNotContain("Mission complete", output);
    }

    [Fact]
    public void KilledPassengerFailsTheJobWithAThirtySecondWaitShownAsMinutesAndSeconds()
    {
        // A 999-point hit kills the passenger. About 21 seconds later, the timer is expected to
        // read 0:09 of the wait.
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Taxi
click BtnStartMission
wait 1
call @Passenger StatesManager.ExplosionHit 999 false false
wait 20.6
call Player DriveVehicle.FastIn Car Taxi
wait 0.5
");
        Assert.Contains("MessageText: Mission canceled", output);
        Assert.Contains("MissionTimer: 0:09", output);
    }

    [Fact]
    public void FrightenedPassengerRunsAndFailsTheJob()
    {
        // A 10-point hit frightens the passenger instead of killing. The passenger runs, the job
        // is canceled, and a second later the timer shows 0:29.
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Taxi
click BtnStartMission
wait 1
call @Passenger StatesManager.ExplosionHit 10 false false
wait 1
call Player DriveVehicle.FastIn Car Taxi
wait 0.5
");
        Assert.Contains("MessageText: Mission canceled", output);
        Assert.Contains("MissionTimer: 0:29", output);
    }

    [Fact]
    public void ArrowAndRibbonLeadToTheMarker()
    {
        // Before the move the meters readout has two or more digits; on the marker it reads 03. A
        // straight ribbon is a single quad: 4 vertices and 2 triangles.
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Taxi
click BtnStartMission
wait 1
show StopPlace
show RouteLine
show NavArrow
move Taxi StopPlace
wait 0.5
");
        Assert.Matches(@"Meters: \d\d+ m", output);
        Assert.Contains("Meters: 03 m", output);
        Assert.Contains("sharedMesh=Mesh(4 vertices, 2 triangles)", output);
        Assert.Contains("target=StopPlace", output);
    }

    [Fact]
    public void RibbonGoesAroundAHouseInTheWay()
    {
        // From (100, 0, 85) the ribbon has 6 vertices and 4 triangles, one quad more than the
        // straight case. The route follower stands at that point with setDest false.
        string output = Start.Run(TaxiToPickup + @"
move Taxi 100 0 85
wait 1
show RouteLine
show RouteFollower
");
        Assert.Contains("sharedMesh=Mesh(6 vertices, 4 triangles)", output);
        Assert.Contains("RouteFollower active at (100.00, 0.00, 85.00)", output);
        Assert.Contains("setDest=False", output);
    }
}
