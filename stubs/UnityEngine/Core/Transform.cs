// Stand-in for the Unity engine: Transform (hierarchy and the position/rotation/scale math) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal void CollectTree(List<GameObject> into)
		{
			into.Add(m_GameObject);
			foreach (Transform c in m_Children.ToArray()) c.CollectTree(into);
		}

		// Swaps this plain transform for a RectTransform in place (a UI component was added).
		internal void BecomeRect()
		{
			RectTransform r = new RectTransform();
			r.m_GameObject = m_GameObject; r.m_Parent = m_Parent; r.m_Children = m_Children;
			r.m_LocalPosition = m_LocalPosition; r.m_LocalRotation = m_LocalRotation; r.m_LocalScale = m_LocalScale;
			r.m_Awoken = m_Awoken; r.m_Started = m_Started; r.m_Live = m_Live;
			foreach (Transform c in m_Children) c.m_Parent = r;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
			m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = r;
			m_GameObject.m_Transform = r;
			m_Destroyed = true;
		}

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
			return false;
		}
		public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		public Transform Find(string n)
		{
			foreach (Transform c in m_Children) if (c.name == n) return c;
			return null;
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = m_GameObject.activeInHierarchy;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].m_Components.ToArray())
					if (now) EngineHost.Activate(c); else EngineHost.Deactivate(c);
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		// ---- local values ----
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		// ---- world values ----
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform t = m_Parent; t != null; t = t.m_Parent) s = Vector3.Scale(s, t.m_LocalScale);
				return s;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// ---- conversions between local and world space ----
		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = this; t != null; t = t.m_Parent) chain.Insert(0, t);
			foreach (Transform t in chain)
			{
				Vector3 q = Quaternion.Inverse(t.m_LocalRotation) * (p - t.m_LocalPosition);
				p = new Vector3(Div(q.x, t.m_LocalScale.x), Div(q.y, t.m_LocalScale.y), Div(q.z, t.m_LocalScale.z));
			}
			return p;
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }

		// ---- movement ----
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta = new Vector2(100f, 100f);
	}
}
