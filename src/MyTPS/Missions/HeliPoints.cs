using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    /// <summary>
    /// Setup for one repeat helicopter checkpoint mission.
    /// </summary>
    [Serializable]
    public class HeliPoints
    {
        public int ID;

        public GameObject helic;

        public Transform helic_pos;
        public Transform helic_player_pos;
        public Transform helic_our_car_pos;

        public GameObject[] helic_points;
        /// <summary>
        /// Hidden runtime list, one flag per entry in helic_points, raised when that point is reached.
        /// </summary>
        [HideInInspector]
        public List<bool> mis_helic_points;

        public int money;
    }

}
