/*
 * Completes a mission after the main character has spent enough time in an allowed vehicle type.
 * In the driving state, each call compares the main character's controllable type with the four
 * permission flags. A matching vehicle adds frame time to counterDriving, and a wrong vehicle
 * shows a message without adding time. Going back on foot after more than one accumulated second
 * fails the mission; otherwise the counter simply resets. Once counterDriving exceeds
 * timeDrivingBeforeFinishing, a further 4-second delay runs before Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericDriveSomethingMission : GenericMission
	{

		public bool weCanUseACar = false;
		public bool weCanUseABike=false;
		public bool weCanUseAPlane=false;
		public bool weCanUseAnHelicopter=false;
		protected bool weNeedAPlane = true;

		private cOwnState ownState = cOwnState.driving;

		private enum cOwnState
		{
			driving,
			finishing			
		}

		/// <summary>
		/// Seconds spent in an allowed vehicle; set back to 0 whenever the character is on foot.
		/// </summary>
		private float counterDriving = 0;
		/// <summary>
		/// Must be strictly exceeded; at the default of 60, 60.0 seconds is not yet enough.
		/// </summary>
		public float timeDrivingBeforeFinishing = 60;
		private float counterBeforeRealFinish = 4.0f;

		public override void Reset ()
		{
			counterBeforeRealFinish = 4.0f;
			counterDriving = 0;
			ownState = cOwnState.driving;
		}

		protected override void DoWorkingThings ()
		{
			switch (ownState) {
			case cOwnState.driving:
				if (MainManager.MAIN_MANAGER.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian) {
					// Several flags can be set together, and matching any one of them is enough.
					bool goodVehicle = false;
					if(weCanUseACar && MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.car)
					{goodVehicle=true;}
					if(weCanUseABike && MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.motorcycle)
					{goodVehicle=true;}
					if(weCanUseAPlane && MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.plane)
					{goodVehicle=true;}
					if(weCanUseAnHelicopter && MainManager.MAIN_MANAGER.mainCharacter.controllableType==GenericControllable.cControllableType.helicopter)
					{goodVehicle=true;}


					if (goodVehicle) {
						counterDriving += Time.deltaTime;
					} else {
						// Every set flag sends its own message, one after another on the same
						// call.
						if (weCanUseACar) {
							UIManager.Instance.Mission.ShowMissionInformation ("This is not a car");
						}
						if (weCanUseABike) {
							UIManager.Instance.Mission.ShowMissionInformation ("This is not a bike");
						}
						if (weCanUseAPlane) {
							UIManager.Instance.Mission.ShowMissionInformation ("This is not a plane");
						}
						if (weCanUseAnHelicopter) {
							UIManager.Instance.Mission.ShowMissionInformation ("This is not a helicopted");
						}
					}
				} else {
					// For example, leaving the vehicle after 0.5 seconds only resets the counter,
					// while leaving after 1.2 seconds fails the mission.
					if (counterDriving > 1) {
						Fail (); 
					}
					counterDriving = 0;
				}

				if (counterDriving > timeDrivingBeforeFinishing) {
					ownState = cOwnState.finishing;
				}
				break;
			case cOwnState.finishing:
				// Once the counter reaches zero or below, Finish is called on every later call.
				if (counterBeforeRealFinish <= 0) {
					Finish ();
				}
				counterBeforeRealFinish -= Time.deltaTime;
				break;
			}
		}
	}
}
