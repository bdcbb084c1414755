using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The player's character: the weapon in hand (0 is none) and the root that carries it.
    /// </summary>
    public class PlayerCharacter : MonoBehaviour
    {
        public int currentWeapon;

        /// <summary>
        /// The player, or the vehicle the player sits in.
        /// </summary>
        public Transform root { get { return transform.root; } }

        public void EquipRuntimeWeapon(int weaponID)
        {
            currentWeapon = weaponID;
        }
    }
}
