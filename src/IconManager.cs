/*
 * Keeps minimap icons within 170 units of the player horizontally. Start records each icon's world
 * position. In Update, icons further away are pinned to the 170 unit circle in their direction,
 * and closer ones return to their recorded spot. Icons from index 4 on instead snap to their
 * parent's x and z and record that as their new spot. Every active icon takes the minimap camera's
 * rotation.
 */
using UnityEngine;

public class IconManager : MonoBehaviour {

	[SerializeField] Transform[] m_Icons;
	Transform m_MainChar;

	[SerializeField] Transform m_MiniMapCamTransform;
	float m_MissionIconStartIndex = 4;
	Vector3[] m_OriginalPosition;

	// Use this for initialization
	void Start () {
		// A Player-tagged object must exist when Start runs.
		m_MainChar = GameObject.FindGameObjectWithTag(Tag.PLAYER).transform;
		m_OriginalPosition = new Vector3[m_Icons.Length];
		for (int i = 0; i < m_Icons.Length; i++) {
			if (m_Icons [i] != null) {
				m_OriginalPosition [i] = m_Icons [i].position;
			}
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_MainChar) {
			for (int i = 0; i < m_Icons.Length; i++) {
				if (m_Icons [i] != null && m_Icons [i].gameObject.activeSelf) {

					// Placing the player at the icon's recorded height makes only horizontal
					// distance count.
					Vector3 t_Vect = new Vector3 (m_MainChar.position.x, m_OriginalPosition [i].y, m_MainChar.position.z);
					float t_Distance = Vector3.Distance (m_OriginalPosition [i], t_Vect);
					if (t_Distance < Constant.ICON_DISTANCE) {

						if (i >= m_MissionIconStartIndex) {
							m_Icons[i].localPosition = new Vector3 (0, m_Icons[i].localPosition.y, 0);
							m_OriginalPosition [i] = m_Icons [i].position;
						} else {
							m_Icons [i].position = m_OriginalPosition [i];
						}
					} else {

						Vector3 dir = (m_OriginalPosition [i] - t_Vect).normalized;
						// An icon 300 units away is drawn 170 units from the player, in the
						// direction of its real position.
						Vector3 finalPos = m_MainChar.position + Constant.ICON_DISTANCE * dir;
						// The icon keeps its current height.
						finalPos.y = m_Icons [i].position.y;
						m_Icons [i].position = finalPos;
					}

					m_Icons [i].rotation = m_MiniMapCamTransform.rotation;
				}
			}
		}
	
	}
}
