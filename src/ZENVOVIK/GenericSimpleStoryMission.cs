/*
 * Completes as soon as it starts working: the first DoWorkingThings call goes straight to Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericSimpleStoryMission : GenericMission {
        //Constructor
        public GenericSimpleStoryMission() {
        }

        /*
        Private functions for working
        */
        protected override void LoadGenericSpecifics() {
        }
        protected override void DoWorkingThings() {
            Finish();
        }
    }
}
