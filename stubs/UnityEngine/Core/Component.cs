// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_StartQueued, m_Live;

		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
		/// <summary>
		/// This stub ignores options, so a message with no receiver passes silently. Under Unity's
		/// RequireReceiver option that case logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in m_GameObject.m_Components.ToArray())
				if (c is Behaviour && c.Runs) EngineHost.Send(c, methodName, value, true);
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		// Whether the loop sends this component its messages now.
		internal virtual bool Runs { get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	/// <summary>
	/// Unity also defines RequireReceiver = 0, which is its default; this stub lacks it.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject == null || !m_GameObject.activeInHierarchy) return;
				if (value) EngineHost.Activate(this); else EngineHost.Deactivate(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && Runs; } }
		internal override bool Runs { get { return m_Enabled && base.Runs; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}
}
