/*
 * Drives the repeat-mission flow through scripted sessions: entering a start point, passing
 * checkpoints in the spawned vehicle, and checking the printed messages, analytics events, money
 * and positions. CarPointsRace and HeliPointsRace are shared scripts that finish a race, and tests
 * append shows or a second race to them. Count counts literal occurrences, so a test can demand
 * that something happened exactly once or twice.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Job 3 (the repeat-mission flow and the three races) and job 7 (boat driving).</summary>
public class RepeatMissionTests
{
    /// <summary>
    /// The 3-second waits cover the start countdown and the time for each checkpoint to register.
    /// The start and save points are shown mid-race, for the inactive lines that the test at the
    /// end compares against.
    /// </summary>
    const string CarPointsRace = @"
move Player StartCarPoints
wait 3
show StartBoat
show SavePoint1
move Car(Clone) CarPoint0
wait 3
move Car(Clone) CarPoint1
wait 3
move Car(Clone) CarPoint2
wait 3
";

    /// <summary>
    /// The helicopter legs use shorter waits than the car race; only the final wait is 2 seconds.
    /// </summary>
    const string HeliPointsRace = @"
move Player StartHeliPoints
wait 3
move Heli(Clone) HeliPoint0
wait 1
move Heli(Clone) HeliPoint1
wait 1
move Heli(Clone) HeliPoint2
wait 2
";

    static int Count(string output, string text)
    {
        // Regex.Escape makes the text match literally, so "1..." or "500$" are not read as
        // patterns. Matches do not overlap.
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void CarPointsInTimePaysAndPutsThePlayerBackAtTheEnd()
    {
        string output = Start.Run(CarPointsRace + @"
show Player
show StartBoat
show SavePoint1
show Car(Clone)
");
        Assert.Contains("MessageText: Time is limited, let's go!", output);
        Assert.Contains("MessageText: Last point, let's go!", output);
        Assert.Contains("analytics: mis_CarPoints_end", output);
        Assert.Contains("Mission complete, 500$", output);
        // The clock-out test ends with money at 1000 without a payout, so 1000 + 500 for this race
        // gives 1500.
        Assert.Equal(1500, Start.Last(output, "Money:"));
        Assert.Contains("Player active at (-130.00, 0.00, -80.00)", output);
        // The car is expected beside the Player's return spot, (-130, 0, -80), offset by (6, 0,
        // 4).
        Assert.Contains("Car(Clone) active at (-124.00, 0.00, -76.00)", output);
        // Start and save points are off for the race, and on again after it.
        Assert.True(output.IndexOf("StartBoat inactive") < output.IndexOf("StartBoat active"));
        Assert.True(output.IndexOf("SavePoint1 inactive") < output.IndexOf("SavePoint1 active"));
    }

    [Fact]
    public void CarPointsClockOutFailsOnceAndTheMissionCanStartAgain()
    {
        // A 36-second wait with no checkpoint driven lets the race clock run out. Leaving the
        // start point and entering it again checks that the mission can start a second time.
        string output = Start.Run(@"
move Player StartCarPoints
wait 36
show Managers
show CarPoint0
move Player 0 0 0
wait 0.5
move Player StartCarPoints
wait 3
");
        Assert.Contains("MessageText: 1...", output);
        Assert.Equal(1, Count(output, "MessageText: Mission failed"));
        Assert.Equal(1, Count(output, "analytics: mis_CarPoints_death"));
        // After the failure the mission's object and mark lists are expected to be empty, and the
        // first checkpoint switched off.
        Assert.Contains("missionObjects=[]", output);
        Assert.Contains("marks=[]", output);
        Assert.Contains("CarPoint0 inactive", output);
        Assert.Equal(2, Count(output, "analytics: mis_CarPoints_start"));
        // Money stays at 1000, so a failed run pays nothing.
        Assert.Equal(1000, Start.Last(output, "Money:"));
    }

    [Fact]
    public void CheckpointsCountOnlyInOrderAndEachAddsTenSeconds()
    {
        string output = Start.Run(@"
move Player StartCarPoints
wait 8
move Car(Clone) CarPoint1
wait 1
move Car(Clone) CarPoint0
wait 4
");
        // Point 1 is not out yet, so only point 0 counts; the clock then goes on from about 24 + 10.
        Assert.DoesNotContain("Last point", output);
        Assert.Contains("MessageText: New point, let's go!", output);
        // The substring starts at the first "New point", which the assertion just above guarantees
        // exists. The first countdown after it is parsed as the clock in seconds.
        int clock = int.Parse(Regex.Match(output.Substring(output.IndexOf("New point")), @"MessageText: (\d+)\.\.\.").Groups[1].Value);
        Assert.InRange(clock, 30, 33);
    }

    [Fact]
    public void FailedMissionRestartsFromCurrentMission()
    {
        // StartMission is called on the Managers object with currentMission as its argument, right
        // after the clock-out failure.
        string output = Start.Run(@"
move Player StartCarPoints
wait 36
call Managers RepeatMissionManager.StartMission currentMission
wait 3
show Player
");
        Assert.Equal(2, Count(output, "analytics: mis_CarPoints_start"));
        // A restarted mission is expected to seat the Player again in the spawned car.
        Assert.Contains("parent Seat0 root Car(Clone)", output);
    }

    [Fact]
    public void LaterMissionOfTheSessionSkipsTheFadeAndStillPays()
    {
        // The extra 3-second wait lets the car race finish before the Player walks into the
        // helicopter start.
        string output = Start.Run(CarPointsRace + "wait 3\n" + HeliPointsRace);
        string later = output.Substring(output.IndexOf("mis_HeliPoints_start"));
        // The search starts at the helicopter start event, so a BlackPanel shown for the first
        // mission does not count.
        Assert.DoesNotContain("shown BlackPanel", later);
        Assert.Contains("Mission complete, 600$", later);
    }

    [Fact]
    public void HeliPointsPaysAfterTheLastPoint()
    {
        string output = Start.Run(HeliPointsRace);
        Assert.Contains("MessageText: Higher and higher, let's go!", output);
        Assert.Contains("analytics: mis_HeliPoints_end", output);
        Assert.Contains("Mission complete, 600$", output);
    }

    [Fact]
    public void BoatRacePaysAndSendsItsOwnEndEvent()
    {
        string output = Start.Run(@"
move Player StartBoat
wait 3
move Boat(Clone) BoatPoint0
wait 3
move Boat(Clone) BoatPoint1
wait 3
move Boat(Clone) BoatPoint2
wait 3
");
        // The boat race sends mis_Boat_end and not the car race's end event, even though it runs
        // through the same flow.
        Assert.Contains("analytics: mis_Boat_end", output);
        Assert.DoesNotContain("mis_CarPoints_end", output);
        Assert.Contains("Mission complete, 550$", output);
    }

    [Fact]
    public void BoatBobsThrottlesReversesSteersAndBouncesOffThePier()
    {
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Boat Boat
wait 1
show Boat
wait 1
show Boat
hold W 3
show Boat
wait 6
show Boat
hold S 3
show Boat
hold HRight 2
show Boat
hold A 3
show Boat
show MainCamera
move Boat -40 0.3 596
hold HUp 0.3
show Boat
");
        // Captures x, y, z and the first two rotation angles; group 5 is the heading about the
        // vertical axis.
        var at = Regex.Matches(output, @"Boat active at \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\) rotation \((-?[\d.]+), (-?[\d.]+)");
        // Indexes are the order of the Boat show lines, 0 to 7; the second argument is the regex
        // group.
        System.Func<int, int, float> v = (i, g) => float.Parse(at[i].Groups[g].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal(8, at.Count);
        // The first two shows, a second apart with no input, must differ in height: the boat bobs.
        Assert.NotEqual(v(0, 2), v(1, 2));
        // Three seconds of W must gain more than 5 units of z over the previous show.
        Assert.True(v(2, 3) > v(1, 3) + 5, "throttle");
        Assert.True(v(4, 3) < v(3, 3), "reverse");
        Assert.InRange(v(5, 5), 10, 180);
        // The heading is checked for going past 360 back into the upper range, or for simply going
        // down.
        Assert.True(v(6, 5) > 180 || v(6, 5) < v(5, 5), "steered back");
        Assert.Contains("CameraMove: boat=Boat", output);
        // The Boat is placed at z = 596 and pushed forward briefly; ending below 596 means the
        // pier pushed it back.
        Assert.True(v(7, 3) < 596, "bounced back off the pier");
    }
}
