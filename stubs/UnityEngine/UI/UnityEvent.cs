// Stand-in for the Unity engine: UnityEvent and UnityEvent<T> (runtime listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
	}

	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }
		/// <summary>Calls the listeners registered when the call starts, in the order they were added.</summary>
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
	}
}
