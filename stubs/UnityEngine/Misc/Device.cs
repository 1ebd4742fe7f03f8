// Stand-in for the Unity engine: Input (axes a host sets), Screen, Handheld and SystemInfo as plain values.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Nothing is pressed unless a host sets an axis with SetAxis.</summary>
	public static class Input
	{
		static readonly System.Collections.Generic.Dictionary<string, float> s_Axes = new System.Collections.Generic.Dictionary<string, float>();
		public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>For a host: the value GetAxis returns for this axis from now on (0 releases it).</summary>
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
	}

	public static class Screen
	{
		public static int height = 1080;
		public static int sleepTimeout = -2;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.height = height;
		}
	}

	public static class Handheld
	{
		/// <summary>For a host: how many times Vibrate was called.</summary>
		public static int VibrateCount;
		public static void Vibrate() { VibrateCount++; }
	}

	public static class SystemInfo
	{
		static string s_Id;

		/// <summary>A stable id: the hex SHA-1 of the machine name.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName ?? ""));
					s_Id = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return s_Id;
			}
		}
	}
}
