/*
 * Inspector data for a bandit mission: routes, cars, drivers, wave count, start and end spots for
 * player and car, and reward.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using MyTPS;

namespace MyTPS.Missions
{
	[Serializable]
	public class KillingBandits
	{
		public int ID;

		public List<Way> bands_ways;
		public List<GameObject> bands_cars;
		public List<GameObject> bands_drivers;

		public int waves;

		public Transform bands_player_pos;
		public Transform bands_end_player_pos;
		public Transform bands_end_car_pos;

		public int money;
	}
}
