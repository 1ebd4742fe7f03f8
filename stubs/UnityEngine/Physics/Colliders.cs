// Stand-in for the Unity engine: colliders as plain shapes (sphere, oriented box) that Physics' queries test against.
namespace UnityEngine
{
	/// <summary>A collider added as such counts as a sphere of radius 0.5 around the transform.</summary>
	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }

		internal virtual Vector3 SphereCenter() { return transform.position; }
		internal virtual float SphereRadius() { return 0.5f * MaxAbs(transform.lossyScale); }

		/// <summary>Ray (direction normalized) against the shape. A ray that starts inside hits nothing, as in the engine.</summary>
		internal virtual bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			Vector3 c = SphereCenter();
			float r = SphereRadius();
			Vector3 oc = origin - c;
			float cc = Vector3.Dot(oc, oc) - r * r;
			if (cc <= 0f) return false;
			float b = Vector3.Dot(oc, dir);
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance) return false;
			distance = t;
			return true;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			float r = SphereRadius() + radius;
			return (center - SphereCenter()).sqrMagnitude <= r * r;
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		/// <summary>
		/// The radius stays 0.5 in this stub because nothing sets m_Radius, unlike Unity, where
		/// SphereCollider.radius can be changed.
		/// </summary>
		float m_Radius = 0.5f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal override Vector3 SphereCenter() { return transform.TransformPoint(m_Center); }
		internal override float SphereRadius() { return Mathf.Abs(m_Radius) * MaxAbs(transform.lossyScale); }
	}

	/// <summary>
	/// The box is always centred on transform.position, since SphereCenter is not overridden here,
	/// unlike Unity, where BoxCollider.center shifts it from the transform.
	/// </summary>
	public class BoxCollider : Collider
	{
		Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		Vector3 HalfExtents()
		{
			Vector3 s = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		internal override float SphereRadius() { return HalfExtents().magnitude; }

		internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (origin - SphereCenter());
			Vector3 d = inv * dir;
			Vector3 h = HalfExtents();
			if (Mathf.Abs(o.x) <= h.x && Mathf.Abs(o.y) <= h.y && Mathf.Abs(o.z) <= h.z) return false;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < -hi || oi > hi) return false;
					continue;
				}
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0 || tMin < 0f || tMin > maxDistance) return false;
			distance = tMin;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 center, float radius)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (center - SphereCenter());
			Vector3 h = HalfExtents();
			Vector3 closest = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			return (p - closest).sqrMagnitude <= radius * radius;
		}
	}
}
