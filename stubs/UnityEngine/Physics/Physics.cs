// Stand-in for the Unity engine: Physics queries (Raycast, RaycastAll, OverlapSphere) against the enabled colliders of active objects, RaycastHit and Collision.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_Collider = collider; m_Point = point; m_Distance = distance;
		}

		public Collider collider { get { return m_Collider; } }
		/// <summary>The transform of the collider's Rigidbody where it has one, else the collider's, as in the engine.</summary>
		public Transform transform { get { return m_Collider == null ? null : m_Collider.attachedRigidbody != null ? m_Collider.attachedRigidbody.transform : m_Collider.transform; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}

	/// <summary>What OnCollisionEnter/Stay receive. A host builds one from the other collider.</summary>
	public class Collision
	{
		readonly Collider m_Collider;

		public Collision(Collider other) { m_Collider = other; }

		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		/// <summary>The body's object when the collider has a Rigidbody, else the collider's, as in the engine.</summary>
		public GameObject gameObject { get { Rigidbody r = rigidbody; return r != null ? r.gameObject : m_Collider != null ? m_Collider.gameObject : null; } }
		public Transform transform { get { GameObject g = gameObject; return g != null ? g.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		/// <summary>
		/// Only stored in this stub; the Rigidbody stub never applies it, while Unity pulls every
		/// non-kinematic body that has useGravity set.
		/// </summary>
		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// UseGlobal lets triggers be hit here just as Collide does; in Unity it follows
				// Physics.queriesHitTriggers, which is true by default.
				if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore) continue;
				yield return c;
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
		}

		/// <summary>The nearest hit along the ray.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
				if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
			return found;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f) return hits.ToArray();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
				if (c.RaycastShape(origin, dir, maxDistance, out float distance))
					hits.Add(new RaycastHit(c, origin + dir * distance, distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Candidates(AllLayers, QueryTriggerInteraction.UseGlobal))
				if (c.OverlapsSphere(position, radius)) found.Add(c);
			return found.ToArray();
		}
	}
}
