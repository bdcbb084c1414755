using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A checkpoint of a car, helicopter or boat race: reached by the player's vehicle, it marks its own place
    /// in the running entry's list of reached points.
    /// </summary>
    public class MisPointTrig : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (!GameManager.instance.PlayerVehicle(other))
                return;
            var rmm = RepeatMissionManager.inst;
            int id = rmm.currentMission.missionID;
            switch (rmm.currentMission.repeatMission)
            {
                case RepeatMissions.CarPoints:
                    foreach (var m in rmm.missions_CarPoints)
                        if (m.ID == id) Mark(m.carpoints_points, m.mis_carpoints_points);
                    break;
                case RepeatMissions.HeliPoints:
                    foreach (var m in rmm.missions_HeliPoints)
                        if (m.ID == id) Mark(m.helic_points, m.mis_helic_points);
                    break;
                case RepeatMissions.Boat:
                    foreach (var m in rmm.missions_Boat)
                        if (m.ID == id) Mark(m.boat_points, m.mis_boat_points);
                    break;
            }
        }

        void Mark(GameObject[] points, List<bool> reached)
        {
            int i = System.Array.IndexOf(points, gameObject);
            if (i >= 0)
                reached[i] = true;
        }
    }
}
