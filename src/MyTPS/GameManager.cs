using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Singleton for the game's start-up and the world around the player: save points, mission start points,
    /// the garage and the vehicle exit buttons.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public Transform player;
        public Transform respawn;
        public GameObject garage;
        public GameObject outVeh, outTank;
        public List<GameObject> saves;
        public List<GameObject> missions;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // At start the ATMs read their saved times and the daily gifts are offered.
            foreach (var atm in FindObjectsOfType<ATM>())
                atm.Init();
            foreach (var gifts in FindObjectsOfType<DailyGifts>())
                gifts.Init();
        }

        /// <summary>
        /// The player leaves any vehicle and stands at the point.
        /// </summary>
        public void TeleportPlayer(Transform point)
        {
            player.GetComponent<DriveVehicle>().FastOut();
            player.position = point.position;
            player.rotation = point.rotation;
        }

        /// <summary>
        /// The vehicle the player drives, when the collider belongs to it; else null.
        /// </summary>
        public Transform PlayerVehicle(Collider other)
        {
            return player.root != player && other.transform.root == player.root ? player.root : null;
        }

        public void OffSaves()
        {
            OnOffSaves(false);
        }

        public void OffMissions()
        {
            OnOffMissions(false);
        }

        public void OnOffSaves(bool on)
        {
            foreach (var s in saves)
                s.SetActive(on);
        }

        public void OnOffMissions(bool on)
        {
            foreach (var m in missions)
                m.SetActive(on);
        }

        public void OnOffGarage(bool on)
        {
            garage.SetActive(on);
        }
    }
}
