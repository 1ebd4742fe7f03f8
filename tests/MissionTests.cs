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
	/// <summary>
	/// Every test plays a mission the way the player would: the trigger is delivered by
	/// EngineHost.Send, and time passes through frames, never by calling the missions' own methods.
	/// </summary>
	public class MissionTests : GameTest
	{
		/// <summary>
		/// Starts as the base scene, but With and some tests replace it with a rebuilt one; every
		/// helper reads this field, so they always act on the newest build.
		/// </summary>
		GameScene scene;

		public MissionTests() { scene = Scene; }

		/// <summary>Rebuilds the scene with a mission of type T (index 1, Mission_1 moved to 2) and what extra adds.</summary>
		T With<T>(Action<GameScene, T> extra = null) where T : GenericMission
		{
			T mission = null;
			// The callback runs during the build, so the new mission is part of the same load;
			// Mission_1 is moved to index 2 so the new one at index 1 comes first, and its payment
			// of 700 is what GetCash checks.
			scene = GameScene.Build(SaveFolder, s =>
			{
				s.Mission.index = 2;
				mission = NewMission<T>(1);
				mission.missionPayment = 700;
				if (extra != null) extra(s, mission);
			});
			return mission;
		}

		/// <summary>A mission object as its class looks it up: a renderer, a trigger and a "MissionBase" child.</summary>
		static T NewMission<T>(int index) where T : GenericMission
		{
			// A BoxCollider set as trigger, a MeshRenderer and a child named "MissionBase", the
			// parts the test builds for each mission.
			GameObject go = Go(typeof(T).Name, null, typeof(BoxCollider), typeof(MeshRenderer));
			Go("MissionBase", go.transform);
			go.GetComponent<Collider>().isTrigger = true;
			T mission = go.AddComponent<T>();
			mission.index = index;
			return mission;
		}

		static Pedestrian Ped(GameScene s, Vector3 at)
		{
			// Each call adds a fresh copy of the first pedestrian prefab at the given place.
			Pedestrian ped = UnityEngine.Object.Instantiate(s.Pedestrians.pedestrianPrefabList[0]);
			ped.transform.position = at;
			return ped;
		}

		static GenericVehicle Vehicle(string name, GenericControllable.cControllableType type, Vector3 at)
		{
			// Tagged "Vehicle", with a Rigidbody, a BoxCollider and an AIDriver added before
			// GenericVehicle, which then gets its controllable type.
			GameObject go = Go(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(AIDriver));
			go.tag = "Vehicle";
			go.transform.position = at;
			GenericVehicle v = go.AddComponent<GenericVehicle>();
			v.controllableType = type;
			return v;
		}

		/// <summary>
		/// Read from the current scene each time, so it still works after a rebuild.
		/// </summary>
		Collider PlayerCollider { get { return scene.Player.GetComponent<Collider>(); } }
		/// <summary>
		/// The mission's status line, read from MissionUI's private info text.
		/// </summary>
		string Banner { get { return Get<Text>(scene.MissionUI, "m_MissionInfoText").text; } }
		static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
		/// <summary>
		/// A mission counts as done when the save's listOfDoneMissions holds 1 at its index.
		/// </summary>
		static bool Done(GenericMission m) { return ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[m.index] == 1; }
		static bool Working(GenericMission m) { return m.GetActualMissionWorking(); }

		/// <summary>Walks into the mission's trigger, reads the contract and presses its button.</summary>
		void Begin(GenericMission m)
		{
			// The 0.1 s lets the missions enable themselves; the contract panel shows on the
			// second frame after the trigger, and one frame after OK lets the mission start.
			Seconds(0.1f);
			EngineHost.Send(m.gameObject, "OnTriggerEnter", PlayerCollider);
			EngineHost.RunFrames(2);
			scene.MissionUI.OnOkButtonClick();
			EngineHost.RunFrame();
		}

		/// <summary>Gets in or out, through the door's animation on a car that has one.</summary>
		void GetIn(GenericVehicle v)
		{
			// OnTriggerStay tells the vehicle the player is beside it; the loop waits up to 250
			// frames for the door animation to hand control over, and ends quietly otherwise,
			// leaving the asserts to fail.
			EngineHost.Send(v.gameObject, "OnTriggerStay", PlayerCollider);
			Press("EnterOrExitVehicle");
			for (int i = 0; i < 250 && MainManager.MAIN_MANAGER.mainCharacter != v; i++) EngineHost.RunFrame();
		}

		static void GetOut()
		{
			Press("EnterOrExitVehicle");
			// Same wait, for control to come back to the main pedestrian.
			for (int i = 0; i < 250 && MainManager.MAIN_MANAGER.mainCharacter != Pedestrian.MAIN_PEDESTRIAN; i++) EngineHost.RunFrame();
		}

		/// <summary>No script errors but the police officer's, whose car a kill's crime brings (the police are not built for it here).</summary>
		static void NoErrors() { Assert.Empty(Errors()); }

		/// <summary>
		/// Matches any part of any logged line.
		/// </summary>
		static bool Logged(string text) { return EngineHost.LogLines.Any(l => l.Contains(text)); }

		// ------------------------------------------------------------------ the framework

		[Fact]
		public void AMissionRunsFromItsTriggerThroughTheContractToItsPaymentAndNeverComesBack()
		{
			GenericSimpleStoryMission second = null;
			// The second mission at index 2 is built with the scene; at start only the first is
			// enabled, with indicator "A".
			scene = GameScene.Build(SaveFolder, s => second = NewMission<GenericSimpleStoryMission>(2));
			GenericMission first = scene.Mission;
			Seconds(0.1f);
			Assert.True(first.missionEnabled && first.gameObject.activeSelf && first.Indicator.activeSelf);
			Assert.Equal("A", first.Indicator.GetComponent<TextMesh>().text);
			Assert.False(second.missionEnabled || second.gameObject.activeSelf || second.Indicator.activeSelf);

			int cash = Cash;
			// One frame after the trigger the start sound, hint button and "Mission Started" event
			// with mission number 1 appear; the contract panel follows on the next frame.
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

			// Mission_1 finishes as soon as it is accepted: 0.1 s later the summary, the completed
			// sound, 1000 cash, the done flag and "Mission Over" are all in place, and the next
			// mission shows with indicator "B".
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
			Assert.True(second.missionEnabled && second.gameObject.activeSelf && second.Indicator.activeSelf);
			Assert.Equal("B", second.Indicator.GetComponent<TextMesh>().text);
			Assert.False(first.gameObject.activeSelf || first.Indicator.activeSelf);

			// The save keeps it done: on a new start it stays hidden and never pays again.
			scene = GameScene.Build(SaveFolder);
			Seconds(0.1f);
			Assert.Equal(cash + 1000, Cash);
			Assert.False(scene.Mission.gameObject.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void AFinishedMissionLeavesTheManagerToTheLinkedMissionItStarts()
		{
			GenericSimpleStoryMission linked = null;
			// With a linked mission, finishing hands the manager straight to it and starts it,
			// instead of leaving no active mission.
			scene = GameScene.Build(SaveFolder, s => s.Mission.linkedMission = linked = NewMission<GenericSimpleStoryMission>(2));
			Begin(scene.Mission);
			Seconds(0.1f);
			Assert.True(Done(scene.Mission));
			Assert.Same(linked, scene.Missions.actualEnabledMission);
			Assert.True(linked.GetWeAreInsideAMission());
			NoErrors();
		}

		// ------------------------------------------------------------------ the mission types

		[Fact]
		public void AssassinationSetsTheEnemiesKillingFinishesWhenAllAreDeadAndFailsOnADeadBystander()
		{
			Pedestrian a = null, b = null, bystander = null;
			// Enemies and bystanders stay hidden until the mission starts; then enemies turn to
			// killing with their icons shown, and the banner counts those still alive.
			GenericAssassinMission m = With<GenericAssassinMission>((s, mi) =>
			{
				mi.enemyList.Add(a = Ped(s, new Vector3(40f, 0f, 40f)));
				mi.enemyList.Add(b = Ped(s, new Vector3(-40f, 0f, 40f)));
				mi.crowdList.Add(bystander = Ped(s, new Vector3(40f, 0f, -40f)));
			});
			Seconds(2.5f);
			Assert.False(a.gameObject.activeSelf || bystander.gameObject.activeSelf);
			Begin(m);
			EngineHost.RunFrame();
			Assert.Equal(Pedestrian.cAIState.killing, a.AIState);
			Assert.True(a.icon.activeSelf && bystander.gameObject.activeSelf);
			Assert.Equal("2 ENEMIES STILL ALIVE!", Banner);
			a.DisableOnDamage();
			EngineHost.RunFrame();
			Assert.Equal("1 ENEMY STILL ALIVE!", Banner);
			// A dead bystander fails the mission at once, which also hides the enemies.
			bystander.DisableOnDamage();
			EngineHost.RunFrame();
			Assert.True(Logged("MISSION FAILED!"));
			Assert.False(Working(m) || a.gameObject.activeSelf);

			// Taken again, the enemies come back to life; all dead, it finishes after its wait.
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(a.GetAlive() && bystander.GetAlive());
			Assert.Equal("2 ENEMIES STILL ALIVE!", Banner);
			a.DisableOnDamage();
			b.DisableOnDamage();
			Seconds(3.5f);
			Assert.False(Done(m));
			Seconds(1f);
			Assert.True(Done(m));
			Assert.False(a.gameObject.activeSelf);
			NoErrors();
		}

		[Fact]
		public void BlastCarCountsTheCarsLeftShowsThemAllAgainAfterAFailAndFinishesWhenAllAreBlasted()
		{
			GenericControllable c1 = null, c2 = null;
			// The targets are set through the private m_BlastObjList and stay hidden until the
			// mission begins.
			GenericBlastCar m = With<GenericBlastCar>((s, mi) =>
			{
				c1 = Make<GenericControllable>("Target1");
				c2 = Make<GenericControllable>("Target2");
				c1.controllableType = c2.controllableType = GenericControllable.cControllableType.blastableObj;
				Set(mi, "m_BlastObjList", new List<GenericControllable> { c1, c2 });
			});
			Seconds(0.1f);
			Assert.False(c1.gameObject.activeSelf);
			Begin(m);
			Assert.True(c1.gameObject.activeSelf && c2.gameObject.activeSelf);
			Assert.Equal("2 Car Remaining", Banner);

			// The blaster dies with the last car: the mission fails, and the retry shows every car again.
			c1.DisableOnDamage();
			c2.DisableOnDamage();
			// Both cars are blasted but the player is killed too, so the mission ends neither
			// working nor done; after a respawn the retry shows both cars again.
			scene.PlayerPedestrian.Hit(scene.Player.transform.position, 5f, 1000f, false, false, false, false, "Heavy Weapon");
			Seconds(0.1f);
			Assert.False(Working(m) || Done(m));
			scene.PlayerPedestrian.Respawn();
			Begin(m);
			Assert.True(c1.gameObject.activeSelf && c2.gameObject.activeSelf);
			Assert.Equal("2 Car Remaining", Banner);

			c1.DisableOnDamage();
			EngineHost.RunFrame();
			Assert.Equal("1 Car Remaining", Banner);
			c2.DisableOnDamage();
			Seconds(0.1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void BuyWeaponFinishesOnThePurchaseSuccessOnlyWhileItIsTheActiveMission()
		{
			// The mission type is set through a private field; a purchase made before the mission
			// begins is ignored.
			GenericBuyWeapon m = With<GenericBuyWeapon>((s, mi) => Set(mi, "m_MissionType", MissionType.PurchaseWeapon));
			Seconds(0.1f);
			scene.GunStore.OnPurchaseSuccessClick();
			Seconds(0.1f);
			Assert.False(Done(m));
			Begin(m);
			Seconds(1f);
			Assert.True(Working(m));
			scene.GunStore.OnPurchaseSuccessClick();
			Seconds(0.1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void DriveCountsOnlyTimeInTheRightVehicleAndFailsOnFoot()
		{
			GenericVehicle bike = null, car2 = null;
			// The mission allows a car and needs 2 s of driving; the motorcycle counts for
			// nothing, and getting out after 1.5 s in Car2 fails the mission.
			GenericDriveSomethingMission m = With<GenericDriveSomethingMission>((s, mi) =>
			{
				mi.weCanUseACar = true;
				mi.timeDrivingBeforeFinishing = 2f;
				bike = Vehicle("Bike", GenericControllable.cControllableType.motorcycle, new Vector3(-3f, 0f, 0f));
				car2 = Vehicle("Car2", GenericControllable.cControllableType.car, new Vector3(0f, 0f, -3f));
			});
			Seconds(0.1f);
			Begin(m);
			GetIn(bike);
			Seconds(3f);
			Assert.Equal("This is not a car", Banner);
			GetOut();
			Seconds(0.1f);
			Assert.True(Working(m));

			GetIn(car2);
			Seconds(1.5f);
			GetOut();
			Seconds(0.1f);
			Assert.True(Logged("MISSION FAILED!"));
			Assert.False(Working(m));

			Begin(m);
			GetIn(scene.Car);
			Seconds(6.6f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void GetCashCountsDownTheCashLeftAndFinishesAtTheTarget()
		{
			// After 600 cash the banner shows 400 left; the last 400 finishes the mission, so cash
			// grows by 400 plus the 700 payment.
			GenericGetCashMission m = With<GenericGetCashMission>((s, mi) => mi.cashTarget = 1000);
			Seconds(0.1f);
			Begin(m);
			EngineHost.RunFrame();
			Assert.Equal("1000$ left!", Banner);
			scene.Main.AddNewCash(600);
			EngineHost.RunFrame();
			Assert.Equal("400$ left!", Banner);
			int cash = Cash;
			scene.Main.AddNewCash(400);
			Seconds(0.1f);
			Assert.True(Done(m));
			Assert.Equal(cash + 400 + 700, Cash);
			NoErrors();
		}

		[Fact]
		public void KillPeopleCountsThePedestriansLeftAndFinishesAtTheCount()
		{
			Pedestrian p1 = null, p2 = null;
			// Two kills are needed; each death lowers the count by one.
			GenericKillPeopleMission m = With<GenericKillPeopleMission>((s, mi) =>
			{
				mi.peopleTarget = 2;
				p1 = Ped(s, new Vector3(30f, 0f, 0f));
				p2 = Ped(s, new Vector3(-30f, 0f, 0f));
			});
			Seconds(2.5f);
			Begin(m);
			EngineHost.RunFrame();
			Assert.Equal("2 pedestrian left!", Banner);
			p1.DisableOnDamage();
			EngineHost.RunFrame();
			Assert.Equal("1 pedestrian left!", Banner);
			p2.DisableOnDamage();
			Seconds(0.1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void MeetBossPlaysTheCutSceneWithTheGameUiOffThenFinishes()
		{
			GameObject point = null, timeline = null;
			PlayableDirector director = null;
			// The meeting point is 30 units ahead and the cut-scene lasts 2 s; coming within 1
			// unit starts it and hides the game UI, the player and the point, and the mission
			// finishes between 1.5 and 2.5 s later with UI and player back.
			GenericMeetBoss m = With<GenericMeetBoss>((s, mi) =>
			{
				point = Go("MeetingPoint");
				point.transform.position = new Vector3(0f, 0f, 30f);
				timeline = Go("Timeline");
				director = timeline.AddComponent<PlayableDirector>();
				director.duration = 2.0;
				Set(mi, "m_MeetinPoint", point);
				Set(mi, "m_TimelineGameObject", timeline);
				Set(mi, "m_PlayableDirector", director);
			});
			Seconds(0.1f);
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(point.activeSelf);
			Pedestrian player = scene.PlayerPedestrian;
			player.transform.position = point.transform.position + Vector3.right;
			EngineHost.RunFrame();
			GameObject gameUI = Get<GameObject>(scene.UI, "m_GameUI");
			Assert.True(timeline.activeSelf);
			Assert.Equal(PlayState.Playing, director.state);
			Assert.False(gameUI.activeSelf || player.gameObject.activeSelf || point.activeSelf);
			Seconds(1.5f);
			Assert.False(Done(m));
			Seconds(1f);
			Assert.True(Done(m));
			Assert.True(gameUI.activeSelf && player.gameObject.activeSelf);
			Assert.False(timeline.activeSelf);
			NoErrors();
		}

		[Fact]
		public void MeetContactCountsDownFinishesWithinReachAndFailsOnTimeOut()
		{
			GenericObject contact = null;
			// The contact 60 units away appears with the mission; 0.1 s in, the banner reads 119
			// seconds, and 120 s later the mission fails and hides the contact.
			GenericMetContactFindObjectMission m = With<GenericMetContactFindObjectMission>((s, mi) =>
			{
				contact = Make<GenericObject>("Contact");
				contact.transform.position = new Vector3(0f, 0f, 60f);
				mi.contactOrMoneyObject = contact;
			});
			Seconds(0.1f);
			Assert.False(contact.gameObject.activeSelf);
			Begin(m);
			Seconds(0.1f);
			Assert.True(contact.gameObject.activeSelf);
			Assert.Equal("YOU HAVE 119 SECONDS LEFT!", Banner);
			Seconds(120f);
			Assert.True(Logged("THE CONTACT HAS GONE!") && Logged("MISSION FAILED!"));
			Assert.False(Working(m) || contact.gameObject.activeSelf);

			Begin(m);
			Seconds(1f);
			// On the retry, standing 5 units from the contact finishes the mission.
			scene.PlayerPedestrian.transform.position = contact.transform.position + 5f * Vector3.right;
			Seconds(0.1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void ParkVehicleShowsTheParkingSpotWhileDrivingACar()
		{
			GameObject spot = null;
			// The spot starts hidden and shows only once the player drives a car.
			GenericParkVehicle m = With<GenericParkVehicle>((s, mi) =>
			{
				spot = Go("ParkingSpot");
				spot.SetActive(false);
				Set(mi, "m_ParkingSpot", spot);
			});
			Seconds(0.1f);
			Begin(m);
			Seconds(0.1f);
			Assert.False(spot.activeSelf);
			GetIn(scene.Car);
			EngineHost.RunFrame();
			Assert.True(spot.activeSelf);
			Assert.True(Working(m));
			NoErrors();
		}

		[Fact]
		public void ProvideFoodMarksTheVehicleAndDestinationThenFinishesOnceLeftThere()
		{
			GenericVehicle van = null;
			GameObject place = null;
			// The van starts at z = −10 and the food place is at z = 100.
			GenericProvideFoodMission m = With<GenericProvideFoodMission>((s, mi) =>
			{
				van = Vehicle("Van", GenericControllable.cControllableType.car, new Vector3(0f, 0f, -10f));
				place = Go("FoodPlace");
				place.transform.position = new Vector3(0f, 0f, 100f);
				mi.vehicleToStole = van;
				mi.FoodProvidingPlace = place;
			});
			Seconds(0.1f);
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(van.IndicatorForcedToEnable);
			Assert.Equal("Find the vehicle", Banner);
			GetIn(scene.Car);
			EngineHost.RunFrame();
			Assert.Equal("This is not the vehicle", Banner);
			GetOut();
			GetIn(van);
			EngineHost.RunFrame();
			Assert.True(place.activeSelf);
			// With the player in the van at its start, the banner gives the distance: 100 − (−10)
			// = 110 m.
			Assert.Equal("110 m", Banner);
			// Within 5 units the place hides and the player is told to leave; getting out finishes
			// the mission.
			van.transform.position = place.transform.position + 5f * Vector3.right;
			EngineHost.RunFrames(2);
			Assert.False(place.activeSelf);
			Assert.Equal("Leave the vehicle!", Banner);
			GetOut();
			Seconds(0.1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void StealAVehicleFinishesOnceDrivenAwayLeftAndRunFrom()
		{
			GenericVehicle target = null;
			// The target car starts at z = −10 and stays hidden until the mission begins.
			GenericStoleAVehicleMission m = With<GenericStoleAVehicleMission>((s, mi) =>
			{
				target = Vehicle("Target", GenericControllable.cControllableType.car, new Vector3(0f, 0f, -10f));
				mi.vehicleToStole = target;
			});
			Seconds(0.1f);
			Assert.False(target.gameObject.activeSelf);
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(target.gameObject.activeSelf);
			Assert.Equal("Find the vehicle!", Banner);
			GetIn(target);
			target.transform.position = new Vector3(0f, 0f, 290f);
			EngineHost.RunFrame();
			// The distance is counted from the car's start: 290 − (−10) = 300 m.
			Assert.Equal("300 m", Banner);
			// At 710 m from the start, the player is told to leave the car, then to run; 150 units
			// on foot finishes the mission and hides the car.
			target.transform.position = new Vector3(0f, 0f, 700f);
			EngineHost.RunFrames(2);
			Assert.Equal("Leave the vehicle!", Banner);
			GetOut();
			EngineHost.RunFrame();
			Assert.Equal("Run from the vehicle!", Banner);
			scene.PlayerPedestrian.transform.position += 150f * Vector3.forward;
			Seconds(0.1f);
			Assert.True(Done(m));
			Assert.False(target.gameObject.activeSelf);
			NoErrors();
		}

		[Fact]
		public void TimeBombFinishesAfterTheWaitOnceBlastedAndFailsWithThePlayerDead()
		{
			GenericControllable bomb = null;
			// The bomb is set through the private m_BlastObj; after blasting it, the player's
			// death within the wait fails the mission.
			GenericTimeBombBlastMission m = With<GenericTimeBombBlastMission>((s, mi) =>
			{
				bomb = Make<GenericControllable>("BombCar");
				bomb.controllableType = GenericControllable.cControllableType.blastableObj;
				Set(mi, "m_BlastObj", bomb);
			});
			Seconds(2.5f);
			Assert.False(bomb.gameObject.activeSelf);
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(bomb.gameObject.activeSelf);
			bomb.DisableOnDamage();
			Seconds(1f);
			scene.PlayerPedestrian.DisableOnDamage();
			EngineHost.RunFrame();
			Assert.True(Logged("MISSION FAILED!"));
			Assert.False(Working(m));

			// The medpack revives the player; on the retry a blast finishes the mission between
			// 2.5 and 3.5 s later.
			Get<GameObject>(scene.UI, "m_MedPack").GetComponent<MedPack>().OnMedPackClick();
			Begin(m);
			EngineHost.RunFrame();
			Assert.True(bomb.gameObject.activeSelf);
			bomb.DisableOnDamage();
			Seconds(2.5f);
			Assert.False(Done(m));
			Seconds(1f);
			Assert.True(Done(m));
			NoErrors();
		}

		[Fact]
		public void TimeBombFailedByADeadBystanderKeepsTheBombHiddenAndARetryBringsEveryoneBack()
		{
			GenericControllable bomb = null;
			Pedestrian enemy = null, bystander = null;
			// A dead bystander fails the mission and hides the bomb and the enemy; the retry
			// brings all of them back, and the banner counts the single enemy.
			GenericTimeBombBlastMission m = With<GenericTimeBombBlastMission>((s, mi) =>
			{
				Set(mi, "m_BlastObj", bomb = Make<GenericControllable>("BombCar"));
				mi.enemyList.Add(enemy = Ped(s, new Vector3(40f, 0f, 40f)));
				mi.crowdList.Add(bystander = Ped(s, new Vector3(40f, 0f, -40f)));
			});
			Seconds(2.5f);
			Begin(m);
			EngineHost.RunFrame();
			bystander.DisableOnDamage();
			Seconds(1f);
			Assert.True(Logged("MISSION FAILED!"));
			Assert.False(Working(m) || bomb.gameObject.activeSelf || enemy.gameObject.activeSelf);

			Begin(m);
			EngineHost.RunFrame();
			Assert.True(bomb.gameObject.activeSelf && enemy.gameObject.activeSelf && enemy.GetAlive() && bystander.GetAlive());
			Assert.Equal("1 ENEMY STILL ALIVE!", Banner);
			NoErrors();
		}
	}
}
