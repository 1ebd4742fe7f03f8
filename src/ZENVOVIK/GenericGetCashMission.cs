/*
 * Completes a mission when the saved cash total grows by cashTarget over the value taken at start.
 * Reset and the saveActualCash step each read actualTotalCash from ConfigSaver and set the goal to
 * that value plus cashTarget. takingMoreCash shows the remaining amount on each call and shows a
 * hint about videos at intervals. finishing calls Finish.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericGetCashMission : GenericMission
	{

		private cOwnState ownState = cOwnState.saveActualCash;

		private enum cOwnState
		{
			saveActualCash,
			takingMoreCash,
			finishing
		}

		public int cashTarget = 2500;
		private float actualCash = 0;
		private float totalCashTarget = 0;

		private float counterBeforeShowAMessageAboutVideos = 0;

		protected override void LoadGenericSpecifics ()
		{
		}

		public override void Reset ()
		{
			// Only Reset guards against a missing ConfigSaver; the working states read it
			// directly, so it must exist by then.
			if (ConfigSaver.CONFIG_SAVER != null) {
				actualCash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
			}
			// For example, 1000 saved plus a cashTarget of 2500 gives a goal of 3500.
			totalCashTarget = actualCash + cashTarget;
			counterBeforeShowAMessageAboutVideos = 0;
			ownState = cOwnState.saveActualCash;
		}

		protected override void DoWorkingThings ()
		{
			switch (ownState) {
			case cOwnState.saveActualCash:
				// Takes the value again, so cash earned between Reset and the first working call
				// does not count.
				actualCash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;	
				totalCashTarget = actualCash + cashTarget;
				// The first hint comes after 30 seconds and the following ones every 40 seconds.
				counterBeforeShowAMessageAboutVideos = 30;
				UIManager.Instance.Mission.PlayMissionInfoAnimation (false);
				ownState = cOwnState.takingMoreCash;
				break;
			case cOwnState.takingMoreCash:
				if (counterBeforeShowAMessageAboutVideos <= 0) {
					InputManager.INPUT_MANAGER.ShowSpecialInformation ("YOU ALSO CAN GO TO\nOPTIONS AND SEE A VIDEO\nTO GET MORE CASH",4.0f);
					counterBeforeShowAMessageAboutVideos = 40;
				}
				counterBeforeShowAMessageAboutVideos -= Time.deltaTime;

				// For example, with a goal of 3500 and 3200 saved, this shows "300$ left!"; an
				// overshoot is clamped to 0.
				float cashLeft = (totalCashTarget - ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
				if (cashLeft <= 0) {
					cashLeft = 0;
				}

				if (cashLeft > 0) {

					UIManager.Instance.Mission.ShowMissionInformation (cashLeft + "$ left!");
				} else {
					ownState = cOwnState.finishing;
				}
				break;
			case cOwnState.finishing:
				// The state goes back to takingMoreCash before Finish, so a later call re-checks
				// the cash instead of calling Finish directly.
				ownState = cOwnState.takingMoreCash;
				Finish ();
				break;
			}
		}




	}
}
