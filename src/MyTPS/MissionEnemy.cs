using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Marks a bandit that fights on its own: it shoots at the player who comes within vision. A bandit
    /// put into a car as a driver loses it.
    /// </summary>
    public class MissionEnemy : MonoBehaviour
    {
        public float vision = 25f;

        void Update()
        {
            var ai = GetComponent<AIManager>();
            Transform player = GameManager.instance.player;
            if (ai.aiState == AIStates.mission && (player.position - transform.position).sqrMagnitude < vision * vision)
            {
                ai.target = player;
                ai.ChangeAIState(AIStates.shoot);
            }
        }
    }
}
