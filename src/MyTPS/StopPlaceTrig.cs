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
            Transform car = PlayerCar(other);
            if (car)
                MissionController.inst.PlayerCarInPlace(car);
        }

        void OnTriggerExit(Collider other)
        {
            if (PlayerCar(other))
                MissionController.inst.PlayerOutOfPlace();
        }

        static Transform PlayerCar(Collider other)
        {
            Transform player = GameManager.instance.player;
            return player.root != player && other.transform.root == player.root ? player.root : null;
        }
    }
}
