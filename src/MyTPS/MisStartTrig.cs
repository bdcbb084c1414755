using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A repeat mission's start point in the world: the player walking in starts that mission.
    /// </summary>
    public class MisStartTrig : MonoBehaviour
    {
        public RepeatMissions mission;
        public int ID;

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("GG") && !RepeatMissionManager.inst.missionOn)
                RepeatMissionManager.inst.StartMission(mission, ID);
        }
    }
}
