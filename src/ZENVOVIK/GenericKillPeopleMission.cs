/*
 * Counts pedestrian kills from the moment the mission starts working and completes once
 * peopleTarget more have died. Reset and the first working frame both set the goal to the global
 * kill counter plus peopleTarget. Each later frame shows how many kills remain, and reaching zero
 * moves to a finishing step that calls Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericKillPeopleMission : GenericMission {
        /*
        Public variables
        */
        public int peopleTarget = 1;

        /*
        Private variables
        */
        private float totalPeopleTarget;
        /// <summary>
        /// Cycles through saveactualKilledPeople, killingPeople and finishing; Reset puts it back
        /// to the first step.
        /// </summary>
        private cOwnState ownState;

        /*
        Constructor
        */
        public GenericKillPeopleMission() {
        }

        /*
        Private functions for working
        */
        protected override void LoadGenericSpecifics() {
        }
        public override void Reset() {
            totalPeopleTarget = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART + peopleTarget;
            ownState = cOwnState.saveactualKilledPeople;
        }
        protected override void DoWorkingThings() {
            switch (ownState) {
                case cOwnState.saveactualKilledPeople:
                    // The goal is taken again here, so kills made between Reset and this frame do
                    // not count toward it.
                    totalPeopleTarget = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART + peopleTarget;
                    UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                    ownState = cOwnState.killingPeople;
                    break;
                case cOwnState.killingPeople:
                    // Example: a counter of 10 at start and peopleTarget 3 give a goal of 13. At
                    // 12 kills the text reads "1 pedestrian left!"; at 13 or more the value clamps
                    // to 0 and finishing follows.
                    float peopleLeft = totalPeopleTarget - PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;
                    if (peopleLeft <= 0.0f) {
                        peopleLeft = 0.0f;
                    }
                    if (peopleLeft > 0.0f) {
                        UIManager.Instance.Mission.ShowMissionInformation(peopleLeft + " pedestrian left!");
                    }
                    else {
                        ownState = cOwnState.finishing;
                    }
                    break;
                case cOwnState.finishing:
                    ownState = cOwnState.killingPeople;
                    Finish();
                    break;
            }
        }
        private enum cOwnState {
            saveactualKilledPeople,
            killingPeople,
            finishing
        }
    }
}
