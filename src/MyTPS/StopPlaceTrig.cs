using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On the taxi and cargo marker: reports the player's car coming in and leaving to MissionController.
    /// </summary>
    public class StopPlaceTrig : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            Transform car = GameManager.instance.PlayerVehicle(other);
            if (car)
                MissionController.inst.PlayerCarInPlace(car);
        }

        void OnTriggerExit(Collider other)
        {
            if (GameManager.instance.PlayerVehicle(other))
                MissionController.inst.PlayerOutOfPlace();
        }
    }
}
