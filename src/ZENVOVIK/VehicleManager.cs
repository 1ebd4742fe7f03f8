/*
 * Keeps a static registry of vehicles, checks their activation in batches and moves two traffic
 * containers. Start registers the singleton and builds two TrafficContainers from the impostor
 * prefabs, which differ only in their last flag. It also creates one inactive copy of each real
 * vehicle prefab, marked as a player car. Vehicles join the registry through static AddCar.
 * OnDestroy clears the registry, because a static list would otherwise keep entries from a
 * destroyed scene. Update checks one batch of 20 vehicles about every 0.1 seconds, with the first
 * pass covering all of them, and FixedUpdate moves the traffic on each physics step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class VehicleManager : MonoBehaviour
	{

		public static VehicleManager VEHICLE_MANAGER = null;

		public List<GameObject> impostorVehiclePrefabList = new List<GameObject>();
		public List<GameObject> realVehiclePrefabList = new List<GameObject>();
		List<GameObject> realVehicleList = new List<GameObject>();
		/// <summary>
		/// Static and shared; filled by AddCar and emptied only in OnDestroy.
		/// </summary>
		public static List<GenericVehicle> VehicleList = new List<GenericVehicle>();

		private bool firstTime = true;
		private int jumpBetweenCarChecks = 20;
		private int actualCarCheck = 0;
		private float timeBetweenCarChecks = 0;

		public List<TrafficContainer> trafficContainerList = new List<TrafficContainer>();

		void Start ()
		{
			VEHICLE_MANAGER = this;
			trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_1",impostorVehiclePrefabList,false));
			trafficContainerList.Add(new TrafficContainer("_CAR_SPAWNER_2",impostorVehiclePrefabList,true));

			for (int r = 0; r < realVehiclePrefabList.Count; r++) {
				GameObject tempGO = Instantiate (realVehiclePrefabList [r]);
				tempGO.SetActive (false);
				realVehicleList.Add (tempGO);
				// Every real vehicle prefab must carry an AIDriver component.
				tempGO.GetComponent<AIDriver> ().isPlayerCar = true;
			}
		}
		public GameObject GetRealRealVehicleByIndex(int index)
		{
			// Not range-checked; the index follows realVehiclePrefabList order.
			return realVehicleList [index];
		}
		public GenericVehicle GetVehicleNearMainPedestrian ()
		{
			for (int c = 0; c < VehicleList.Count; c++) {
				// Returns the first vehicle in registration order that reports the main pedestrian
				// nearby.
				if (VehicleList[c].GetMainPedestrianNear())
					return VehicleList[c];
			}
			return null;
		}

		void OnDestroy ()
		{
			VehicleList.Clear ();
		}

		public static void AddCar (GenericVehicle car)
		{
			VehicleList.Add (car);
		}

		// Update is called once per frame
		void Update ()
		{

			if (timeBetweenCarChecks <= 0)
			{
				timeBetweenCarChecks = 0.1f;

				// With 45 vehicles: the first pass checks 0–44; then 20–39; then 40–59, clamped to
				// 44; then 3*20=60 exceeds 45, so the next batch goes back to 0–19.
				int lowCheck = actualCarCheck * jumpBetweenCarChecks;
				int topCheck = (actualCarCheck + 1) * jumpBetweenCarChecks;
				if (firstTime)
				{
					firstTime = false;
					lowCheck = 0;
					topCheck = VehicleList.Count;
				}

				for (int c = lowCheck; c < topCheck; c++) {
					// Needed because the last batch can run past the end of the list.
					if (c < VehicleList.Count) {
						VehicleList[c].CheckActivation();
					}
				}

				actualCarCheck++;
				if (actualCarCheck * jumpBetweenCarChecks > VehicleList.Count)
				{
					actualCarCheck = 0;
				} 
			}
			// Time is counted in frames, so a slow frame can push the next batch later than 0.1
			// seconds.
			timeBetweenCarChecks -= Time.deltaTime;
		}

		void FixedUpdate ()
		{
			for (int i = 0; i < trafficContainerList.Count; ++i) {
				trafficContainerList [i].UpdateCarPositions();
			}
		}

	}

}
