/*
 * Reveals a contact object, registers it once on the minimap and gives the player 120 seconds to
 * come within 6 units of it. An outside call to ContactTriggerReached ends the search the same
 * way. The remaining seconds are shown each frame; if they run out, the mission fails and Fail's
 * call to Reset hides the object and restores the timer. Reaching the contact moves to finishing,
 * which turns off the object's indicator and calls Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericMetContactFindObjectMission : GenericMission {
        /*
        Public
        */
        public GenericObject contactOrMoneyObject;
        
        /*
        Private variables
        */
        private float counterBeforeRealFinish;
        private float counterFinding = 120; //2 minutes to find
        /// <summary>
        /// Cleared after the first registration, so the minimap indicator is added at most once per
        /// instance, even across retries. While no minimap manager exists, registration is tried
        /// again each time enablingObjects runs.
        /// </summary>
        private bool loadIndicators = true;

        private cOwnState ownState;

        /*
        Constructor
        */
        public GenericMetContactFindObjectMission() {
        }

        /*
        Private functions
        */
        protected override void LoadGenericSpecifics() {
            contactOrMoneyObject.gameObject.SetActive(false);
        }
        /// <summary>
        /// Acts only during finding, so a trigger before the object is shown or after the search
        /// ends is ignored.
        /// </summary>
        public override void ContactTriggerReached() {
            if (ownState == cOwnState.finding) {
                ownState = cOwnState.finishing;
            }
        }
        public override void Reset() {
            counterBeforeRealFinish = 0.0f;
            counterFinding = 120; //2 minutes to find
            contactOrMoneyObject.gameObject.SetActive(false);
            ownState = cOwnState.enablingObjects;
        }
        protected override void DoWorkingThings() {
            switch (ownState) {
                case cOwnState.enablingObjects:
                    if (loadIndicators && MiniMapManager.MINIMAP_MANAGER) {
                        loadIndicators = false;
                        MiniMapManager.MINIMAP_MANAGER.AddSpecialPlayerIndicator(contactOrMoneyObject);
                    }
                    contactOrMoneyObject.gameObject.SetActive(true);
                    UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                    ownState = cOwnState.finding;
                    break;
                case cOwnState.finding:
                    if (counterFinding <= 0) {
                        InputManager.INPUT_MANAGER.ShowGenericInformation("THE CONTACT HAS GONE!", 2.0f);
                        Fail();
                    }
                    else {
                        // The cast truncates: 119.7 seconds is shown as 119.
                        UIManager.Instance.Mission.ShowMissionInformation("YOU HAVE " + (int)counterFinding + " SECONDS LEFT!");
                        // Uses the main character's position, so the player can reach the contact
                        // on foot or in a vehicle.
                        float distancePlayerContact = Vector3.Distance(contactOrMoneyObject.transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);
                        if (distancePlayerContact < 6.0f) {
                            ownState = cOwnState.finishing;
                        }
                    }
                    counterFinding -= Time.deltaTime;
                    break;
                case cOwnState.finishing:
                    // Reset sets this counter to 0, so Finish runs on the first finishing frame.
                    if (counterBeforeRealFinish <= 0) {
                        contactOrMoneyObject.IndicatorForcedToDisable = true;
                        Finish();
                    }
                    counterBeforeRealFinish -= Time.deltaTime;
                    break;
            }
        }
        private enum cOwnState {
            enablingObjects,
            finding,
            finishing
        }
    }
}
