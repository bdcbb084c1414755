/*
 * Scene references for car-theft missions: player and car start spots, target cars, a door
 * animator, a gate blocker, a trigger and the reward. DoorUp sets the animator bool "up" and hides
 * the gate blocker; DoorDown reverses both. The subclasses add bouncers with target positions, or
 * drivers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
    public class CarTheft
    {
        public int ID;

        public Transform cartheft_player_pos;
        public Transform cartheft_our_car_pos;

        public List<GameObject> cartheft_targets;

        public Animator cartheft_door;
        public GameObject cartheft_boxGate;
        public GameObject cartheft_trig;

        public int money;

        public void DoorUp()
        {
            cartheft_door.SetBool("up", true);
            cartheft_boxGate.SetActive(false);
        }

        public void DoorDown()
        {
            cartheft_door.SetBool("up", false);
            cartheft_boxGate.SetActive(true);
        }
    }


    [Serializable]
    public class CarTheftOnPoint : CarTheft
    {
        public List<GameObject> cartheft_bouncers;
        public List<TargetPos> cartheft_target_pos;
    }

    [Serializable]
    public class CarTheftUnderway : CarTheft
    {
        public List<GameObject> cartheft_drivers;
    }

}
