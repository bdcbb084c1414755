/*
 * Inspector data for a sniper mission with routes, targets, wave count and spots. Way, shared with
 * the bandit and RPG missions, pairs path points with enemy positions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    [Serializable]
    public class Sniper
    {
        public int ID;

        public List<Way> sniper_ways;
        public List<GameObject> sniper_targets;

        public int waves;

        public Transform sniper_player_pos;
        public Transform sniper_end_player_pos;
        public Transform sniper_end_car_pos;
    }

    [Serializable]
    public class Way
    {
        public List<GameObject> points;
        public List<GameObject> pos_enemies;
    }
}
