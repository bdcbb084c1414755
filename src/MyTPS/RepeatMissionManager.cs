/*
 * Runs repeatable missions of many kinds. StartMission finds the configured entry with the
 * requested ID in that kind's list, copies its end positions into currentMission and starts the
 * matching coroutine. It keeps that coroutine's handle in curMission so that StopMission can halt
 * it and undo the kind's scene changes. Every coroutine follows one pattern: optional first-run
 * scene setup, spawning into missionObjects, waits on shared public fields (trig, takeWeapon,
 * hits, counter, timer or per-point flags), then PlayerManager.MissionSuccess. Update counts the
 * shared timer down, and the arena helpers near the end refill the Carmageddon mission while it
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using MyTPS.Missions;

namespace MyTPS
{
	public class RepeatMissionManager : MonoBehaviour {

		/// <summary>
		/// Singleton handle that other components use to reach this manager. Awake sets it and
		/// OnDestroy clears it, so it is null before Awake and after this object is destroyed.
		/// </summary>
		public static RepeatMissionManager inst;

		/// <summary>
		/// Describes the mission that is running: its kind, its ID, and the end positions set by
		/// StartMission. StartMission(CurrentMission) can replay it, and the arena helpers treat
		/// missionID as an index into missions_Carmageddon.
		/// </summary>
		public CurrentMission currentMission = new CurrentMission();

		[Space(5)]
		[Header("Car Points")]
		public List<CarPoints> missions_CarPoints;

		[Space(5)]
		[Header("Shooting Range")]
		public GameObject targetTire;
        /// <summary>
        /// Shared shooting-range positions. Every ShootingRange entry uses them, so all range
        /// variants teleport the player to range_player_pos and end at the same spot.
        /// </summary>
        public Transform range_player_pos, end_range_player_pos, end_range_car_pos;
        /// <summary>
        /// Spawn slots for range targets. Each target's ID selects a slot here, so every target ID
        /// must be a valid index into this list.
        /// </summary>
        public List<Transform> tireSpawns;
		public List<ShootingRange> missions_Range;

		[Space(5)]
		[Header("Heli Points")] 
		public List<HeliPoints> missions_HeliPoints;

		[Space(5)]
		[Header("Sniper")] 
		public GameObject weaponUI_sniper;
		public List<Sniper> missions_Sniper;

        [Space(5)]
        [Header("Car Theft On Point")]
        public GameObject cartheft_key;
        public List<CarTheftOnPoint> missions_CarTheft;

        [Space(5)]
        [Header("Car Theft Underway")]
        public List<CarTheftUnderway> missions_CarTheft_Way;

        [Space(5)]
        [Header("Trailer")]
        public List<Trailer> missions_Trailer;

        [Space(5)]
        [Header("RPG")]
        public GameObject weaponUI_rpg;
        public List<RPG> missions_RPG;

        [Space(5)]
        [Header("KillingBandits")]
        public List<KillingBandits> missions_Bands;

        [Space(5)]
        [Header("Carmageddon")]
        public GameObject CarHeal;
        public GameObject arenaTimer;
        public List<Carmageddon> missions_Carmageddon;

        [Space(5)]
        [Header("BattleHelic")]
        public GameObject heliBar;
        public List<BattleHelic> missions_BattleHelic;

        [Space(5)]
        [Header("Tanks")]
        public List<TankVsTanks> missions_Tanks;

        [Space(5)]
        [Header("Night Club")]
        public List<NightClub> missions_Club;

        [Space(5)]
        [Header("Boat")]
        public List<Boat> missions_Boat;

        [Space(10)]
        [Header("Mission Objects")]
        public List<GameObject> missionObjects;

        /// <summary>
        /// Scratch reference reused by every spawn step. It holds only the most recently spawned
        /// object, and any coroutine may overwrite it.
        /// </summary>
        private GameObject go;
        /// <summary>
        /// Handle of the running mission coroutine. StopMission passes it to StopCoroutine, so it
        /// must refer to the coroutine that StartMission last started.
        /// </summary>
        private IEnumerator curMission;
        /// <summary>
        /// trig is a one-shot signal: a coroutine clears it before waiting, and the wait ends once
        /// other code sets it true. takeWeapon plays the same role for picking up the mission
        /// weapon.
        /// </summary>
        [HideInInspector] public bool trig, takeWeapon;
        /// <summary>
        /// hits and counter are score and progress counters. Coroutines reset them at mission start
        /// and compare them against wave or enemy totals, and other code advances them during play.
        /// </summary>
        [HideInInspector] public int hits, counter;
        /// <summary>
        /// Shared countdown in seconds. Its meaning depends on the mission: checkpoint time left,
        /// the gap between spawn waves, or the arena clock. Update decrements it while timerOnDeath
        /// or timerOnSpawn is set.
        /// </summary>
        [HideInInspector] public float timer;

        /// <summary>
        /// Countdown to the next repair pickup in the Carmageddon arena. It only runs while
        /// timerArenaSpawn is set and is reset to 30 after each pickup spawns.
        /// </summary>
        private float tKit;

        /// <summary>
        /// missionStop tells the delayed arena spawns to give up. StopMission sets it, and the
        /// theft and trailer coroutines set it themselves just before they finish. second records
        /// that first-run scene setup has already happened, and nothing in this class clears it.
        /// </summary>
        [HideInInspector] public bool missionOn, missionStop, second;
        /// <summary>
        /// Countdown modes read by Update. timerOnDeath makes timer fatal when it runs out,
        /// timerOnSpawn makes it a plain countdown, and timerArenaSpawn also runs tKit. StopMission
        /// clears all three.
        /// </summary>
        private bool timerOnDeath, timerOnSpawn, timerArenaSpawn;

        private void OnDestroy()
        {
            inst = null;
        }

        private void Awake()
        {
            // The list is replaced here, so any objects assigned in the Inspector are discarded
            // and the list starts empty for runtime tracking.
            inst = this;
            missionObjects = new List<GameObject>();
        }

        #region Start Missions

        /// <summary>
        /// Halts the running mission and undoes its kind-specific effects. It clears the countdown
        /// flags so Update stops draining timer, then hides checkpoints, hides triggers, or
        /// restores outVeh, outTank, the heli bar and the club music, depending on
        /// currentMission.repeatMission. Spawned objects are left in missionObjects for
        /// MisObjsClear.
        /// </summary>
        public void StopMission()
        {
            missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            timerOnDeath = false;
            timerOnSpawn = false;
            timerArenaSpawn = false;
            // Stopping the coroutine here means its remaining steps never run, including the
            // cleanup at its end such as the arena timer hide or MissionSuccess. That is why the
            // switch below repeats those undo steps.
            StopCoroutine(curMission);
            switch (currentMission.repeatMission)
            {
                case RepeatMissions.None:
                    break;

                case RepeatMissions.CarPoints:
                    // Checkpoints of every CarPoints entry are hidden, not just the running one,
                    // so stale markers never survive a stop whichever ID was active.
                    foreach (var m in missions_CarPoints)
                    {
                        foreach (var p in m.carpoints_points)
                        {
                            p.SetActive(false);
                        }
                    }
                    timerOnDeath = false;
                    break;

                case RepeatMissions.CarTheftOnPoint:
                    // The theft trigger is deactivated for every theft entry, matching the way the
                    // coroutine enables it only for the chosen one.
                    foreach (var m in missions_CarTheft)
                    {
                        m.cartheft_trig.SetActive(false);
                    }
                    break;

                case RepeatMissions.CarTheftUnderway:
                    foreach (var m in missions_CarTheft_Way)
                    {
                        m.cartheft_trig.SetActive(false);
                    }
                    break;

                case RepeatMissions.ShootingRange:
                    
                    break;

                case RepeatMissions.KillingBandits:
                    
                    break;

                case RepeatMissions.RPG:
                    
                    break;

                case RepeatMissions.Sniper:
                    
                    break;

                case RepeatMissions.HeliPoints:
                    foreach (var m in missions_HeliPoints)
                    {
                        foreach (var p in m.helic_points)
                        {
                            p.SetActive(false);
                        }
                    }
                    break;

                case RepeatMissions.Trailer:
                    
                    break;

                case RepeatMissions.Carmageddon:
                    // Restores outVeh, which the Carmageddon coroutine hides while the arena runs,
                    // and empties the arena people pool that it filled.
                    GameManager.instance.outVeh.SetActive(true);
                    arenaTimer.SetActive(false);
                    PoolerForAI.instance.ClearPoolArena();
                    break;

                case RepeatMissions.BattleHelic:
                    heliBar.SetActive(false);
                    break;

                case RepeatMissions.Tanks:
                    // The Tanks coroutine hides outTank on start, so it is shown again here.
                    GameManager.instance.outTank.SetActive(true);
                    break;

                case RepeatMissions.NightClub:
                    // Switches back from the club music that the NightClub coroutine turned on.
                    AudioManager.inst.OutClubMusic();
                    break;

                case RepeatMissions.Boat:
                    foreach (var m in missions_Boat)
                    {
                        foreach (var p in m.boat_points)
                        {
                            p.SetActive(false);
                        }
                    }
                    timerOnDeath = false;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Marks a mission as running and scans the list for the given kind. Every entry whose ID
        /// matches starts its own coroutine, so duplicate IDs start several and curMission keeps
        /// only the last. If no entry matches, nothing starts, but missionOn is still true and
        /// curMission still points at the previous coroutine.
        /// </summary>
        public void StartMission(RepeatMissions mission, int ID)
        {
            missionOn = true;
            missionStop = false;
            currentMission.repeatMission = mission;
            currentMission.missionID = ID;
            switch (mission)
            {
                case RepeatMissions.CarPoints:

                    foreach (var m in missions_CarPoints)
                    {
                        if (m.ID == ID)
                        {
                            // A fresh list of false flags, one per checkpoint. This resets
                            // progress when the same mission is started again, and the coroutine
                            // waits on flag i becoming true for checkpoint i.
                            m.mis_carpoints_points = new List<bool>();
                            for (int i = 0; i < m.carpoints_points.Length; i++)
                            {
                                m.mis_carpoints_points.Add(false);
                            }
                            // The end positions are kept on currentMission, where a failed mission
                            // (PlayerManager.Death) finds playerPos.
                            currentMission.carPos = m.carpoints_our_car_pos;
                            currentMission.playerPos = m.carpoints_player_pos;

                            // The coroutine is stored before it starts so that StopMission can
                            // later stop this exact instance.
                            curMission = CarPoints(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;
                case RepeatMissions.CarTheftOnPoint:

                    foreach (var m in missions_CarTheft)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.cartheft_our_car_pos;
                            currentMission.playerPos = m.cartheft_player_pos;

                            curMission = CarTheftOnPoint(m);
                            StartCoroutine(curMission);
                        }
                    }
                    break;

                case RepeatMissions.CarTheftUnderway:

                    foreach (var m in missions_CarTheft_Way)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.cartheft_our_car_pos;
                            currentMission.playerPos = m.cartheft_player_pos;

                            curMission = CarTheftUnderway(m);
                            StartCoroutine(curMission);
                        }
                    }
                
                    break;

                case RepeatMissions.ShootingRange:

                    foreach (var m in missions_Range)
                    {
                        if (m.ID == ID)
                        {
                            // The range uses the manager-wide end positions instead of per-entry
                            // ones, so the same values are also passed to MissionSuccess at the
                            // end of the range.
                            currentMission.carPos = end_range_car_pos;
                            currentMission.playerPos = end_range_player_pos;

                            curMission = ShootingRange(m);
                            StartCoroutine(curMission);
                        }
                    }
                    break;

                case RepeatMissions.KillingBandits:

                    foreach (var m in missions_Bands)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.bands_end_car_pos;
                            currentMission.playerPos = m.bands_end_player_pos;

                            curMission = KillingBandits(m);
                            StartCoroutine(curMission);
                        }
                    }
                
                    break;

                case RepeatMissions.RPG:

                    foreach (var m in missions_RPG)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.rpg_end_car_pos;
                            currentMission.playerPos = m.rpg_end_player_pos;

                            curMission = RPG(m);
                            StartCoroutine(curMission);
                        }
                    }
                
                    break;

                case RepeatMissions.Sniper:

                    foreach (var m in missions_Sniper)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.sniper_end_car_pos;
                            currentMission.playerPos = m.sniper_end_player_pos;

                            curMission = Sniper(m);
                            StartCoroutine(curMission);
                        }
                    }
                
                    break;

                case RepeatMissions.HeliPoints:

                    foreach (var m in missions_HeliPoints)
                    {
                        if (m.ID == ID)
                        {
                            m.mis_helic_points = new List<bool>();
                            for (int i = 0; i < m.helic_points.Length; i++)
                            {
                                m.mis_helic_points.Add(false);
                            }
                            currentMission.carPos = m.helic_our_car_pos;
                            currentMission.playerPos = m.helic_player_pos;

                            curMission = HeliPoints(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;

                case RepeatMissions.Trailer:

                    foreach (var m in missions_Trailer)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.trailer_our_car_pos;
                            currentMission.playerPos = m.trailer_player_pos;

                            curMission = Trailer(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;

                case RepeatMissions.Carmageddon:

                    foreach (var m in missions_Carmageddon)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.end_car_pos;
                            currentMission.playerPos = m.end_player_pos;

                            curMission = Carmageddon(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;
                case RepeatMissions.BattleHelic:

                    foreach (var m in missions_BattleHelic)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.end_car_pos;
                            currentMission.playerPos = m.end_player_pos;

                            curMission = BattleHelic(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;

                case RepeatMissions.Tanks:

                    foreach (var m in missions_Tanks)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.end_car_pos;
                            currentMission.playerPos = m.end_player_pos;

                            curMission = Tanks(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;
                case RepeatMissions.NightClub:

                    foreach (var m in missions_Club)
                    {
                        if (m.ID == ID)
                        {
                            currentMission.carPos = m.end_car_pos;
                            currentMission.playerPos = m.end_player_pos;

                            curMission = NightClub(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;

                case RepeatMissions.Boat:

                    foreach (var m in missions_Boat)
                    {
                        if (m.ID == ID)
                        {
                            m.mis_boat_points = new List<bool>();
                            for (int i = 0; i < m.boat_points.Length; i++)
                            {
                                m.mis_boat_points.Add(false);
                            }
                            currentMission.carPos = m.end_car_pos;
                            currentMission.playerPos = m.end_player_pos;

                            curMission = Boat(m);
                            StartCoroutine(curMission);
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Replays a mission described by a CurrentMission, for example the one stored in
        /// currentMission, by passing its kind and ID to the main overload.
        /// </summary>
        public void StartMission(CurrentMission cm)
        {
            StartMission(cm.repeatMission, cm.missionID);
        }

        #endregion

        #region Start Mission IEnumerator

        /// <summary>
        /// Checkpoint race by car. The player is placed in the mission car and given 30 seconds for
        /// the first point. Each reached point adds 10 seconds, and Update calls
        /// PlayerManager.Death when the time runs out. The coroutine ends with MissionSuccess once
        /// every point's flag is set.
        /// </summary>
        private IEnumerator CarPoints(CarPoints cp)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarPoints_START);
            // First-run setup: the screen goes black for a realtime second (unaffected by
            // Time.timeScale), then the scene-clearing calls run and saves and other missions are
            // switched off. On later runs that setup is skipped and CreateObjects(true) runs
            // instead.
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            // From now on, later starts of any mission in this manager take the else branch above.
            second = true;
            go = Instantiate(cp.carpoints_car, cp.carpoints_car_pos.position, cp.carpoints_car_pos.rotation);
            missionObjects.Add(go);
            // FastIn receives the spawned car so that the player starts already driving it, rather
            // than having to walk to it.
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Car, go);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(1f);
            // The fatal countdown starts only after the car is ready and the screen has faded back
            // in.
            timer = 30f;
            timerOnDeath = true;
            // Points are revealed one at a time. Each is shown, added to the minimap and targeted
            // by the navigation arrow, and it is hidden only after its flag in
            // mis_carpoints_points turns true.
            for (int i = 0; i < cp.carpoints_points.Length; i++)
            {
                cp.carpoints_points[i].SetActive(true);
                Minimap.inst.AddObject(cp.carpoints_points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(cp.carpoints_points[i].transform, true);
                // The message depends on the position of the point. The first point gets the
                // time-limit text, the last index (Count - 1) gets the final-point text, and every
                // point between gets the generic one. With a single point, only the first text
                // appears.
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(timer, "Time is limited, let's go!", true);
                }
                else if (i != cp.mis_carpoints_points.Count - 1)
                {
                    PlayerManager.inst.TextMessage(timer, "New point, let's go!", true);
                }
                else
                {
                    PlayerManager.inst.TextMessage(timer, "Last point, let's go!", true);
                }
                // The message stays up for 2.5 seconds before the loop below starts overwriting
                // its text with the countdown. The fatal timer keeps running during this pause.
                yield return new WaitForSeconds(2.5f);
                // Waits until point i is reached. Nothing in this class sets the flag, so the wait
                // relies on the checkpoint logic elsewhere. Each pass waits about one frame.
                while (!cp.mis_carpoints_points[i])
                {
                    // The remaining time is rounded up, so 12.3 seconds displays as "13...". It
                    // reaches "0..." only when timer is exactly zero.
                    PlayerManager.inst.message.GetComponentInChildren<Text>().text = Mathf.CeilToInt(timer) + "...";
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                cp.carpoints_points[i].SetActive(false);
                Minimap.inst.RemoveObject(cp.carpoints_points[i].transform);
                // Bonus time for the next point. For example, reaching the first point with 12
                // seconds left gives 22 seconds for the second.
                timer += 10f;
            }
            timerOnDeath = false;
            PlayerManager.inst.StopMes(0, null);
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(0.5f);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_POINTS");
            }
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarPoints_END);
            // MissionSuccess receives the entry's reward, the mission kind, the ID and the entry's
            // own start positions as end positions.
            PlayerManager.inst.MissionSuccess(cp.money, currentMission.repeatMission, cp.ID, cp.carpoints_player_pos, cp.carpoints_our_car_pos, true);
        }

        /// <summary>
        /// Timed shooting gallery. The player is teleported to the range and given the entry's
        /// weapon, and play waits until takeWeapon is set. After a 3-2-1 countdown, targets launch
        /// in sequence, and the reward is scaled by the share of targets hit.
        /// </summary>
        private IEnumerator ShootingRange(ShootingRange sr)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_ShootingRange_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
                CreateAI.inst.CreateObjects(false);
            }
            second = true;
            hits = 0;
            takeWeapon = false;
            // The WaitTakeWeapon component is added only once per weapon UI object, so starting
            // the range again does not stack duplicates.
            if (!sr.weaponUI.GetComponent<WaitTakeWeapon>())
            {
                sr.weaponUI.AddComponent<WaitTakeWeapon>();
            }
            GameManager.instance.TeleportPlayer(range_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            // Grants the mission weapon for the duration of the range. Play only continues once
            // takeWeapon becomes true, which the loop below waits for.
            PlayerManager.inst.GiveWeaponForTime(sr.weaponID, 10);
            yield return new WaitForSeconds(1f);
            // Weapon ID 1 is treated as the pistol, 11 as the AK-47 and 15 as the sniper rifle.
            // Any other weapon ID gets no prompt and no animation setup, but still waits on
            // takeWeapon.
            switch (sr.weaponID)
            {
                case 1:
                    PlayerManager.inst.TextMessage(6f, "Take pistol and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Pistols();
                    break;

                case 11:
                    PlayerManager.inst.TextMessage(6f, "Take AK-47 and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Light();
                    break;

                case 15:
                    PlayerManager.inst.TextMessage(6f, "Take sniper rifle and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Light();
                    break;

            }
            while (!takeWeapon)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);
            PlayerManager.inst.StopMes(0, null);

            yield return new WaitForSeconds(0.6f);
            // The countdown reuses one message. TextMessage shows it once, and the next steps only
            // rewrite its text to "2...", "1..." and "Start!".
            PlayerManager.inst.TextMessage(5f, "3...", true);
            yield return new WaitForSeconds(1.5f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "2...";
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "1...";
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "Start!";

            // Each target is spawned at tireSpawns[target.ID] and moves along that spawn's forward
            // axis times direction, at speedMove, for lifeTime. timeToNext sets the gap before the
            // next one, so a gap of zero launches two targets on the same frame.
            for (int i = 0; i < sr.targets.Count; i++)
            {
                go = Instantiate(targetTire, tireSpawns[sr.targets[i].ID].position, tireSpawns[sr.targets[i].ID].rotation);
                go.GetComponent<TargetAI>().Init(sr.targets[i].speedMove, tireSpawns[sr.targets[i].ID].forward * sr.targets[i].direction, sr.targets[i].lifeTime);
                missionObjects.Add(go);
                yield return new WaitForSeconds(sr.targets[i].timeToNext);
            }
            yield return new WaitForSeconds(3f);
            PlayerManager.inst.TextMessage(3f, hits + " hits in the target from " + sr.targets.Count, true);
            yield return new WaitForSeconds(4f);
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            int money;
            // Reward tiers use truncated thresholds. With 10 targets and money 300: 8 or more hits
            // pay 300, 5 to 7 hits pay 200, and fewer than 5 pay 100. No tier pays nothing.
            if (hits >= (int)(sr.targets.Count * 0.8333333f))
            {
                money = sr.money;
            }
            else if (hits >= (int)(sr.targets.Count * 0.5f))
            {
                money = (int)(sr.money * 0.6666667f);
            }
            else
            {
                money = (int)(sr.money * 0.33333334f);
            }
            Analytics.CustomEvent(AnalyticsEvent.MIS_ShootingRange_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_SHOOTING_RANGE");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, sr.ID, end_range_player_pos, end_range_car_pos, false);
        }

        /// <summary>
        /// Helicopter checkpoint flight. It has the same reveal-and-wait structure as CarPoints,
        /// but there is no timer and no failure: it waits on mis_helic_points for each point and
        /// then pays hp.money.
        /// </summary>
        private IEnumerator HeliPoints(HeliPoints hp)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_HeliPoints_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            go = Instantiate(hp.helic, hp.helic_pos.position, hp.helic_pos.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Heli, go);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(1f);
            for (int i = 0; i < hp.helic_points.Length; i++)
            {
                hp.helic_points[i].SetActive(true);
                Minimap.inst.AddObject(hp.helic_points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(hp.helic_points[i].transform, true);
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(4f, "Higher and higher, let's go!", true);
                }
                else if (i != hp.mis_helic_points.Count - 1)
                {
                    PlayerManager.inst.TextMessage(4f, "New point, let's go!", true);
                }
                else
                {
                    PlayerManager.inst.TextMessage(4f, "Last point, let's go!", true);
                }
                // The wait here has no time limit, so the mission only finishes when the last
                // point's flag is set or StopMission halts it.
                while (!hp.mis_helic_points[i])
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                hp.helic_points[i].SetActive(false);
                Minimap.inst.RemoveObject(hp.helic_points[i].transform);
            }
            PlayerManager.inst.StopMes(0, null);
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(0.5f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_HeliPoints_END);
            PlayerManager.inst.MissionSuccess(hp.money, currentMission.repeatMission, hp.ID, hp.helic_player_pos, hp.helic_our_car_pos, true);
        }

        /// <summary>
        /// Sniper waves. The player is teleported and given weapon 15. After the weapon is taken,
        /// one target per wave spawns at the start of a random path, with the path and the prefab
        /// each differing from the previous wave. The reward is 100 per hit once counter reaches
        /// the wave count.
        /// </summary>
        private IEnumerator Sniper(Sniper s)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_Sniper_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            counter = 0;
            hits = 0;
            takeWeapon = false;
            if (!weaponUI_sniper.GetComponent<WaitTakeWeapon>())
            {
                weaponUI_sniper.AddComponent<WaitTakeWeapon>();
            }
            GameManager.instance.TeleportPlayer(s.sniper_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            // The arguments are the same weapon ID and duration that ShootingRange passes for its
            // sniper case.
            PlayerManager.inst.GiveWeaponForTime(15, 10);
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.TextMessage(5f, "Take sniper rifle and get ready", true);
            FindObjectOfType<AnimationWeapon>().WeaponType();
            FindObjectOfType<AnimationWeapon>().Light();
            while (!takeWeapon)
            {
                yield return null;
            }

            // The -1 starting values make the do-while-style picks below draw at least once. After
            // that, each wave only has to differ from the wave before, so with two paths the paths
            // strictly alternate.
            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            trig = false;
            for (int i = 0; i < s.waves; i++)
            {
                // Draws until the path index differs from the previous wave's, yielding a frame
                // per draw.
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, s.sniper_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;

                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, s.sniper_targets.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                // The target spawns at the first point of the chosen path, and every point of that
                // path, including the first, is then appended to its AIMovepoint route.
                go = Instantiate(s.sniper_targets[beforeValueTarget], s.sniper_ways[beforeValueWay].points[0].transform.position, s.sniper_ways[beforeValueWay].points[0].transform.rotation);
                missionObjects.Add(go);
                go.GetComponent<AIManager>().InitMission(false, null, 0, false, true);
                AIMovepoint aim = go.GetComponent<AIMovepoint>();
                foreach (GameObject p in s.sniper_ways[beforeValueWay].points)
                {
                    aim.points.Add(p.transform);
                }
                Minimap.inst.AddObject(go.transform, 0);
                // A fixed 2-second spacing between waves, counted down by Update through
                // timerOnSpawn. trig is cleared afterwards but not checked in this loop.
                timer = 2f;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    yield return null;
                }
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(1f);
            }
            // After all waves are spawned, the mission waits until counter reaches the wave count.
            // Other code advances counter as targets are resolved.
            while (counter < s.waves)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            // Pay scales only with hits. For example, 4 hits out of 6 waves pay 400.
            int money = 100 * hits;
            Analytics.CustomEvent(AnalyticsEvent.MIS_Sniper_END);
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_SNIPER");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, s.ID, s.sniper_end_player_pos, s.sniper_end_car_pos, false);
        }

        /// <summary>
        /// Car theft from a guarded spot. One of the target-position sets is picked at random, the
        /// target car and its guards spawn there, and one random guard carries DropKey. The mission
        /// waits for trig, then lowers the door and pays.
        /// </summary>
        private IEnumerator CarTheftOnPoint(CarTheftOnPoint ct)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarTheftOnPoint_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // rPos selects the position set, which fixes both the car spot and the guard spots.
            // The target car prefab is picked independently of it.
            int rPos = Random.Range(0, ct.cartheft_target_pos.Count);
            ct.cartheft_trig.SetActive(true);
            // The player's own car is placed at the entry's car position. It is not added to
            // missionObjects.
            Instantiate(PlayerManager.inst.ourCar, ct.cartheft_our_car_pos.position, ct.cartheft_our_car_pos.rotation);
            go = Instantiate(ct.cartheft_targets[Random.Range(0, ct.cartheft_targets.Count)], ct.cartheft_target_pos[rPos].car_pos.transform.position, ct.cartheft_target_pos[rPos].car_pos.transform.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            var car = go.transform;
            // The car and the gate trigger are tied together: the car carries this entry's ID, and
            // the trigger is given this car's transform, which presumably lets it recognise the
            // car.
            car.GetComponent<CarSafe>().ID = ct.ID;
            ct.cartheft_trig.GetComponent<MisTheftGateTrig>().car = car;
            // Index of the guard that will carry the key, drawn over the same count that the loop
            // below spawns, so exactly one guard gets DropKey when the set has guards.
            int r = Random.Range(0, ct.cartheft_target_pos[rPos].bouncers_pos.Count);
            for (int i = 0; i < ct.cartheft_target_pos[rPos].bouncers_pos.Count; i++)
            {
                go = Instantiate(ct.cartheft_bouncers[Random.Range(0, ct.cartheft_bouncers.Count)], ct.cartheft_target_pos[rPos].bouncers_pos[i].transform.position, ct.cartheft_target_pos[rPos].bouncers_pos[i].transform.rotation);
                missionObjects.Add(go);
                go.GetComponent<AIManager>().InitMission(false, null, 0, false, true);
                Minimap.inst.AddObject(go.transform, 0);
                if (r == i)
                {
                    go.AddComponent<DropKey>();
                    go.GetComponent<DropKey>().car = car;
                }
            }
            GameManager.instance.TeleportPlayer(ct.cartheft_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Take a keys from a guards and steal the car", true);
            trig = false;
            // trig is cleared just before this wait, so only a signal raised after this point,
            // such as the stolen car reaching the gate trigger, ends it.
            while (!trig)
            {
                yield return null;
            }
            NavigationArrow.inst.RotateOnOff(null, false);
            // missionStop is set on success too, so any delayed arena spawn that is pending stays
            // blocked.
            missionStop = true;
            ct.cartheft_trig.SetActive(false);
            ct.DoorDown();
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarTheftOnPoint_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_THEFT_ON_POINT");
            }
            PlayerManager.inst.MissionSuccess(ct.money, currentMission.repeatMission, ct.ID, ct.cartheft_player_pos, ct.cartheft_our_car_pos, true);
        }

        /// <summary>
        /// Car theft from a moving car. A target car with a driver is placed on a road node some
        /// distance from the player, and the player chases it. The end is the same as
        /// CarTheftOnPoint: trig, lowering the door, then the reward.
        /// </summary>
        private IEnumerator CarTheftUnderway(CarTheftUnderway ct)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarTheftUnderway_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            ct.cartheft_trig.SetActive(true);
            Instantiate(PlayerManager.inst.ourCar, ct.cartheft_our_car_pos.position, ct.cartheft_our_car_pos.rotation);
            // CreateMissionCarWithDriver already adds both the car and the driver to
            // missionObjects, so they are not added again here.
            go = CreateMissionCarWithDriver(ct.cartheft_targets[Random.Range(0, ct.cartheft_targets.Count)], ct.cartheft_drivers[Random.Range(0, ct.cartheft_drivers.Count)]);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            var car = go.transform;
            car.GetComponent<CarSafe>().ID = ct.ID;
            ct.cartheft_trig.GetComponent<MisTheftGateTrig>().car = car;
            GameManager.instance.TeleportPlayer(ct.cartheft_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Catch up and steal the car", true);
            trig = false;
            while (!trig)
            {
                yield return null;
            }
            NavigationArrow.inst.RotateOnOff(null, false);
            missionStop = true;
            ct.cartheft_trig.SetActive(false);
            ct.DoorDown();
            Analytics.CustomEvent(AnalyticsEvent.MIS_CarTheftUnderway_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_THEFT_UNDERWAY");
            }
            PlayerManager.inst.MissionSuccess(ct.money, currentMission.repeatMission, ct.ID, ct.cartheft_player_pos, ct.cartheft_our_car_pos, true);
        }

        /// <summary>
        /// Trailer delivery in two stages. First trig fires when the trailer is hitched near its
        /// start. Then a copy of the trailer is placed at a random destination as the drop marker,
        /// and a second trig completes the delivery.
        /// </summary>
        private IEnumerator Trailer(Trailer tr)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_Trailer_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // The tow car is not tracked in missionObjects, so MisObjsClear does not remove it.
            Instantiate(tr.trailer_car, tr.trailer_our_car_pos.position, tr.trailer_our_car_pos.rotation);
            go = Instantiate(tr.trailer, tr.trailer_pos_start.position, tr.trailer_pos_start.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            GameManager.instance.TeleportPlayer(tr.trailer_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            trig = false;
            PlayerManager.inst.TextMessage(5f, "Get in near car and take the trailer", true);
            // First stage: waits for the trailer pickup signal.
            while (!trig)
            {
                yield return null;
            }
            // Picks one destination index, for example 0 to 2 when trailer_pos_end has three
            // entries.
            int r = Random.Range(0, tr.trailer_pos_end.Length);
            go = Instantiate(tr.trailer, tr.trailer_pos_end[r].position, tr.trailer_pos_end[r].rotation);
            // The PointTrailer child is removed from the destination copy, so this copy serves
            // only as the drop marker and cannot act as another pickup point.
            Destroy(go.transform.Find("PointTrailer").gameObject);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            trig = false;
            PlayerManager.inst.TextMessage(5f, "Deliver the trailer to point", true);
            while (!trig)
            {
                yield return null;
            }
            missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(1f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_Trailer_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_TRAILER");
            }
            PlayerManager.inst.MissionSuccess(tr.money, currentMission.repeatMission, tr.ID, tr.trailer_player_pos, tr.trailer_our_car_pos, true);
        }

        /// <summary>
        /// RPG waves. Police stars are disabled and the RPG (weapon 18) is granted. Each wave sends
        /// a non-aggressive bandit car along a random path different from the last, and the reward
        /// is 100 per hit once counter reaches the wave count.
        /// </summary>
        private IEnumerator RPG(RPG r)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_RPG_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // canStars is switched off at mission start. Nothing in this class switches it back
            // on.
            PoliceManager.inst.canStars = false;
            hits = 0;
            counter = 0;
            takeWeapon = false;
            if (!weaponUI_rpg.GetComponent<WaitTakeWeapon>())
            {
                weaponUI_rpg.AddComponent<WaitTakeWeapon>();
            }
            GameManager.instance.TeleportPlayer(r.rpg_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.GiveWeaponForTime(18, 999);
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.TextMessage(5f, "Take RPG and get ready", true);
            FindObjectOfType<AnimationWeapon>().WeaponType();
            FindObjectOfType<AnimationWeapon>().Heavy();
            while (!takeWeapon)
            {
                yield return null;
            }

            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            trig = false;
            for (int i = 0; i < r.waves; i++)
            {
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, r.rpg_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;

                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, r.rpg_targets.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                // The last two arguments make the car non-aggressive and set its route speed to
                // 1.2.
                CreateMissionCarWithBandits(r.rpg_targets[beforeValueTarget], r.rpg_drivers, r.rpg_ways[beforeValueWay].points, false, 1.2f);

                // Each wave lasts up to 10 seconds. It ends early once the hits exceed the wave
                // index and trig is set. For example, in wave 2 (i = 2) the third hit plus a trig
                // skips the remaining time.
                timer = 10f;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    if (hits > i && trig)
                    {
                        timer = 0;
                    }
                    yield return null;
                }
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(1f);
            }
            while (counter < r.waves)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            int money = 100 * hits;
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            Analytics.CustomEvent(AnalyticsEvent.MIS_RPG_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_RPG");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, r.ID, r.rpg_end_player_pos, r.rpg_end_car_pos, false);
        }

        /// <summary>
        /// Waves of bandits that shoot at the player. The waves cycle through three kinds:
        /// infantry, infantry, then a car full of bandits. counter accumulates the number of
        /// enemies spawned, and the mission ends once hits catch up with counter.
        /// </summary>
        private IEnumerator KillingBandits(KillingBandits kb)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_KillingBandits_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            counter = 0;
            hits = 0;
            // Unlike most missions, this call runs on every start, whether or not first-run setup
            // happened.
            CreateAI.inst.CreateObjects(false);
            GameManager.instance.TeleportPlayer(kb.bands_player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Get ready, there is a large group of enemies.", true);

            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            // Position in the three-wave cycle: 0 and 1 spawn bandits on foot, and 2 spawns a car,
            // then the cycle resets.
            int carInst = 0;
            trig = false;
            for (int i = 0; i < kb.waves; i++)
            {
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, kb.bands_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;

                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, kb.bands_cars.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                int k = 0;
                // Traced cycle: wave 0 spawns one bandit (counter 1), wave 1 spawns two (counter
                // 3), wave 2 spawns a car that counts as 2 (counter 5). Wave 3 starts the cycle
                // again, where Random.Range(0, 4) yields 1 to 3 three times in four, giving two
                // bandits, and 0 otherwise, giving one.
                switch (carInst)
                {
                    case 0:
                        if (i == 0)
                        {
                            // The driver prefab is chosen by an index drawn over bands_cars.Count,
                            // so bands_drivers needs at least as many entries as bands_cars.
                            go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                            missionObjects.Add(go);
                            AIManager ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0, false, true);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            counter++;
                        }
                        else
                        {
                            // r is 0 to 3, so the two-bandit branch is taken with three chances in
                            // four.
                            int r = Random.Range(0, 4);
                            if (r > 0)
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                k++;
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                // The second bandit uses the next prefab index, which wraps at
                                // bands_cars.Count back to 0. k has moved on, so it stands at
                                // pos_enemies[1], and every path that can spawn two bandits needs
                                // at least two enemy positions.
                                beforeValueTarget++;
                                if (beforeValueTarget == kb.bands_cars.Count)
                                {
                                    beforeValueTarget = 0;
                                }
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                missionObjects.Add(go);
                                ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 2;
                            }
                            else
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter++;
                            }
                        }
                        carInst++;
                        break;
                    // The first time this case runs (wave 1) it always spawns two bandits. Later
                    // passes fall back to the random one-or-two choice.
                    case 1:
                        if (i == 1)
                        {
                            go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                            k++;
                            missionObjects.Add(go);
                            AIManager ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0, false, true);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            beforeValueTarget++;
                            if (beforeValueTarget == kb.bands_cars.Count)
                            {
                                beforeValueTarget = 0;
                            }
                            go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                            missionObjects.Add(go);
                            ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0, false, true);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            counter += 2;
                        }
                        else
                        {
                            int r = Random.Range(0, 4);
                            if (r > 0)
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                k++;
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                beforeValueTarget++;
                                if (beforeValueTarget == kb.bands_cars.Count)
                                {
                                    beforeValueTarget = 0;
                                }
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                missionObjects.Add(go);
                                ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 2;
                            }
                            else
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget], kb.bands_ways[beforeValueWay].pos_enemies[k].transform.position, kb.bands_ways[beforeValueWay].pos_enemies[k].transform.rotation);
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0, false, true);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter++;
                            }
                        }
                        carInst++;
                        break;
                    // The car is aggressive and is counted as two enemies, whatever the number of
                    // seats CreateMissionCarWithBandits fills.
                    case 2:
                        CreateMissionCarWithBandits(kb.bands_cars[beforeValueTarget], kb.bands_drivers, kb.bands_ways[beforeValueWay].points, true, 1.2f);
                        carInst = 0;
                        counter += 2;
                        break;
                }

                // The wave window is the same as in RPG: up to 10 seconds, cut short once hits
                // exceed the wave index and trig is set.
                timer = 10f;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    if (hits > i && trig)
                    {
                        timer = 0;
                    }
                    yield return null;
                }
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(2f);
            }
            // The mission finishes only when hits reach or pass the number of enemies spawned, so
            // every bandit must be accounted for.
            while (counter > hits)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_KillingBandits_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_KILLING_BANDITS");
            }
            PlayerManager.inst.MissionSuccess(kb.money, currentMission.repeatMission, kb.ID, kb.bands_end_player_pos, kb.bands_end_car_pos, false);
        }

        /// <summary>
        /// Two-minute car-combat arena. The player drives cars[0], three AI cars roam random
        /// routes, and 20 pooled pedestrians wander. Repair pickups appear every 30 seconds, and
        /// the reward is 30 per hit when the clock runs out.
        /// </summary>
        private IEnumerator Carmageddon(Carmageddon c)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_Carmageddon_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            CreateAI.inst.CreateObjects(false);
            PoliceManager.inst.canStars = false;
            // The arena props are spawned without a position, so they keep the prefab's own
            // placement. They are tracked for cleanup.
            missionObjects.Add(Instantiate(c.props));
            // cars[0] and startPoints[0] are reserved for the player. That is why the AI loop and
            // GCTA start their indexes at 1.
            go = Instantiate(c.cars[0], c.startPoints[0].transform.position, c.startPoints[0].transform.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Car, go);
            // The exit-vehicle control is hidden while the arena runs, and it is restored at the
            // end or in StopMission.
            GameManager.instance.outVeh.SetActive(false);
            // AI cars use cars[1] to cars[3] and startPoints[1] to startPoints[3], so both lists
            // need at least four entries. Each route is a start point plus 9 random arena points,
            // 10 points in all.
            for (int i = 1; i < 4; i++)
            {
                List<GameObject> points = new List<GameObject>();
                points.Add(c.startPoints[i]);
                for (int j = 0; j < 9; j++)
                {
                    points.Add(c.points[Random.Range(0, c.points.Count)]);
                }
                CreateMissionCarWithBandits(c.cars[i], c.drivers, points, false, 5f);
            }
            // The pool is filled with 20 people, and exactly 20 are taken, each with 10 random
            // waypoints. GPTA adds more later the same way.
            PoolerForAI.instance.FillPoolArena(c.people, 20);
            for (int i = 0; i < 20; i++)
            {
                go = PoolerForAI.instance.TakeFromPool(PoolObjs.arena, c.points[Random.Range(0, c.points.Count)].transform.position, Quaternion.identity);
                go.GetComponent<AIManager>().InitMission(false, null, 0, true, true);
                missionObjects.Add(go);
                var ap = go.GetComponent<ArenaPeople>();
                for (int j = 0; j < 10; j++)
                {
                    ap.points.Add(c.points[Random.Range(0, c.points.Count)].transform);
                }
            }
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Start your engine!", true);
            // Both countdowns run through Update: timer for the round and tKit for repair pickups.
            // counter is reset and counts hits for the display and the payout.
            timer = 120;
            tKit = 30;
            timerOnSpawn = true;
            timerArenaSpawn = true;
            counter = 0;
            var arenaTime = arenaTimer.transform.GetChild(0).GetComponent<Text>();
            var arenaHits = arenaTimer.transform.GetChild(1).GetComponent<Text>();
            Color normal = new Color(0.896f, 0.647f, 0, 1), red = new Color(0.802f, 0.103f, 0, 1);
            arenaTimer.SetActive(true);
            while (timer > 0)
            {
                // The clock text turns red for the last 10 seconds.
                if (timer < 10)
                {
                    arenaTime.color = red;
                }
                else
                {
                    arenaTime.color = normal;
                }
                // tKit drops below zero once every 30 seconds, and each time a CarHeal pickup
                // spawns at a random arena point.
                if (tKit < 0)
                {
                    tKit = 30;
                    go = Instantiate(CarHeal, c.points[Random.Range(0, c.points.Count)].transform.position, Quaternion.identity);
                    missionObjects.Add(go);
                }
                // Formats minutes and zero-padded seconds. For example, timer 125.4 gives 125 / 60
                // = 2 and a remainder of 5.4, which is below 10, so "2:05".
                arenaTime.text = (int)timer / 60 + ":" + ((timer % 60 < 10) ? "0" + (int)(timer % 60) : ((int)(timer % 60)).ToString());
                // The format "00" pads the hit count to two digits, so 7 shows as "07".
                arenaHits.text = "Hits: " + counter.ToString("00");
                yield return null;
            }
            arenaTimer.SetActive(false);
            timerOnSpawn = false;
            timerArenaSpawn = false;
            PoolerForAI.instance.ClearPoolArena();
            GameManager.instance.outVeh.SetActive(true);
            Analytics.CustomEvent(AnalyticsEvent.MIS_Carmageddon_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CARMAGEDDON");
            }
            // The payout is counter times 30, so 7 hits pay 210, and a round with no hits pays 0.
            PlayerManager.inst.MissionSuccess(counter * 30, currentMission.repeatMission, c.ID, c.end_player_pos, c.end_car_pos, true);
        }

        /// <summary>
        /// Helicopter boss fight. The helicopter spawns at points[0] with two flight ways: points 1
        /// to 3 with nose set, and points 4 onward without it. The mission waits for trig and then
        /// pays.
        /// </summary>
        private IEnumerator BattleHelic(BattleHelic bh)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_BattleHelic_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            CreateAI.inst.CreateObjects(false);
            missionObjects.Add(Instantiate(bh.props));
            go = Instantiate(bh.helic, bh.points[0].transform.position, bh.points[0].transform.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 0);
            List<Transform> startPoints = new List<Transform>();
            // points[1] to points[3] form the first way, so bh.points needs at least four entries.
            // A fifth or more fills the second way.
            for (int i = 1; i < 4; i++)
            {
                startPoints.Add(bh.points[i].transform);
            }
            Helicopter.HeliWay hw1 = new Helicopter.HeliWay();
            hw1.nose = true;
            hw1.points = new List<Transform>();
            hw1.points.AddRange(startPoints);
            go.GetComponent<Helicopter>().ways.Add(hw1);
            List<Transform> points = new List<Transform>();
            // Every point from index 4 onward goes into the second way. With exactly four points,
            // that way is empty.
            for (int i = 4; i < bh.points.Count; i++)
            {
                points.Add(bh.points[i].transform);
            }
            Helicopter.HeliWay hw2 = new Helicopter.HeliWay();
            hw2.nose = false;
            hw2.points = new List<Transform>();
            hw2.points.AddRange(points);
            go.GetComponent<Helicopter>().ways.Add(hw2);
            GameManager.instance.TeleportPlayer(bh.player_pos);
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Defeat helicopter!", true);
            trig = false;
            // trig is the only completion signal, raised when the helicopter is defeated.
            while (!trig)
            {
                yield return null;
            }
            yield return new WaitForSeconds(2f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_BattleHelic_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_BATTLE_HELIC");
            }
            PlayerManager.inst.MissionSuccess(bh.money, currentMission.repeatMission, bh.ID, bh.end_player_pos, bh.end_car_pos, true);
        }

        /// <summary>
        /// Tank battle. A random layout is chosen, the player is placed in a tank at its plTank
        /// spot, and enemy tanks spawn at the other spots with AITank and per-tank vision. The
        /// mission waits until counter reaches the number of enemy tanks.
        /// </summary>
        private IEnumerator Tanks(TankVsTanks tvt)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_Tanks_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            counter = 0;
            second = true;
            GameManager.instance.outTank.SetActive(false);
            CreateAI.inst.CreateObjects(false);
            PoliceManager.inst.canStars = false;
            // rPos fixes the whole layout, both the player's spot and the enemy list, and the win
            // condition below reads the same layout.
            int rPos = Random.Range(0, tvt.tanks_pos.Count);
            go = Instantiate(tvt.tank, tvt.tanks_pos[rPos].plTank.transform.position, tvt.tanks_pos[rPos].plTank.transform.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Tank, go);
            for (int i = 0; i < tvt.tanks_pos[rPos].enemyTanks.Count; i++)
            {
                go = Instantiate(tvt.tank, tvt.tanks_pos[rPos].enemyTanks[i].enemy_pos.transform.position, tvt.tanks_pos[rPos].enemyTanks[i].enemy_pos.transform.rotation);
                // Enemy tanks use the same prefab as the player's tank. Only the added AITank
                // component, initialised with the spot's vision value, makes them hostile.
                go.AddComponent<AITank>().Init(tvt.tanks_pos[rPos].enemyTanks[i].vision);
                missionObjects.Add(go);
                Minimap.inst.AddObject(go.transform, 0);
            }
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Destroy enemy tanks", true);
            // Other code must increment counter once per enemy tank destroyed. The mission
            // finishes when it reaches the layout's enemy count.
            while (counter < tvt.tanks_pos[rPos].enemyTanks.Count)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_Tanks_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_TANKS");
            }
            PlayerManager.inst.MissionSuccess(tvt.money, currentMission.repeatMission, tvt.ID, tvt.end_player_pos, tvt.end_car_pos, true);
        }

        /// <summary>
        /// Night club shootout. Club music starts, dancers fill every dancer spot and bandits fill
        /// every bandit spot. The mission ends once hits equal the number of bandit spots, then the
        /// music switches back and the reward is paid.
        /// </summary>
        private IEnumerator NightClub(NightClub nc)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_NightClub_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            hits = 0;
            second = true;
            CreateAI.inst.CreateObjects(false);
            PoliceManager.inst.canStars = false;
            AudioManager.inst.InClubMusic();
            go = Instantiate(nc.nightClub);
            missionObjects.Add(go);
            GameManager.instance.TeleportPlayer(nc.player_pos);

            foreach (var dp in nc.dancers_pos)
            {
                // A coin flip chooses between the two halves of the dancers list. For example,
                // with 6 dancers the first half is 0 to 2 (InitDance(true)) and the second half is
                // 3 to 5 (InitDance(false)). Random.Range(0f, 1f) can return 1, which goes to the
                // else branch.
                if (Random.Range(0f, 1f) <= 0.5f)
                {
                    go = Instantiate(nc.dancers[Random.Range(0, nc.dancers.Count / 2)], dp.position, dp.rotation);
                    missionObjects.Add(go);
                    go.GetComponent<AIManager>().InitDance(true);
                    go.GetComponent<DestroyGameObject>().destroyObject = true;
                }
                else
                {
                    go = Instantiate(nc.dancers[Random.Range(nc.dancers.Count / 2, nc.dancers.Count)], dp.position, dp.rotation);
                    missionObjects.Add(go);
                    go.GetComponent<AIManager>().InitDance(false);
                    go.GetComponent<DestroyGameObject>().destroyObject = true;
                }
            }
            // One bandit spawns per bandit spot, with a random prefab, and each bandit is added to
            // the minimap.
            foreach (var bp in nc.bandits_pos)
            {
                go = Instantiate(nc.bandits[Random.Range(0, nc.bandits.Count)], bp.position, bp.rotation);
                missionObjects.Add(go);
                Minimap.inst.AddObject(go.transform, 0);
                go.GetComponent<AIManager>().InitMission(false, null, 0, false, false);
            }
            yield return new WaitForSecondsRealtime(0.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5f, "Kill bandits", true);
            // The target is the number of bandit spots, so every spawned bandit must be counted in
            // hits.
            while (hits < nc.bandits_pos.Count)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            Analytics.CustomEvent(AnalyticsEvent.MIS_NightClub_END);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_NIGHT_CLUB");
            }
            // The music is switched back here, because a normal finish does not pass through
            // StopMission's NightClub case.
            AudioManager.inst.OutClubMusic();
            PlayerManager.inst.MissionSuccess(nc.money, currentMission.repeatMission, nc.ID, nc.end_player_pos, nc.end_car_pos, false);
        }

        /// <summary>
        /// Timed boat checkpoint race. It mirrors CarPoints: 30 seconds to start, 10 seconds added
        /// per point, a fatal countdown through Update, and mis_boat_points flags reset by
        /// StartMission. It also spawns the boatRoad course object.
        /// </summary>
        private IEnumerator Boat(Boat b)
        {
            Analytics.CustomEvent(AnalyticsEvent.MIS_Boat_START);
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);

                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // The course object is spawned with the prefab's own placement and tracked for cleanup
            // before the boat is created.
            go = Instantiate(b.boatRoad);
            missionObjects.Add(go);
            go = Instantiate(b.boat, b.boat_pos.position, b.boat_pos.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Boat, go);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(1f);
            timer = 30f;
            timerOnDeath = true;
            for (int i = 0; i < b.boat_points.Length; i++)
            {
                b.boat_points[i].SetActive(true);
                Minimap.inst.AddObject(b.boat_points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(b.boat_points[i].transform, true);
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(timer, "Time is limited, let's go!", true);
                }
                else if (i != b.mis_boat_points.Count - 1)
                {
                    PlayerManager.inst.TextMessage(timer, "New point, let's go!", true);
                }
                else
                {
                    PlayerManager.inst.TextMessage(timer, "Last point, let's go!", true);
                }
                yield return new WaitForSeconds(2.5f);
                while (!b.mis_boat_points[i])
                {
                    PlayerManager.inst.message.GetComponentInChildren<Text>().text = Mathf.CeilToInt(timer) + "...";
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                b.boat_points[i].SetActive(false);
                Minimap.inst.RemoveObject(b.boat_points[i].transform);
                timer += 10f;
            }
            timerOnDeath = false;
            PlayerManager.inst.StopMes(0, null);
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(0.5f);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_BOAT");
            }
            Analytics.CustomEvent(AnalyticsEvent.MIS_Boat_END);
            PlayerManager.inst.MissionSuccess(b.money, currentMission.repeatMission, b.ID, b.end_player_pos, b.end_car_pos, true);
        }
        #endregion

        /// <summary>
        /// Advances the shared countdowns once per frame, using scaled time.
        /// </summary>
        private void Update()
        {
            // While the fatal countdown is on, timer drains until it reaches zero. From then on,
            // each frame calls PlayerManager.Death instead, until the flag is cleared.
            if (timerOnDeath)
            {
                if (timer <= 0)
                {
                    PlayerManager.inst.Death();
                }
                else
                {
                    timer -= Time.deltaTime;
                }
            }

            // timer may go below zero here. The waiting loops test timer > 0, and GPTA/GCTA test
            // timer < 0 to detect that the arena has ended (missionStop, that it was stopped).
            if (timerOnSpawn)
            {
                timer -= Time.deltaTime;

                if (timerArenaSpawn)
                {
                    tKit -= Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Destroys every tracked mission object and empties the list. Destroy is deferred to the
        /// end of the frame, so the objects still exist for the rest of this frame.
        /// </summary>
        public void MisObjsClear()
        {
            if (missionObjects.Count != 0)
            {
                foreach (var m in missionObjects)
                {
                    Destroy(m);
                }
                missionObjects.Clear();
            }
        }

        /// <summary>
        /// Destroys and untracks one object if it is in the list. An object that is not tracked is
        /// left alone and is not destroyed.
        /// </summary>
        public void DelMisObj(GameObject go)
        {
            if (missionObjects.Count != 0)
            {
                foreach (var m in missionObjects)
                {
                    if (m == go)
                    {
                        Destroy(m);
                        // Removing the item from the list breaks the foreach enumerator, so
                        // returning immediately afterwards is required. Continuing the loop would
                        // throw.
                        missionObjects.Remove(m);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Spawns a car with a seated driver on a road node 200 to 500 units from the player. The
        /// car is oriented along the node's link and offset sideways into a lane, the AIVehicle
        /// state is set, and the driver drives it. Both objects are tracked.
        /// </summary>
        private GameObject CreateMissionCarWithDriver(GameObject car, GameObject driver)
        {
            // The limits are squared distances: sqrt(40000) is 200 and sqrt(250000) is 500.
            Node node = NodeDis(40000f, 250000f);
            GameObject go = Instantiate(car, node.transform.position, Quaternion.identity);
            GameObject d = Instantiate(driver);
            missionObjects.Add(go);
            missionObjects.Add(d);

            // The MissionEnemy component is removed from the driver, as
            // CreateMissionCarWithBandits also does for its passengers.
            if (d.GetComponent<MissionEnemy>())
            {
                Destroy(d.GetComponent<MissionEnemy>());
            }

            if (go.GetComponent<CarComponents>())
            {
                // The driver is parented to the first seat and then zeroed locally below. Without
                // CarComponents, the zeroing applies to the driver's world position instead.
                d.transform.parent = go.GetComponent<CarComponents>().sitPoint[0];

                foreach (var ds in go.GetComponent<CarComponents>().doors)
                {
                    ds.exit.gameObject.SetActive(true);
                }
            }

            d.transform.localPosition = Vector3.zero;
            d.transform.localRotation = Quaternion.Euler(Vector3.zero);
            AIVehicle vehicle = go.GetComponent<AIVehicle>();
            // On two-way nodes the direction is a coin flip. Random.Range(1, 3) returns 1 or 2,
            // and 1 heads for nextNode while 2 heads for previousNode.
            if (node.mode == "TwoWay")
            {
                switch (Random.Range(1, 3))
                {
                    case 1:
                        vehicle.wayMove = WayMove.Left;
                        vehicle.myStatue = "NextPoint";

                        go.transform.LookAt(node.nextNode);

                        vehicle.currentNode = node.transform;
                        vehicle.nextNode = node.nextNode;
                        vehicle.lastNode = node.transform;

                        // After LookAt, local x is the car's right side, so this shifts the car
                        // widthDistance to the right of the node, into the lane for its heading.
                        go.transform.position = go.transform.TransformPoint(node.widthDistance, 0f, 0f);
                        break;
                    case 2:
                        vehicle.wayMove = WayMove.Right;
                        vehicle.myStatue = "PreviousPoint";

                        go.transform.LookAt(node.previousNode);

                        vehicle.currentNode = node.transform;
                        vehicle.nextNode = node.previousNode;
                        vehicle.lastNode = node.transform;

                        go.transform.position = go.transform.TransformPoint(node.widthDistance, 0f, 0f);
                        break;
                }
            }
            else
            {
                vehicle.wayMove = WayMove.Left;
                vehicle.myStatue = "PreviousPoint";

                go.transform.LookAt(node.nextNode);

                vehicle.currentNode = node.transform;
                vehicle.nextNode = node.nextNode;
                vehicle.lastNode = node.transform;

                // On other nodes the car always heads for nextNode, with a random sideways offset
                // between -widthDistance/2 and +widthDistance/2.
                go.transform.position = go.transform.TransformPoint(Random.Range(-node.widthDistance, node.widthDistance) / 2, 0f, 0f);
            }
            vehicle.Init();

            // The driver's mission setup receives the car's transform, which links the driver to
            // the car it sits in.
            d.GetComponent<AIManager>().InitMission(false, go.transform, 0, false, true);

            return go;
        }

        /// <summary>
        /// Returns a random node whose squared distance from the player lies strictly between minD
        /// and maxD. If no node qualifies, it picks any node from CreateAI's list.
        /// </summary>
        private Node NodeDis(float minD, float maxD)
        {
            List<Node> nodes = new List<Node>();
            foreach (Node n in CreateAI.inst.nodes)
            {
                float distance = (GameManager.instance.player.position - n.transform.position).sqrMagnitude;
                if (distance > minD && distance < maxD)
                {
                    nodes.Add(n);
                }
            }
            if (nodes.Count != 0)
            {
                return nodes[Random.Range(0, nodes.Count)];
            }
            // The fallback ignores the distance limits entirely, so the car may appear next to the
            // player or very far away.
            Debug.Log("Pizdec blyat suka");
            return CreateAI.inst.nodes[Random.Range(0, CreateAI.inst.nodes.Count)];
        }

        /// <summary>
        /// Spawns a car that follows the given points in order, fills every seat with a random
        /// driver prefab, and tracks the car and every passenger. pos[0] is the spawn point and
        /// pos[1] the first target, so pos needs at least two entries.
        /// </summary>
        private void CreateMissionCarWithBandits(GameObject car, List<GameObject> driver, List<GameObject> pos, bool agr, float speed)
        {
            // The car spawns one unit above the first point, which presumably gives it room to
            // settle onto the ground.
            GameObject go = Instantiate(car, pos[0].transform.position + Vector3.up, Quaternion.identity);
            go.transform.LookAt(pos[1].transform);
            // Only the yaw from LookAt is kept, so a target higher or lower than the spawn point
            // does not tilt the car.
            go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, 0);
            AIVehicle carAI = go.GetComponent<AIVehicle>();
            carAI.Init();
            carAI.misForSpeed = speed;
            // The route starts at index 1 because pos[0] is where the car already stands. All
            // points, including pos[0], are still copied into missionPoints.
            carAI.currentPoint = 1;
            carAI.nextNode = pos[1].transform;
            carAI.missionMove = true;
            foreach (GameObject m in pos)
            {
                carAI.missionPoints.Add(m.transform);
            }
            if (agr)
            {
                Minimap.inst.AddObject(go.transform, 0);
            }
            carAI.agression = agr;
            missionObjects.Add(go);
            int g = 0;
            // One passenger per seat. g gives each passenger its seat index, 0, 1 and so on, in
            // sitPoint order.
            foreach (var c in carAI.GetComponent<CarComponents>().sitPoint)
            {
                var cr = Instantiate(driver[Random.Range(0, driver.Count)]);
                cr.transform.parent = c;
                cr.transform.localPosition = Vector3.zero;
                cr.transform.localRotation = Quaternion.Euler(Vector3.zero);
                cr.GetComponent<AIManager>().InitMission(false, go.transform, g++, false, true);
                missionObjects.Add(cr);
                if (cr.GetComponent<MissionEnemy>())
                {
                    Destroy(cr.GetComponent<MissionEnemy>());
                }
            }
            if (go.GetComponent<CarComponents>())
            {
                foreach (var ds in go.GetComponent<CarComponents>().doors)
                {
                    ds.exit.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Builds 10 random waypoints from the current Carmageddon entry, with repeats allowed.
        /// missionID is used as a list index here, so entries must sit at the index equal to their
        /// ID.
        /// </summary>
        public List<Transform> GetArenaPoints()
        {
            List<Transform> ts = new List<Transform>();
            for (int i = 0; i < 10; i++)
            {
                ts.Add(missions_Carmageddon[currentMission.missionID].points[Random.Range(0, missions_Carmageddon[currentMission.missionID].points.Count)].transform);
            }
            return ts;
        }

        /// <summary>
        /// Schedules one replacement arena pedestrian. GPTA waits half a second and drops the
        /// request if the round has ended or the mission was stopped.
        /// </summary>
        public void GivePeopleToArena()
        {
            StartCoroutine(GPTA());
        }

        private IEnumerator GPTA()
        {
            yield return new WaitForSeconds(0.5f);
            // A spawn requested after the arena clock ran out, or after the mission was stopped,
            // is dropped after the delay. timer falls below zero only through the Update
            // countdown, and StopMission leaves it where it was.
            if (timer < 0 || missionStop)
            {
                yield break;
            }
            go = PoolerForAI.instance.TakeFromPool(PoolObjs.arena, missions_Carmageddon[currentMission.missionID].points[Random.Range(0, missions_Carmageddon[currentMission.missionID].points.Count)].transform.position, Quaternion.identity);
            go.GetComponent<AIManager>().InitMission(false, null, 0, true, true);
            missionObjects.Add(go);
            var ap = go.GetComponent<ArenaPeople>();
            for (int i = 0; i < 10; i++)
            {
                ap.points.Add(missions_Carmageddon[currentMission.missionID].points[Random.Range(0, missions_Carmageddon[currentMission.missionID].points.Count)].transform);
            }
        }

        /// <summary>
        /// Schedules one replacement arena car through GCTA, which applies the same end-of-round
        /// checks after a 5-second delay.
        /// </summary>
        public void GiveCarToArena()
        {
            StartCoroutine(GCTA());
        }

        private IEnumerator GCTA()
        {
            // The 5 second delay spaces out replacement cars. The checks below keep a car from
            // appearing after the round or after the mission was stopped.
            yield return new WaitForSeconds(5f);
            if (timer < 0 || missionStop)
            {
                yield break;
            }
            List<GameObject> points = new List<GameObject>();
            points.Add(missions_Carmageddon[currentMission.missionID].startPoints[Random.Range(0, missions_Carmageddon[currentMission.missionID].startPoints.Count)]);
            for (int j = 0; j < 9; j++)
            {
                points.Add(missions_Carmageddon[currentMission.missionID].points[Random.Range(0, missions_Carmageddon[currentMission.missionID].points.Count)]);
            }
            // Random.Range(1, Count) never returns 0, so replacements never use the player's car
            // prefab, cars[0]. The route begins at a random start point, which may include
            // startPoints[0], the player's start.
            CreateMissionCarWithBandits(missions_Carmageddon[currentMission.missionID].cars[Random.Range(1, missions_Carmageddon[currentMission.missionID].cars.Count)], missions_Carmageddon[currentMission.missionID].drivers, points, false, 5f);
            yield return null;
        }
    }
}
