using System;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Health of a person or of the player. deathEvent is raised once on death, with true when the player
    /// died; the player's death goes to PlayerManager.Death.
    /// </summary>
    public class StatesManager : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float health;
        public bool dead;
        public Action<bool> deathEvent;

        void OnEnable()
        {
            health = maxHealth;
            dead = false;
        }

        /// <summary>
        /// fire sets a person who lives through the hit on fire, silent shows the player no blood. Neither flag
        /// has an evident meaning in the callers; these are the smallest that fit them.
        /// </summary>
        public void ExplosionHit(float damage, bool fire, bool silent)
        {
            if (dead)
                return;
            health -= damage;
            bool player = CompareTag("GG");
            if (player && !silent)
            {
                var blood = FindObjectOfType<BloodScreen>();
                if (blood) blood.Blood();
            }
            var ai = GetComponent<AIManager>();
            if (health > 0)
            {
                if (ai && fire) ai.ChangeAIState(AIStates.onFire);
                else if (ai) ai.Frighten();
                return;
            }
            dead = true;
            if (deathEvent != null)
                deathEvent(player);
            if (player)
                PlayerManager.inst.Death();
        }

        /// <summary>
        /// A person the car the player drives runs into is knocked down.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            Transform car = GameManager.instance.player.root;
            var vc = car.GetComponent<VehicleControl>();
            if (!CompareTag("GG") && collision.transform.root == car && vc && vc.lastPosition != car.position)
                ExplosionHit(maxHealth, false, false);
        }
    }
}
