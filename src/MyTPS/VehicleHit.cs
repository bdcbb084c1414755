using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A vehicle's health. Hits take it down and at none the vehicle blows up with whoever sits in it; two
    /// vehicles that run into each other both take ramDamage.
    /// </summary>
    public class VehicleHit : MonoBehaviour
    {
        public float hp = 100f;
        public float health;
        public float ramDamage = 25f;
        public AudioClip crash;

        bool exploded;
        Transform lastAttacker;

        void OnEnable()
        {
            health = hp;
        }

        /// <summary>
        /// explode blows the vehicle up whatever its health, silent plays no crash sound. Neither flag has an
        /// evident meaning in the callers; these are the smallest that fit them.
        /// </summary>
        public void HitVehicle(float damage, Transform attacker, bool explode, bool silent)
        {
            if (exploded)
                return;
            lastAttacker = attacker;
            health -= explode ? health : damage;
            if (!silent && crash)
                AudioManager.inst.InstSource(crash, transform.position);
            if (health <= 0)
                Explode();
        }

        void Explode()
        {
            exploded = true;
            var player = GameManager.instance.player;
            bool players = player.root == transform;
            if (players)
                player.GetComponent<DriveVehicle>().FastOut();
            foreach (var sm in GetComponentsInChildren<StatesManager>())
                sm.ExplosionHit(999, false, true);

            var rmm = RepeatMissionManager.inst;
            if (rmm.missionOn && rmm.missionObjects.Contains(gameObject))
            {
                switch (rmm.currentMission.repeatMission)
                {
                    case RepeatMissions.RPG:
                        // An RPG target destroyed is a hit, and resolves its wave.
                        rmm.hits++;
                        rmm.trig = true;
                        rmm.counter++;
                        break;
                    case RepeatMissions.Carmageddon:
                        // Only an enemy car the player knocks out is an arena hit.
                        if (!players && lastAttacker && lastAttacker.root == player.root)
                        {
                            rmm.counter++;
                            rmm.GiveCarToArena();
                        }
                        break;
                    case RepeatMissions.BattleHelic:
                        rmm.trig = true;
                        break;
                    case RepeatMissions.Tanks:
                        if (GetComponent<AITank>())
                            rmm.counter++;
                        break;
                }
            }
            Destroy(gameObject);
            if (players)
                player.GetComponent<StatesManager>().ExplosionHit(999, false, false);
        }

        void OnCollisionEnter(Collision collision)
        {
            Transform other = collision.transform.root;
            if (other != transform && other.GetComponent<VehicleHit>())
                HitVehicle(ramDamage, other, false, true);
        }
    }
}
