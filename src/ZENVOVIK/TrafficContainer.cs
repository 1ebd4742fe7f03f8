using UnityEngine;

using System;
using System.Collections.Generic;

namespace ZENVOVIK
{
	/// <summary>
	/// Traffic container class.
	/// </summary>
	[Serializable]
	public class TrafficContainer
	{
		///Spawners.
		public List<Transform> carSpawnerList = new List<Transform>();
		
		///Cars on traffic.
		public List<GenericVehicle> trafficCarList = new List<GenericVehicle>();
		
		/// Update counter.
		private int updateCounter = 0;

		/// Reverse vehicles.
		private bool reverse = false;

		/// Stopped timer.
		private float stoppedTime = 0;

		/// Vehicles speed.
		private float vehiclesSpeed = 0;

		/// Main spline function.
		private GenericSplineFunction mainSplineFunction;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ZENVOVIK.TrafficContainer"/> class.
		/// </summary>
		/// <param name="spawnerContainerName">Spawner container name.</param>
		/// <param name="prefabList">Prefab list.</param>
		/// <param name="reverse">If set to <c>true</c> reverse.</param>
		public TrafficContainer(string spawnerContainerName, List<GameObject> prefabList, bool reverse)
		{
			this.reverse = reverse;
			mainSplineFunction = new GenericSplineFunction();
			
			FindSpawners(spawnerContainerName, prefabList);
		}

		/// <summary>
		/// Stop the specified time.
		/// </summary>
		/// <param name="time">Time.</param>
		public void Stop(float time)
		{
			stoppedTime = time;
		}

		/// <summary>
		/// Gets the stopped.
		/// </summary>
		/// <returns><c>true</c>, if stopped was gotten, <c>false</c> otherwise.</returns>
		public bool GetStopped()
		{
			return stoppedTime > 0;
		}
		
		#region SPWANERS -------------------------------------------------------------------------

		/// <summary>
		/// Finds the spawners.
		/// </summary>
		/// <param name="spawnerContainerName">Spawner container name.</param>
		/// <param name="prefabList">Prefab list.</param>
		void FindSpawners(string spawnerContainerName, List<GameObject> prefabList)
		{
			GameObject spawner = GameObject.Find(spawnerContainerName);	
			if (spawner)
			{
				int spawnerCounter = 1;
				bool moreSpawners = true;
				while (moreSpawners)
				{
					Transform actualSpawner = BasicFunctions.GetTransformInChildsByName(spawner.transform, "CarSpawner_"+spawnerCounter);
					if (actualSpawner)
					{
						//Add spawner transform
						carSpawnerList.Add(actualSpawner);
						actualSpawner.gameObject.SetActive(false);
						
						spawnerCounter++;
					}
					else
					{
						moreSpawners = false;
					}
				}
				
				//Reverse spawners
				if (reverse)
				{
					List<Transform> transformList = new List<Transform>();
					for (int i = carSpawnerList.Count - 1; i >= 0; i--)
					{
						transformList.Add(carSpawnerList[i]);
					}
					
					carSpawnerList.Clear();
					
					for (int i = 0; i < transformList.Count; i++)
					{
						carSpawnerList.Add(transformList[i]);
					}
				}
				
				//Cars container.
				GameObject carsContainer = BasicFunctions.CreateContainerIfNotExists("_TRAFFIC_CONTAINERS");

				//Add spline points
				for (int i = 0; i < carSpawnerList.Count; i++)
				{
					mainSplineFunction.AddPoint(carSpawnerList[i].position, false);
				}
				mainSplineFunction.AddPoint(carSpawnerList[0].position, true);
				
				//Spawn cars
				int totalSpawnerCount = (carSpawnerList.Count);
				for (int i = 0; i < totalSpawnerCount; i++)
				{
					//Get random prefab from the list.
					int prefabRand = UnityEngine.Random.Range(0, prefabList.Count);
					GameObject carInstance = GameObject.Instantiate(prefabList[prefabRand]);
					carInstance.name = prefabList[prefabRand].name;
					carInstance.transform.parent = carsContainer.transform;

					//Set as impostor
					GenericVehicle genericVehicle = carInstance.GetComponent<GenericVehicle>();
					genericVehicle.name = spawnerContainerName+"_impostor_"+(i + 1);
					genericVehicle.TrafficContainer = this;
					
					//Set to main path
					genericVehicle.Resurrect(carSpawnerList[0].position + Vector3.up);
					
					//Set to descontrolled manual driving.			
					genericVehicle.EnableManualDriving(false);
					
					//Add to lists
					trafficCarList.Add(genericVehicle);
				}
				

			}
			
			//Separate spawners in loop
			float autoSeparationDistance = (mainSplineFunction.TotalLength / carSpawnerList.Count);
			for (int i = 0; i < trafficCarList.Count; i++)
			{
				trafficCarList[i].SplineCounter = (autoSeparationDistance * i);
			}
		}
		#endregion
		
