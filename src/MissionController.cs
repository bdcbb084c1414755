/*
 * Runs the taxi and cargo side missions as a singleton set in Awake and reached through inst.
 * ShowStartMission offers a start button, or a cooldown countdown while timer is positive.
 * StartMission enables the mission object for the last offered vehicle type, and that object
 * reports back through MissionComplete. Ending a job sends Deactivate to that object, then hides
 * all mission objects, the stop place and the mission GUI.
 */
using UnityEngine;
using MyTPS;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class MissionController : MonoBehaviour
{
    public static MissionController inst;

    public GameObject btnStartMission;
    public GameObject btnAction;

    public GameObject timerObj;
    Text timerText;
    /// <summary>
    /// Cooldown in seconds before another mission may be offered: 15 after a success, the caller's
    /// value after a failure. Update lowers it with unscaled time, so a zero timeScale does not
    /// stop it.
    /// </summary>
    float timer;

    public CarLine carLine;

    [Space(10)]
    public GameObject missionTaxi;
    public GameObject missionCargo;

    [Space(10)]
    public GameObject stopPlace;

    public Sprite taxiS, cargoS;
    [HideInInspector]
    public bool missionInProgress;

    VehicleType vehicleType;
    GameObject currentMission;

    public AudioClip hornClip;

    void Awake()
    {
        inst = this;

        timerText = timerObj.GetComponent<Text>();

        // With currentMission still null, no Deactivate is sent and no cancel text shown; this
        // only hides mission objects, the stop place and the GUI.
        DisableCurMission(false);
    }

    void DisableAllMissions()
    {
        missionTaxi.SetActive(false);
        missionCargo.SetActive(false);
    }

    void DisableMissionGui()
    {
        btnStartMission.SetActive(false);
        btnAction.SetActive(false);
        timerObj.SetActive(false);

        carLine.Clear();
    }

    void DisableCurMission(bool cancel)
    {
        missionInProgress = false;
        if(NavigationArrow.inst)
            NavigationArrow.inst.RotateOnOff(null, false);

        // Deactivate lets the running mission clean up its passenger or cargo; the cancel text
        // appears only when a mission was actually running.
        if (currentMission)
        {
            currentMission.SendMessage("Deactivate");
            if(cancel)
                PlayerManager.inst.StopMes(4, "Mission canceled");
        }

        DisableAllMissions();
        stopPlace.SetActive(false);

        DisableMissionGui();

        currentMission = null;
    }

    /// <summary>
    /// Only Taxi and Cargo vehicles count, and nothing happens while a repeat mission is on.
    /// Outside a mission the vehicle type is remembered for StartMission; during one, a call with
    /// show false cancels it.
    /// </summary>
    public void ShowStartMission(bool show, AIVehicle vehicle)
    {
        if (vehicle.vehicleType == VehicleType.Taxi || vehicle.vehicleType == VehicleType.Cargo)
        {
            if (!RepeatMissionManager.inst.missionOn)
            {
                if (!missionInProgress)
                {
                    vehicleType = vehicle.vehicleType;
                    if (timer > 0)
                    {
                        timerObj.SetActive(show);
                        // Formats minutes and two-digit seconds: timer 65.3 gives 1 and 5, shown
                        // as "1:05". The text is written only here, not every frame.
                        timerText.text = ((int)timer / 60).ToString() + ":" + (timer % 60 < 10 ? "0" + ((int)(timer % 60)).ToString() : ((int)(timer % 60)).ToString());
                    }
                    else
                    {
                        switch (vehicleType)
                        {
                            case VehicleType.Taxi:
                                btnStartMission.GetComponent<Image>().sprite = taxiS;
                                break;
                            case VehicleType.Cargo:
                                btnStartMission.GetComponent<Image>().sprite = cargoS;
                                break;
                        }

                        btnStartMission.SetActive(show);
                        timerObj.SetActive(false);
                    }
                }
                else if (!show)
                {
                    DisableCurMission(true);
                }
            }
        }
    }

    public void StartMission()
    {
        // A mission cannot start while the player has any police stars; the message is shown and
        // nothing else changes.
        if (PoliceManager.inst.stars != 0)
        {
            PlayerManager.inst.TextMessage(4, "Lose your police tail", false);
            return;
        }

        // Garage access stays off for the mission; MissionComplete turns it back on.
        GameManager.instance.OnOffGarage(false);

        missionInProgress = true;

        DisableMissionGui();

        switch (vehicleType)
        {
            case VehicleType.Taxi:
                Analytics.CustomEvent(AnalyticsEvent.TAXI_START);
                PlayerManager.inst.TextMessage(4, "Take the passenger", true);
                missionTaxi.SetActive(true);
                currentMission = missionTaxi;
                break;
            case VehicleType.Cargo:
                Analytics.CustomEvent(AnalyticsEvent.CARGO_START);
                PlayerManager.inst.TextMessage(4, "Take the cargo", true);
                missionCargo.SetActive(true);
                currentMission = missionCargo;
                break;
        }
    }

    /// <summary>
    /// Called when the player's car reaches the stop place; the car needs a VehicleControl to brake
    /// before the action button appears.
    /// </summary>
    public void PlayerCarInPlace(Transform playerCar)
    {
        playerCar.GetComponent<VehicleControl>().ShortBrake();
        btnAction.SetActive(true);
    }

    public void PlayerOutOfPlace()
    {
        btnAction.SetActive(false);
    }

    public void OnBtnAction()
    {
        AudioManager.inst.ActionSound(hornClip, 1f);
        switch (vehicleType)
        {
            case VehicleType.Taxi:
                missionTaxi.SendMessage("OnBtnAction");
                break;
            case VehicleType.Cargo:
                missionCargo.SendMessage("OnBtnAction");
                break;
        }
    }

    /// <summary>
    /// The guard makes repeat calls pay only once. The reward is 1.5 per unit of distance,
    /// truncated: distance 200.7 gives 301.05, so 301$.
    /// </summary>
    public void MissionComplete(float distance)
    {
        if(missionInProgress)
        {
            int m = (int)(distance * 1.5f);
            PlayerManager.inst.TextMessage(4, string.Format("Mission complete, {0}$", m), true);
            PlayerManager.inst.TakeMoney(m);
            timer = 15;
            DisableCurMission(false);
            GameManager.instance.OnOffGarage(true);
            if (!PlayerManager.inst.noAD && AdsManager.Instance)
            {
                AdsManager.Instance.ShowAds(Location.MainMenu);
            }
        }
    }

    /// <summary>
    /// The wait applies only to a running mission; otherwise, as when a box is hit with no mission
    /// on, only the GUI is hidden and timer is untouched.
    /// </summary>
    public void MissionFailed(float time)
    {
        if (missionInProgress)
        {
            timer = time;
            DisableCurMission(true);
        }
        else
        {
            DisableMissionGui();
        }
    }

    private void Update()
    {
        if (timer > 0)
            timer -= Time.unscaledDeltaTime;
        else timer = 0;
    }

    /// <summary>
    /// Casts straight down from pos and returns the first hit point, or Vector3.zero when nothing
    /// lies below.
    /// </summary>
    public static Vector3 CheckGround(Vector3 pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(pos, Vector3.down, out hit))
        {
            return hit.point;
        }
        return Vector3.zero;
    }
}
