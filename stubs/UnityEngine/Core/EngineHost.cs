// Stand-in for the Unity engine: the player loop. No script calls this class: it is the entry that the
// host (example/ and the tests) uses to build a scene, run frames, deliver the physics messages, and
// read what the engine was asked to do outside the game (scenes, URLs, quitting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Length of one frame in seconds before Time.timeScale.</summary>
		public static float FrameTime = 0.02f;
		public static readonly List<string> LogLines = new List<string>();
		public static readonly List<string> LoadedScenes = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static int QuitCount;

		static int s_Suspend;
		static float s_FixedAccumulator;
		static readonly List<Component> s_StartQueue = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		// ---------------------------------------------------------------- scene building

		/// <summary>Builds a scene as the engine loads one: every field is set before any Awake,
		/// then each active object gets Awake and OnEnable, and Start comes with the first frame.</summary>
		public static void BuildScene(Action build)
		{
			s_Suspend++;
			try { build(); }
			finally { s_Suspend--; }
			if (s_Suspend == 0) ActivateAll(GameObject.s_All.ToArray());
		}

		/// <summary>Destroys every object and clears the loop, time and logs: a fresh start for a new scene.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (go.transform.m_Parent == null) DestroyNow(go);
			GameObject.s_All.Clear();
			s_StartQueue.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
			s_FixedAccumulator = 0f;
			Time.Reset();
			LogLines.Clear(); LoadedScenes.Clear(); OpenedUrls.Clear(); QuitCount = 0;
		}

		internal static void Suspend() { s_Suspend++; }
		internal static void Resume(IEnumerable<GameObject> created)
		{
			s_Suspend--;
			if (s_Suspend == 0) ActivateAll(created);
		}
		static void ActivateAll(IEnumerable<GameObject> objects)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray()) Activate(c);
		}

		// ---------------------------------------------------------------- lifecycle

		internal static void Activate(Component c)
		{
			if (s_Suspend > 0 || c.m_Destroyed || c.m_Live) return;
			if (!c.m_GameObject.activeInHierarchy) return;
			if (!c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); }
			if (c.m_Destroyed || !c.Runs || c.m_Live) return;
			c.m_Live = true;
			Send(c, "OnEnable");
			if (!c.m_Started && !c.m_StartQueued) { c.m_StartQueued = true; s_StartQueue.Add(c); }
		}

		internal static void Deactivate(Component c)
		{
			if (!c.m_Live) return;
			c.m_Live = false;
			Send(c, "OnDisable");
			if (!c.m_GameObject.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				go.m_Destroyed = true;
				GameObject.s_All.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Deactivate(c);
			if (c is MonoBehaviour mb) StopCoroutines(mb);
			if (c.m_Awoken) Send(c, "OnDestroy");
			c.m_Destroyed = true;
		}

		// ---------------------------------------------------------------- messages

		/// <summary>Calls a message on every component of the object that defines it, as the engine
		/// delivers OnTriggerEnter, OnCollisionEnter and the other physics messages.</summary>
		public static void Send(GameObject target, string message, object argument = null)
		{
			if (target == null || !target.activeInHierarchy) return;
			bool physics = message.StartsWith("OnCollision") || message.StartsWith("OnTrigger");
			foreach (Component c in target.m_Components.ToArray())
				if (!c.m_Destroyed && (c.Runs || physics)) Send(c, message, argument);
		}

		internal static bool Send(Component c, string message, object argument = null, bool withArgument = false)
		{
			bool hasArg = argument != null || withArgument;
			MethodInfo m = FindMethod(c.GetType(), message, hasArg ? 1 : 0);
			if (m == null && hasArg) m = FindMethod(c.GetType(), message, 0);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { argument } : null);
				// Here any message method that returns IEnumerator starts a coroutine. Unity does
				// that only for Start and certain event messages such as the collision and trigger
				// ones, not for Awake or Update.
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(c, message, e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(c, message, e); }
			return true;
		}

		static void LogException(Component c, string message, Exception e)
		{
			Debug.LogError("Exception in " + c.GetType().Name + "." + message + " on " + c.name + ": " + e);
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == parameters && !mi.IsGenericMethodDefinition);
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.Where(x => x.owner == (object)owner).ToArray())
			{
				co.done = true;
				s_Coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			co.stepFrame = Time.frameCount;
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(co.owner, "coroutine", e); moved = false; co.stack.Clear(); break; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.waitFor = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.m_Seconds;
				return;
			}
			co.done = true;
			s_Coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.stepFrame >= Time.frameCount) return false;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine other) return other.done;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.m_Destroyed || !co.owner.m_GameObject.activeInHierarchy) { co.done = true; s_Coroutines.Remove(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.OrderBy(x => x.time).ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.time) continue;
				if (e.repeat > 0f) e.time += e.repeat; else s_Invokes.Remove(e);
				if (!Send(e.owner, e.method)) Debug.LogError("Invoke: no method " + e.method + " on " + e.owner.GetType().Name);
			}
		}

		// ---------------------------------------------------------------- frames

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
		public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameTime)); }

		/// <summary>Runs one frame: Start, the fixed steps, Update, coroutines and Invoke, the animators'
		/// IK pass, LateUpdate, OnGUI, the end-of-frame coroutines and the pending Destroy calls.</summary>
		public static void RunFrame()
		{
			Time.BeginFrame(FrameTime);
			RunStarts();
			s_FixedAccumulator += Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				// Only FixedUpdate runs in a fixed step here. Unity runs a physics step after it
				// and sends OnTrigger and OnCollision messages from it. This stub simulates no
				// physics, so those messages arrive only through Send.
				Broadcast("FixedUpdate");
				Time.inFixedStep = false;
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			BroadcastAnimatorIK();
			Broadcast("LateUpdate");
			// This stub calls OnGUI once per frame. Unity calls it at least twice per frame, once
			// for the Layout event and once for Repaint, and again for each input event.
			Broadcast("OnGUI");
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				Component[] batch = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (Component c in batch)
				{
					c.m_StartQueued = false;
					if (c.m_Started || c.m_Destroyed) continue;
					if (!c.Runs) continue;
					c.m_Started = true;
					Send(c, "Start");
				}
			}
		}

		/// <summary>OnAnimatorIK(layer 0) to the scripts beside an enabled Animator, as its IK pass does.</summary>
		static void BroadcastAnimatorIK()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				Animator animator = go.activeInHierarchy ? go.GetComponent<Animator>() : null;
				if (animator == null || !animator.enabled) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c.m_Started && c.Runs && !(c is Animator)) Send(c, "OnAnimatorIK", 0);
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c.m_Started && c.Runs) Send(c, message);
			}
		}
	}
}
