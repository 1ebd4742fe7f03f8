/*
 * Tracks a destroy-the-objects mission. Reset hides the listed objects. The Start step shows them
 * and displays their count. OnMission counts the objects still active, and when none remain,
 * Finish passes or fails depending on whether the main pedestrian is alive. An object counts as
 * done only once something deactivates its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
	public class GenericBlastCar : GenericMission
	{
		[SerializeField]
		private List<GenericControllable> m_BlastObjList = new List<GenericControllable> ();
		private MissionState m_MissionState;

		/// <summary>
		/// Appended to the count, e.g. 3 gives "3 Car Remaining".
		/// </summary>
		private string m_InfoText = " Car Remaining";

		private enum MissionState
		{
			Start,
			OnMission,
			Finish
		}

		public override void Reset ()
		{
			base.Reset ();
			m_MissionState = MissionState.Start;
			for (int i = 0; i < m_BlastObjList.Count; i++) {
				m_BlastObjList [i].gameObject.SetActive (false);
			}
		}

		protected override void DoWorkingThings ()
		{
			base.DoWorkingThings ();
			switch (m_MissionState) {
			case MissionState.Start:
				for (int i = 0; i < m_BlastObjList.Count; i++) {
					m_BlastObjList [i].gameObject.SetActive (true);
				}
				UIManager.Instance.Mission.PlayMissionInfoAnimation (false);
				UIManager.Instance.Mission.ShowMissionInformation (m_BlastObjList.Count + m_InfoText);
				m_MissionState = MissionState.OnMission;
				break;
			case MissionState.OnMission:
				int remaining = 0;
				for (int i = 0; i < m_BlastObjList.Count; i++) {
					// An object counts as destroyed only by being deactivated.
					if (m_BlastObjList [i].gameObject.activeSelf) {
						remaining++;
					}
				}

				// An empty list also goes straight to the Finish step on the next call.
				if (remaining <= 0) {
					m_MissionState = MissionState.Finish;
				} else {
					UIManager.Instance.Mission.ShowMissionInformation (remaining + m_InfoText);
				}
				break;
			case MissionState.Finish:
				// The player's survival is checked only once, at the Finish step.
				if (!Pedestrian.MAIN_PEDESTRIAN.GetAlive ()) {
					Fail ();
				} else {
					Finish ();
				}
				break;
			}
		}
	}

}
