using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The Carmageddon heal kit: the player's car driving over it gets its full health back.
    /// </summary>
    public class CarHealKit : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            Transform car = GameManager.instance.PlayerVehicle(other);
            if (!car)
                return;
            var vh = car.GetComponent<VehicleHit>();
            if (vh)
                vh.health = vh.hp;
            PlayerManager.inst.TextMessage(2, "Car repaired", true);
            RepeatMissionManager.inst.DelMisObj(gameObject);
        }
    }
}
