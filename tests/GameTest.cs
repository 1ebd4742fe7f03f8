// The tests' base: each test gets the example's game scene, fresh engine state and a save folder of its own.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string SaveFolder;
		protected readonly GameScene Scene;

		protected GameTest() : this(false) { }

		protected GameTest(bool adsAvailable)
		{
			SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			CrossPlatformInputManager.Reset();
			Environment.SetEnvironmentVariable("IRONSOURCE_ADS_AVAILABLE", adsAvailable ? "1" : null);
			Scene = GameScene.Build(SaveFolder);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			CrossPlatformInputManager.Reset();
			Environment.SetEnvironmentVariable("IRONSOURCE_ADS_AVAILABLE", null);
			try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
		}

		/// <summary>Presses an on-screen button for one frame, as a finger would.</summary>
		protected static void Press(string button)
		{
			CrossPlatformInputManager.SetButtonDown(button);
			EngineHost.RunFrame();
			CrossPlatformInputManager.SetButtonUp(button);
		}

		protected static void Seconds(float seconds) { EngineHost.RunSeconds(seconds); }

		/// <summary>The scripts' exceptions, which the loop logs and goes on from, as the engine does.</summary>
		protected static string[] Errors() { return EngineHost.LogLines.Where(l => l.StartsWith("error")).ToArray(); }
	}
}
