/*
 * The jetpack a pedestrian can wear. Pedestrian.UpdateJetPack calls SetState every frame with
 * whether the jetpack is switched on and whether it is thrusting up. The flame objects in
 * m_Flames burn only while it is on and thrusting. Pedestrian's JetPack transform is never
 * assigned, so nothing reaches this component in practice.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class JetPack : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] m_Flames = new GameObject[0];

		private bool m_Enabled = false;
		private bool m_Up = false;

		public void SetState(bool enabled, bool up)
		{
			m_Enabled = enabled;
			m_Up = enabled && up;

			for (int i = 0; i < m_Flames.Length; i++)
			{
				if (m_Flames[i])
				{
					m_Flames[i].SetActive(m_Up);
				}
			}
		}
	}
}
