using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// An enemy tank: it turns to the player within vision metres and fires every fireRate seconds.
    /// </summary>
    public class AITank : MonoBehaviour
    {
        public float vision;
        public float fireRate = 3f;
        public float damage = 20f;

        float t;

        public void Init(float vision)
        {
            this.vision = vision;
            t = fireRate;
        }

        void Update()
        {
            Transform player = GameManager.instance.player;
            Vector3 to = player.position - transform.position;
            to.y = 0;
            if (to.magnitude > vision)
                return;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(to), Time.deltaTime * 2f);
            t -= Time.deltaTime;
            if (t > 0)
                return;
            t = fireRate;
            AIManager.Fire(player, damage, transform);
        }
    }
}
