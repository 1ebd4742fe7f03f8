// Stand-in for the Unity engine: Time, advanced by the player loop (EngineHost).
namespace UnityEngine
{
	public static class Time
	{
		static float s_DeltaTime, s_Time, s_UnscaledTime, s_SinceLevelLoad;
		internal static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : s_DeltaTime; } }
		public static float time { get { return s_Time; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_SinceLevelLoad; } }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float frame)
		{
			frameCount++;
			// No cap applies to the frame length, unlike Unity, which limits deltaTime to
			// Time.maximumDeltaTime.
			s_DeltaTime = frame * timeScale;
			s_Time += s_DeltaTime;
			s_UnscaledTime += frame;
			s_SinceLevelLoad += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_DeltaTime = s_Time = s_UnscaledTime = s_SinceLevelLoad = 0f;
			timeScale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}
}
