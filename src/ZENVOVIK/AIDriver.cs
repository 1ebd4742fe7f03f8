/*
 * The driver model seated in a vehicle. A vehicle may carry several driver models; driverIndex
 * says which one is shown. A traffic vehicle picks one at random when it starts and shows it. A
 * real vehicle kept for the player (isPlayerCar) shows none until SpawnDriver, which MainManager
 * calls after copying the index from the impostor the real vehicle replaces, so the same driver
 * is seen; RemoveDriver hides him again when the player opens the door.
 */
using UnityEngine;

using System.Collections.Generic;

namespace ZENVOVIK
{
	public class AIDriver : MonoBehaviour
	{
		/// <summary>
		/// Index of the shown driver model in driverList; -1 until one is picked.
		/// </summary>
		public int driverIndex = -1;

		/// <summary>
		/// True on the real vehicles VehicleManager keeps for the player.
		/// </summary>
		[HideInInspector]
		public bool isPlayerCar = false;

		/// <summary>
		/// The driver models. When empty, the children named "Driver_1", "Driver_2"… are used, or
		/// else a single child named "Driver".
		/// </summary>
		public List<GameObject> driverList = new List<GameObject>();

		private bool driversLoaded = false;

		void Start()
		{
			GetDrivers();

			if (!isPlayerCar)
			{
				if (driverIndex < 0 || driverIndex >= driverList.Count)
				{
					driverIndex = Random.Range(0, driverList.Count);
				}
				ShowDriver(driverIndex);
			}
		}

		/// <summary>
		/// Seats the driver model at driverIndex (the first one when the index is out of range)
		/// and shows it; the other models are hidden.
		/// </summary>
		public void SpawnDriver()
		{
			GetDrivers();

			if (driverIndex < 0 || driverIndex >= driverList.Count)
			{
				driverIndex = 0;
			}
			ShowDriver(driverIndex);
		}

		/// <summary>
		/// Hides every driver model.
		/// </summary>
		public void RemoveDriver()
		{
			GetDrivers();
			ShowDriver(-1);
		}

		private void ShowDriver(int index)
		{
			for (int i = 0; i < driverList.Count; i++)
			{
				if (driverList[i])
				{
					driverList[i].SetActive(i == index);
				}
			}
		}

		private void GetDrivers()
		{
			if (driversLoaded)
			{
				return;
			}
			driversLoaded = true;

			if (driverList.Count > 0)
			{
				return;
			}

			int driverCounter = 1;
			Transform driver = BasicFunctions.GetTransformInChildsByName(transform, "Driver_" + driverCounter);
			while (driver)
			{
				driverList.Add(driver.gameObject);
				driverCounter++;
				driver = BasicFunctions.GetTransformInChildsByName(transform, "Driver_" + driverCounter);
			}

			if (driverList.Count == 0)
			{
				driver = BasicFunctions.GetTransformInChildsByName(transform, "Driver");
				if (driver)
				{
					driverList.Add(driver.gameObject);
				}
			}
		}
	}
}
