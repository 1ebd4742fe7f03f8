/*
 * Shakes the camera it sits on, the main camera; Shake.VibratePhone calls it when a building
 * falls. ShakeCamera(intensity, duration) jitters the local position by up to
 * intensity * m_Amplitude units, fading out over duration seconds, and then puts the camera back.
 * The offset is added in LateUpdate, on top of wherever the camera scripts placed the camera
 * that frame. The previous frame's offset is taken back first, unless something else has moved
 * the camera since, so the shake never makes the camera drift.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	[SerializeField]
	private float m_Amplitude = 0.2f;

	private float m_Intensity = 0;
	private float m_Duration = 0;
	private float m_Counter = 0;
	private Vector3 m_Offset = Vector3.zero;
	private Vector3 m_ShakenLocalPosition = Vector3.zero;
	private bool m_OffsetApplied = false;

	public void ShakeCamera(float intensity, float duration)
	{
		m_Intensity = intensity;
		m_Duration = duration;
		m_Counter = duration;
	}

	void LateUpdate()
	{
		if (!m_OffsetApplied && m_Counter <= 0)
		{
			return;
		}

		Vector3 restPosition = RemoveOffset();

		if (m_Counter > 0)
		{
			m_Counter -= Time.deltaTime;
			float fade = (m_Duration > 0) ? Mathf.Clamp01(m_Counter / m_Duration) : 0;
			m_Offset = Random.insideUnitSphere * m_Intensity * m_Amplitude * fade;
			transform.localPosition = restPosition + m_Offset;
			m_ShakenLocalPosition = transform.localPosition;
			m_OffsetApplied = true;
		}
	}

	void OnDisable()
	{
		RemoveOffset();
		m_Counter = 0;
	}

	// Puts the camera back where it was before this component moved it, and returns that place
	private Vector3 RemoveOffset()
	{
		if (m_OffsetApplied && transform.localPosition == m_ShakenLocalPosition)
		{
			transform.localPosition = m_ShakenLocalPosition - m_Offset;
		}
		m_OffsetApplied = false;
		m_Offset = Vector3.zero;
		return transform.localPosition;
	}
}
