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
            Transform player = GameManager.instance.player;
            if (player.root == player || other.transform.root != player.root)
                return;
            var vh = player.root.GetComponent<VehicleHit>();
            if (vh)
                vh.health = vh.hp;
            PlayerManager.inst.TextMessage(2, "Car repaired", true);
            RepeatMissionManager.inst.DelMisObj(gameObject);
        }
    }
}
