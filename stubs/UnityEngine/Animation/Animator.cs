// Stand-in for the Unity engine: Animator keeping the state played, its normalized time (each state lasts 1 s) and the parameters; no animation is computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HumanBodyBones { Hips = 0, Chest = 8 }

	public enum AvatarIKGoal { RightHand = 3 }

	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		readonly float m_NormalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime) { m_Name = name ?? ""; m_NormalizedTime = normalizedTime; }

		/// <summary>Grows by 1 per pass through the state; not wrapped for looping states, as in the engine.</summary>
		public float normalizedTime { get { return m_NormalizedTime; } }
		/// <summary>Matches the state's name, or the name with its layer prefix ("Base Layer.Name").</summary>
		public bool IsName(string name)
		{
			if (name == null) return false;
			return name == m_Name || name == "Base Layer." + m_Name;
		}
	}

	public sealed class Animator : Behaviour
	{
		internal const float StateLength = 1f;

		string m_State = "";
		float m_NormalizedTime;
		float m_Speed = 1f;
		bool m_ApplyRootMotion;
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, string> m_IntTransitions = new Dictionary<string, string>();
		Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();
		Dictionary<AvatarIKGoal, Quaternion> m_IKRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		Dictionary<AvatarIKGoal, float> m_IKPositionWeights = new Dictionary<AvatarIKGoal, float>();
		Dictionary<AvatarIKGoal, float> m_IKRotationWeights = new Dictionary<AvatarIKGoal, float>();

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }

		/// <summary>Starts the state from its beginning; asking again for the state already playing keeps its time,
		/// unless a normalizedTime is given.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Enter(stateName, normalizedTime);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			Enter(stateName, normalizedTimeOffset);
		}

		void Enter(string stateName, float normalizedTime)
		{
			stateName = stateName ?? "";
			if (!float.IsNegativeInfinity(normalizedTime)) m_NormalizedTime = normalizedTime;
			else if (stateName != m_State) m_NormalizedTime = 0f;
			m_State = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State, m_NormalizedTime); }
		public bool IsInTransition(int layerIndex) { return false; }

		void Update() { m_NormalizedTime += Time.deltaTime * m_Speed / StateLength; }

		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
		public void SetInteger(string name, int value)
		{
			m_Ints[name] = value;
			if (m_IntTransitions.TryGetValue(name + "=" + value, out string state)) Enter(state, float.NegativeInfinity);
		}
		/// <summary>For a host: a transition of the animator controller, into the state once the integer parameter is set to the value.</summary>
		public void AddTransition(string parameter, int value, string stateName) { m_IntTransitions[parameter + "=" + value] = stateName; }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { m_IKPositions[goal] = goalPosition; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { m_IKPositionWeights[goal] = value; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { m_IKRotations[goal] = goalRotation; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { m_IKRotationWeights[goal] = value; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return m_IKPositions.TryGetValue(goal, out Vector3 v) ? v : transform.position; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { return m_IKPositionWeights.TryGetValue(goal, out float v) ? v : 0f; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { return m_IKRotations.TryGetValue(goal, out Quaternion q) ? q : transform.rotation; }
		public float GetIKRotationWeight(AvatarIKGoal goal) { return m_IKRotationWeights.TryGetValue(goal, out float v) ? v : 0f; }

		/// <summary>The descendant named after the bone ("Hips", "Chest"; also "prefix:Hips" and the like),
		/// else the animator's own transform.</summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string bone = humanBoneId.ToString();
			Transform suffixed = null;
			Transform exact = Search(transform, bone, ref suffixed);
			return exact ?? suffixed ?? transform;
		}

		static Transform Search(Transform parent, string bone, ref Transform suffixed)
		{
			foreach (Transform child in parent)
			{
				string n = child.name;
				if (string.Equals(n, bone, StringComparison.OrdinalIgnoreCase)) return child;
				if (suffixed == null && n.EndsWith(bone, StringComparison.OrdinalIgnoreCase)) suffixed = child;
				Transform found = Search(child, bone, ref suffixed);
				if (found != null) return found;
			}
			return null;
		}
	}
}
