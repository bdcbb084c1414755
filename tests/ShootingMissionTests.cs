/*
 * Drives the shooting missions through command scripts run by Start.Run and checks the printed
 * output for messages, pay, analytics events, music clips and object state. Each run gets a new
 * prefs file, so money starts from the same amount and no saved state passes between tests. Range
 * builds the shooting-range script so that only the number of hits varies between the tests that
 * use it.
 */
using System.Text;
using Xunit;

/// <summary>Job 3 for ShootingRange, Sniper, RPG, KillingBandits and NightClub, with TargetAI (job 10).</summary>
public class ShootingMissionTests
{
    /// <summary>The range with the pistol taken, each of the first hits of the ten targets landing as it rises.</summary>
    static string Range(int hits)
    {
        // Walks the player into the range start, takes the first weapon and waits before the
        // targets begin. RangeWaitsForTheWeaponToBeTaken expects that without this click no
        // countdown is printed.
        var script = new StringBuilder("move Player StartShootingRange\nwait 4\nclick Weapon1\nwait 6\n");
        // There are ten two-second slots, one per target. The first slots up to hits get a Hit
        // call on a target clone and then the wait; the rest only wait. So Range(8) makes eight
        // hit slots followed by two empty ones.
        for (int i = 0; i < 10; i++)
            script.Append(i < hits ? "call TargetTire(Clone) TargetAI.Hit\nwait 2\n" : "wait 2\n");
        // The trailing wait lets the mission finish before the player is printed, so the weapon
        // reset can be read from the output.
        script.Append("wait 8\nshow Player\n");
        return Start.Run(script.ToString());
    }

    [Fact]
    public void RangeWithEightOfTenHitsPaysInFull()
    {
        string output = Range(8);
        Assert.Contains("MessageText: Take pistol and get ready", output);
        Assert.Contains("MessageText: 8 hits in the target from 10", output);
        // Eight of ten is expected to pay 300$. Afterwards the player is back on weapon 0 with the
        // Unarmed set.
        Assert.Contains("Mission complete, 300$", output);
        Assert.Contains("currentWeapon=0", output);
        Assert.Contains("set=\"Unarmed\"", output);
    }

    [Fact]
    public void RangePaysByHitTiers()
    {
        // Fewer hits land in lower tiers: five hits pay 200$ and two hits pay 100$.
        Assert.Contains("Mission complete, 200$", Range(5));
        Assert.Contains("Mission complete, 100$", Range(2));
    }

    [Fact]
    public void RangeWaitsForTheWeaponToBeTaken()
    {
        // Nothing clicks Weapon1, so after twenty seconds the weapon is still offered and no
        // countdown text has been printed.
        string output = Start.Run("move Player StartShootingRange\nwait 20\n");
        Assert.Contains("hidden Weapon1", output);
        Assert.DoesNotContain("3...", output);
    }

