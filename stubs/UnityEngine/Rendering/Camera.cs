// Stand-in for the Unity engine: Camera (Camera.main is the first enabled camera tagged MainCamera), Light, LensFlare and Projector, holding their values.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float m_FieldOfView = 60f, m_NearClipPlane = 0.3f;

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}

	public sealed class Light : Behaviour
	{
		float m_Intensity = 1f;
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
	}

	public sealed class LensFlare : Behaviour
	{
		float m_Brightness = 1f;
		public float brightness { get { return m_Brightness; } set { m_Brightness = value; } }
	}

	public sealed class Projector : Behaviour { }
}
