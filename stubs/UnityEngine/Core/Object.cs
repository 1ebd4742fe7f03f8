// Stand-in for the Unity engine: the base of every engine object, with the engine's null semantics,
// Instantiate, Destroy and the scene-wide lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		/// <summary>
		/// This stub uses the runtime hash code, which two objects can share. Unity gives each
		/// object its own ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return (m_Destroyed ? "null" : name) + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_Destroyed); }
		public override int GetHashCode() { return GetInstanceID(); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// ---- Destroy: at the end of the frame, or after t seconds ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.ScheduleDestroy(obj, t);
		}
		/// <summary>
		/// Empty in this stub, which loads no scenes. Unity moves the target into a scene that
		/// survives scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// ---- lookups over the active objects ----
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Found(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Found(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = Found(type).ToList();
			Object[] result = (Object[])Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) result[i] = list[i];
			return result;
		}
		static IEnumerable<Object> Found(Type type)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			}
		}
	}
}
