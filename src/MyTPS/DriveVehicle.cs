using System.Collections;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On the player: getting into a vehicle's driver seat and out of it at once.
    /// </summary>
    public class DriveVehicle : MonoBehaviour
    {
        public enum Vehicle
        {
            Car,
            Heli,
            Tank,
            Boat
        }

        /// <summary>
        /// True for the moment the player takes to sit down in a vehicle or to stand up from it.
        /// </summary>
        public bool gettingIntoOut;
        public float settleTime = 0.5f;
        /// <summary>
        /// The panels holding the exit buttons (GameManager.outVeh and outTank).
        /// </summary>
        public GameObject vehicleHud, tankHud;
        public GameObject vehicle;
        public Vehicle vehicleType;

        /// <summary>
        /// A driver in the seat gets out; a car whose key is held by a guard stays shut.
        /// </summary>
        public void FastIn(Vehicle type, GameObject veh)
        {
            FastOut();
            var safe = veh.GetComponent<CarSafe>();
            if (safe && safe.locked)
            {
                PlayerManager.inst.TextMessage(3, "The car is locked, take the keys", true);
                return;
            }
            Transform seat = veh.GetComponent<CarComponents>().sitPoint[0];
            foreach (Transform t in seat)
            {
                var ai = t.GetComponent<AIManager>();
                if (ai) ai.getOut = true;
            }
            transform.parent = seat;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Collider>().enabled = false;
            vehicle = veh;
            vehicleType = type;
            (type == Vehicle.Tank ? tankHud : vehicleHud).SetActive(true);

            var aiVehicle = veh.GetComponent<AIVehicle>();
            if (aiVehicle)
            {
                aiVehicle.enabled = false;
                MissionController.inst.ShowStartMission(true, aiVehicle);
            }
            if (type == Vehicle.Boat)
                Boat(veh.transform, true);
            if (safe)
                safe.PlayerIn();
            StartCoroutine(Settle());
        }

        public void FastOut()
        {
            if (!vehicle)
                return;
            var veh = vehicle;
            vehicle = null;
            transform.parent = null;
            transform.position = veh.transform.position - veh.transform.right * 2f;
            transform.rotation = Quaternion.Euler(0, veh.transform.eulerAngles.y, 0);
            GetComponent<Collider>().enabled = true;
            vehicleHud.SetActive(false);
            tankHud.SetActive(false);

            var aiVehicle = veh.GetComponent<AIVehicle>();
            if (aiVehicle)
                MissionController.inst.ShowStartMission(false, aiVehicle);
            if (vehicleType == Vehicle.Boat)
                Boat(veh.transform, false);
            StartCoroutine(Settle());
        }

        /// <summary>
        /// The boat answers the controls and the camera follows it only while the player drives it.
        /// </summary>
        void Boat(Transform boat, bool on)
        {
            boat.GetComponent<BoatController>().enabled = on;
            var cam = FindObjectOfType<CameraMove>();
            if (!cam)
                return;
            cam.boat = boat;
            cam.enabled = on;
        }

        IEnumerator Settle()
        {
            gettingIntoOut = true;
            yield return new WaitForSeconds(settleTime);
            gettingIntoOut = false;
        }
    }
}