    [Fact]
    public void SniperPaysAHundredAHitAndWaitsForTheEscapedTarget()
    {
        // Two targets die to 999-point hits, the second one picked by the [2] suffix. The long
        // waits afterwards give the remaining target time to escape, and the manager dump between
        // them shows the counter.
        string output = Start.Run(@"
move Player StartSniper
wait 4
click Weapon15
wait 0.5
call SniperTarget(Clone) StatesManager.ExplosionHit 999 false false
wait 3
call SniperTarget(Clone)[2] StatesManager.ExplosionHit 999 false false
wait 20
show Managers
wait 20
");
        // A separate short run checks only that the sniper start puts the player in the Light set,
        // with no weapon click at all.
        Assert.Contains("set=\"Light\"", Start.Run("move Player StartSniper\nwait 4\nshow Player\n"));
        Assert.Contains("counter=2", output);
        Assert.Contains("analytics: mis_Sniper_end", output);
        // Two kills at a hundred each give 200$.
        Assert.Contains("Mission complete, 200$", output);
    }

    [Fact]
    public void WoundedSniperTargetGoesBackToItsWayAndEscapes()
    {
        // A 50-point hit wounds but does not kill. The sixty-second wait gives the target time to
        // go back to its way and escape, so the mission pays nothing.
        string output = Start.Run(@"
move Player StartSniper
wait 4
click Weapon15
wait 3
call SniperTarget(Clone) StatesManager.ExplosionHit 50 false false
wait 60
");
        Assert.Contains("Mission complete, 0$", output);
    }

    [Fact]
    public void RpgPaysAHundredAHitAndAHitEndsItsWave()
    {
        // Each hit is a 100-point HitVehicle call credited to Player. The show three seconds after
        // the first hit catches the next car already out, and three hits at a hundred each give
        // 300$.
        string output = Start.Run(@"
move Player StartRPG
wait 4
click Weapon18
wait 1
call Car(Clone) VehicleHit.HitVehicle 100 Player false false
wait 3
show Car(Clone)
wait 8
call Car(Clone) VehicleHit.HitVehicle 100 Player false false
wait 11
call Car(Clone) VehicleHit.HitVehicle 100 Player false false
wait 5
");
        // The second car is out within three seconds of the first hit, not after the wave's ten.
        Assert.Contains("Car(Clone) active", output);
        Assert.Contains("Mission complete, 300$", output);
    }

    [Fact]
    public void KillingBanditsPaysOnceEveryBanditIsDown()
    {
        // Three bandits are killed one by one, with a manager dump taken before the third kill,
        // and then a car is hit. The dump's hits=2 counter=5 records two kills out of five
        // bandits.
        string output = Start.Run(@"
move Player StartKillingBandits
wait 3
call Bandit(Clone) StatesManager.ExplosionHit 999 false false
wait 6
call Bandit(Clone)[1] StatesManager.ExplosionHit 999 false false
wait 3
show Managers
call Bandit(Clone)[2] StatesManager.ExplosionHit 999 false false
wait 6
call Car(Clone) VehicleHit.HitVehicle 100 Player false false
wait 5
");
        // The pair's wave ends at its first kill, and the car wave is out: five bandits, two down.
        Assert.Contains("hits=2 counter=5", output);
        Assert.Contains("analytics: mis_KillingBandits_end", output);
        // The expected pay for the whole run is 900$, printed with the end analytics event.
        Assert.Contains("Mission complete, 900$", output);
    }

    [Fact]
    public void NightClubPaysAndTurnsTheClubMusicOff()
    {
        // A bandit and a dancer die in the same instant, and the second bandit three seconds
        // later. The managers are shown before and after, so the music clip can be read at both
        // points.
        string output = Start.Run(@"
move Player StartNightClub
wait 3
show Managers
call Bandit(Clone) StatesManager.ExplosionHit 999 false false
call Dancer(Clone) StatesManager.ExplosionHit 999 false false
wait 3
call Bandit(Clone)[2] StatesManager.ExplosionHit 999 false false
wait 3
show Managers
");
        // While the mission runs, the club clip is the one playing.
        Assert.Contains("clip=club", output);
        // A dancer is no bandit: the mission ends only with the second bandit.
        Assert.True(output.IndexOf("Mission complete, 750$") > output.IndexOf("> call Bandit(Clone)[2]"));
        // Only the output after the first completion message is searched, so the city clip has to
        // come back after the pay.
        Assert.Contains("clip=city", output.Substring(output.IndexOf("Mission complete")));
    }

    [Fact]
    public void BanditKillingThePlayerFailsTheMission()
    {
        // Nobody is shot, so over forty seconds the bandits kill the player. The output shows the
        // death event and the failure message, the player moved to a fixed point, and the bandits
        // gone, so showing one is refused.
        string output = Start.Run(@"
move Player StartKillingBandits
wait 40
show Player
show Bandit(Clone)
");
        Assert.Contains("analytics: mis_KillingBandits_death", output);
        Assert.Contains("MessageText: Mission failed", output);
        Assert.Contains("Player active at (30.00, 0.00, -80.00)", output);
        Assert.Contains("refused: no object Bandit(Clone)", output);
    }
}
