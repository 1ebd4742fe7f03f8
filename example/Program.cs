// The start: builds the game scene in code and runs a few seconds of frames, printing what happens.
using System;
using System.IO;
using UnityEngine;
using ZENVOVIK;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string save = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
			if (string.IsNullOrEmpty(save)) save = Path.Combine(Path.GetTempPath(), "game-save");
			GameScene scene = GameScene.Build(save);
			Console.WriteLine("Saved cash: $" + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
			EngineHost.RunSeconds(3f);
			Console.WriteLine("Main character: " + MainManager.MAIN_MANAGER.mainCharacter.name + " at " + MainManager.MAIN_MANAGER.mainCharacter.transform.position);
			GenericMission mission = MissionManager.MISSION_MANAGER.actualEnabledMission;
			if (mission == null) mission = Array.Find(UnityEngine.Object.FindObjectsOfType<GenericMission>(), m => m.missionEnabled);
			Console.WriteLine("Active mission: " + (mission != null ? mission.name + ": " + mission.DescriptionText.Trim() : "none"));
			Console.WriteLine("Wanted level: " + SceneKit.Get<int>(scene.Crime, "currentCrimeSlot") + " (crime " + SceneKit.Get<float>(scene.Crime, "currentCrime") + ")");
			foreach (string line in EngineHost.LogLines)
				if (line.StartsWith("error")) Console.WriteLine(line);
		}
	}
}
