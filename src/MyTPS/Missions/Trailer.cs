/*
 * Inspector data for a trailer mission: player and car spots, the trailer and its car, one start
 * and several possible end spots, and reward.
 */
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    [Serializable]
    public class Trailer
    {
        public int ID;

        public Transform trailer_player_pos;
        public Transform trailer_our_car_pos;

        public GameObject trailer;
        public GameObject trailer_car;

        public Transform trailer_pos_start;

        public Transform[] trailer_pos_end;

        public int money;
    }
}
