/*
 * Has the player take a specific vehicle to a food-providing place and then get out of it.
 * LoadGenericSpecifics runs once from Start, hides the destination and records the vehicle's
 * starting pose. Reset moves the vehicle back to that pose, or first records its current pose when
 * getVehicleLastPositionOnReseting is set. Working frames show the vehicle's indicator and track
 * the horizontal distance to the place while the player drives that vehicle. Within 10 units, they
 * wait for the player to leave it and then call Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericProvideFoodMission : GenericMission {
        //Public variables
        public GenericVehicle vehicleToStole;
        public GameObject FoodProvidingPlace;
        /// <summary>
        /// When true, each Reset leaves the vehicle where it currently is instead of returning it
        /// to the pose recorded at start.
        /// </summary>
        public bool getVehicleLastPositionOnReseting;

        //Private variables
        private cOwnState ownState;

        /*
        Private functions for working
        */
        private Vector3 vehicleBasePosition = Vector3.zero;
        private Quaternion vehicleBaseRotation = Quaternion.identity;
        protected override void LoadGenericSpecifics() {
            FoodProvidingPlace.SetActive(false);
            vehicleToStole.IndicatorForcedToDisable = true;
            vehicleBasePosition = vehicleToStole.transform.position;
            vehicleBaseRotation = vehicleToStole.transform.rotation;
        }
        public override void Reset() {
            FoodProvidingPlace.SetActive(false);
            if (getVehicleLastPositionOnReseting) {
                vehicleBasePosition = vehicleToStole.transform.position;
                vehicleBaseRotation = vehicleToStole.transform.rotation;
            }
            vehicleToStole.transform.position = vehicleBasePosition;
            vehicleToStole.transform.rotation = vehicleBaseRotation;
            ownState = cOwnState.enableVehicle;
        }
        protected override void DoWorkingThings() {
            switch (ownState) {
                case cOwnState.enableVehicle:
                    // The vehicle's indicator is forced on so the player can find it.
                    vehicleToStole.gameObject.SetActive(true);
                    vehicleToStole.IndicatorForcedToDisable = false;
                    vehicleToStole.IndicatorForcedToEnable = true;
                    UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                    ownState = cOwnState.driveVehicleFar;
                    break;
                case cOwnState.driveVehicleFar:
                    Vector3 posFoodProvidingPlace = FoodProvidingPlace.transform.position;
                    // Heights are zeroed so only horizontal distance counts.
                    posFoodProvidingPlace.y = 0;
                    Vector3 posMainCharacter = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                    posMainCharacter.y = 0;
                    float distanceToPos = Vector3.Distance(posFoodProvidingPlace, posMainCharacter);
                    // The player counts as being in the target vehicle when the main character is
                    // that vehicle's GameObject.
                    if (MainManager.MAIN_MANAGER.mainCharacter.gameObject == vehicleToStole.gameObject) {
                        vehicleToStole.IndicatorForcedToEnable = false;
                        FoodProvidingPlace.SetActive(true);
                        // Example: 37.8 units is shown as "37 m"; at 10 or less, the destination
                        // is hidden and the player is asked to get out.
                        if (distanceToPos > 10.0f) {
                            UIManager.Instance.Mission.ShowMissionInformation((int)distanceToPos + " m");
                        }
                        else {
                            FoodProvidingPlace.SetActive(false);
                            ownState = cOwnState.leaveTheCar;
                        }
                    }
                    else {
                        // Not in the target vehicle: its indicator comes back and the destination
                        // stays hidden until the player is in the vehicle again.
                        vehicleToStole.IndicatorForcedToEnable = true;
                        FoodProvidingPlace.SetActive(false);
                        if (MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car) {
                            UIManager.Instance.Mission.ShowMissionInformation("This is not the vehicle");
                        }
                        else {
                            UIManager.Instance.Mission.ShowMissionInformation("Find the vehicle");
                        }
                    }
                    break;
                case cOwnState.leaveTheCar:
                    // Once the player is out, the vehicle's indicator is turned off and the next
                    // frame calls Finish.
                    if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != vehicleToStole.gameObject) {
                        vehicleToStole.IndicatorForcedToDisable = true;
                        vehicleToStole.IndicatorForcedToEnable = false;
                        ownState = cOwnState.finishing;
                    }
                    else {
                        InputManager.INPUT_MANAGER.ShowGenericInformation("LEAVE THE VEHICLE!", 1.0f);
                        UIManager.Instance.Mission.ShowMissionInformation("Leave the vehicle!");
                    }
                    break;
                case cOwnState.finishing:
                    Finish();
                    break;
            }
        }
        private enum cOwnState {
            enableVehicle,
            driveVehicleFar,
            leaveTheCar,
            runFromTheCar,
            finishing
        }
    }
}
