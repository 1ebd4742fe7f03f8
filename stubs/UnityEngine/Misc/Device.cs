// Stand-in for the Unity engine: Input (no axis pressed), Screen, Handheld and SystemInfo as plain values.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Nothing is pressed: every axis reads 0.</summary>
	public static class Input
	{
		public static float GetAxis(string axisName) { return 0f; }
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
