// Stand-in for the Unity engine: Instantiate's copy. A GameObject is copied with its children and
// components; a script's serialized fields (public or [SerializeField]) are copied as the engine's
// serializer would, an engine component's state is copied whole, and references to objects inside
// the copied hierarchy point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Assembly Engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Here an asset or other non-GameObject object gets a shallow field-by-field copy,
				// so its lists and other reference fields stay shared with the original. Unity
				// instead copies its serialized data.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			EngineHost.Suspend();
			try
			{
				GameObject root = CloneTree(source, map, created);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
				if (setPose) { root.transform.position = position; root.transform.rotation = rotation; }
				else if (parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
			}
			finally { EngineHost.Resume(created); }
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			created.Add(copy);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			// This stub copies only sizeDelta for a RectTransform. Unity's copy keeps every
			// RectTransform setting, such as anchors and pivot.
			if (source.transform is RectTransform rs) ((RectTransform)copy.transform).sizeDelta = rs.sizeDelta;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_GameObject = copy;
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject cg = CloneTree(child.gameObject, map, created);
				cg.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(cg.transform);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					bool engine = t.Assembly == Engine;
					if (!engine && (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
					object value = CopyValue(f.GetValue(source), map, engine, 0);
					if (value != Skip) f.SetValue(target, value);
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool engine, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string || value is Delegate) return value;
			if (map.TryGetValue(value, out object done)) return done;
			if (depth > 10) return Skip;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(Plain(CopyValue(array.GetValue(i), map, engine, depth + 1)), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(Plain(CopyValue(item, map, engine, depth + 1)));
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				if (!engine) return Skip;
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in (IDictionary)value) copy[e.Key] = Plain(CopyValue(e.Value, map, engine, depth + 1));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(t, true);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return engine ? value : Skip;
		}

		/// <summary>As the engine's serializer does for a new script: a serialized list, array, string or
		/// [Serializable] object is never null.</summary>
		internal static void FillSerializedDefaults(object target, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != Engine; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (depth < 5 && ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						FillSerializedDefaults(value, depth + 1);
						f.SetValue(target, value);
					}
				}
			}
		}

		static object Plain(object value) { return value == Skip ? null : value; }
	}
}
