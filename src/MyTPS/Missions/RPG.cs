/*
 * Inspector data for an RPG mission: routes, targets, drivers, wave count and start and end spots;
 * it carries no reward field.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    [Serializable]
    public class RPG
    {
        public int ID;

        public List<Way> rpg_ways;
        public List<GameObject> rpg_targets;
        public List<GameObject> rpg_drivers;

        public int waves;

        public Transform rpg_player_pos;
        public Transform rpg_end_player_pos;
        public Transform rpg_end_car_pos;
    }
}
