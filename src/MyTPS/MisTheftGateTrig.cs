using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The gate of a car-theft mission: the stolen car driving in raises RepeatMissionManager.trig.
    /// </summary>
    public class MisTheftGateTrig : MonoBehaviour
    {
        public Transform car;

        void OnTriggerEnter(Collider other)
        {
            if (car && other.transform.root == car)
                RepeatMissionManager.inst.trig = true;
        }
    }
}
