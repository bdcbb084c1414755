/*
 * Inspector data for a shooting range: weapon ID and its UI, a reward, and targets, each with move
 * speed, direction, lifetime and delay before the next.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    [Serializable]
    public class ShootingRange
    {
        public int ID;
        public int weaponID;
        public GameObject weaponUI;
        public List<TargetCreate> targets;
        public int money;
    }

    [Serializable]
    public class TargetCreate
    {
        public int ID;
        public float speedMove;
        public float direction;
        public float lifeTime;
        public float timeToNext;
    }
}
