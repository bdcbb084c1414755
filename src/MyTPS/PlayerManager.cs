using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace MyTPS
{
    /// <summary>
    /// Singleton for the player's money, the on-screen message, the black fade panel, the weapons a mission
    /// lends, and the end of a repeat mission, by success or by death.
    /// </summary>
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager inst;

        [System.Serializable]
        public class WeaponButton
        {
            public int weaponID;
            public GameObject button;
        }

        public PlayerCharacter player;
        public GameObject ourCar;
        public int money;
        public Text moneyText;
        public GameObject message;
        public GameObject blackPanel;
        public AudioClip messageClip;
        public List<WeaponButton> weaponButtons;
        /// <summary>
        /// Set only by the "no ads" purchase, which nothing in these scripts makes; ads show while it is false.
        /// </summary>
        public bool noAD;

        float mesTime;

        void Awake()
        {
            inst = this;
            money = PlayerPrefs.GetInt("Money", money);
        }

        void Start()
        {
            Init(true, true);
        }

        void Update()
        {
            // Counted down as RepeatMissionManager counts its race clock, so a message shown for the clock's
            // time is hidden in the frame the clock runs out.
            if (mesTime <= 0)
            {
                if (message.activeSelf)
                    message.SetActive(false);
            }
            else
            {
                mesTime -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Shows the text for the given seconds. sound plays the message sound; the flag has no evident
        /// meaning in the callers, and this is the smallest that fits them.
        /// </summary>
        public void TextMessage(float seconds, string text, bool sound)
        {
            message.SetActive(true);
            message.GetComponentInChildren<Text>().text = text;
            mesTime = seconds;
            if (sound && messageClip)
                AudioManager.inst.ActionSound(messageClip, 1f);
        }

        /// <summary>
        /// Stops the running message, then shows the text for the given seconds if one is given.
        /// </summary>
        public void StopMes(float seconds, string text)
        {
            mesTime = 0;
            message.SetActive(false);
            if (!string.IsNullOrEmpty(text))
                TextMessage(seconds, text, true);
        }

        public void TakeMoney(int m)
        {
            money += m;
            moneyText.text = money + "$";
            Save(false);
        }

        /// <summary>
        /// Keeps the money across a restart; flush also writes every saved value out at once.
        /// </summary>
        public void Save(bool flush)
        {
            PlayerPrefs.SetInt("Money", money);
            if (flush)
                PlayerPrefs.Save();
        }

        public void BlackPanel(bool on)
        {
            blackPanel.SetActive(on);
        }

        /// <summary>
        /// True clears the town's people and traffic; false brings new ones.
        /// </summary>
        public void DestroingObjects(bool destroy)
        {
            CreateAI.inst.CreateObjects(!destroy);
        }

        /// <summary>
        /// heal gives the player full health again; hud shows the money and hides every weapon button.
        /// </summary>
        public void Init(bool heal, bool hud)
        {
            if (heal)
            {
                var sm = player.GetComponent<StatesManager>();
                sm.health = sm.maxHealth;
                sm.dead = false;
            }
            if (hud)
            {
                foreach (var w in weaponButtons)
                    w.button.SetActive(false);
                moneyText.text = money + "$";
            }
        }

        /// <summary>
        /// Shows the weapon's button until the player takes the weapon or the seconds pass.
        /// </summary>
        public void GiveWeaponForTime(int weaponID, float seconds)
        {
            StartCoroutine(GiveWeapon(weaponID, seconds));
        }

        IEnumerator GiveWeapon(int weaponID, float seconds)
        {
            var w = weaponButtons.Find(b => b.weaponID == weaponID);
            if (w == null)
                yield break;
            w.button.SetActive(true);
            while (seconds > 0 && player.currentWeapon != weaponID)
            {
                seconds -= Time.deltaTime;
                yield return null;
            }
            w.button.SetActive(false);
        }

        /// <summary>
        /// Pays a repeat mission and ends it. withCar leaves a car at carPos; the flag has no evident meaning in
        /// the callers (false for the missions played on foot), and this is the smallest that fits them.
        /// </summary>
        public void MissionSuccess(int money, RepeatMissions mission, int ID, Transform playerPos, Transform carPos, bool withCar)
        {
            TakeMoney(money);
            EndMission(playerPos, withCar ? carPos : null);
            TextMessage(5, "Mission complete, " + money + "$", true);
        }

        /// <summary>
        /// Called every frame while a race clock is out, and when the player dies. A running repeat mission
        /// fails once; outside a mission the player gets up again at the respawn point.
        /// </summary>
        public void Death()
        {
            var rmm = RepeatMissionManager.inst;
            if (rmm.missionOn)
            {
                Analytics.CustomEvent("mis_" + rmm.currentMission.repeatMission + "_death");
                rmm.StopMission();
                EndMission(rmm.currentMission.playerPos, null);
                TextMessage(4, "Mission failed", true);
            }
            else
            {
                Analytics.CustomEvent(AnalyticsEvent.DEATH_WITHOUT_MIS);
                GameManager.instance.TeleportPlayer(GameManager.instance.respawn);
                Init(true, true);
            }
        }

        /// <summary>
        /// Clears the mission's objects, puts the player (and a car) at the end positions, and turns back on
        /// what the mission start turned off: missions, saves, police stars, the tank's exit, people and traffic.
        /// </summary>
        void EndMission(Transform playerPos, Transform carPos)
        {
            var rmm = RepeatMissionManager.inst;
            rmm.missionOn = false;
            GameManager.instance.TeleportPlayer(playerPos);
            rmm.MisObjsClear();
            if (carPos)
                Instantiate(ourCar, carPos.position, carPos.rotation);
            BlackPanel(false);
            GameManager.instance.OnOffSaves(true);
            GameManager.instance.OnOffMissions(true);
            PoliceManager.inst.canStars = true;
            GameManager.instance.outTank.SetActive(true);
            CreateAI.inst.CreateObjects(true);
            Init(true, true);
        }
    }
}
