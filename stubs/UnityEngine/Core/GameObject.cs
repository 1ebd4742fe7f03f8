// Stand-in for the Unity engine: GameObject, its components, active state and the lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		string m_Tag = "Untagged";
		/// <summary>
		/// A plain field in this stub, so any value is kept. Unity's layer setter logs an error for
		/// a value outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			s_All.Add(this);
			m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		/// <summary>
		/// This stub just compares strings. Unity reports an error for a tag that is not defined in
		/// its tag list.
		/// </summary>
		public bool CompareTag(string t) { return m_Tag == t; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			List<GameObject> tree = new List<GameObject>();
			m_Transform.CollectTree(tree);
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			m_ActiveSelf = value;
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].m_Components.ToArray())
				{
					if (now) EngineHost.Activate(c); else EngineHost.Deactivate(c);
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) m_Transform.BecomeRect();
				return m_Transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.FillSerializedDefaults(c);
			c.m_GameObject = this;
			m_Components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			if (activeInHierarchy) EngineHost.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<GameObject> tree = new List<GameObject>();
			m_Transform.CollectTree(tree);
			return tree.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null && !(c is Object o && o.m_Destroyed)) return c;
			}
			return default(T);
		}

		/// <summary>
		/// This stub matches the whole name only. Unity's Find also accepts a path with '/' that
		/// walks down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return s_All.FirstOrDefault(g => !g.m_Destroyed && g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return s_All.FirstOrDefault(g => !g.m_Destroyed && g.activeInHierarchy && g.m_Tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return s_All.Where(g => !g.m_Destroyed && g.activeInHierarchy && g.m_Tag == tag).ToArray();
		}
	}
}
