using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On a trailer of the Trailer mission. The trailer to take (it has its PointTrailer) is hooked to the
    /// player's truck that touches it; the delivery marker (without it) is reached by the truck that pulls a
    /// trailer. Either raises RepeatMissionManager.trig.
    /// </summary>
    public class MisTrailerTrig : MonoBehaviour
    {
        bool hooked;

        void OnTriggerEnter(Collider other)
        {
            Transform truck = GameManager.instance.PlayerVehicle(other);
            if (!truck || truck == transform.root)
                return;
            if (transform.Find("PointTrailer"))
            {
                if (hooked)
                    return;
                hooked = true;
                transform.parent = truck;
                RepeatMissionManager.inst.trig = true;
            }
            else if (truck.GetComponentInChildren<MisTrailerTrig>())
            {
                RepeatMissionManager.inst.trig = true;
            }
        }
    }
}
