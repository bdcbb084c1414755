/*
 * Spins the object each frame about its local X, Y or Z axis, as rotateAxe chooses, at speed × 10
 * degrees per second. Speed 9 gives one turn every 4 seconds, and any other rotateAxe value leaves
 * it still.
 */
using UnityEngine;

namespace MyTPS
{
    public class Rotate : MonoBehaviour
    {
        public RotateAxe rotateAxe;
        public float speed;

        // Update is called once per frame
        void Update()
        {
            switch (rotateAxe)
            {
                case RotateAxe.X:
                    transform.Rotate(Vector3.right * speed * 10f * Time.deltaTime);
                    break;
                case RotateAxe.Y:
                    transform.Rotate(Vector3.up * speed * 10f * Time.deltaTime);
                    break;
                case RotateAxe.Z:
                    transform.Rotate(Vector3.forward * speed * 10f * Time.deltaTime);
                    break;

                default:
                    break;
            }
        }
    }
}
