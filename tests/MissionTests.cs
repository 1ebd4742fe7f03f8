// Missions: the player ("MainPedestrian") enters a mission's trigger as the engine delivers it, accepts the
// contract in MissionUI, and each mission type runs through its working states to its Finish or Fail.
// Missions other than the scene's Mission_1 are built with the scene, as part of the same load.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	public class MissionTests : GameTest
	{
		GameScene scene;

		public MissionTests() { scene = Scene; }

		/// <summary>Rebuilds the scene with a mission of type T (index 1, Mission_1 moved to 2) and what extra adds.</summary>
		T With<T>(Action<GameScene, T> extra = null) where T : GenericMission
		{
			T mission = null;
			scene = GameScene.Build(SaveFolder, s =>
			{
				s.Mission.index = 2;
				GameObject go = Go(typeof(T).Name, null, typeof(BoxCollider), typeof(MeshRenderer));
				Go("MissionBase", go.transform);
				go.GetComponent<Collider>().isTrigger = true;
				mission = go.AddComponent<T>();
				mission.index = 1;
				mission.missionPayment = 700;
				if (extra != null) extra(s, mission);
			});
			return mission;
		}

		static Pedestrian Ped(GameScene s, Vector3 at)
		{
			Pedestrian ped = UnityEngine.Object.Instantiate(s.Pedestrians.pedestrianPrefabList[0]);
			ped.transform.position = at;
			return ped;
		}

		static GenericVehicle Vehicle(string name, GenericControllable.cControllableType type, Vector3 at)
		{
			GameObject go = Go(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(AIDriver));
			go.tag = "Vehicle";
			go.transform.position = at;
			GenericVehicle v = go.AddComponent<GenericVehicle>();
			v.controllableType = type;
			return v;
		}

		Collider PlayerCollider { get { return scene.Player.GetComponent<Collider>(); } }
		string Banner { get { return Get<Text>(scene.MissionUI, "m_MissionInfoText").text; } }
		static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
		static bool Done(GenericMission m) { return ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[m.index] == 1; }
		static bool Working(GenericMission m) { return m.GetActualMissionWorking(); }

		/// <summary>Walks into the mission's trigger, reads the contract and presses its button.</summary>
		void Begin(GenericMission m)
		{
			EngineHost.Send(m.gameObject, "OnTriggerEnter", PlayerCollider);
			EngineHost.RunFrames(2);
			scene.MissionUI.OnOkButtonClick();
			EngineHost.RunFrame();
		}

		void GetIn(GenericVehicle v)
		{
			EngineHost.Send(v.gameObject, "OnTriggerStay", PlayerCollider);
			Press("EnterOrExitVehicle");
		}

		static void GetOut() { Press("EnterOrExitVehicle"); }

		static bool Logged(string text) { return EngineHost.LogLines.Any(l => l.Contains(text)); }

		// ------------------------------------------------------------------ the framework

		[Fact]
		public void AMissionRunsFromItsTriggerThroughTheContractToItsPaymentAndNeverComesBack()
		{
			GenericSimpleStoryMission second = null;
			scene = GameScene.Build(SaveFolder, s =>
			{
				GameObject go = Go("Mission_2", null, typeof(BoxCollider), typeof(MeshRenderer));
				Go("MissionBase", go.transform);
				go.GetComponent<Collider>().isTrigger = true;
				second = go.AddComponent<GenericSimpleStoryMission>();
				second.index = 2;
			});
			GenericMission first = scene.Mission;
			Seconds(0.1f);
			Assert.True(first.missionEnabled && first.gameObject.activeSelf && first.Indicator.activeSelf);
			Assert.Equal("A", first.Indicator.GetComponent<TextMesh>().text);
			Assert.False(second.missionEnabled || second.gameObject.activeSelf || second.Indicator.activeSelf);

			int cash = Cash;
			EngineHost.Send(first.gameObject, "OnTriggerEnter", PlayerCollider);
			EngineHost.RunFrame();
			AudioSource started = GameObject.Find("MissionStarted").GetComponent<AudioSource>();
			Assert.True(started.isPlaying);
			Assert.True(UIManager.Instance.hintButton.activeSelf);
			Analytics.SentEvent ev = Analytics.SentEvents.Last();
			Assert.Equal("Mission Started", ev.Name);
			Assert.Equal(1, ev.Parameters["Mission No."]);
			EngineHost.RunFrame();
			GameObject panel = Get<GameObject>(scene.MissionUI, "m_Mission");
			Assert.True(panel.activeSelf);
			Assert.Equal("Start Mission", Get<Text>(scene.MissionUI, "m_MissionButtonText").text);
			Assert.Equal("Meet the boss's driver.\n", Get<Text>(scene.MissionUI, "m_MissionSummary").text);

			scene.MissionUI.OnOkButtonClick();
			Assert.False(panel.activeSelf);
			Seconds(0.1f);
			Assert.Equal("Summary", Get<Text>(scene.MissionUI, "m_MissionHeader").text);
			Assert.Equal("Well done.\n", Get<Text>(scene.MissionUI, "m_MissionSummary").text);
			Assert.True(GameObject.Find("MissionCompleted").GetComponent<AudioSource>().isPlaying);
			Assert.Equal(cash + 1000, Cash);
			Assert.True(Done(first));
			Assert.Equal("Mission Over", Analytics.SentEvents.Last().Name);
			Assert.Null(scene.Missions.actualEnabledMission);
			Assert.True(second.missionEnabled && second.gameObject.activeSelf);
			Assert.False(first.gameObject.activeSelf || first.Indicator.activeSelf);

			// The save keeps it done: a new start shows the second mission, and the first never pays again.
			scene = GameScene.Build(SaveFolder);
			Seconds(0.1f);
			Assert.Equal(cash + 1000, Cash);
			Assert.False(scene.Mission.gameObject.activeSelf);
			Assert.Empty(Errors());
		}
	}
}
