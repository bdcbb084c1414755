/*
 * Declares the shared named constants of the MyTPS namespace: lanes, vehicle and AI state steps,
 * weapon kinds, mission and pool ids, and one grenade struct; every enum member has an explicit
 * integer value, so int casts stay fixed.
 */
using UnityEngine;
namespace MyTPS
{
    /// <summary>
    /// Numbering starts at 1, so an unset WayMove is 0 and matches no named lane.
    /// </summary>
    public enum WayMove
    {
        Center = 1,
        Right = 2,
        Left = 3
    }

    public enum BoatState
    {
        Idle = 0,
        Up = 1,
        Run = 2,
        Down = 3,
        Stop = 4
    }

    /// <summary>
    /// As with WayMove, a default value of 0 is none of Go, Wait or Stop.
    /// </summary>
    public enum TrafficMode
    {
        Go = 1,
        Wait = 2,
        Stop = 3
    }

    public enum CharState
    {
        normal = 0,
        onAir = 1,
        car = 2
    }

    /// <summary>
    /// Both fields start at 0 when unset, and assignment copies the struct.
    /// </summary>
    public struct GrenadeDescription
    {
        public float Gravity;
        public float Duration;
    }

    public enum VehicleType
    {
        None = 0,
        Taxi = 1,
        Cargo = 2
    }

    public enum VehicleStatus
    {
        EmptyOff = 0, //没占有，没油
        EmptyOn = 1,  //没占有，启动
        AI = 2,       //占有，启动
        Player = 3    //玩家，启动
    }

    public enum AIStates
    {
        stay = 0,
        walk = 1,   
        run = 2,
        fight = 3,
        shoot = 4,
        inCar = 5,
        onFire = 6,
        walkAway = 7,
        mission = 8,
        taxi = 9
    }

    /// <summary>
    /// ToCar is -1, leaving Idle at 0 as the default; steps 0 to 7 share names and numbers with
    /// PlayerCarStatus, so an int cast between them keeps the step.
    /// </summary>
    public enum AITaxi
    {
        ToCar = -1,
        Idle = 0,
        OpenDoor = 1,
        inCar = 2,
        RollDoor = 3,
        Sit = 4,
        OutCar = 5,
        CloseDoor = 6,
        Dead = 7
    }

    /// <summary>
    /// Names overlap WeaponType but numbers differ, such as pistol 0 here and 1 there, so a plain
    /// cast changes the weapon.
    /// </summary>
    public enum TireWeapon
    {
        pistol = 0,
        ak47 = 1,
        sniper = 2,
        vulkan = 3
    }

    public enum WeaponType
    {
        melee = 0,
        pistol = 1,
        rifle = 2,
        minigun = 3,
        rocket = 4,
        flame = 5
    }

    public enum PlayerCarStatus
    {
        Idle = 0,
        OpenDoor = 1,
        inCar = 2,
        RollDoor = 3,
        Sit = 4,
        OutCar = 5,
        CloseDoor = 6,
        Dead = 7
    }

    /// <summary>
    /// InHeli, not Idle, is 0, so an unset value reads as in the helicopter; tank and boat statuses
    /// use the same layout.
    /// </summary>
    public enum PlayerHeliStatus
    {
        InHeli = 0,
        Idle = 1,
        OutHeli = 2,
        Dead = 3
    }

    public enum PlayerTankStatus
    {
        inTank = 0,
        Idle = 1,
        OutTank = 2,
        Dead = 3
    }

    public enum PlayerBikeStatus
    {
        Idle = 0,
        GettingOn = 1,
        Sit = 2,
        GettingOff = 3,
        Dead = 4
    }

    public enum PlayerBoatStatus
    {
        inBoat = 0,
        Idle = 1,
        OutBoat = 2,
        Dead = 3
    }

    /// <summary>
    /// The repeat missions of RepeatMissionManager; None while no mission has started.
    /// </summary>
    public enum RepeatMissions
    {
        None = 0,
        CarPoints = 1,
        CarTheftOnPoint = 2,
        CarTheftUnderway = 3,
        ShootingRange = 4,
        KillingBandits = 5,
        RPG = 6,
        Sniper = 7,
        HeliPoints = 8,
        Trailer = 9,
        Carmageddon = 10,
        BattleHelic = 11,
        Tanks = 12,
        NightClub = 13,
        Boat = 14
    }

    /// <summary>
    /// Values 0, 1, 2 match the Vector3 indexer order x, y, z.
    /// </summary>
    public enum RotateAxe
    {
        X = 0,
        Y = 1,
        Z = 2
    }

    /// <summary>
    /// The pools of PoolerForAI: the town's people and the arena's people.
    /// </summary>
    public enum PoolObjs
    {
        humans = 0,
        arena = 1
    }

}
