/// <summary>
/// Летающие объекты в воздухе
/// </summary>
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class ShitInAir : MonoBehaviour
    {
        [System.Serializable]
        public class FlyObject{
            
            public GameObject obj;
            public Transform point;
            public float speed;
            public bool rotate;

            /// <summary>
            /// True from StartMove until the object reaches its point, when it is hidden again.
            /// </summary>
            public bool flying;
        }

        public List<Transform> points;
        public List<FlyObject> objs;


        /// <summary>
        /// Seconds until the next launch try. It starts at a whole number from 0 to 9, since the
        /// int form of Random.Range excludes its maximum.
        /// </summary>
        float timer;

        // Start is called before the first frame update
        void Start()
        {
            timer = Random.Range(0, 10);
        }

        // Update is called once per frame
        void Update()
        {
            // Once the timer runs out, a random object is picked each frame: an idle one is
            // launched, while a flying one resets the timer to 10. A launch leaves the timer
            // negative, so another pick follows on the next frame.
            if(timer < 0)
            {
                int i = Random.Range(0, objs.Count);
                if (!objs[i].flying) StartMove(objs[i]);
                else timer = 10;
            }
            else
            {
                timer -= Time.deltaTime;
            }

            foreach (var item in objs)
            {
                if(item.flying)
                {
                    // speed is scaled by 100, so speed 0.5 covers 50 units per second.
                    item.obj.transform.position = Vector3.MoveTowards(item.obj.transform.position, item.point.position, Time.deltaTime * item.speed * 100);
                    if (item.obj.transform.position == item.point.position)
                    {
                        item.flying = false;
                        item.obj.SetActive(false);
                    }
                }
            }
        }

        void StartMove(FlyObject obj)
        {
            int p = Random.Range(0, points.Count);
            obj.obj.transform.position = points[p].position;

            // The destination is 3 or 4 points after the start, wrapping around; with 10 points,
            // starting at 8 gives point 1 or 2.
            int i = Random.Range(p + 3, p + 5);

            obj.point = points[i % points.Count];
            if (obj.rotate) obj.obj.transform.LookAt(obj.point);

            obj.flying = true;
            obj.obj.SetActive(true);
        }
    }
}
