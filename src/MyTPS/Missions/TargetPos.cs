/*
 * Inspector placement data: a car spot with bouncer spots for theft missions, and a player tank
 * spot with enemy tank spots, each with a vision value.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace MyTPS.Missions
{
    [Serializable]
    public class TargetPos
    {
        public GameObject car_pos;
        public List<GameObject> bouncers_pos;
    }

    [Serializable]
    public class TanksPos
    {
        public GameObject plTank;
        public List<EnemyTank> enemyTanks;

        [Serializable]
        public class EnemyTank
        {
            public GameObject enemy_pos;
            public float vision;
        }
    }
}
