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
		public Bounds bounds { get { return WorldBounds(); } }

		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }

		internal virtual Vector3 SphereCenter() { return transform.position; }
		internal virtual float SphereRadius() { return 0.5f * MaxAbs(transform.lossyScale); }

		internal virtual Bounds WorldBounds()
		{
			float r = SphereRadius();
			return new Bounds(SphereCenter(), new Vector3(2f * r, 2f * r, 2f * r));
		}

		/// <summary>Ray (direction normalized) against the shape. A ray that starts inside hits nothing, as in the engine.</summary>
		internal virtual bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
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
			normal = (origin + dir * t - c).normalized;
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
		float m_Radius = 0.5f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Vector3 SphereCenter() { return transform.TransformPoint(m_Center); }
		internal override float SphereRadius() { return Mathf.Abs(m_Radius) * MaxAbs(transform.lossyScale); }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		Vector3 HalfExtents()
		{
			Vector3 s = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		internal override Vector3 SphereCenter() { return transform.TransformPoint(m_Center); }
		internal override float SphereRadius() { return HalfExtents().magnitude; }

		internal override Bounds WorldBounds()
		{
			Vector3 h = HalfExtents();
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
			Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(SphereCenter(), e * 2f);
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (origin - SphereCenter());
			Vector3 d = inv * dir;
			Vector3 h = HalfExtents();
			if (Mathf.Abs(o.x) <= h.x && Mathf.Abs(o.y) <= h.y && Mathf.Abs(o.z) <= h.z) return false;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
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
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0 || tMin < 0f || tMin > maxDistance) return false;
			distance = tMin;
			Vector3 n = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			normal = transform.rotation * n;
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
