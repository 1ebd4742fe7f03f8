// Stand-in for the Unity engine: Application and SceneManager. There are no scenes here: a requested
// scene, URL or quit is recorded in EngineHost and logged.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The save folder: the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder in the temp directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-save");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { EngineHost.QuitCount++; Debug.Log("Application.Quit"); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadedScenes.Add(sceneName); Debug.Log("LoadScene " + sceneName); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene("#" + sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
	}
}
