using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// A helicopter. One given ways flies them in turn, the last one over and over, facing its way when the
    /// way has nose set and the player when not, and shows its health on the heli bar. Without ways it is a
    /// helicopter the player flies.
    /// </summary>
    public class Helicopter : MonoBehaviour
    {
        [System.Serializable]
        public class HeliWay
        {
            public bool nose;
            public List<Transform> points;
        }

        public List<HeliWay> ways = new List<HeliWay>();
        public float speed = 15f;

        int way, point;
        VehicleHit vh;

        void Awake()
        {
            vh = GetComponent<VehicleHit>();
        }

        void Update()
        {
            if (ways.Count == 0)
                return;
            var bar = RepeatMissionManager.inst.heliBar;
            bar.SetActive(vh.health > 0);
            bar.GetComponentInChildren<Text>(true).text = "Helicopter " + Mathf.CeilToInt(vh.health);

            HeliWay w = ways[way];
            if (w.points.Count == 0)
                return;
            Vector3 target = w.points[point].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            Vector3 look = w.nose ? target : GameManager.instance.player.position;
            if ((look - transform.position).sqrMagnitude > 0.01f)
                transform.LookAt(look);
            if (transform.position == target && ++point == w.points.Count)
            {
                point = 0;
                if (way < ways.Count - 1)
                    way++;
            }
        }

        void OnDestroy()
        {
            if (ways.Count != 0 && RepeatMissionManager.inst)
                RepeatMissionManager.inst.heliBar.SetActive(false);
        }
    }
}
