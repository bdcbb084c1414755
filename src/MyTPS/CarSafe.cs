using System.Collections.Generic;
using UnityEngine;
using MyTPS.Missions;

namespace MyTPS
{
    /// <summary>
    /// The car to steal in a car-theft mission, with that mission's ID. While a guard holds its key it is
    /// locked; the player getting in opens the mission's garage.
    /// </summary>
    public class CarSafe : MonoBehaviour
    {
        public int ID;
        public bool locked;

        public void PlayerIn()
        {
            var rmm = RepeatMissionManager.inst;
            IEnumerable<CarTheft> missions = new CarTheft[0];
            if (rmm.currentMission.repeatMission == RepeatMissions.CarTheftOnPoint)
                missions = rmm.missions_CarTheft;
            else if (rmm.currentMission.repeatMission == RepeatMissions.CarTheftUnderway)
                missions = rmm.missions_CarTheft_Way;
            foreach (var m in missions)
                if (m.ID == ID)
                    m.DoorUp();
        }
    }
}
