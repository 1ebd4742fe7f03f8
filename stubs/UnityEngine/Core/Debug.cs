// Stand-in for the Unity engine: Debug, logging into EngineHost.LogLines.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("error: ", message); }

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lock (EngineHost.LogLines)
			{
				EngineHost.LogLines.Add(line);
				// Unlike Unity's console, this stub drops the oldest 1000 lines once more than
				// 5000 are kept.
				if (EngineHost.LogLines.Count > 5000) EngineHost.LogLines.RemoveRange(0, 1000);
			}
		}
	}
}
