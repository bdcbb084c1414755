using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On a drivable car: the brakes hold it still, briefly or for longer.
    /// </summary>
    public class VehicleControl : MonoBehaviour
    {
        public float shortBrakeTime = 0.5f;
        public float longBrakeTime = 2f;
        public float brakeTime;
        /// <summary>
        /// Where the car stood at the end of the last frame: standing elsewhere now, it has moved.
        /// </summary>
        [HideInInspector] public Vector3 lastPosition;

        Rigidbody rb;

        void Awake()
        {
            rb = GetComponent<Rigidbody>();
        }

        public void ShortBrake()
        {
            Brake(shortBrakeTime);
        }

        public void LongBrake()
        {
            Brake(longBrakeTime);
        }

        void Brake(float time)
        {
            brakeTime = Mathf.Max(brakeTime, time);
            rb.velocity = Vector3.zero;
        }

        void Update()
        {
            if (brakeTime > 0)
            {
                brakeTime -= Time.deltaTime;
                rb.velocity = Vector3.zero;
            }
        }

        void LateUpdate()
        {
            lastPosition = transform.position;
        }
    }
}
