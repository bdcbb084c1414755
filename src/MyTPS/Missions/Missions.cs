/*
 * Plain data holders for several mission kinds: each serializable class groups an ID with scene
 * objects, spawn transforms and, in all but Carmageddon, a money value. CurrentMission pairs a
 * RepeatMissions value and mission ID with player and car transforms.
 */
using System;
using System.Collections.Generic;
using MyTPS;
using UnityEngine;


namespace MyTPS.Missions
{
    /// <summary>
    /// Serializable lets Unity store these public fields as a nested block on a serialized
    /// component, so they are set in the inspector.
    /// </summary>
    [Serializable]
    public class Carmageddon
    {
        public int ID;

        public GameObject props;
        public List<GameObject> cars;
        public List<GameObject> drivers;
        public List<GameObject> points;
        public List<GameObject> startPoints;
        public List<GameObject> people;
        public Transform end_player_pos;
        public Transform end_car_pos;
    }

    [Serializable]
    public class BattleHelic
    {
        public int ID;

        public GameObject helic;
        public GameObject props;
        public List<GameObject> points;
        public Transform player_pos;
        public Transform end_player_pos;
        public Transform end_car_pos;

        public int money;
    }

    [Serializable]
    public class TankVsTanks
    {
        public int ID;

        public GameObject tank;
        public List<TanksPos> tanks_pos;
        public Transform end_player_pos;
        public Transform end_car_pos;

        public int money;
    }

    [Serializable]
    public class NightClub
    {
        public int ID;

        public GameObject nightClub;
        public List<GameObject> dancers;
        public List<Transform> dancers_pos;
        public List<GameObject> bandits;
        public List<Transform> bandits_pos;

        public Transform player_pos;
        public Transform end_player_pos;
        public Transform end_car_pos;

        public int money;
    }

    [Serializable]
    public class Boat
    {
        public int ID;

        public GameObject boatRoad;
        public GameObject boat;
        public Transform boat_pos;

        public Transform end_player_pos;
        public Transform end_car_pos;

        public GameObject[] boat_points;

        /// <summary>
        /// HideInInspector hides this list from the inspector, but Unity still serializes it, so
        /// its values come from code or saved data.
        /// </summary>
        [HideInInspector]
        public List<bool> mis_boat_points;

        public int money;
    }

    /// <summary>
    /// Without Serializable, Unity neither saves nor shows this class as a component field, so its
    /// values exist only at runtime.
    /// </summary>
    public class CurrentMission
    {
        public RepeatMissions repeatMission;
        public int missionID;
        public Transform playerPos;
        public Transform carPos;
    }
}
