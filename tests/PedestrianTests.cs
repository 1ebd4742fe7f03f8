// The pedestrians: the pool and its spawner (PedestrianManager, PedestrianSpawner), the AI's behaviour,
// its hit and death (Pedestrian), the scarer and the sounds (PedestrianSound), on the example's scene.
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	public class PedestrianTests : GameTest
	{
		/// <summary>
		/// Takes the first child under the "_PEDESTRIANS" object. The tests that use it follow that
		/// one pooled pedestrian, and the first test relies on it being the same object when it is
		/// deactivated and activated again.
		/// </summary>
		static Pedestrian Pooled() { return GameObject.Find("_PEDESTRIANS").transform.GetChild(0).GetComponent<Pedestrian>(); }

		/// <summary>
		/// Reads the manager singleton's private "spawnerList" through Get. Single throws unless
		/// the scene holds exactly one spawner, so every assertion about "the" spawner refers to
		/// that one.
		/// </summary>
		static PedestrianSpawner Spawner() { return Get<System.Collections.Generic.List<PedestrianSpawner>>(PedestrianManager.PEDESTRIAN_MANAGER, "spawnerList").Single(); }

		[Fact]
		public void PedestriansArePlacedAtSpawnersNearThePlayerAndFreedBeyond40()
		{
			// One second gives the manager time to place the pooled pedestrian at the spawner
			// before it is inspected.
			Seconds(1f);
			Pedestrian ai = Pooled();
			Assert.True(ai.gameObject.activeSelf);
			Assert.Same(Spawner(), ai.LinkedSpawner);
			Assert.True(ai.alive);
			// At 50 units from the origin the player is past the 40-unit range in the test's name.
			// Two seconds later the pedestrian is expected to be inactive, with the link cleared
			// on both the pedestrian and the spawner.
			Scene.Player.transform.position = new Vector3(50f, 0f, 0f);
			Seconds(2f);
			Assert.False(ai.gameObject.activeSelf);
			Assert.Null(ai.LinkedSpawner);
			Assert.Null(Spawner().linkedPedestrian);
			// Back at the origin, the spawner is in range again. The same pooled object is
			// expected to be reused and placed within 3 units of the spawner.
			Scene.Player.transform.position = Vector3.zero;
			Seconds(2f);
			Assert.True(ai.gameObject.activeSelf);
			Assert.True(Vector3.Distance(Spawner().transform.position, ai.transform.position) < 3f);
			// Errors() collects logged errors, so an exception thrown during the frames fails the
			// test even when every assertion passed.
			Assert.Empty(Errors());
		}

		[Fact]
		public void APeacefulPedestrianWandersNearItsSpawnerAndFleesWhenScared()
		{
			Seconds(3f);
			Pedestrian ai = Pooled();
			Vector3 home = Spawner().transform.position;
			// Ten samples, one second apart; at each one the pedestrian must stay within 29 units
			// of its spawner and still be in peace.
			for (int i = 0; i < 10; i++)
			{
				Seconds(1f);
				Assert.InRange(Vector3.Distance(home, ai.transform.position), 0f, 29f);
				Assert.Equal(Pedestrian.cAIState.peace, ai.AIState);
			}
			PedestrianScarer scarer = null;
			EngineHost.BuildScene(() => { scarer = Make<PedestrianScarer>("Scarer"); });
			// The scarer is built in its own BuildScene, and the trigger message is sent by hand
			// with the pedestrian's collider, as physics would send it on overlap.
			EngineHost.Send(scarer.gameObject, "OnTriggerEnter", ai.GetComponent<Collider>());
			// Flight is judged against this starting distance: after two seconds the pedestrian
			// must be more than 4 units further from the player.
			float before = Vector3.Distance(ai.transform.position, Scene.Player.transform.position);
			Seconds(2f);
			Assert.Equal(Pedestrian.cPedState.runningFromUs, ai.pedState);
			Assert.True(Vector3.Distance(ai.transform.position, Scene.Player.transform.position) > before + 4f);
			Assert.Empty(Errors());
		}

		[Fact]
		public void AWalkingPedestrianThatNoticesThePlayerBehindStopsAndFacesHim()
		{
			Seconds(3f);
			Pedestrian ai = Pooled();
			var agent = ai.GetComponent<UnityEngine.AI.NavMeshAgent>();
			// The first loop runs frames until pedState leaves walkingForward. The second runs
			// frames until the agent reports a nonzero velocity. Both stop after 900 frames, so a
			// pedestrian that never changes cannot hang the test.
			for (int i = 0; i < 900 && ai.pedState == Pedestrian.cPedState.walkingForward; i++) EngineHost.RunFrame();
			for (int i = 0; i < 900 && agent.velocity == Vector3.zero; i++) EngineHost.RunFrame();
			// Puts the player 3 units behind the pedestrian, against its direction of travel. For
			// a velocity of (0,0,1.5), the normalised vector is (0,0,1), so the player lands at
			// the pedestrian's position minus (0,0,3).
			Scene.Player.transform.position = ai.transform.position - 3f * agent.velocity.normalized;
			ai.isPlayerNearBy = true; // as the player's interaction ray sets it
			Seconds(1f);
			Vector3 toPlayer = Scene.Player.transform.position - ai.transform.position;
			// The y of the offset is zeroed, so a height difference between the two bodies does
			// not add to the angle; the tolerance is 5 degrees.
			Assert.InRange(Vector3.Angle(ai.transform.forward, new Vector3(toPlayer.x, 0f, toPlayer.z)), 0f, 5f);
			Assert.Empty(Errors());
		}

		[Fact]
		public void InKillingStateAPedestrianRunsAtThePlayerAndFightsAndAnArmedOneShoots()
		{
			Pedestrian armed = null;
			EngineHost.BuildScene(() =>
			{
				// A second, armed pedestrian stands 15 units ahead. A Rifle copied from the
				// weapons prefab goes into a new WeaponsContainer under its "Weapons" child, and
				// AICanShoot is set on it.
				armed = Object.Instantiate(Scene.Prefabs.Find("Pedestrian_male").GetComponent<Pedestrian>(), new Vector3(0f, 0f, 15f), Quaternion.identity);
				Transform container = Go("WeaponsContainer", armed.GetComponentsInChildren<Transform>(true).First(t => t.name == "Weapons")).transform;
				Object.Instantiate(Scene.Weapons.weaponsPrefab.GetComponentsInChildren<GenericWeapon>(true).First(w => w.name == "Rifle").gameObject, container).SetActive(true);
				armed.AICanShoot = true;
			});
			Seconds(3f);
			Pedestrian ai = Pooled();
			ai.TurnToKillingState();
			armed.TurnToKillingState();
			EngineHost.RunFrames(2);
			// The bullet is matched by its private m_Shooter field, so bullets fired by anything
			// else do not satisfy the check.
			Assert.Contains(Object.FindObjectsOfType<GenericPhyBullet>(), b => b.gameObject.activeInHierarchy && Get<GameObject>(b, "m_Shooter") == armed.gameObject);
			Seconds(6f);
			// After six seconds, the unarmed pooled pedestrian must be within 2 units of the
			// player and playing one of the three attack animations.
			Assert.True(Vector3.Distance(ai.transform.position, Scene.Player.transform.position) < 2f);
			Assert.Contains(ai.actualAnimationName, new[] { "vincent@standing left uppercut punch - loop", "vincent@a cross punch - loop", "kick" });
			Assert.Empty(Errors());
		}

		[Fact]
		public void KillingAPedestrianWithFistsPays200AndCountsTheKill()
		{
			Seconds(3f);
			Pedestrian ai = Pooled();
			GameObject fist = Scene.Player.GetComponentsInChildren<PedestrianKiller>(true).First(k => k.name == "ManualWeapon").gameObject;
			// Cash and the static kill counter are read first, so the later checks compare
			// differences rather than absolute values.
			int cash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
			int killed = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;
			EngineHost.Send(fist, "OnTriggerEnter", ai.GetComponent<Collider>());
			// A single fist hit is expected to leave life between 90 and 96.7.
			Assert.InRange(ai.life, 90f, 96.7f);
			// Hits arrive one per frame, for at most 40 frames, and stop as soon as alive turns
			// false.
			for (int i = 0; i < 40 && ai.alive; i++)
			{
				EngineHost.RunFrame();
				EngineHost.Send(fist, "OnTriggerEnter", ai.GetComponent<Collider>());
			}
			Assert.False(ai.alive);
			// Life is expected to end at exactly 0, not below it.
			Assert.Equal(0f, ai.life);
			Assert.Equal(cash + 200, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
			Assert.Equal(1, PlayerPrefs.GetInt("Kill"));
			Assert.Equal(killed + 1, PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART);
			// The player's interaction source must play a clip whose name starts with the list
			// field's name, m_KilledPedestrian.
			Assert.StartsWith("m_KilledPedestrian", Get<AudioSource>(Scene.Player.GetComponent<PedestrianSound>(), "m_InteractionAudioSource").lastOneShotClip.name);
			Assert.Equal("MaleScream", ai.GetComponent<AudioSource>().lastOneShotClip.name);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheFallAndProvokeLinesPlayAClipFromTheirListsAndNoLineCutsAnother()
		{
			Seconds(1f);
			PedestrianSound sound = Pooled().GetComponent<PedestrianSound>();
			AudioSource source = Get<AudioSource>(sound, "m_InteractionAudioSource");
			foreach (AudioType type in new[] { AudioType.FallFromBuilding, AudioType.ProvokePedestrian })
			{
				sound.PlayAudio(type);
				// The ?. makes a missing clip fail StartsWith on null instead of throwing a
				// NullReferenceException.
				Assert.StartsWith("m_" + type, source.lastOneShotClip?.name);
				// A TriggerEnter line requested right after must not replace the playing line. The
				// 1.1-second wait before the next type lets that line run out.
				sound.PlayAudio(AudioType.TriggerEnter);
				Assert.StartsWith("m_" + type, source.lastOneShotClip.name);
				Seconds(1.1f);
			}
			Assert.Empty(Errors());
		}

		[Fact]
		public void ThePlayerWalkingPlaysFootstepsAndARandomLineAfterItsInterval()
		{
			Seconds(1f);
			PedestrianSound sound = Scene.Player.GetComponent<PedestrianSound>();
			// An axis of 0.6 walks the player; PlayerTests shows it gives walkingForward.
			CrossPlatformInputManager.SetAxis("Joystick_Vertical", 0.6f);
			Seconds(1f);
			Assert.StartsWith("m_FootstepSounds", Get<AudioSource>(sound, "m_FootStepAudioSource").lastOneShotClip.name);
			AudioSource lines = Get<AudioSource>(sound, "m_InteractionAudioSource");
			// No line has played after one second of walking. By 20 seconds, a line from
			// m_RandomAudios is expected.
			Assert.Null(lines.lastOneShotClip);
			Seconds(19f);
			Assert.StartsWith("m_RandomAudios", lines.lastOneShotClip.name);
			Assert.Empty(Errors());
		}
	}
}
