// Stand-in for Unity's navigation (UnityEngine.AI) and analytics (UnityEngine.Analytics). There is no baked
// navigation mesh: a path is the straight line when no solid collider stands between its ends. Analytics
// events are recorded and printed, nothing is sent. Not Unity.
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
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            Vector3 d = targetPosition - sourcePosition;
            RaycastHit hit;
            if (d.sqrMagnitude > 0f && Physics.Raycast(sourcePosition, d, out hit, d.magnitude))
            {
                path.ClearCorners();
                return false;
            }
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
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
