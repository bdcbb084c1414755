// Stand-in for the ad service: shows no ad, it records and prints the request. Not the service.
using UnityEngine;

public enum Location { MainMenu }

public class AdsManager : MonoBehaviour
{
    public enum Market { Google, Apple }

    public static AdsManager Instance;

    public Market market = Market.Google;
    public int shown;

    void Awake() { Instance = this; }

    public void ShowAds(Location location)
    {
        shown++;
        Host.Print("ad: " + location);
    }
}
