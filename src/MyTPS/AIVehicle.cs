using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A car driven by its AI driver: along the road nodes, or along missionPoints at misForSpeed once
    /// missionMove is set. It moves only while a living AI sits in the driver's seat.
    /// </summary>
    public class AIVehicle : MonoBehaviour
    {
        public VehicleType vehicleType;
        public float speed = 8f;

        [HideInInspector] public WayMove wayMove;
        /// <summary>
        /// "NextPoint" follows the nodes' nextNode, "PreviousPoint" their previousNode on two-way roads.
        /// </summary>
        [HideInInspector] public string myStatue;
        [HideInInspector] public Transform currentNode, nextNode, lastNode;
        [HideInInspector] public float misForSpeed;
        [HideInInspector] public int currentPoint;
        [HideInInspector] public bool missionMove, agression;
        [HideInInspector] public List<Transform> missionPoints = new List<Transform>();

        bool driving;

        /// <summary>
        /// Starts driving with the nodes set; a mission route is set after it.
        /// </summary>
        public void Init()
        {
            driving = true;
            missionMove = false;
            currentPoint = 0;
            missionPoints.Clear();
        }

        void Update()
        {
            if (!driving || !Driver())
                return;
            Transform target = missionMove ? (currentPoint < missionPoints.Count ? missionPoints[currentPoint] : null) : nextNode;
            if (!target)
                return;
            Vector3 to = new Vector3(target.position.x, transform.position.y, target.position.z);
            if ((to - transform.position).sqrMagnitude > 0.01f)
                transform.LookAt(to);
            transform.position = Vector3.MoveTowards(transform.position, to, (missionMove ? misForSpeed : speed) * Time.deltaTime);
            if ((to - transform.position).sqrMagnitude < 0.25f)
                Arrived();
        }

        bool Driver()
        {
            foreach (Transform t in GetComponent<CarComponents>().sitPoint[0])
            {
                var ai = t.GetComponent<AIManager>();
                if (ai && !ai.getOut && !t.GetComponent<StatesManager>().dead)
                    return true;
            }
            return false;
        }

        void Arrived()
        {
            if (!missionMove)
            {
                var node = nextNode.GetComponent<Node>();
                lastNode = currentNode;
                currentNode = nextNode;
                nextNode = myStatue == "PreviousPoint" && node.mode == "TwoWay" ? node.previousNode : node.nextNode;
                return;
            }
            if (++currentPoint < missionPoints.Count)
                return;

            var rmm = RepeatMissionManager.inst;
            if (agression)
            {
                // Bandits get out at the end of their way and fight.
                driving = false;
                foreach (var ai in GetComponentsInChildren<AIManager>())
                {
                    ai.target = GameManager.instance.player;
                    ai.getOut = true;
                }
            }
            else if (rmm.currentMission.repeatMission == RepeatMissions.Carmageddon)
            {
                missionPoints = rmm.GetArenaPoints();
                currentPoint = 0;
            }
            else
            {
                // A target at the end of its way has escaped: it counts as resolved, without a hit.
                driving = false;
                rmm.counter++;
                Minimap.inst.RemoveObject(transform);
                rmm.DelMisObj(gameObject);
            }
        }
    }
}
