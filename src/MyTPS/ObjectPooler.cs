using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Pools of effects by tag, made once at start and handed out in turn.
    /// </summary>
    public class ObjectPooler : MonoBehaviour
    {
        [System.Serializable]
        public class Pool
        {
            public string tag;
            public GameObject prefab;
            public int size;
        }

        public static ObjectPooler instance;

        public List<Pool> pools;

        Dictionary<string, Queue<GameObject>> poolDictionary = new Dictionary<string, Queue<GameObject>>();

        void Awake()
        {
            instance = this;
            foreach (var pool in pools)
            {
                var queue = new Queue<GameObject>();
                for (int i = 0; i < pool.size; i++)
                {
                    var go = Instantiate(pool.prefab);
                    go.SetActive(false);
                    queue.Enqueue(go);
                }
                poolDictionary[pool.tag] = queue;
            }
        }

        /// <summary>
        /// The tag's oldest object is placed and shown again; null for an unknown tag.
        /// </summary>
        public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
        {
            Queue<GameObject> queue;
            if (!poolDictionary.TryGetValue(tag, out queue))
                return null;
            var go = queue.Dequeue();
            go.SetActive(false);
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            queue.Enqueue(go);
            return go;
        }
    }
}
