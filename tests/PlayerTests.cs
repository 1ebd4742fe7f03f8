// The player on foot, run as a finger and the engine would: the CrossPlatformInput buttons and axes,
// the trigger and collision messages, the animation events of PedestrianAnimator, and frames.
using System.Linq;
using StuckPixel;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	public class PlayerTests : GameTest
	{
		/// <summary>
		/// The player's animator sits on the "PedBase" child. Its PedestrianAnimator receives the
		/// animation events, which the tests call directly.
		/// </summary>
		Pedestrian Player { get { return Scene.PlayerPedestrian; } }
		Animator PlayerAnimator { get { return Player.transform.Find("PedBase").GetComponent<Animator>(); } }
		PedestrianAnimator Events { get { return PlayerAnimator.GetComponent<PedestrianAnimator>(); } }
		Vector3 Velocity { get { return Player.GetComponent<Rigidbody>().velocity; } }
		/// <summary>
		/// Reads the context button from the private m_InteractiveButton field of Scene.Input.
		/// </summary>
		InteractiveButton ContextButton { get { return Get<InteractiveButton>(Scene.Input, "m_InteractiveButton"); } }
		/// <summary>
		/// Checks only layer 0 of the animator.
		/// </summary>
		static bool Plays(Animator animator, string state) { return animator.GetCurrentAnimatorStateInfo(0).IsName(state); }
		/// <summary>
		/// Compares the length of the difference vector against a default tolerance of 0.01. The
		/// failure message shows both vectors.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) { Assert.True((expected - actual).magnitude < within, expected + " != " + actual); }
		static Transform Child(Component root, string name) { return BasicFunctions.GetTransformInChildsByName(root.transform, name); }
		/// <summary>
		/// GameObject.Find only returns active objects, so a null from Active also shows that an
		/// object is gone or inactive.
		/// </summary>
		static GameObject Active(string name) { return GameObject.Find(name); }

		/// <summary>Holds a button through one frame and keeps it down, as a finger resting on it.</summary>
		static void Hold(string button) { CrossPlatformInputManager.SetButtonDown(button); EngineHost.RunFrame(); }

		void Unlock(params int[] weapons)
		{
			// Writes the unlock flags for indices 0 to 2; in these tests they select Rifle,
			// Grenade and Bazooka. For example, Unlock(0, 1) writes {1, 1, 0}.
			for (int i = 0; i < 3; i++) ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] = weapons.Contains(i) ? 1 : 0;
		}

		/// <summary>Arms the n-th unlocked weapon through ChangeWeapon, waiting out each equip animation.</summary>
		void Arm(int presses)
		{
			// With only the Bazooka unlocked, Arm(1) arms the Bazooka, since the cycle starts at
			// the first unlocked weapon.
			for (int i = 0; i < presses; i++) { Press("ChangeWeapon"); Seconds(1.1f); }
		}

		/// <summary>An AI pedestrian from the scene's prefab, in front of the player.</summary>
		Pedestrian AddPedestrian(Pedestrian.cVisualType type, Vector3 position)
		{
			Pedestrian ai = null;
			EngineHost.BuildScene(() =>
			{
				ai = Object.Instantiate(Scene.Prefabs.Find("Pedestrian_male").GetComponent<Pedestrian>(), position, Quaternion.identity);
				ai.visualType = type;
			});
			// One frame runs after building, so the pedestrian has started before the caller uses
			// it.
			EngineHost.RunFrame();
			return ai;
		}

		/// <summary>Walks the player into the pedestrian's area, as the engine reports its trigger each step.</summary>
		void StandBy(Pedestrian ai)
		{
			// After the trigger message, two frames let the player's per-frame logic react, for
			// example by showing the context button and setting isPlayerNearBy.
			EngineHost.Send(Player.gameObject, "OnTriggerStay", ai.GetComponent<Collider>());
			EngineHost.RunFrames(2);
		}

		[Fact]
		public void TheJoystickWalksRunsStepsBackAndStrafesThePlayerButNotWhilePaused()
		{
			Vector3 start = Player.transform.position;
			// Expected speeds: an axis of 0.6 walks at 2 units per second and 1 runs at 6. An axis
			// of -1 steps back at 4, and a horizontal -1 strafes left at 2.
			CrossPlatformInputManager.SetAxis("Joystick_Vertical", 0.6f);
			EngineHost.RunFrames(2);
			Assert.Equal(Pedestrian.cPedState.walkingForward, Player.pedState);
			Near(2f * Player.transform.forward, Velocity);
			Assert.True(Plays(PlayerAnimator, "walking 0"));

			CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
			Seconds(1f);
			Assert.Equal(Pedestrian.cPedState.running, Player.pedState);
			Near(6f * Player.transform.forward, Velocity);
			Assert.True(Plays(PlayerAnimator, "RunForward"));
			// The dot product with forward counts only forward travel: one second at 6 units per
			// second must cover more than 5, and sideways drift adds nothing.
			Assert.True(Vector3.Dot(Player.transform.position - start, Player.transform.forward) > 5f);

			CrossPlatformInputManager.SetAxis("Joystick_Vertical", -1f);
			EngineHost.RunFrames(2);
			Assert.Equal(Pedestrian.cPedState.walkingBackward, Player.pedState);
			Near(-4f * Player.transform.forward, Velocity);
			Assert.True(Plays(PlayerAnimator, "RunBackward"));

			// The vertical axis is zeroed so that only the horizontal input drives the strafe.
			CrossPlatformInputManager.SetAxisZero("Joystick_Vertical");
			CrossPlatformInputManager.SetAxis("Joystick_Horizontal", -1f);
			EngineHost.RunFrames(2);
			Assert.Equal(Pedestrian.cPedState.strafeLeft, Player.pedState);
			Near(-2f * Player.transform.right, Velocity);
			Assert.True(Plays(PlayerAnimator, "strafeLeft"));

			Press("Pause");
			// The position is taken one frame after the pause, so the following second must not
			// move the player at all.
			EngineHost.RunFrame();
			Vector3 paused = Player.transform.position;
			Seconds(1f);
			Assert.Equal(Vector3.zero, Velocity);
			Assert.Equal(paused, Player.transform.position);
			Assert.Empty(Errors());
		}

		[Fact]
		public void AFallFromAHeightOntoTheGroundKillsThePlayer()
		{
			Collider ground = Active("Ground").GetComponent<Collider>();
			// Three frames let the player settle into idle before the drop.
			EngineHost.RunFrames(3);
			Assert.Equal(Pedestrian.cPedState.idle, Player.pedState);

			// Dropped from 30 units, the player is falling after half a second but IsSuicide is
			// not yet set. IsSuicide is set a second later, yet the player stays alive until the
			// ground contact.
			Player.transform.position = new Vector3(0f, 30f, 0f);
			Seconds(0.5f);
			Assert.Equal(Pedestrian.cPedState.falling, Player.pedState);
			Assert.False(Player.IsSuicide);
			Seconds(1f);
			Assert.True(Player.IsSuicide);
			Assert.True(Player.GetAlive());

			// The collision with the ground kills the player inside this single call, with no
			// frame run, and the game UI is hidden at once.
			EngineHost.Send(Player.gameObject, "OnCollisionStay", new Collision(ground));
			Assert.False(Player.GetAlive());
			Assert.Equal(0f, Player.life);
			Assert.False(Scene.UI.transform.Find("GameUI").gameObject.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ChangeWeaponCyclesTheUnlockedWeaponsShowingTheirSpritesAndUseHandsHolsters()
		{
			Unlock(0, 1);
			Press("ChangeWeapon");
			// The first press goes straight to arming and shows the Rifle sprite. After the
			// 1.1-second equip, the player is armed, and the bat is inactive while a gun is out.
			Assert.Equal(Pedestrian.cWeaponState.arming, Player.weaponState);
			Assert.Equal("Rifle", Scene.Weapons.gunImage.sprite.name);
			Seconds(1.1f);
			Assert.Equal(Pedestrian.cWeaponState.armed, Player.weaponState);
			Assert.Equal(WeaponType.Rifle, Player.CurrentWeapon.type);
			Assert.True(Player.CurrentWeapon.gameObject.activeSelf);
			Assert.False(Child(Player, "BaseBallBat").gameObject.activeSelf);

			Press("ChangeWeapon");
			// Switching from one armed weapon to the next skips the arming state.
			Assert.Equal(WeaponType.Grenade, Player.CurrentWeapon.type);
			Assert.Equal("Grenade", Scene.Weapons.gunImage.sprite.name);
			Assert.Equal(Pedestrian.cWeaponState.armed, Player.weaponState);

			// The bazooka is locked: the cycle ends with the hands.
			Press("ChangeWeapon");
			Assert.Equal("Hand", Scene.Weapons.gunImage.sprite.name);
			Assert.Equal(Pedestrian.cWeaponState.disarming, Player.weaponState);
			Seconds(1.1f);
			Assert.Equal(Pedestrian.cWeaponState.notArmed, Player.weaponState);
			// Once the hands are reached, the 1.1-second disarming ends in notArmed and the bat is
			// active again.
			Assert.True(Child(Player, "BaseBallBat").gameObject.activeSelf);

			Arm(1);
			// UseHands goes straight back to the hands from the Rifle, without cycling. Afterwards
			// no GenericWeapon under the player may be active.
			Press("UseHands");
			Assert.Equal("Hand", Scene.Weapons.gunImage.sprite.name);
			Seconds(1.1f);
			Assert.Equal(Pedestrian.cWeaponState.notArmed, Player.weaponState);
			Assert.False(Player.GetComponentsInChildren<GenericWeapon>().Any(w => w.gameObject.activeSelf));
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheRifleFiresABulletThroughTheWeaponManagerOncePerShootingInterval()
		{
			Unlock(0);
			Arm(1);
			// The bullets are pooled under PHY_BULLETS. The array includes inactive ones, so
			// counting activeSelf gives the number in flight.
			GenericPhyBullet[] bullets = Active("PHY_BULLETS").GetComponentsInChildren<GenericPhyBullet>(true);
			Press("Attack1Button");
			Assert.Equal(1, bullets.Count(b => b.gameObject.activeSelf));
			Seconds(1f);
			Press("Attack1Button");
			Assert.Equal(0, bullets.Count(b => b.gameObject.activeSelf));
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheGrenadeLeavesOnTheThrowEventSpendingOneAndOpensTheCartWhenNoneIsLeft()
		{
			Unlock(1);
			// With a single grenade, the one throw spends the last.
			Scene.Ammo.grenade = 1;
			Arm(1);
			Press("Attack1Button");
			Assert.True(Plays(PlayerAnimator, "GrenadeThrow"));
			// The grenade leaves only on this call, which stands in for the throw event.
			// Afterwards the counter, the saved PlayerPrefs value and the UI text must all read 0.
			Events.PerformAction((int)ActionType.ThrowGrenade);
			Assert.Equal(0, Scene.Ammo.grenade);
			Assert.Equal(0, PlayerPrefs.GetInt("grenade"));
			Assert.Equal("0", Get<UnityEngine.UI.Text>(Scene.UI, "m_WeaponCount").text);
			GameObject thrown = Active("Grenade(Clone)");
			Vector3 from = thrown.transform.position;
			// Spending the last grenade does not open the cart; it opens only on a throw attempted
			// with none left.
			Assert.False(Scene.Ammo.grenadeCartPanel.activeSelf);

			Seconds(1f);
			Assert.True(Vector3.Distance(from, thrown.transform.position) > 10f);
			Seconds(2.1f);
			Assert.NotNull(Active("Explosion(Clone)"));
			Assert.Null(Active("Grenade(Clone)"));
			// These failure messages include the weapon state and animation name.
			Assert.False(Player.CurrentWeapon.inUse, Player.weaponState + " " + Player.actualAnimationName);
			// With no grenades, the press still marks the weapon inUse. The throw event then opens
			// the cart panel and clears inUse.
			Press("Attack1Button");
			Assert.True(Player.CurrentWeapon.inUse, Player.weaponState + " " + Player.actualAnimationName);
			Events.PerformAction((int)ActionType.ThrowGrenade);
			Assert.True(Scene.Ammo.grenadeCartPanel.activeSelf, string.Join("\n", EngineHost.LogLines));
			Assert.False(Player.CurrentWeapon.inUse);
			Assert.Empty(Errors());
		}

		[Fact]
		public void AGrenadeLandingOnTwoThingsAtOnceExplodesOnce()
		{
			Unlock(1);
			Scene.Ammo.grenade = 1;
			Arm(1);
			Press("Attack1Button");
			Events.PerformAction((int)ActionType.ThrowGrenade);
			GameObject thrown = Active("Grenade(Clone)");
			Seconds(0.5f);
			// The two collisions arrive back to back, with no frame between them. The single
			// DisableObject found is taken as proof that exactly one explosion was spawned.
			EngineHost.Send(thrown, "OnCollisionEnter", new Collision(Active("Ground").GetComponent<Collider>()));
			EngineHost.Send(thrown, "OnCollisionEnter", new Collision(Scene.Car.GetComponent<Collider>()));
			Assert.Single(Object.FindObjectsOfType<DisableObject>());
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheBazookaLaunchesItsMissileSpendingOneAndOpensTheCartWhenNoneIsLeft()
		{
			Unlock(2);
			Scene.Ammo.bazooka = 1;
			Arm(1);
			Assert.Equal(WeaponType.Bazooka, Player.CurrentWeapon.type);
			BazookaMissile missile = Active("PHY_BULLETS").GetComponentInChildren<BazookaMissile>(true);
			// The missile launches on the press itself, with no animation event, and the same
			// pooled missile is inactive again five seconds later.
			Press("Attack1Button");
			Assert.True(missile.gameObject.activeSelf);
			Assert.Equal(0, PlayerPrefs.GetInt("bazooka"));
			Assert.Equal("0", Get<UnityEngine.UI.Text>(Scene.UI, "m_WeaponCount").text);
			Seconds(5f);
			Assert.False(missile.gameObject.activeSelf);

			// With no missiles left, the press leaves the missile inactive and opens the bazooka
			// cart instead.
			Press("Attack1Button");
			Assert.False(missile.gameObject.activeSelf);
			Assert.True(Scene.Ammo.bazookaCartPanel.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheUnarmedSwingHurtsAPedestrianAndKillsAPoliceOfficerThroughTheBat()
		{
			Pedestrian ai = AddPedestrian(Pedestrian.cVisualType.male, new Vector3(0f, 0f, 1.2f));
			EnemyController officer = null;
			EngineHost.BuildScene(() =>
			{
				// The officer is built from bare components, tagged PoliceAI, with a Hips child
				// holding a Rigidbody. Its private m_Animator, agent and crime rate are set by
				// hand.
				GameObject police = Go("Officer", null, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(NavMeshAgent), typeof(Animator));
				police.tag = "PoliceAI";
				Go("Hips", police.transform, typeof(Rigidbody));
				officer = police.AddComponent<EnemyController>();
				Set(officer, "m_Animator", police.GetComponent<Animator>());
				officer.agent = police.GetComponent<NavMeshAgent>();
				officer.crimeRate = Scene.Crime;
			});
			Collider bat = Child(Player, "BaseBallBat").GetComponent<Collider>();
			Press("Attack1Button");
			Assert.True(Plays(PlayerAnimator, "vincent@a cross punch - loop"));
			// The bat's collider starts disabled when the punch begins and is expected to be
			// enabled 0.8 seconds into it.
			Assert.False(bat.enabled);
			Seconds(0.8f);
			Assert.True(bat.enabled);

			EngineHost.Send(bat.gameObject, "OnTriggerEnter", ai.GetComponent<Collider>());
			Assert.True(ai.life < 100f);
			EngineHost.Send(bat.gameObject, "OnTriggerEnter", officer.GetComponent<Collider>());
			Assert.False(officer.alive);
			// After the kill, the officer's Rigidbody must no longer be kinematic.
			Assert.False(officer.GetComponent<Rigidbody>().isKinematic);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheContextButtonOffersTheDanceToTheDancerInFrontAndTheRequestMakesHerDance()
		{
			Pedestrian dancer = AddPedestrian(Pedestrian.cVisualType.danceBarFemale, new Vector3(0f, 0f, 1.5f));
			// The context button stays hidden until the player is in the dancer's area. A click
			// then shows the second sub-button and the dance bar.
			Assert.False(ContextButton.gameObject.activeSelf);
			StandBy(dancer);
			Assert.True(ContextButton.gameObject.activeSelf);
			ContextButton.OnButtonClick();
			Assert.True(Get<GameObject[]>(ContextButton, "m_SubInteractiveButtons")[1].activeSelf);
			Assert.True(Get<GameObject>(ContextButton, "m_DanceBar").activeSelf);
			Animator dancing = dancer.transform.Find("PedBase").GetComponent<Animator>();
			Assert.True(Plays(dancing, "vincent@idlenormal"));

			// After DanceRequest and one frame, the dancer's animator must have moved from idle to
			// Dancing.
			Press("DanceRequest");
			EngineHost.RunFrame();
			Assert.True(Plays(dancing, "Dancing"));
			Assert.Empty(Errors());
		}

		[Fact]
		public void AMiddleFingerMakesTheDancerInFrontFightTwoSecondsLaterUnlessThePlayerWalksAwayAndHerKickHurts()
		{
			Pedestrian dancer = AddPedestrian(Pedestrian.cVisualType.danceBarMale, new Vector3(0f, 0f, 1.5f));
			// Walking out of her area within the two seconds leaves her in peace.
			StandBy(dancer);
			Press("MiddleFinger");
			Seconds(1f);
			// Leaving the area one second after the gesture is expected to cancel the dancer's
			// reaction.
			EngineHost.Send(Player.gameObject, "OnTriggerExit", dancer.GetComponent<Collider>());
			Seconds(1.1f);
			Assert.Equal(Pedestrian.cAIState.peace, dancer.AIState);
			Assert.Empty(Errors());

			StandBy(dancer);
			Press("MiddleFinger");
			Assert.True(Plays(PlayerAnimator, "FingerWithGun"));
			// The reaction falls between 1.5 and 2.1 seconds after the gesture: still peace at the
			// first check, killing at the second.
			Seconds(1.5f);
			Assert.Equal(Pedestrian.cAIState.peace, dancer.AIState);
			Seconds(0.6f);
			Assert.Equal(Pedestrian.cAIState.killing, dancer.AIState);
			// A trigger from her RightLeg child with the player's collider stands in for the kick
			// landing.
			EngineHost.Send(Child(dancer, "RightLeg").gameObject, "OnTriggerEnter", Player.GetComponent<Collider>());
			Assert.True(Player.life < 100f);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ASlapHurtsThePedestrianInFrontWhichThenFightsOrFlees()
		{
			Pedestrian man = AddPedestrian(Pedestrian.cVisualType.male, new Vector3(0f, 0f, 1.5f));
			StandBy(man);
			Assert.True(man.isPlayerNearBy);
			// The dance bar stays hidden for a pedestrian who is not a dancer.
			Assert.False(Get<GameObject>(ContextButton, "m_DanceBar").activeSelf);
			Press("Slap");
			Assert.True(Plays(PlayerAnimator, "SlapWithGun"));
			// A slap is expected to take exactly 1 from a life of 100.
			Assert.Equal(99f, man.life);
			Seconds(2.1f);
			// The field name triyingToScape is used as it stands. Either outcome, killing or
			// fleeing, passes.
			Assert.True(man.AIState == Pedestrian.cAIState.killing || man.triyingToScape);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ATimeBombPlantedOnACarCountsDownAndBlowsItUp()
		{
			Transform hand = Child(Player, "mixamorig:RightHand");
			TimerBomb bomb = Child(hand, "TimerBomb").GetComponent<TimerBomb>();
			// In the car's area, facing its back: the context button offers the bomb.
			Player.transform.position = Scene.Car.transform.position - new Vector3(0f, 0f, 3f);
			EngineHost.Send(Player.gameObject, "OnTriggerStay", Scene.Car.GetComponent<Collider>());
			EngineHost.RunFrame();
			Assert.True(ContextButton.gameObject.activeSelf);
			Assert.True(Get<GameObject>(ContextButton, "m_VehicleTimeBomb").activeSelf);

			Press("TimerBomb");
			Assert.True(Plays(PlayerAnimator, "PlantBombWIthGun"));
			// EnableObject and PerformAction stand in for the plant animation's events. The Fixing
			// clip plays during the plant, and one frame after PerformAction the bomb is parented
			// to the car.
			Events.EnableObject((int)ActionType.PlantTimerBomb);
			Assert.Equal("Fixing", bomb.GetComponent<AudioSource>().clip.name);
			Events.PerformAction((int)ActionType.PlantTimerBomb);
			EngineHost.RunFrame();
			Assert.Equal(Scene.Car.transform, bomb.transform.parent);
			// The player moves 10 units off before the blast; the test ends by requiring the
			// player alive.
			Player.transform.position = Scene.Car.transform.position - new Vector3(0f, 0f, 10f);
			Seconds(2.1f);
			Assert.Equal("Countdown", bomb.GetComponent<AudioSource>().clip.name);
			Assert.True(Scene.Car.gameObject.activeSelf);

			// Five more seconds bring the blast. The car is dead and inactive, and the bomb is
			// back under the hand, inactive.
			Seconds(5f);
			Assert.False(Scene.Car.GetAlive());
			Assert.False(Scene.Car.gameObject.activeSelf);
			Assert.NotNull(Active("Explosion(Clone)"));
			Assert.False(bomb.gameObject.activeSelf);
			Assert.Equal(hand, bomb.transform.parent);
			Assert.True(Player.GetAlive());
			Assert.Empty(Errors());
		}

		[Fact]
		public void HitsLowerLifeAndShowBloodAndDeathOpensWastedThenTheRevivePanel()
		{
			GameObject blood = Scene.UI.BloodController.gameObject;
			// The first call leaves life at 100. The second, which passes 5 where the first passed
			// 1, drops it to 90 and shows the blood overlay.
			Player.Hit(Player.transform.position, 1f, 100f, false, true, false, false, "Too slow");
			Assert.Equal(100f, Player.life);

			Player.Hit(Player.transform.position, 5f, 100f, false, true, false, false, "Bullet");
			Assert.Equal(90f, Player.life);
			Assert.True(blood.activeSelf);
			Seconds(0.1f);
			Assert.True(blood.GetComponent<CanvasGroup>().alpha > 0f);
			// The hit reaction shields the player until it has played.
			Player.Hit(Player.transform.position, 5f, 100f, false, true, false, false, "Bullet");
			Assert.Equal(90f, Player.life);
			Seconds(1.2f);
			Assert.False(blood.activeSelf);

			// GRAY_WASTED is static. It is restored in finally, so later tests see the original
			// value even when an assertion throws.
			bool gray = MainDefines.GRAY_WASTED;
			MainDefines.GRAY_WASTED = true;
			try
			{
				Player.Hit(Player.transform.position, 5f, 1000f, false, true, false, false, "Bullet");
				Assert.False(Player.GetAlive());
				Assert.False(Scene.UI.transform.Find("GameUI").gameObject.activeSelf);
				// The wasted screen and the grayscale effect appear after about 3 seconds. About 3
				// seconds after that, the wasted screen gives way to the BuyMedPack panel.
				Seconds(3.1f);
				Assert.True(Scene.UI.transform.Find("WastedBG").gameObject.activeSelf);
				Assert.True(Scene.Camera.GetComponent<Grayscale>().enabled);
				Seconds(3f);
				Assert.False(Scene.UI.transform.Find("WastedBG").gameObject.activeSelf);
				Assert.True(Scene.UI.transform.Find("BuyMedPack").gameObject.activeSelf);
			}
			finally { MainDefines.GRAY_WASTED = gray; }
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheCameraFollowsBehindThePlayerCyclesItsModesAndTakesThePresetOfTheSituation()
		{
			Unlock(0);
			Seconds(2f);
			Transform focus = Player.GetMainFocus();
			Assert.Equal(focus, Scene.Camera.target);
			Assert.Equal(4f, Get<float>(Scene.Camera, "distance"));
			Vector3 behind = Scene.Camera.transform.position - focus.position;
			// The camera offset is flattened before the comparison, since the focus and the camera
			// sit at different heights.
			Near(-4f * Player.transform.forward, new Vector3(behind.x, 0f, behind.z));

			Press("ChangeCamera");
			Assert.Equal(RaceCamera.CameraType.flying, Scene.Camera.cameraType);
			Assert.Equal(10f, Get<float>(Scene.Camera, "distance"));
			// Six presses in all, the one before and these five, bring the camera back to normal.
			for (int i = 0; i < 5; i++) Press("ChangeCamera");
			Assert.Equal(RaceCamera.CameraType.normal, Scene.Camera.cameraType);

			Arm(1);
			// Arming a weapon sets the camera's lateralDistance to 0.7. One frame after the player
			// dies, it is back to 0.
			Assert.Equal(0.7f, Get<float>(Scene.Camera, "lateralDistance"));
			Player.Hit(Player.transform.position, 5f, 1000f, false, true, false, false, "Bullet");
			EngineHost.RunFrame();
			Assert.Equal(0f, Get<float>(Scene.Camera, "lateralDistance"));
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheEnterButtonTakesThePlayerIntoTheGunStoreAndBackOut()
		{
			Building store = null;
			Collider entrance = null, exit = null;
			EngineHost.BuildScene(() =>
			{
				// The building is built by setting its private fields by hand. The inside point is
				// at (50,0,50) and the outside point at (0,0,-3). The entrance and exit colliders
				// are tagged EnterBuilding and ExitBuilding.
				store = Make<Building>("GunStoreBuilding");
				Set(store, "m_BuildingType", InteractionButtonType.GunStore);
				Set(store, "m_BuildingModel", Panel("Interior", store.transform));
				Set(store, "m_PurchaseTrigger", Panel("PurchaseTrigger", store.transform));
				Transform inside = Go("Inside", store.transform).transform, outside = Go("Outside", store.transform).transform;
				inside.position = new Vector3(50f, 0f, 50f);
				outside.position = new Vector3(0f, 0f, -3f);
				Set(store, "m_EnterSpawnPoint", inside);
				Set(store, "m_ExitSpawnPoint", outside);
				entrance = Go("Entrance", store.transform, typeof(BoxCollider)).GetComponent<Collider>();
				exit = Go("Exit", store.transform, typeof(BoxCollider)).GetComponent<Collider>();
				entrance.tag = "EnterBuilding";
				exit.tag = "ExitBuilding";
			});
			// Without the button held, the trigger only shows the context button, and the player
			// stays at the spawn point.
			EngineHost.Send(Player.gameObject, "OnTriggerStay", entrance);
			Assert.True(ContextButton.gameObject.activeSelf);
			Assert.Equal(Scene.PlayerSpawn.position, Player.transform.position);

			// The button stays down across the trigger message and is released after it, so the
			// next Hold begins a fresh press.
			Hold("EnterOrExitBuilding");
			EngineHost.Send(Player.gameObject, "OnTriggerStay", entrance);
			CrossPlatformInputManager.SetButtonUp("EnterOrExitBuilding");
			// Entering moves the player to the inside point, shows the interior and the purchase
			// trigger, and hides the minimap. Exiting does the reverse.
			Assert.Equal(new Vector3(50f, 0f, 50f), Player.transform.position);
			Assert.True(store.transform.Find("Interior").gameObject.activeSelf);
			Assert.True(store.transform.Find("PurchaseTrigger").gameObject.activeSelf);
			Assert.False(Scene.UI.transform.Find("MiniMap").gameObject.activeSelf);

			Hold("EnterOrExitBuilding");
			EngineHost.Send(Player.gameObject, "OnTriggerStay", exit);
			CrossPlatformInputManager.SetButtonUp("EnterOrExitBuilding");
			Assert.Equal(new Vector3(0f, 0f, -3f), Player.transform.position);
			Assert.False(store.transform.Find("Interior").gameObject.activeSelf);
			Assert.True(Scene.UI.transform.Find("MiniMap").gameObject.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheTouchJoystickFollowsTheFingerFadesAndReturnsToItsOwnStart()
		{
			JoystickArea area = Scene.Input.transform.Find("Joystick").GetComponent<JoystickArea>();
			RectTransform pad = (RectTransform)area.transform.Find("JoystickBG");
			CanvasGroup group = area.GetComponent<CanvasGroup>();
			Seconds(0.5f);
			// At rest the joystick is transparent, and its pad sits at (150,150).
			Assert.Equal(0f, group.alpha);
			Assert.Equal(new Vector3(150f, 150f, 0f), pad.position);

			// The pad jumps to where the finger lands. A drag 100 units straight up is expected to
			// give a full vertical axis of 1, which makes the player run.
			area.OnPointerDown(new PointerEventData { position = new Vector2(300f, 200f) });
			area.OnDrag(new PointerEventData { position = new Vector2(300f, 300f) });
			Assert.Equal(new Vector3(300f, 200f, 0f), pad.position);
			Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Joystick_Vertical"));
			Seconds(0.5f);
			Assert.Equal(1f, group.alpha);
			Assert.Equal(Pedestrian.cPedState.running, Player.pedState);

			// On release the pad fades, stays where the finger landed for the first frame, and is
			// back at (150,150) half a second later.
			area.OnPointerUp(new PointerEventData { position = new Vector2(300f, 300f) });
			EngineHost.RunFrame();
			Assert.True(group.alpha < 1f);
			Assert.Equal(new Vector3(300f, 200f, 0f), pad.position);
			Seconds(0.5f);
			Assert.Equal(new Vector3(150f, 150f, 0f), pad.position);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheScreenshotButtonSharesTheTextAndLogsTheEvent()
		{
			// ShareCount is read first, so the check counts only this click's share.
			int shares = SPAndroidShare.ShareCount;
			Scene.Input.OnScreenShotClick();
			Assert.Equal(shares + 1, SPAndroidShare.ShareCount);
			Assert.StartsWith("Hey check out", SPAndroidShare.LastSharedText);
			Assert.Contains("http://play.google.com/store/apps/details?id=", SPAndroidShare.LastSharedSubject);
			Assert.Contains(Analytics.SentEvents, e => e.Name == "Screenshot shared");
		}
	}
}
