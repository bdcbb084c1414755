using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On the guard who holds the car's key: the car is locked while he lives, and he drops the key
    /// (RepeatMissionManager.cartheft_key) when he dies. On the dropped key: the player picking it up frees
    /// the car.
    /// </summary>
    public class DropKey : MonoBehaviour
    {
        public Transform car;

        StatesManager guard;

        void Start()
        {
            guard = GetComponent<StatesManager>();
            if (!guard)
                return;
            car.GetComponent<CarSafe>().locked = true;
            guard.deathEvent += Drop;
        }

        void Drop(bool player)
        {
            guard.deathEvent -= Drop;
            var rmm = RepeatMissionManager.inst;
            var key = Instantiate(rmm.cartheft_key, transform.position + Vector3.up, Quaternion.identity);
            rmm.missionObjects.Add(key);
            key.AddComponent<DropKey>().car = car;
            Minimap.inst.AddObject(key.transform, 3);
            PlayerManager.inst.TextMessage(3, "Take the keys", true);
        }

        void OnTriggerEnter(Collider other)
        {
            if (guard || !other.CompareTag("GG"))
                return;
            car.GetComponent<CarSafe>().locked = false;
            PlayerManager.inst.TextMessage(3, "You have the keys, steal the car", true);
            RepeatMissionManager.inst.DelMisObj(gameObject);
        }
    }
}
