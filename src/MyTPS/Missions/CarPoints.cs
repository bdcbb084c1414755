using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    /// <summary>
    /// Setup data for one repeat car-points mission; money is the reward.
    /// </summary>
    [Serializable]
    public class CarPoints
    {
        public int ID;

        public GameObject carpoints_car;

        public Transform carpoints_car_pos;
        public Transform carpoints_player_pos;
        public Transform carpoints_our_car_pos;

        public GameObject[] carpoints_points;
        /// <summary>
        /// Hidden in the Inspector and filled at runtime with one flag per entry in
        /// carpoints_points, raised by MisPointTrig when that point is reached.
        /// </summary>
        [HideInInspector]
        public List<bool> mis_carpoints_points;

        public int money;
    }

}
