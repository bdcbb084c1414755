using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Starts disabled. Once enabled, it removes its object after delay seconds: destroyed with destroyObject,
    /// else disabled, which sends a pooled person back to its pool.
    /// </summary>
    public class DestroyGameObject : MonoBehaviour
    {
        public bool destroyObject;
        public float delay = 5f;

        float t;

        void OnEnable()
        {
            t = delay;
        }

        void Update()
        {
            t -= Time.deltaTime;
            if (t > 0)
                return;
            enabled = false;
            if (destroyObject)
                Destroy(gameObject);
            else
                gameObject.SetActive(false);
        }
    }
}
