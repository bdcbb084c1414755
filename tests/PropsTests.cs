/*
 * Runs scripted sessions through Start.Run and checks the printed log for world props, motion
 * scripts, map areas, the blood screen, analytics parameters and the IK example. Each test passes
 * a script of commands (move, wait, show, call, set, click) and asserts on the lines the run
 * prints: "Name active at (x, y, z) rotation (...)" lines, component dumps, and "refused: no
 * object Name", which the tests read as the object being gone. Position pulls the numbers out of
 * such a line, so that motion can be checked by ranges instead of exact text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 9, 10, 11 and 12: world props, motion and looks, analytics, IKExample.</summary>
public class PropsTests
{
    static Vector Position(string output, string name, int nth = 0)
    {
        // Regex.Escape lets names such as "Sparks(Clone)" match literally, and "(?:in)?" also
        // accepts inactive objects. Indexing with nth picks the nth printed line for that name,
        // and throws when there are fewer, which fails the test.
        var m = Regex.Matches(output, Regex.Escape(name) + @" (?:in)?active at \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\) rotation \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)")[nth];
        // The invariant culture makes "2.50" parse with a dot as the decimal mark on any machine
        // locale.
        Func<int, float> g = i => float.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture);
        return new Vector { x = g(1), y = g(2), z = g(3), rx = g(4), ry = g(5), rz = g(6) };
    }

    /// <summary>
    /// Groups 1 to 3 are the position and 4 to 6 the rotation angles, in the order the regex
    /// captures them.
    /// </summary>
    struct Vector
    {
        public float x, y, z, rx, ry, rz;
    }

    [Fact]
    public void WaterDrownsThePlayerDestroysAVehicleAndThrowsOutWhoIsGettingIn()
    {
        // The Player is dropped below the water surface, then the Taxi, and then the Player again.
        string output = Start.Run(@"
move Player 0 -2 700
wait 0.2
show Player
call Player DriveVehicle.FastIn Car Taxi
move Taxi 0 -1 600
wait 0.2
show Player
show Taxi
move Player 0 -1 600
wait 0.2
show Player
");
        Assert.Contains("analytics: death_from_water", output);
        // The Player, dropped at (0, -2, 700), is expected to be put back at the origin after the
        // water death.
        Assert.Contains("Player active at (0.00, 0.00, 0.00)", output);
        // While the Player is getting into the Taxi, the Taxi is sunk, so the Player is expected
        // to stay at (-2, -1, 600), beside it and not inside it.
        Assert.Contains("Player active at (-2.00, -1.00, 600.00)", output);
        Assert.Contains("refused: no object Taxi", output);
        Assert.Contains("Player active at (0.00, -1.00, 600.00)", output);
    }

    [Fact]
    public void BoxBrokenByAVehicleFailsTheRunningJob()
    {
        // The job is started with the Player already in the Taxi, and the Taxi is then driven into
        // the Box half a second later.
        string output = Start.Run(@"
call Player DriveVehicle.FastIn Car Taxi
click BtnStartMission
wait 0.5
move Taxi Box
wait 0.2
show Box
call Player DriveVehicle.FastIn Car Taxi
");
        Assert.Contains("MessageText: Mission canceled", output);
        Assert.Contains("refused: no object Box", output);
        // A clock that reads 0:29 shows that the job had run for under a second when it was
        // canceled.
        Assert.Contains("MissionTimer: 0:29", output);
    }

    [Fact]
    public void TreesAndPropsFallToAVehicleAndGo()
    {
        string output = Start.Run(@"
move Truck Tree
move Taxi Lamp
wait 0.2
show Tree
show Sparks(Clone)
wait 6
show Tree
show Lamp
");
        // The Tree's collider, printed as disabled, shows that it has fallen. After 6 more seconds
        // the Tree and the Lamp are expected to be gone.
        Assert.Contains("CapsuleCollider: center=(0.00, 3.00, 0.00) radius=0.5 height=6 enabled=False", output);
        Assert.Contains("Sparks(Clone) active at (80.00, 1.00, 30.00)", output);
        Assert.Contains("refused: no object Tree", output);
        Assert.Contains("refused: no object Lamp", output);
    }

    [Fact]
    public void MapAreasBlockAndColliders()
    {
        string output = Start.Run(@"
move Player 1600 0 0
wait 0.1
show Player
move Player 0 0 1000
wait 0.1
show Player
show House1
move Player 100 0 100
wait 0.1
show House1
move Player 100 0 140
wait 0.1
show House1
show House2
move Player 0 0 0
wait 0.1
show House1
show TrashBag1
show Hover
");
        // The move to x = 1600 is expected to end at 1500 and the move to z = 1000 at 650, so the
        // map is expected to stop the Player at its edges.
        Assert.Contains("Player active at (1500.00, 0.00, 0.00)", output);
        Assert.Contains("Player active at (0.00, 0.00, 650.00)", output);
        // Five matches are expected, one for each show of House1 or House2 in script order, each
        // giving its enabled flag.
        var house = Regex.Matches(output, @"BoxCollider: center=\(0.00, 3.00, 0.00\) size=\(10.00, 6.00, 10.00\) enabled=(\w+)");
        // From Area1 into Area2 turns House1's collider off and House2's on.
        Assert.Equal("False True False True False", string.Join(" ", house.Select(m => m.Groups[1].Value)));
        Assert.Contains("MeshCollider: convex=False enabled=False", output);
        Assert.Contains("Hover active at (90.00, 0.50, 30.00)", output);
    }

    [Fact]
    public void MotionScriptsMoveTheirObjects()
    {
        string output = Start.Run(@"
wait 1
show Arrow
show ArrowWiggle
show Rotor
show Balloon
show Plane
move Walker -130 0 70
wait 10
show Balloon
show Plane
show Walker
show Looker
show ExplosionZone
");
        // Ranges are used instead of exact values, because after 1 second of motion the numbers
        // depend on frame timing.
        var arrow = Position(output, "Arrow");
        Assert.InRange(arrow.ry, 85, 95);
        Assert.InRange(arrow.y, 2.5f, 3f);
        Assert.InRange(Position(output, "ArrowWiggle").y, 0.73f, 1.03f);
        Assert.InRange(Position(output, "Rotor").ry, 85, 95);
        // Either the Balloon or the Plane must have moved along z between its first show and the
        // show 10 seconds later.
        Assert.True(Position(output, "Balloon", 0).z != Position(output, "Balloon", 1).z || Position(output, "Plane", 0).z != Position(output, "Plane", 1).z, "a flight");
        Assert.Contains("Walker active at (-130.00, 0.00, 60.00)", output);
        Assert.Contains("lookAtWeight=1 lookAtPosition=(0.00, 10.00, -10.00)", output);
        Assert.Contains("Material(_Center=(-170.00, 0.00, 60.00, 0.00), _Radius=4)", output);
    }

    [Fact]
    public void ChangeParentCarriesItsObjectsAndOnesAddedLater()
    {
        string output = Start.Run(@"
move Platform -150 5 60
wait 0.1
show Passenger1
show Passenger2
call Carrier ChangeParent.AddObject Passenger2
move Platform -150 10 60
wait 0.1
show Passenger2
");
        // Passenger1 starts under Carrier and is expected to have moved with the Platform to
        // (-150, 5, 60), plus its own offset.
        Assert.Contains("Passenger1 active at (-149.00, 6.00, 60.00) rotation (0.00, 0.00, 0.00) parent Carrier", output);
        Assert.Contains("Passenger2 active at (-151.00, 6.00, 60.00) rotation (0.00, 0.00, 0.00) parent Platform", output);
        // Once AddObject has run, Passenger2 is under Carrier and rises by the same 5 as the
        // Platform, from y = 6 to y = 11.
        Assert.Contains("Passenger2 active at (-151.00, 11.00, 60.00) rotation (0.00, 0.00, 0.00) parent Carrier", output);
    }

    [Fact]
    public void CarMagAreaCreatesAGridOnceAndClearsIt()
    {
        string output = Start.Run(@"
set MagArea CarMagArea.create true
wait 0.1
show MagArea
set MagArea CarMagArea.create true
wait 0.1
show MagArea
set MagArea CarMagArea.clear true
wait 0.1
show MagArea
");
        var children = Regex.Matches(output, @"MagArea active .* children (\d+)");
        // Expected counts are 5 after the first create, still 5 after a second create (no new
        // grid), and 1 after clear.
        Assert.Equal("5 5 1", children[0].Groups[1].Value + " " + children[1].Groups[1].Value + " " + children[2].Groups[1].Value);
        // Both flags must have been reset after they were handled, or the next set would not
        // register as a new request.
        Assert.Contains("create=False clear=False", output);
    }

    [Fact]
    public void BloodScreenShowsWhenThePlayerIsHurt()
    {
        string output = Start.Run(@"
show BloodScreen
call Player StatesManager.ExplosionHit 10 false false
wait 0.1
show BloodScreen
wait 1
show BloodScreen
");
        // Three readings, taken before the hit, 0.1 s after it and about a second later, must show
        // the screen rising and then fading.
        var alpha = Regex.Matches(output, @"CanvasGroup: alpha=([\d.]+)");
        Assert.Equal("0", alpha[0].Groups[1].Value);
        Assert.True(float.Parse(alpha[1].Groups[1].Value) > 0.5f);
        Assert.True(float.Parse(alpha[2].Groups[1].Value) < 0.15f);
    }

    [Fact]
    public void AnalyticsParameterBuilderBuildsAndRefusesADuplicateKey()
    {
        // Add returns the builder, so calls chain; a duplicate key is tried again later by seeding
        // a new builder with the built data.
        var built = new AnalyticsParameterBuilder().Add(AnalyticsEvent.MIS_Boat_END, 1).Add("money", 550).Build();
        Assert.Equal(550, built["money"]);
        Assert.Equal("mis_Boat_end", AnalyticsEvent.MIS_Boat_END);
        Assert.Throws<ArgumentException>(() => new AnalyticsParameterBuilder(built).Add("money", 1));
    }

    [Fact]
    public void IKExampleSpawnsItsPersonOnAMission()
    {
        // The script is written inline, with "\n" separating the commands.
        string output = Start.Run("wait 0.1\nshow IKPerson(Clone)\n");
        Assert.Contains("IKPerson(Clone) active at (-180.00, 0.00, 60.00)", output);
        Assert.Contains("aiState=mission", output);
    }
}
