/*
 * Runs the vehicle missions by script. Each test goes to a mission start, waits for the mission's
 * objects, then enters, moves or hits them and checks the messages, object state and pay the
 * output shows. Clones with the same name are picked by a [n] suffix, and names starting with @
 * are used as they stand. Positions are read back from "active at" lines with a regex, so two
 * shows of one object can be compared to tell whether it moved.
 */
using Xunit;

/// <summary>Job 3 for CarTheftOnPoint, CarTheftUnderway, Trailer, Carmageddon, BattleHelic and Tanks.</summary>
public class VehicleMissionTests
{
    [Fact]
    public void CarTheftOnPointTakesTheKeyFromTheGuardOpensTheGarageAndPaysAtTheGate()
    {
        // The first FastIn is refused with the locked message and leaves the player without a
        // parent. Killing @DropKey drops a key, which the player picks up by moving onto it, and
        // only then can the car be entered and driven to the gate.
        string output = Start.Run(@"
move Player StartCarTheftOnPoint
wait 3
call Player DriveVehicle.FastIn Car TheftCar(Clone)
wait 0.5
show Player
call @DropKey StatesManager.ExplosionHit 999 false false
wait 0.5
move Player Key(Clone)
wait 0.5
call Player DriveVehicle.FastIn Car TheftCar(Clone)
wait 0.5
show GarageDoor1
move TheftCar(Clone) TheftGate1
wait 1
show GarageDoor1
");
        Assert.Contains("MessageText: The car is locked, take the keys", output);
        Assert.Contains("parent none root Player", output);
        // Compares positions in the output: the completion message has to come after the keys
        // message.
        Assert.True(output.IndexOf("Mission complete") > output.IndexOf("You have the keys"), "paid only after the key");
        // GarageDoor1 is shown before and after the drive to the gate, with its up bool true the
        // first time and false the second.
        Assert.Contains("bools={up=True}", output);
        Assert.Contains("bools={up=False}", output);
        Assert.Contains("analytics: mis_CarTheftOnPoint_end", output);
        Assert.Contains("Mission complete, 700$", output);
    }

    [Fact]
    public void CarTheftUnderwayCatchesTheDrivenCarAndPaysAtTheGate()
    {
        // The car is shown twice, a second apart, before the player takes it, and twice more
        // after.
        string output = Start.Run(@"
move Player StartCarTheftUnderway
wait 3
show TheftCar(Clone)
wait 1
show TheftCar(Clone)
call Player DriveVehicle.FastIn Car TheftCar(Clone)
wait 1
show TheftCar(Clone)
wait 1
show TheftCar(Clone)
move TheftCar(Clone) TheftGate2
wait 1
");
        Assert.Contains("MessageText: Catch up and steal the car", output);
        var at = System.Text.RegularExpressions.Regex.Matches(output, @"TheftCar\(Clone\) active at (\([^)]*\))");
        // Before the theft the two positions differ, so the car is being driven.
        Assert.NotEqual(at[0].Groups[1].Value, at[1].Groups[1].Value);
        // Stolen: its driver is out, and it moves no more on its own.
        Assert.Equal(at[2].Groups[1].Value, at[3].Groups[1].Value);
        Assert.Contains("analytics: mis_CarTheftUnderway_end", output);
        Assert.Contains("Mission complete, 800$", output);
    }

    [Fact]
    public void TrailerIsHookedThenDelivered()
    {
        // Moving the truck onto the first trailer clone hooks it, seen as the trailer's parent.
        // Moving onto the [2] clone then delivers it.
        string output = Start.Run(@"
move Player StartTrailer
wait 3
call Player DriveVehicle.FastIn Car TrailerTruck(Clone)
move TrailerTruck(Clone) Trailer(Clone)
wait 1
show Trailer(Clone)
move TrailerTruck(Clone) Trailer(Clone)[2]
wait 2
");
        Assert.Contains("MessageText: Deliver the trailer to point", output);
        Assert.Contains("parent TrailerTruck(Clone)", output);
        Assert.Contains("Mission complete, 650$", output);
    }

    [Fact]
    public void CarmageddonPaysThirtyForEachKnockOutOfThePlayersCar()
    {
        // The arena car runs over a man and is moved far away. One car is then hit by the arena
        // car, one by Player, and one with null as the source. Later the arena car takes 50 damage
        // and is driven onto the heal pickup, and the 90-second wait runs the arena clock out.
        string output = Start.Run(@"
move Player StartCarmageddon
wait 3
move ArenaCar(Clone) ArenaMan(Clone)
wait 1
move ArenaCar(Clone) -700 0 -700
call Car(Clone) VehicleHit.HitVehicle 100 ArenaCar(Clone) false false
call Car(Clone)[2] VehicleHit.HitVehicle 100 Player false false
wait 1
call Car(Clone) VehicleHit.HitVehicle 100 null false false
show Managers
wait 29
call ArenaCar(Clone) VehicleHit.HitVehicle 50 null false false
move ArenaCar(Clone) CarHeal(Clone)
wait 1
show ArenaCar(Clone)
wait 90
show VehicleHud
");
        // The arena clock is caught both near its start and near its end.
        Assert.Contains("ArenaTime: 1:59", output);
        Assert.Contains("ArenaTime: 0:09", output);
        // A person run over, a car rammed out by the player's car and one shot by the player count; a car
        // destroyed by nobody does not.
        string start = output.Substring(0, output.IndexOf("> call ArenaCar(Clone)"));
        Assert.Contains("ArenaHits: Hits: 03", start);
        Assert.DoesNotContain("ArenaHits: Hits: 04", start);
        Assert.Contains("MessageText: Car repaired", output);
        // After the repair the car reports 400 of 400.
        Assert.Contains("hp=400 health=400", output);
        // Pay is thirty for each hit on the last hits readout, so 3 hits would give 90$.
        Assert.Equal(30 * Start.Last(output, "ArenaHits: Hits:"), Start.Last(output, "Mission complete,"));
        // Once the arena ends the vehicle HUD is hidden, and the exit button is never offered.
        Assert.Contains("hidden VehicleHud", output);
        Assert.DoesNotContain("shown OutVeh", output);
    }

    [Fact]
    public void BattleHelicShowsItsHealthAndPaysWhenDestroyed()
    {
        // The heli is shown twice, a second apart, to prove it moves. Then hits of 40 and 70 take
        // the bar from 100 to 60 and destroy it, which hides the bar and pays 1000$.
        string output = Start.Run(@"
move Player StartBattleHelic
wait 3
show Heli(Clone)
wait 1
show Heli(Clone)
call Heli(Clone) VehicleHit.HitVehicle 40 Player false false
wait 1
call Heli(Clone) VehicleHit.HitVehicle 70 Player false false
wait 3
");
        var at = System.Text.RegularExpressions.Regex.Matches(output, @"Heli\(Clone\) active at (\([^)]*\))");
        Assert.NotEqual(at[0].Groups[1].Value, at[1].Groups[1].Value);
        Assert.Contains("HeliHealth: Helicopter 100", output);
        Assert.Contains("HeliHealth: Helicopter 60", output);
        Assert.Contains("hidden HeliBar", output);
        Assert.Contains("Mission complete, 1000$", output);
    }

    [Fact]
    public void TanksFireAtThePlayerAndPayOnceEveryEnemyTankIsDestroyed()
    {
        string output = Start.Run(@"
move Player StartTanks
wait 8
show Tank(Clone)
show OutTank
call @AITank VehicleHit.HitVehicle 200 Player false false
wait 2
show Managers
call @AITank VehicleHit.HitVehicle 200 Player false false
wait 3
");
        Assert.Contains("shown TankHud", output);
        Assert.Contains("OutTank inactive", output);
        // Only the output before the OutTank show is read. The player's tank health printed there
        // is expected to be below 200.
        Assert.True(Start.Field(output.Substring(0, output.IndexOf("> show OutTank")), "health") < 200, "the enemy tanks fired");
        Assert.Contains("Mission complete, 1200$", output);
    }
}
