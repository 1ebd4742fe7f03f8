// Stand-in for the Joystick of Unity's standard assets (CrossPlatformInput): turns pointer
// events into the virtual axes "Joystick_Horizontal" and "Joystick_Vertical" of
// CrossPlatformInputManager and moves the handle (this transform) with the finger.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public int MovementRange = 100;
        public string horizontalAxisName = "Joystick_Horizontal";
        public string verticalAxisName = "Joystick_Vertical";

        private Vector2 m_StartPointer;
        private Vector3 m_HandleStart;
        private bool m_Held;

        public void OnPointerDown(PointerEventData data)
        {
            m_StartPointer = data.position;
            m_HandleStart = transform.localPosition;
            m_Held = true;
        }

        public void OnDrag(PointerEventData data)
        {
            if (!m_Held)
            {
                return;
            }
            float dx = data.position.x - m_StartPointer.x;
            float dy = data.position.y - m_StartPointer.y;
            float range = MovementRange > 0 ? MovementRange : 1;
            float length = (float)System.Math.Sqrt(dx * dx + dy * dy);
            // The offset is clamped by its length, to a circle: a range of 100 and a drag of (80,
            // 80) give about (70.7, 70.7). The standard-assets Joystick instead clamps x and y
            // each to ±MovementRange.
            if (length > range)
            {
                dx *= range / length;
                dy *= range / length;
            }
            CrossPlatformInputManager.SetAxis(horizontalAxisName, dx / range);
            CrossPlatformInputManager.SetAxis(verticalAxisName, dy / range);
            transform.localPosition = new Vector3(m_HandleStart.x + dx, m_HandleStart.y + dy, m_HandleStart.z);
        }

        public void OnPointerUp(PointerEventData data)
        {
            CrossPlatformInputManager.SetAxisZero(horizontalAxisName);
            CrossPlatformInputManager.SetAxisZero(verticalAxisName);
            if (m_Held)
            {
                transform.localPosition = m_HandleStart;
            }
            m_Held = false;
        }
    }
}
