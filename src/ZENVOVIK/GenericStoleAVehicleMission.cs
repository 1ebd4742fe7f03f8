/*
 * Has the player steal a given vehicle, drive it more than 600 units from where it started, get
 * out, and move 100 units away from it. The starting pose is recorded once in
 * LoadGenericSpecifics, and Reset hides the vehicle and puts it back there, so each attempt starts
 * from the same spot. Working frames step through showing the vehicle and its indicator, tracking
 * the drive distance, waiting for the player to get out, recording the exit point and tracking the
 * run from it. After that the vehicle is hidden and Finish is called.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericStoleAVehicleMission : GenericMission {
        //Public variables
        public GenericVehicle vehicleToStole;

        //Private variables
        private cOwnState ownState;

        /*
        Constructor
        */
        public GenericStoleAVehicleMission() {
        }

        /*
        Private functions for working
        */
        private Vector3 vehicleBasePosition = Vector3.zero;
        private Quaternion vehicleBaseRotation = Quaternion.identity;
        /// <summary>
        /// Where the main character stood on the first frame after leaving the vehicle; the run
        /// distance is measured from here.
        /// </summary>
        private Vector3 vehicleLeavePosition = Vector3.zero;
        protected override void LoadGenericSpecifics() {
            vehicleToStole.IndicatorForcedToDisable = true;
            vehicleBasePosition = vehicleToStole.transform.position;
            vehicleBaseRotation = vehicleToStole.transform.rotation;
        }
        public override void Reset() {
            vehicleToStole.gameObject.SetActive(false);
            vehicleToStole.transform.position = vehicleBasePosition;
            vehicleToStole.transform.rotation = vehicleBaseRotation;
            ownState = cOwnState.enableVehicle;
        }
        protected override void DoWorkingThings() {
            switch (ownState) {
                case cOwnState.enableVehicle:
                    vehicleToStole.gameObject.SetActive(true);
                    vehicleToStole.IndicatorForcedToDisable = false;
                    vehicleToStole.IndicatorForcedToEnable = true;
                    UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                    ownState = cOwnState.driveVehicleFar;
                    break;
                case cOwnState.driveVehicleFar:
                    if (MainManager.MAIN_MANAGER.mainCharacter.gameObject == vehicleToStole.gameObject) {
                        // Straight-line distance from the recorded start, height included: for
                        // example, 245.9 is shown as "245 m", and anything over 600 moves on.
                        float distanceFromStrartingPos = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, vehicleBasePosition);
                        if (distanceFromStrartingPos > 600.0f) {
                            ownState = cOwnState.leaveTheCar;
                        }
                        else {
                            UIManager.Instance.Mission.ShowMissionInformation((int)distanceFromStrartingPos + " m");
                        }
                    }
                    else if(MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car) {
                        UIManager.Instance.Mission.ShowMissionInformation("This is not the vehicle!");
                    }
                    else {
                        UIManager.Instance.Mission.ShowMissionInformation("Find the vehicle!");
                    }
                    break;
                case cOwnState.leaveTheCar:
                    // The main character no longer being the vehicle's GameObject means the player
                    // has got out.
                    if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != vehicleToStole.gameObject) {
                        vehicleLeavePosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                        ownState = cOwnState.runFromTheCar;
                    }
                    else {
                        // Repeated every frame until the player gets out, each message lasting 1
                        // second.
                        InputManager.INPUT_MANAGER.ShowGenericInformation("LEAVE THE VEHICLE!", 1.0f);
                        UIManager.Instance.Mission.ShowMissionInformation("Leave the vehicle!");
                    }
                    break;
                case cOwnState.runFromTheCar:
                    float distanceFromLeavePosition = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, vehicleLeavePosition);
                    // Example: 100.5 units from the exit point ends this step; until then, the
                    // prompt repeats every frame.
                    if(distanceFromLeavePosition > 100.0f) {
                        vehicleToStole.IndicatorForcedToDisable = true;
                        vehicleToStole.IndicatorForcedToEnable = false;
                        // The vehicle is hidden once the player is far enough away; Reset returns
                        // it to its starting pose for the next attempt.
                        vehicleToStole.gameObject.SetActive(false);
                        ownState = cOwnState.finishing;
                    }
                    else {
                        InputManager.INPUT_MANAGER.ShowGenericInformation("RUN FROM THE VEHICLE!", 1.0f);
                        UIManager.Instance.Mission.ShowMissionInformation("Run from the vehicle!");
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
