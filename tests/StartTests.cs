/*
 * Checks that a bare run builds the scene: starting money of 1000$, the player at the origin, and
 * the DriveVehicle component in the player's printout.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartBuildsTheSceneAndPrintsAnObject()
    {
        string output = Start.Run("wait 1\nshow Player\n");
        Assert.Contains("Money: 1000$", output);
        Assert.Contains("Player active at (0.00, 0.00, 0.00)", output);
        Assert.Contains("DriveVehicle:", output);
    }
}
