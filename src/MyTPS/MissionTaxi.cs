/*
 * One taxi fare, run while this object is enabled under MissionController. Each enable picks
 * pickup and drop spots from a single list of points, takes a human from the AI pool as passenger
 * and adds a Passenger watchdog to it. The first action press seats the passenger and moves the
 * stop place to the drop spot; the second lets them out and reports MissionComplete with the
 * distance. Passenger fails the mission when the human dies or starts running.
 */
using System.Collections.Generic;
using UnityEngine;
using MyTPS;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class MissionTaxi : MonoBehaviour
    {
        public Transform containerCarGetPoints;
        public Transform passengerGetPoint;
        public GameObject stopPlace;

        List<Transform> carGetPoints = new List<Transform>();

        bool passengerSeated;
        public GameObject passenger;
        VehicleControl playerCar;
        Transform carGetPoint, carSetPoint;
        Vector3 carGetPos, carSetPos;
        private MissionController mc;
        public float distance;

        void OnEnable()
        {
            Reset();
        }

        void Reset()
        {
            passengerSeated = false;
            if (carGetPoints.Count == 0)
            {
                foreach (Transform tr in containerCarGetPoints)
                {
                    carGetPoints.Add(tr);
                }
            }

            GetCarGetPos();
            GetCarSetPos();

            InitPassenger();
        }

        void InitPassenger()
        {
            // InitTaxi prepares the pooled human for the fare; the added Passenger component
            // watches it from then on.
            passenger = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, passengerGetPoint.position, passengerGetPoint.rotation);

            passenger.GetComponent<AIManager>().InitTaxi();

            passenger.AddComponent<Passenger>();
        }    

        void GetCarGetPos()
        {
            carGetPoint = carGetPoints[Random.Range(0, carGetPoints.Count)];
            carGetPos = new Vector3(Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.x, carGetPoint.GetComponent<Collider>().bounds.max.x),
                carGetPoint.position.y, Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.z, carGetPoint.GetComponent<Collider>().bounds.max.z));
            // Unlike the cargo mission, the stop place uses the sampled point directly, without
            // ground snapping.
            stopPlace.transform.position = carGetPos;
            stopPlace.transform.rotation = carGetPoint.rotation;
            stopPlace.SetActive(true);

            if(mc)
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
            // The drop is drawn from the same list as the pickup and can be the same point, so the
            // distance can be no more than that collider's horizontal span.
            carSetPoint = carGetPoints[Random.Range(0, carGetPoints.Count)];
            carSetPos = new Vector3(Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.x, carSetPoint.GetComponent<Collider>().bounds.max.x),
                carSetPoint.position.y, Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.z, carSetPoint.GetComponent<Collider>().bounds.max.z));
            distance = (carSetPos - carGetPos).magnitude;

        }

        void Start()
        {
            if (!passenger)
            {
                InitPassenger();
            }
        }

        public void OnBtnAction()
        {
            if (!passengerSeated)
            {
                passengerSeated = true;
                stopPlace.transform.position = carSetPos;
                stopPlace.transform.rotation = carSetPoint.rotation;
                // The player's car is stored so the second press can brake it again.
                playerCar = GameManager.instance.player.transform.root.GetComponent<VehicleControl>();
                playerCar.LongBrake();
                passenger.GetComponent<AIManager>().TaxiComponent(playerCar.transform);
            }
            else
            {
                if(SocialInstance.Instance)
                    SocialInstance.Instance.UnlockAchievement("TAXI_ACHIEVEMENT_ID");
                Analytics.CustomEvent(AnalyticsEvent.TAXI_COMPLETE);
                // The watchdog is removed so running off or dying after drop-off no longer fails
                // the fare.
                passengerSeated = false;
                passenger.GetComponent<AIManager>().getOut = true;
                passenger.GetComponent<DestroyGameObject>().enabled = true;
                Destroy(passenger.GetComponent<Passenger>());
                transform.parent.SendMessage("MissionComplete", distance);
                playerCar.LongBrake();
            }
        }

        /// <summary>
        /// Ends the fare: a seated passenger gets out, one still waiting walks away unless already
        /// leaving or scared, and either way the watchdog is removed and DestroyGameObject enabled.
        /// </summary>
        void Deactivate()
        {
            if(passengerSeated)
            {
                passengerSeated = false;
                passenger.GetComponent<AIManager>().getOut = true;
            }
            else if(!passenger.GetComponent<AIManager>().getOut && !passenger.GetComponent<AIManager>().fear)
            {
                passenger.GetComponent<AIManager>().ChangeAIState(AIStates.walkAway);
            }
            if (passenger.GetComponent<Passenger>())
            {
                Destroy(passenger.GetComponent<Passenger>());
            }
            passenger.GetComponent<DestroyGameObject>().enabled = true;

            passenger = null;
        }
    }
}

/// <summary>
/// Subscribes to the human's death event while enabled; disabling, death or switching to the run
/// state unsubscribes and removes it, and the last two call MissionFailed(30).
/// </summary>
public class Passenger : MonoBehaviour
{
    AIManager aim;

    private void OnDisable()
    {
        GetComponent<StatesManager>().deathEvent -= Death;
        // Removing itself on disable means the watchdog never outlives its human being disabled.
        Destroy(this);
    }

    void OnEnable()
    {
        GetComponent<StatesManager>().deathEvent += Death;
        aim = GetComponent<AIManager>();
    }

    /// <summary>
    /// The player flag is ignored: any death fails the fare.
    /// </summary>
    void Death(bool player)
    {
        MissionController.inst.MissionFailed(30);
        GetComponent<StatesManager>().deathEvent -= Death;
        Destroy(this);
    }

    void Update()
    {
        if (aim.aiState == AIStates.run)
        {
            MissionController.inst.MissionFailed(30);
            GetComponent<StatesManager>().deathEvent -= Death;
            Destroy(this);
        }
    }
}
