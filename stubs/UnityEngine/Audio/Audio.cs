// Stand-in for the Unity engine: AudioClip (a length) and AudioSource (isPlaying follows Play/Stop and the clip's length; no sound).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length = 1f;

		/// <summary>For a host: a clip of 1 s.</summary>
		public AudioClip() { }

		public float length { get { return m_Length; } }
	}

	/// <summary>Time runs unscaled here, as sound does not stop when Time.timeScale is 0.</summary>
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_PlayOnAwake = true, m_Playing;
		float m_Pitch = 1f, m_Volume = 1f, m_PlayEnd, m_OneShotEnd;
		AudioClip m_LastOneShot;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		/// <summary>For a host: the clip of the last PlayOneShot call.</summary>
		public AudioClip lastOneShotClip { get { return m_LastOneShot; } }

		public bool isPlaying
		{
			get
			{
				float now = Time.unscaledTime;
				if (m_Playing && m_Clip != null && now < m_PlayEnd) return true;
				return now < m_OneShotEnd;
			}
		}

		float Duration(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(m_Pitch), 0.01f); }

		public void Play()
		{
			if (!isActiveAndEnabled || m_Clip == null) { m_Playing = false; return; }
			m_Playing = true;
			m_PlayEnd = Time.unscaledTime + Duration(m_Clip);
		}

		public void Stop() { m_Playing = false; m_OneShotEnd = 0f; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled) return;
			m_LastOneShot = clip;
			m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + Duration(clip));
		}

		void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
		void OnDisable() { Stop(); }
	}
}
