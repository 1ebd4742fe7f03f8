/*
 * Runs a kill-the-targets mission as a three-state machine, where each DoWorkingThings call
 * advances one step. LoadGenericSpecifics records each enemy's and crowd member's scene position
 * and the optional object's pose. Reset hides everyone and rewinds to putEnemies. The first
 * working call revives everyone at those recorded positions. Later calls fail the mission if any
 * crowd member is dead, and show how many enemies are left. Once none are left, Finish runs after
 * a 4-second delay. The position lists match enemyList and crowdList by index, so
 * LoadGenericSpecifics must run before the first working call and the lists must not be reordered
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericAssassinMission : GenericMission
	{
		/// <summary>
		/// Starts at putEnemies so that the first working call spawns everyone.
		/// </summary>
		protected cOwnState ownState = cOwnState.putEnemies;

		protected enum cOwnState
		{
			putEnemies,
			lookForEnabledEnemies,
			finishing
		}

		/// <summary>
		/// Entry e is revived at enemyListBasePosition[e].
		/// </summary>
		public List<Pedestrian> enemyList = new List<Pedestrian> ();
		/// <summary>
		/// Crowd members must survive; one death fails the mission.
		/// </summary>
		public List<Pedestrian> crowdList = new List<Pedestrian>();
		public string informationTextForOneEnemy = "1 ENEMY STILL ALIVE!";
		/// <summary>
		/// Prefixed with the count, e.g. 3 gives "3 ENEMIES STILL ALIVE!".
		/// </summary>
		public string informationTextForMultipleEnemy = " ENEMIES STILL ALIVE!";

		protected List<Vector3> enemyListBasePosition = new List<Vector3> ();
		protected List<Vector3> crowdListBasePosition = new List<Vector3> ();

		/// <summary>
		/// Seconds between the last enemy dying and Finish; Reset puts it back to 4.
		/// </summary>
		protected float counterBeforeRealFinish = 4.0f;

		[SerializeField]
		private Transform m_ObjToEnable;
		private Vector3 m_ObjInitialPosition;
		private Quaternion m_ObjInitialRotation;

		protected override void LoadGenericSpecifics ()
		{
			for (int e = 0; e < enemyList.Count; e++) {
				enemyListBasePosition.Add (enemyList [e].transform.position);
				// Keeps enemy indicators hidden until putEnemies clears this flag.
				enemyList [e].IndicatorForcedToDisable = true;
			}
			for (int e = 0; e < crowdList.Count; e++) {
				crowdListBasePosition.Add (crowdList [e].transform.position);
			}

			// Unity's object test is false when the field is unassigned, so the pose is only
			// recorded when an object is set.
			if (m_ObjToEnable) {
				m_ObjInitialPosition = m_ObjToEnable.position;
				m_ObjInitialRotation = m_ObjToEnable.rotation;
			}
		}

		public override void Reset ()
		{
			counterBeforeRealFinish = 4.0f;
			// Deactivates all enemies, crowd members and their icons, so nothing shows until the
			// next putEnemies step.
			for (int e = 0; e < enemyList.Count; e++) {
				enemyList [e].gameObject.SetActive (false);
				enemyList [e].icon.SetActive (false);
			}
			for (int e = 0; e < crowdList.Count; e++) {
				crowdList [e].gameObject.SetActive (false);
				crowdList [e].icon.SetActive (false);
			}
			ownState = cOwnState.putEnemies;
		}

		protected override void DoWorkingThings ()
		{
			switch (ownState) {
			case cOwnState.putEnemies:
				for (int e = 0; e < enemyList.Count; e++) {
					enemyList [e].gameObject.SetActive (true);
					enemyList [e].IndicatorForcedToDisable = false;
					// Revives each enemy at the position recorded in LoadGenericSpecifics.
					enemyList [e].Resurrect (enemyListBasePosition [e]);
					enemyList [e].TurnToKillingState ();
					enemyList [e].icon.SetActive (true);
				}
				for (int e = 0; e < crowdList.Count; e++) {
					crowdList [e].gameObject.SetActive (true);
					crowdList [e].Resurrect (crowdListBasePosition [e]);
				}
				if (m_ObjToEnable) {
					m_ObjToEnable.position = m_ObjInitialPosition;
					m_ObjToEnable.rotation = m_ObjInitialRotation;
					m_ObjToEnable.gameObject.SetActive (true);
				}
				UIManager.Instance.Mission.PlayMissionInfoAnimation (false);
				ownState = cOwnState.lookForEnabledEnemies;
				break;
			case cOwnState.lookForEnabledEnemies:
				int countEnemies = 0;
				// The crowd is checked before the enemies, so a crowd death fails the mission even
				// on the frame the last enemy dies.
				for (int c = 0; c < crowdList.Count; c++) {
					if (!crowdList [c].GetAlive ()) {
						Fail ();
						return;
					}
				}
				for (int e = 0; e < enemyList.Count; e++) {

					// Runs on every call, so each enemy is pushed back into killing state every
					// frame.
					enemyList [e].TurnToKillingState ();
					// A dead enemy has its indicator forced off; a living one has it allowed.
					enemyList [e].IndicatorForcedToDisable = !enemyList[e].GetAlive();

					// Only enemies that are both active and alive count as remaining.
					if (enemyList [e].gameObject.activeSelf && enemyList[e].GetAlive()) {
						countEnemies++;
					}
				}
				// An empty enemyList also reaches zero, so the mission moves straight to
				// finishing.
				if (countEnemies == 0) {
					ownState = cOwnState.finishing;
				} else {
					if (countEnemies > 1) {
						UIManager.Instance.Mission.ShowMissionInformation (countEnemies + informationTextForMultipleEnemy);
					} else {
						UIManager.Instance.Mission.ShowMissionInformation (informationTextForOneEnemy);
					}
				}
				break;
			case cOwnState.finishing:
				// The check comes before the decrement, so Finish is called on the first call
				// after about 4 seconds of frame time, and again on each later call while the
				// state stays finishing.
				if (counterBeforeRealFinish <= 0) {
					for (int e = 0; e < enemyList.Count; e++) {
						enemyList [e].gameObject.SetActive (false);
						enemyList [e].icon.SetActive (false);
					}
					Finish ();
				}
				counterBeforeRealFinish -= Time.deltaTime;
				break;
			}
		}


		
	}
}
