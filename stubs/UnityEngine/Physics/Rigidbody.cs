// Stand-in for the Unity engine: Rigidbody (velocity integrated into the position each fixed step; no gravity, no collision response) and CharacterJoint.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotationX = 16,
		FreezeRotationZ = 64,
	}

	public enum ForceMode { Force = 0, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		Vector3 m_Velocity, m_AngularVelocity;
		bool m_IsKinematic, m_UseGravity = true;
		float m_Mass = 1f;
		RigidbodyConstraints m_Constraints;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		/// <summary>Kept only: no gravity is applied (there is no collision response to stop a fall).</summary>
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }

		/// <summary>Force: over one fixed step, velocity grows by force / mass * fixedDeltaTime. VelocityChange: velocity grows by force.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (m_IsKinematic) return;
			if (mode == ForceMode.VelocityChange) m_Velocity += force;
			else if (m_Mass > 0f) m_Velocity += force * (Time.fixedDeltaTime / m_Mass);
		}

		/// <summary>As AddForce; no torque is computed.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		void FixedUpdate()
		{
			if (m_IsKinematic) return;
			if (m_Velocity != Vector3.zero) transform.position += m_Velocity * Time.deltaTime;
		}
	}

	public class CharacterJoint : Component
	{
		bool m_EnableProjection;
		public bool enableProjection { get { return m_EnableProjection; } set { m_EnableProjection = value; } }
	}
}
