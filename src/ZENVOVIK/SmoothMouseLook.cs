/*
 * Turns the main pedestrian left and right with the touch pad. Each frame the "MoveTouchpad_X"
 * axis is eased: the eased value covers MainDefines.MOUSE_LOOK_SMOOTH_SPEED of the gap to the
 * axis. The body then turns about the world up axis by the eased value * MOUSE_LOOK_SPEED *
 * sensitivity degrees. "MoveTouchpad_Y" is not read here: Pedestrian bends the spine with it
 * while armed, and the body itself only turns horizontally.
 * Pedestrian enables the component only while the player is in control, and sets sensitivity
 * to PlayerPrefs "Sensitivity" / 2. Disabling it drops the eased input, so the body does not
 * keep turning when control comes back.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
	public class SmoothMouseLook : MonoBehaviour
	{
		public float sensitivity = 1;

		private float m_SmoothedX = 0;

		void OnDisable()
		{
			m_SmoothedX = 0;
		}

		void Update()
		{
			float inputX = CrossPlatformInputManager.GetAxis("MoveTouchpad_X");
			m_SmoothedX = Mathf.Lerp(m_SmoothedX, inputX, MainDefines.MOUSE_LOOK_SMOOTH_SPEED);

			float yaw = m_SmoothedX * MainDefines.MOUSE_LOOK_SPEED * sensitivity;
			if (yaw != 0)
			{
				transform.Rotate(0, yaw, 0, Space.World);
			}
		}
	}
}
