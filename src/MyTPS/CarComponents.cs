using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A vehicle's seats, the driver's first, and its doors with the spot where one gets out.
    /// </summary>
    public class CarComponents : MonoBehaviour
    {
        [System.Serializable]
        public class Door
        {
            public Transform exit;
        }

        public Transform[] sitPoint;
        public Door[] doors;
    }
}
