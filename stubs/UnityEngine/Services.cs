// Stand-in for Unity's navigation (UnityEngine.AI) and analytics (UnityEngine.Analytics). There is no baked
// navigation mesh: a path is the straight line when no solid collider stands between its ends, or else the
// shortest clear way around the box of the first collider in the way. Analytics events are recorded and
// printed, nothing is sent. Not Unity.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];

        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// The straight line, or a way by one corner or two neighbouring corners of the blocking box, widened
        /// by a metre: the shortest whose legs are all clear. False when no such way is found.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.ClearCorners();
            Collider block = Blocker(sourcePosition, targetPosition);
            if (block == null)
            {
                path.corners = new[] { sourcePosition, targetPosition };
                return true;
            }
            Bounds b = block.bounds;
            var ring = new Vector3[4];
            for (int i = 0; i < 4; i++)
                ring[i] = new Vector3(i == 0 || i == 3 ? b.min.x - 1f : b.max.x + 1f, sourcePosition.y, i < 2 ? b.min.z - 1f : b.max.z + 1f);
            float best = float.MaxValue;
            for (int i = 0; i < 4; i++)
            {
                for (int step = -1; step <= 1; step++)
                {
                    var way = step == 0
                        ? new[] { sourcePosition, ring[i], targetPosition }
                        : new[] { sourcePosition, ring[i], ring[(i + step + 4) % 4], targetPosition };
                    float length = 0f;
                    for (int k = 1; k < way.Length && length < best; k++)
                        length = Blocker(way[k - 1], way[k]) == null ? length + Vector3.Distance(way[k - 1], way[k]) : float.MaxValue;
                    if (length < best)
                    {
                        best = length;
                        path.corners = way;
                    }
                }
            }
            return path.corners.Length > 0;
        }

        static Collider Blocker(Vector3 from, Vector3 to)
        {
            Vector3 d = to - from;
            RaycastHit hit;
            return d.sqrMagnitude > 0f && Physics.Raycast(from, d, out hit, d.magnitude) ? hit.collider : null;
        }
    }

    /// <summary>Walks straight to its destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool hasPath;

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            if (!hasPath) return;
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (transform.position == destination) hasPath = false;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            Host.Print("analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return CustomEvent(customEventName);
        }
    }
}
