// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_Path;
		static Dictionary<string, string> s_Values = new Dictionary<string, string>();

		static Dictionary<string, string> Values()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (path == s_Path) return s_Values;
			s_Path = path;
			s_Values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return s_Values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in s_Values) lines.Add(kv.Key + "\t" + kv.Value);
			// Each set rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or the application quits.
			File.WriteAllLines(s_Path, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
		}
	}
}
