// Stand-in for the Unity engine: PlayableDirector playing for `duration` seconds of game time, then pausing again.
namespace UnityEngine.Playables
{
	public enum PlayState { Paused = 0, Playing = 1 }

	public sealed class PlayableDirector : Behaviour
	{
		PlayState m_State = PlayState.Paused;
		double m_Duration = 1.0, m_Time;

		public PlayState state { get { return m_State; } }
		/// <summary>Length of the timeline in seconds (1 s unless a host sets it).</summary>
		public double duration { get { return m_Duration; } set { m_Duration = value; } }

		public void Play() { m_Time = 0.0; m_State = PlayState.Playing; }
		public void Stop() { m_Time = 0.0; m_State = PlayState.Paused; }

		void Update()
		{
			if (m_State != PlayState.Playing) return;
			m_Time += Time.deltaTime;
			if (m_Time >= m_Duration) Stop();
		}

		void OnDisable() { Stop(); }
	}
}
