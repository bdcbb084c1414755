using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The way a mission person walks, point by point. A person at the end of its way has escaped: it counts as
    /// resolved without a hit and leaves the mission.
    /// </summary>
    public class AIMovepoint : MonoBehaviour
    {
        public List<Transform> points = new List<Transform>();

        int next;
        AIManager ai;

        void Awake()
        {
            ai = GetComponent<AIManager>();
        }

        void Update()
        {
            if (ai.aiState != AIStates.mission || next >= points.Count || !ai.MoveTo(points[next].position))
                return;
            if (++next < points.Count)
                return;
            var rmm = RepeatMissionManager.inst;
            rmm.counter++;
            Minimap.inst.RemoveObject(transform);
            rmm.DelMisObj(gameObject);
        }
    }
}
