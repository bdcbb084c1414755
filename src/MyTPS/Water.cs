using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS
{
	public class Water : MonoBehaviour 
	{
		void OnTriggerStay (Collider other) 
		{
			// Positive when the object's pivot is below the water surface; 1.5 units of depth
			// counts as drowning.
			float depth = transform.position.y - other.transform.position.y;

			if(other.CompareTag("GG") && depth > 1.5f && !other.GetComponent<StatesManager>().dead)
			{
			    // Damage of 999 is meant to kill outright; a player already dead is not counted again.
			    other.GetComponent<StatesManager>().ExplosionHit(999,false,false);
				Analytics.CustomEvent (AnalyticsEvent.DEATH_FROM_WATER);
			}

			if(other.CompareTag("Vehicle"))
			{
				// A player in the first seat who is still getting in or out is thrown out before
				// the vehicle is destroyed.
				if (other.transform.root.GetComponent<CarComponents> () && other.transform.root.GetComponent<CarComponents> ().sitPoint [0].childCount != 0) 
				{
					if (other.transform.root.GetComponent<CarComponents> ().sitPoint [0].GetChild (0).CompareTag ("GG") && PlayerManager.inst.player.GetComponent<DriveVehicle> ().gettingIntoOut) 
					{
						PlayerManager.inst.player.GetComponent<DriveVehicle> ().FastOut ();
					}
				}
				if(other.transform.root.GetComponent<VehicleHit>() && other.transform.root.GetComponent<VehicleHit>().health > 0)
				{
					// Damage of 9999 destroys any vehicle that touches the water, whoever is
					// inside. One already blown up waits for its removal and is not counted again.
					other.transform.root.GetComponent<VehicleHit>().HitVehicle(9999,null,false,false);
					Analytics.CustomEvent (AnalyticsEvent.DEATH_FROM_WATER);
				}
			}
		}
	}
}
