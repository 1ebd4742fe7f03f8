// Stand-in for the Unity engine: what a coroutine can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int stepFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
