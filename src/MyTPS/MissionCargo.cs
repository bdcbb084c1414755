/*
 * One cargo delivery, run while this object is enabled under MissionController. Each enable picks
 * a random pickup spot and drop spot, spawns a random cargo prefab and points the car line and
 * navigation arrow at the pickup stop place. The first action press loads the cargo and moves the
 * stop place to the drop spot; the second reports MissionComplete with the straight-line distance
 * to the parent. Deactivate destroys the cargo.
 */
using UnityEngine;
using MyTPS;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class MissionCargo : MonoBehaviour
    {
        public Transform containerCarGetPoints;
        public Transform containerCarSetPoints;
        public Transform passengerGetPoint;
        public GameObject stopPlace;

        public GameObject[] cargoPrefabs;

        List<Transform> carGetPoints = new List<Transform>();
        List<Transform> carSetPoints = new List<Transform>();

        bool cargoTaked;
        public GameObject cargo;

        VehicleControl playerCar;
        Transform carGetPoint, carSetPoint;
        Vector3 carGetPos, carSetPos;
        public float distance;
        private MissionController mc;

        void OnEnable()
        {
            Reset();
        }

        void Reset()
        {
            cargoTaked = false;

            // Point lists are filled once from the containers' children, so later enables reuse
            // them.
            if (carGetPoints.Count == 0)
            {
                foreach (Transform tr in containerCarGetPoints)
                {
                    carGetPoints.Add(tr);
                }
            }
            if (carSetPoints.Count == 0)
            {
                foreach (Transform tr in containerCarSetPoints)
                {
                    carSetPoints.Add(tr);
                }
            }

            GetCarGetPos();
            GetCarSetPos();

            InitCargo();
        }

        void InitCargo()
        {
            // Random.Range with ints excludes the upper bound, so every prefab index can be
            // picked; the cargo is set on the ground under passengerGetPoint.
            cargo = Instantiate(cargoPrefabs[Random.Range(0, cargoPrefabs.Length)], Vector3.zero, Quaternion.identity);
            cargo.transform.position = MissionController.CheckGround(passengerGetPoint.position);
            cargo.transform.rotation = passengerGetPoint.rotation;
        }

        void GetCarGetPos()
        {
            carGetPoint = carGetPoints[Random.Range(0, carGetPoints.Count)];
            // Samples x and z inside the point collider's world bounds and keeps the point's own
            // y; the stop place is then dropped onto the ground and raised 1.3.
            carGetPos = new Vector3(Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.x, carGetPoint.GetComponent<Collider>().bounds.max.x), 
                carGetPoint.position.y, Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.z, carGetPoint.GetComponent<Collider>().bounds.max.z));
            stopPlace.transform.position = MissionController.CheckGround(carGetPos) + new Vector3(0, 1.3f, 0);
            stopPlace.transform.rotation = carGetPoint.rotation;
            stopPlace.SetActive(true);

            // The parent MissionController is looked up once and cached in mc.
            if (mc)
            {
                mc.carLine.target = stopPlace.transform;
                mc.carLine.point.car = PlayerManager.inst.player.root.transform;
            }
            else
            {
                mc = GetComponentInParent<MissionController>();
                mc.carLine.target = stopPlace.transform;
                mc.carLine.point.car = PlayerManager.inst.player.root.transform;
            }

            NavigationArrow.inst.RotateOnOff(stopPlace.transform, true);
        }

        void GetCarSetPos()
        {
            carSetPoint = carSetPoints[Random.Range(0, carSetPoints.Count)];
            carSetPos = new Vector3(Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.x, carSetPoint.GetComponent<Collider>().bounds.max.x),
                carSetPoint.position.y, Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.z, carSetPoint.GetComponent<Collider>().bounds.max.z));

            // This distance sets the reward: spots 100 units apart pay 150$.
            distance = (carSetPos - carGetPos).magnitude;
        }

        /// <summary>
        /// Start runs after the first OnEnable, so it creates cargo only if none exists yet.
        /// </summary>
        void Start()
        {
            if (!cargo)
            {
                InitCargo();
            }
        }

        public void OnBtnAction()
        {
            if (!cargoTaked)
            {
                cargoTaked = true;
                stopPlace.transform.position = carSetPos;
                stopPlace.transform.rotation = carSetPoint.rotation;
                stopPlace.SetActive(true);
                // Hiding the cargo stands for loading it; it is destroyed only by Deactivate.
                cargo.SetActive(false);
            }
            else
            {
                cargoTaked = false;
                if(SocialInstance.Instance)
                    SocialInstance.Instance.UnlockAchievement("CARGO_ACHIEVEMENT_ID");
                Analytics.CustomEvent(AnalyticsEvent.CARGO_COMPLETE);
                transform.parent.SendMessage("MissionComplete", distance);
            }

        }

        /// <summary>
        /// The cargo is destroyed whichever stage the job reached, and the field is cleared.
        /// </summary>
        void Deactivate()
        {
            if (cargoTaked)
            {
                cargoTaked = false;
                Destroy(cargo);
            }
            else
            {
                Destroy(cargo);                
            }
            cargo = null;
        }
    }
}
