using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The player's animation set for the weapon in hand: none, pistols, light (rifles) or heavy (RPG).
    /// </summary>
    public class AnimationWeapon : MonoBehaviour
    {
        public string set = "Unarmed";

        Animator anim;

        void Awake()
        {
            anim = GetComponent<Animator>();
        }

        /// <summary>
        /// The armed stance, whatever the set.
        /// </summary>
        public void WeaponType()
        {
            anim.SetBool("Armed", true);
        }

        public void Pistols()
        {
            Set("Pistols");
        }

        public void Light()
        {
            Set("Light");
        }

        public void Heavy()
        {
            Set("Heavy");
        }

        public void ReInit()
        {
            anim.SetBool("Armed", false);
            Set("Unarmed");
        }

        void Set(string s)
        {
            anim.SetBool(set, false);
            set = s;
            anim.SetBool(set, true);
        }
    }
}
