using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Marks on the minimap: each follows its object around the player and goes when the object is destroyed
    /// or hidden.
    /// </summary>
    public class Minimap : MonoBehaviour
    {
        public class Mark
        {
            public Transform target;
            public int icon;
            public Vector2 mapPos;
        }

        public static Minimap inst;

        /// <summary>
        /// Map units to a metre of the world.
        /// </summary>
        public float scale = 0.1f;
        public readonly List<Mark> marks = new List<Mark>();

        void Awake()
        {
            inst = this;
        }

        public void AddObject(Transform target, int icon)
        {
            marks.Add(new Mark { target = target, icon = icon });
        }

        public void RemoveObject(Transform target)
        {
            marks.RemoveAll(m => m.target == target);
        }

        public void RemoveAll()
        {
            marks.Clear();
        }

        void LateUpdate()
        {
            marks.RemoveAll(m => !m.target || !m.target.gameObject.activeInHierarchy);
            Vector3 center = GameManager.instance.player.position;
            foreach (var m in marks)
                m.mapPos = new Vector2((m.target.position.x - center.x) * scale, (m.target.position.z - center.z) * scale);
        }
    }
}