		#region UPDATES -------------------------------------------------------------------------
		/// <summary>
		/// Updates the car positions.
		/// </summary>
		public void UpdateCarPositions()
		{
			//Change to false if performance is needed.
			bool changeRotations = true;
			bool activeRaycasting = false;
			updateCounter++;
			if (updateCounter > 4)
			{
				activeRaycasting = true;
				updateCounter = 0;
			}
			
			//VEHICLES SPEED
			//If the container is stopped, stop the cars.
			if (stoppedTime > 0)
			{
				vehiclesSpeed = 0;
				if (vehiclesSpeed <= 0)
				{
					vehiclesSpeed = 0;
				}
			}
			//Start moving again the cars.
			else
			{
				vehiclesSpeed += (25f * Time.deltaTime);
				if (vehiclesSpeed >= 25f)
				{
					vehiclesSpeed = 25f;
				}
			}
			
			float rotationSpeed = 2000;
			
			//Cars
			for (int i = 0; i < trafficCarList.Count; i++)
			{
				GenericVehicle actualGenericCar = trafficCarList[i];
				
				actualGenericCar.SplineCounter += (vehiclesSpeed * Time.deltaTime);
				if (actualGenericCar.SplineCounter > mainSplineFunction.TotalLength)
				{
					actualGenericCar.SplineCounter -= mainSplineFunction.TotalLength;
				}
				
				if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != actualGenericCar.gameObject)
				{
					//Real position.
					Vector3 vRealPosition = mainSplineFunction.GetPoint(actualGenericCar.SplineCounter);
					
					//Position to calculate distance to main character.
					Vector3 vRealPositionCalc = vRealPosition;
					vRealPositionCalc.y = MainManager.MAIN_MANAGER.mainCharacter.transform.position.y;
					float distanceToMainCharacter = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, vRealPositionCalc);

					//Deactivate it.
					bool raycastThisCar = activeRaycasting;
					bool rotationThisCar = changeRotations;
					if ((distanceToMainCharacter > MainDefines.VEHICLES_ACTIVATION_DISTANCE) || (!actualGenericCar.gameObject.activeSelf))
					{
						raycastThisCar = false;
						rotationThisCar = false;
					}
					
					//Raycast to the floor.
					RaycastHit infoFloor;
					if (raycastThisCar)
					{
						if (Physics.Raycast(actualGenericCar.GetFloorPosition(), -Vector3.up, out infoFloor, Mathf.Infinity, actualGenericCar.trafficCarLayer, QueryTriggerInteraction.Collide))
						{
							//Get Y position synchronized with the floor.
							float newYRealPosition = infoFloor.point.y + actualGenericCar.floorOffset;
							if (Mathf.Abs(newYRealPosition - vRealPosition.y) < 10)
							{
								actualGenericCar.LastFloorYPosition = newYRealPosition;
							}
						}
					}
					
					//Apply Y
					if (actualGenericCar.LastFloorYPosition != 9999)
					{
						vRealPosition.y = actualGenericCar.LastFloorYPosition;
					}
					
					actualGenericCar.RealPosition = vRealPosition;
					
					//Rotate
					if (rotationThisCar)
					{
						Vector3 newForward = ((new Vector3(actualGenericCar.PreviousPosition.x, actualGenericCar.RealPosition.y, actualGenericCar.PreviousPosition.z)) - actualGenericCar.RealPosition);
						//Do only if there is angle.
						if (newForward != Vector3.zero)
						{
							if (MainDefines.NEW_CAR_POSITIONATING_METHOD)
							{
								Vector3 realNewForward = (actualGenericCar.RealPosition - actualGenericCar.PreviousPosition);
								realNewForward.Normalize();
								Quaternion targetRotation = Quaternion.LookRotation(realNewForward);
								actualGenericCar.gameObject.transform.rotation = Quaternion.Slerp(actualGenericCar.gameObject.transform.rotation, targetRotation, 20 * Time.deltaTime); 
							}
							else
							{
								Quaternion targetRotation = Quaternion.LookRotation (-newForward, actualGenericCar.LastFloorNormal);
								actualGenericCar.gameObject.transform.rotation = Quaternion.Slerp (actualGenericCar.gameObject.transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
							}
						}
					}	
					
					actualGenericCar.PreviousPosition = actualGenericCar.RealPosition;
					
					if (rotationThisCar)
					{
						actualGenericCar.gameObject.transform.position = vRealPosition;
					}
				}
			}
			
			stoppedTime -= Time.deltaTime;
		}
		#endregion
	}
}
