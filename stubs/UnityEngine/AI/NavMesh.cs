// Stand-in for the Unity engine: NavMeshAgent walking straight to its destination (no navigation mesh; at speed 0 it neither moves nor turns) and NavMeshObstacle.
namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination, m_Velocity;
		bool m_HasPath;
		float m_Speed = 3.5f, m_AngularSpeed = 120f, m_StoppingDistance, m_BaseOffset;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
		public float baseOffset { get { return m_BaseOffset; } set { m_BaseOffset = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		/// <summary>Straight-line distance to the destination; 0 without one.</summary>
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		/// <summary>As in the engine, only an active and enabled agent takes a destination (else it logs an error and returns false).</summary>
		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		void Update()
		{
			m_Velocity = Vector3.zero;
			if (!m_HasPath) return;
			float dt = Time.deltaTime;
			Vector3 pos = transform.position;
			Vector3 to = m_Destination - pos;
			float dist = to.magnitude;
			if (dist <= m_StoppingDistance || dist < 1e-4f || dt <= 0f || m_Speed <= 0f) return;
			float step = Mathf.Min(m_Speed * dt, dist - m_StoppingDistance);
			Vector3 dir = to / dist;
			transform.position = pos + dir * step;
			m_Velocity = dir * (step / dt);
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * dt);
		}

		void OnDisable() { m_HasPath = false; m_Velocity = Vector3.zero; }
	}

	public sealed class NavMeshObstacle : Behaviour { }
}
