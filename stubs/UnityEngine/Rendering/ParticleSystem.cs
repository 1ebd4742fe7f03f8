// Stand-in for the Unity engine: ParticleSystem keeping whether it plays and its emission rate; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_PlayOnAwake = true;
		float m_RateOverTime = 10f;

		public bool isPlaying { get { return m_Playing; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }

		void OnEnable() { if (m_PlayOnAwake) m_Playing = true; }
		void OnDisable() { m_Playing = false; }

		/// <summary>Like the engine's, a handle: setting a value on any copy changes the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }
			public MinMaxCurve rateOverTime
			{
				get { return new MinMaxCurve(m_System.m_RateOverTime); }
				set { m_System.m_RateOverTime = value.constant; }
			}
		}

		public struct MinMaxCurve
		{
			float m_Constant;
			public MinMaxCurve(float constant) { m_Constant = constant; }
			public float constant { get { return m_Constant; } set { m_Constant = value; } }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}
}
