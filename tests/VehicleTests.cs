// Vehicles and traffic, each run from its start on the example's scene: getting in and out, the
// bicycle, the traffic loops, the aircraft, the boat, the car health bar and ramming.
using System;
using Example;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;
using Type = ZENVOVIK.GenericControllable.cControllableType;

namespace Tests
{
	/// <summary>
	/// Tests that add vehicles to the running scene or rebuild it with traffic, drive them through
	/// trigger, collision and input messages sent via EngineHost, then check who is the main
	/// character, positions, sounds and cash. The helpers attach the child objects and fields that
	/// the vehicle scripts look up by name.
	/// </summary>
	public class VehicleTests : GameTest
	{
		/// <summary>
		/// The same button both gets in and gets out; which one happens depends on whether the main
		/// character is already a vehicle.
		/// </summary>
		const string EnterOrExit = "EnterOrExitVehicle";

		static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
		static GenericControllable MainCharacter { get { return MainManager.MAIN_MANAGER.mainCharacter; } }
		static Transform Player { get { return Pedestrian.MAIN_PEDESTRIAN.transform; } }

		/// <summary>The engine's trigger stay: the player (or the given collider) is inside the vehicle's trigger this frame.</summary>
		static void Near(Component vehicle, Component by = null)
		{
			// Uses the main pedestrian's collider unless another is given, for example the ocean's
			// collider to signal water contact.
			EngineHost.Send(vehicle.gameObject, "OnTriggerStay", (by ?? Pedestrian.MAIN_PEDESTRIAN).GetComponent<Collider>());
		}

		static void GetInOrOut(Component vehicle)
		{
			// The trigger stay is sent before the press, so the press arrives while the vehicle
			// has been told the player is inside its trigger.
			Near(vehicle);
			Press(EnterOrExit);
		}

		/// <summary>
		/// Builds a Collision from the collider on by and delivers OnCollisionEnter to the target
		/// directly, without any physics step.
		/// </summary>
		static void Hit(Component target, Component by) { EngineHost.Send(target.gameObject, "OnCollisionEnter", new Collision(by.GetComponent<Collider>())); }

		/// <summary>Holds an on-screen button for the given time; perFrame runs before each frame.</summary>
		static void Hold(string button, float seconds, Action perFrame = null)
		{
			CrossPlatformInputManager.SetButtonDown(button);
			// The frame count is rounded up: with a FrameTime of 0.02, 1 s gives 50 frames, and
			// 0.03 s would still give 2.
			for (int i = 0; i < Mathf.CeilToInt(seconds / EngineHost.FrameTime); i++)
			{
				// perFrame runs before each frame, which lets the boat test repeat the ocean
				// trigger stay on every frame of the hold.
				if (perFrame != null) perFrame();
				EngineHost.RunFrame();
			}
			CrossPlatformInputManager.SetButtonUp(button);
		}

		/// <summary>A throttle slider on the HUD, wired to InputManager as in the inspector.</summary>
		static Slider Throttle(string name, UnityAction<float> onChange)
		{
			Slider slider = Ui<Slider>(name, InputManager.INPUT_MANAGER.transform);
			// A maximum of 30 leaves room for the throttle values of 5, 10 and 20 used by the
			// tests.
			slider.maxValue = 30f;
			// The listener is added here because nothing else wires the slider to InputManager.
			slider.onValueChanged.AddListener(onChange);
			return slider;
		}

		static T Vehicle<T>(string name, Vector3 position, Type type, Transform parent = null) where T : GenericVehicle
		{
			// Rigidbody and BoxCollider are created with the object, before the vehicle script is
			// added.
			GameObject go = Go(name, parent, typeof(Rigidbody), typeof(BoxCollider));
			go.transform.position = position;
			// The VehicleArea tag is set on every vehicle these tests build.
			go.tag = "VehicleArea";
			T vehicle = go.AddComponent<T>();
			// The type is set after AddComponent; callers run this inside Add or BuildScene, which
			// per Add's summary sets fields before Awake.
			vehicle.controllableType = type;
			return vehicle;
		}

		/// <summary>Builds objects as a scene load would (fields before Awake), then runs a frame so that they start.</summary>
		static void Add(Action build)
		{
			EngineHost.BuildScene(build);
			EngineHost.RunFrame();
		}

		static GenericVehicle DoorCar(string name, Vector3 position, Transform parent = null)
		{
			GenericVehicle car = Vehicle<GenericVehicle>(name, position, Type.car, parent);
			car.gameObject.AddComponent<AIDriver>();
			// The children are found by name; the offsets below put the door point 1.5 units to
			// the car's left, the seat inside, and the leave point 2.5 units to the left.
			foreach (string part in new[] { "Door", "OpenDoorPosition", "SitPosition", "LeavePosition", "Driver_1", "Driver_2" }) Go(part, car.transform);
			car.transform.Find("OpenDoorPosition").localPosition = new Vector3(-1.5f, 0f, 0.5f);
			car.transform.Find("SitPosition").localPosition = new Vector3(-0.4f, 0.5f, 0f);
			car.transform.Find("LeavePosition").localPosition = new Vector3(-2.5f, 0f, 0f);
			return car;
		}

		/// <summary>The scene again, with a traffic loop round the player and one 1000 units away, their
		/// traffic car and the real car that replaces it when taken.</summary>
		void TrafficScene()
		{
			// Rebuilds the scene with two loops, one around the player at the origin and one 1000
			// units along x, so that traffic near and far from the player can be compared.
			GameScene.Build(SaveFolder, scene =>
			{
				Loop("_CAR_SPAWNER_1", Vector3.zero);
				Loop("_CAR_SPAWNER_2", new Vector3(1000f, 0f, 0f));
				// The traffic car is parented under scene.Prefabs and added to the impostor list,
				// and a real door car is added to the real list, so index 0 of each list pairs
				// them.
				VehicleImpostor impostor = Vehicle<VehicleImpostor>("TrafficCar", Vector3.zero, Type.car, scene.Prefabs);
				impostor.gameObject.AddComponent<AIDriver>();
				impostor.gameObject.AddComponent<AudioSource>();
				// Two angry clips whose names start with "Angry", which the ramming test matches.
				Set(impostor, "m_DriverAngryClips", Clips("Angry", 2));
				foreach (string part in new[] { "CarFloor", "Driver_1", "Driver_2" }) Go(part, impostor.transform);
				Go("Body", impostor.transform, typeof(MeshRenderer));
				Make<ImpostCarWheelRotator>("Wheel", impostor.transform).rotationDirection = Vector3.right;
				scene.Vehicles.impostorVehiclePrefabList.Add(impostor.gameObject);
				scene.Vehicles.realVehiclePrefabList.Add(DoorCar("RealCar", Vector3.zero, scene.Prefabs).gameObject);
			});
		}

		static void Loop(string name, Vector3 centre)
		{
			Transform loop = Go(name).transform;
			// The four corners form a 40 by 40 square spanning z 20 to 60, so the loop's centre is
			// 40 along z from centre; the spawners are numbered 1 to 4 in this order.
			Vector3[] corners = { new Vector3(20f, 0f, 20f), new Vector3(20f, 0f, 60f), new Vector3(-20f, 0f, 60f), new Vector3(-20f, 0f, 20f) };
			for (int i = 0; i < corners.Length; i++) Go("CarSpawner_" + (i + 1), loop).transform.position = centre + corners[i];
		}

		/// <summary>
		/// The tests use 0 for the loop at the origin and 1 for the one 1000 units away.
		/// </summary>
		static TrafficContainer Traffic(int loop) { return VehicleManager.VEHICLE_MANAGER.trafficContainerList[loop]; }

		// ------------------------------------------------------------------ entering and leaving

		[Fact]
		public void ThePlayerTakesATrafficCarWithItsBombThroughTheDoorAndLeavesIt()
		{
			TrafficScene();
			Seconds(1f);
			VehicleImpostor impostor = (VehicleImpostor)Traffic(0).trafficCarList[0];
			GenericVehicle real = VehicleManager.VEHICLE_MANAGER.GetRealRealVehicleByIndex(0).GetComponent<GenericVehicle>();
			TimerBomb bomb = null;
			// The bomb is built inside BuildScene so its fields are set before Awake, then
			// attached to the traffic car to check that it moves to the real car.
			EngineHost.BuildScene(() =>
			{
				bomb = Make<TimerBomb>("TimerBomb", impostor.transform);
				bomb.gameObject.AddComponent<AudioSource>();
				Set(bomb, "m_RayTransform", new Transform[0]);
				Set(bomb, "m_BombTriggerTime", 60f);
				Set(bomb, "m_Explosion", Go("BombExplosion").transform);
				impostor.timerBomb = bomb;
			});
			// Read before the car is taken, to check that the real car shows the same driver.
			int driver = impostor.GetComponent<AIDriver>().driverIndex;

			GetInOrOut(impostor);
			// Taking the traffic car hides it and activates the real car at its position with that
			// driver visible; the bomb is now a child of the real car.
			Assert.False(impostor.gameObject.activeSelf);
			Assert.True(real.gameObject.activeSelf);
			Assert.Equal(impostor.transform.position, real.transform.position);
			Assert.True(real.GetComponent<AIDriver>().driverList[driver].activeSelf);
			Assert.Same(real.transform, bomb.transform.parent);
			// Four seconds covers the walk through the door into the seat, after which the driver
			// models are hidden and the player is parented to the seat.
			Seconds(4f);
			Assert.Same(real, MainCharacter);
			Assert.Same(real.GetPlayerTransformToSitInsideTheCar(), Player.parent);
			Assert.DoesNotContain(real.GetComponent<AIDriver>().driverList, d => d.activeSelf);

			Press(EnterOrExit);
			Seconds(4f);
			Assert.Same(Pedestrian.MAIN_PEDESTRIAN, MainCharacter);
			Assert.Null(Player.parent);
			// Leaving puts the player within 1 unit of the leave point while the car stays active.
			Assert.InRange(Vector3.Distance(real.GetPlayerTransformToLeaveTheCar().position, Player.position), 0f, 1f);
			Assert.True(real.gameObject.activeSelf);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ADoorlessCarIsTakenAtOnceAndCountedAndTheSeaThrowsThePlayerOutEvenThroughADoor()
		{
			GenericVehicle car = null, seaCar = Scene.Car;
			Collider ocean = null;
			Add(() =>
			{
				car = Vehicle<GenericVehicle>("DoorlessCar", new Vector3(-5f, 0f, 0f), Type.car);
				ocean = Go("Ocean", null, typeof(BoxCollider)).GetComponent<Collider>();
				ocean.isTrigger = true;
				ocean.transform.position = new Vector3(0f, -100f, 0f);
			});
			// With no door children, the car is taken within the same frame, and the CarSteel pref
			// is set to 1.
			GetInOrOut(car);
			Assert.Same(car, MainCharacter);
			Assert.Equal(1, PlayerPrefs.GetInt("CarSteel"));
			Press(EnterOrExit);
			Assert.Same(Pedestrian.MAIN_PEDESTRIAN, MainCharacter);
			// Without a leave point, the player is placed 2.5 units to the car's left and 0.5
			// below it.
			Assert.Equal(car.transform.position - 2.5f * car.transform.right - 0.5f * Vector3.up, Player.position);

			GetInOrOut(seaCar);
			Seconds(4f);
			Assert.Same(seaCar, MainCharacter);
			// The ocean's collider inside the car's trigger throws the player out within one
			// frame, even from the car entered through a door.
			Near(seaCar, ocean);
			EngineHost.RunFrame();
			Assert.Same(Pedestrian.MAIN_PEDESTRIAN, MainCharacter);
			Assert.Null(Player.parent);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheFirstPersonCameraComesOutOfADoorlessCarWithThePlayer()
		{
			GenericVehicle car = null;
			Add(() =>
			{
				car = Vehicle<GenericVehicle>("DoorlessCar", new Vector3(-5f, 0f, 0f), Type.car);
				car.FrontalCameraTransform = Go("FrontalCamera", car.transform).transform;
			});
			// FPS_CAMERA is a global, so the finally resets it to keep other tests from starting
			// in first person.
			MainDefines.FPS_CAMERA = true;
			try
			{
				GetInOrOut(car);
				Press("ChangeCamera");
				Seconds(0.1f);
				Assert.Same(car.FrontalCameraTransform, Scene.Camera.transform.parent);
				Press(EnterOrExit);
				Seconds(0.1f);
				// Leaving this doorless car deactivates it, and the camera moves back to the
				// player's interior camera.
				Assert.False(car.gameObject.activeSelf);
				Assert.True(Scene.Camera.gameObject.activeInHierarchy);
				Assert.Same(Scene.PlayerPedestrian.InteriorCameraTransform, Scene.Camera.transform.parent);
			}
			finally { MainDefines.FPS_CAMERA = false; }
			Assert.Empty(Errors());
		}

		// ------------------------------------------------------------------ bicycle

		[Fact]
		public void ThePlayerRidesABicycleAndGetsOffAtItsExit()
		{
			BicycleCode bike = null;
			Add(() =>
			{
				GenericVehicle cycle = Vehicle<GenericVehicle>("Bicycle", new Vector3(-3f, 0f, 0f), Type.cycle);
				bike = cycle.gameObject.AddComponent<BicycleCode>();
				// The rider model starts hidden; getting on shows it and hides the player.
				bike.currentCycleRider = Go("Rider", cycle.transform);
				bike.currentCycleRider.SetActive(false);
				bike.pedExit = Go("PedExit", cycle.transform).transform;
				bike.pedExit.localPosition = new Vector3(-1f, 0f, 0f);
			});
			GetInOrOut(bike);
			Assert.Same(bike.gameObject, MainCharacter.gameObject);
			Assert.False(Player.gameObject.activeSelf);
			Assert.True(bike.currentCycleRider.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("CycleRide"));

			// Full forward stick for 2 s is expected to carry the bike from z 0 to between 6 and
			// 10.
			CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
			Seconds(2f);
			CrossPlatformInputManager.SetAxisZero("Joystick_Vertical");
			Assert.InRange(bike.transform.position.z, 6f, 10f);

			Press(EnterOrExit);
			Assert.Same(Pedestrian.MAIN_PEDESTRIAN, MainCharacter);
			Assert.True(Player.gameObject.activeSelf);
			Assert.Equal(bike.pedExit.position, Player.position);
			Assert.False(bike.currentCycleRider.activeSelf);
			// Getting off puts the player at pedExit, hides the rider and sets bikeSpeed to 0.
			Assert.Equal(0f, bike.bikeSpeed);
			Assert.Empty(Errors());
		}

		// ------------------------------------------------------------------ traffic

		[Fact]
		public void TrafficDrivesRoundTheLoopsShownNearThePlayerAndHiddenFarWithWheelsTurning()
		{
			TrafficScene();
			Seconds(1f);
			var near = Traffic(0).trafficCarList;
			var far = Traffic(1).trafficCarList;
			// The near loop is expected to hold 4 cars, all shown, while every car on the far loop
			// is hidden.
			Assert.Equal(4, near.Count);
			Assert.All(near, c => Assert.True(c.gameObject.activeSelf));
			Assert.All(far, c => Assert.False(c.gameObject.activeSelf));
			Vector3 from = near[0].transform.position;
			Transform wheel = near[0].GetComponentInChildren<ImpostCarWheelRotator>().transform;
			Quaternion turn = wheel.localRotation;
			Seconds(1f);
			// Within one second the first car has moved more than 10 units and its wheel has
			// turned.
			Assert.True(Vector3.Distance(from, near[0].transform.position) > 10f);
			Assert.True(Quaternion.Angle(turn, wheel.localRotation) > 1f);

			// (1000, 0, 40) is the centre of the far loop's square; after half a second the
			// visibility of the two loops has swapped and the far cars' meshes render.
			Player.position = new Vector3(1000f, 0f, 40f);
			Seconds(0.5f);
			Assert.All(near, c => Assert.False(c.gameObject.activeSelf));
			Assert.All(far, c => Assert.True(c.gameObject.activeSelf && c.GetComponentInChildren<MeshRenderer>().enabled));
			Assert.Empty(Errors());
		}

		[Fact]
		public void TrafficCarsWrapPastTheLoopStartAndTheirDriversShoutWhenRammed()
		{
			TrafficScene();
			Seconds(1f);
			GenericVehicle car = Traffic(0).trafficCarList[1];
			float length = Get<GenericSplineFunction>(Traffic(0), "mainSplineFunction").TotalLength;
			// Setting the counter 0.01 short of the spline's end means one frame of motion passes
			// the end; the assert expects it to wrap to between 0 and 1 rather than grow past the
			// length.
			car.SplineCounter = length - 0.01f;
			EngineHost.RunFrame();
			Assert.InRange(car.SplineCounter, 0f, 1f);

			GenericVehicle rammer = GameObject.Find("Car").GetComponent<GenericVehicle>();
			// The rammer is given speed, and the collision comes from its Body child's collider.
			rammer.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 5f);
			Hit(car, rammer.transform.Find("Body"));
			Assert.StartsWith("Angry", car.GetComponent<AudioSource>().lastOneShotClip.name);
		}

		// ------------------------------------------------------------------ aircraft

		static AirVehicle Helicopter()
		{
			AirVehicle heli = null;
			Add(() =>
			{
				GameObject pad = Go("Helipad", null, typeof(BoxCollider));
				// The pad is 1 unit thick with its centre at y -0.5, so its top is at 0 and the
				// helicopter at y 0.5 sits on it.
				pad.transform.position = new Vector3(10f, -0.5f, 0f);
				pad.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
				heli = Vehicle<AirVehicle>("Helicopter", new Vector3(10f, 0.5f, 0f), Type.helicopter);
				heli.gameObject.AddComponent<AudioSource>().clip = Clip("Engine");
				Go("MainBody", heli.transform);
				Make<Rotor>("Rotor", heli.transform).gameObject.AddComponent<AudioSource>().clip = Clip("Rotor");
				Set(heli, "m_Explosion", Go("HeliExplosion").transform);
			});
			return heli;
		}

		[Fact]
		public void AHelicopterClimbsFliesTurnsAndBanksWithItsRotorSpinningAndExplodesOnACrash()
		{
			AirVehicle heli = Helicopter();
			Collider tower = Go("Tower", null, typeof(BoxCollider)).GetComponent<Collider>();
			tower.transform.position = new Vector3(-50f, 0f, 50f);
			Rotor rotor = heli.GetComponentInChildren<Rotor>();
			// These throttles feed InputManager the way the HUD sliders would.
			Slider up = Throttle("UpwardSlider", InputManager.INPUT_MANAGER.OnUpwardVelocityChange);
			Slider forward = Throttle("ForwardSlider", InputManager.INPUT_MANAGER.OnForwardSpeedChange);
			GetInOrOut(heli);
			Assert.Same(heli, MainCharacter);
			// Entering sets the FlyCopter pref to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("FlyCopter"));

			// Up at 5 and forward at 20 for 2 s is expected to raise it above 4 and carry it past
			// z 15 while the rotor turns and plays.
			up.value = 5f;
			forward.value = 20f;
			Seconds(2f);
			Assert.True(heli.transform.position.y > 4f);
			Assert.True(heli.transform.position.z > 15f);
			Assert.True(Quaternion.Angle(Quaternion.identity, rotor.transform.localRotation) > 1f);
			Assert.True(rotor.GetComponent<AudioSource>().isPlaying);

			// One second of turning right is expected to give a yaw of about 60 degrees and bank
			// MainBody about 25 degrees.
			Hold("AirRight", 1f);
			Assert.InRange(heli.transform.eulerAngles.y, 55f, 65f);
			Assert.InRange(Vector3.Angle(Vector3.up, heli.transform.Find("MainBody").up), 24f, 26f);

			// Hitting the tower kills the helicopter and the player inside it, hides the aircraft
			// and spawns a clone of the explosion.
			Hit(heli, tower);
			Assert.False(heli.alive);
			Assert.False(heli.gameObject.activeSelf);
			Assert.False(Pedestrian.MAIN_PEDESTRIAN.GetAlive());
			Assert.NotNull(GameObject.Find("HeliExplosion(Clone)"));
			Assert.Empty(Errors());
		}

		[Fact]
		public void AnEmptyAircraftOnTheGroundIsHeldStillWithItsRotorAtRestAndTheOceanBlowsItUp()
		{
			AirVehicle heli = Helicopter();
			Rigidbody body = heli.GetComponent<Rigidbody>();
			body.velocity = new Vector3(1f, 0f, 1f);
			// Unentered and on the ground, one frame zeroes its velocity and leaves the rotor
			// unturned and silent.
			EngineHost.RunFrame();
			Assert.Equal(Vector3.zero, body.velocity);
			Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, heli.GetComponentInChildren<Rotor>().transform.localRotation));
			Assert.False(heli.GetComponentInChildren<Rotor>().GetComponent<AudioSource>().isPlaying);

			Collider ocean = Go("Ocean", null, typeof(BoxCollider)).GetComponent<Collider>();
			ocean.tag = "Ocean";
			// A collider tagged Ocean destroys it, but the player was never inside, so the player
			// stays alive.
			Hit(heli, ocean);
			Assert.False(heli.alive);
			Assert.True(Pedestrian.MAIN_PEDESTRIAN.GetAlive());
			Assert.Empty(Errors());
		}

		// ------------------------------------------------------------------ boat

		[Fact]
		public void ABoatFloatsSpeedsUpAndTurnsOnTheOceanKeepsGoingOnMarkedGroundAndStopsOnLand()
		{
			SeaVehicle boat = null;
			Collider ocean = null, beach = null, land = null;
			Add(() =>
			{
				ocean = Go("Ocean", null, typeof(BoxCollider)).GetComponent<Collider>();
				ocean.isTrigger = true;
				ocean.transform.position = new Vector3(0f, -100f, 0f);
				beach = Go("Beach", null, typeof(BoxCollider), typeof(SolidGroundForSeaVehicles)).GetComponent<Collider>();
				land = Go("Island", null, typeof(BoxCollider)).GetComponent<Collider>();
				// Beach and land share a position; only the beach carries
				// SolidGroundForSeaVehicles, so the two hits below differ only by that component.
				beach.transform.position = land.transform.position = new Vector3(0f, -100f, 100f);
				// The boat starts at y -0.5 with a float height of 1.
				boat = Vehicle<SeaVehicle>("Boat", new Vector3(-5f, -0.5f, 0f), Type.boat);
				boat.gameObject.AddComponent<AudioSource>().clip = Clip("BoatEngine");
				foreach (string part in new[] { "PedBase", "MainBody", "WaterSplashBig" }) Go(part, boat.transform);
				boat.floatHeight = 1f;
				boat.SpecialIndex = 1;
				boat.bounceDamp = 1f;
			});
			// The throttle is set before entering; the boat moves only while WaterUp is held with
			// ocean contact repeated on each frame.
			Throttle("ForwardSlider", InputManager.INPUT_MANAGER.OnForwardSpeedChange).value = 10f;
			GetInOrOut(boat);
			Assert.Same(boat, MainCharacter);

			Hold("WaterUp", 2f, () => Near(boat, ocean));
			Assert.InRange(boat.transform.position.y, 0.5f, 1.3f);
			Assert.True(boat.transform.position.z > 10f);
			Assert.True(boat.transform.Find("WaterSplashBig").gameObject.activeSelf);
			Assert.True(boat.transform.Find("PedBase").gameObject.activeSelf);
			// On water the boat may only turn about y.
			Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, boat.GetComponent<Rigidbody>().constraints);
			Assert.True(boat.GetComponent<AudioSource>().isPlaying);

			Hold("WaterLeft", 1f, () => Near(boat, ocean));
			// One second of turning left is expected to give a yaw of about 340, or 20 degrees
			// left.
			Assert.InRange(boat.transform.eulerAngles.y, 339f, 341f);

			Rigidbody body = boat.GetComponent<Rigidbody>();
			Hit(boat, beach);
			EngineHost.RunFrame();
			// Marked ground keeps the horizontal speed above 5, while unmarked land stops it to
			// three decimals.
			Assert.True(new Vector3(body.velocity.x, 0f, body.velocity.z).magnitude > 5f);
			Hit(boat, land);
			EngineHost.RunFrame();
			Assert.Equal(0f, new Vector3(body.velocity.x, 0f, body.velocity.z).magnitude, 3);
			Assert.Empty(Errors());
		}

		// ------------------------------------------------------------------ car health and ramming

		[Fact]
		public void PoliceHitsEmptyTheCarHealthBarFromTenAndHideItAtZero()
		{
			GenericVehicle car = null;
			CarMotor police = null;
			Add(() =>
			{
				car = Vehicle<GenericVehicle>("PlayerCar", new Vector3(-3f, 0f, 0f), Type.car);
				police = Go("PoliceCar", null, typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider)).AddComponent<CarMotor>();
				police.tag = "PoliceCar";
				police.transform.position = new Vector3(0f, 0f, -40f);
				// The police car shares MainManager's crime rate, and its light animators get lens
				// flares to drive.
				police.crimeRate = MainManager.MAIN_MANAGER.crimeRate;
				Get<LensFlareAnim>(police, "leftLight").lensFlare = Make<LensFlare>("LeftLight", police.transform);
				Get<LensFlareAnim>(police, "rightLight").lensFlare = Make<LensFlare>("RightLight", police.transform);
			});
			GetInOrOut(car);
			Seconds(1f);
			CarHealth bar = UIManager.Instance.carhealth;
			Slider slider = Get<Slider>(bar, "healthSlider");
			// Eleven hits, 0 to 10, with 1.1 s between them; the first is expected to attach the
			// bar to the car and show it at 10.
			for (int hit = 0; hit <= 10; hit++)
			{
				Hit(police, car);
				if (hit == 0)
				{
					Assert.Same(car.transform, bar.transform.parent);
					Assert.True(bar.gameObject.activeSelf);
					Assert.Equal(10f, slider.value);
				}
				Seconds(1.1f);
			}
			// After the last hit the bar reads 0, is hidden and is detached from the car.
			Assert.Equal(0f, slider.value);
			Assert.False(bar.gameObject.activeSelf);
			Assert.Null(bar.transform.parent);
			Assert.Empty(Errors());
		}

		[Fact]
		public void RammingPaysForPoliceFellsBuildingsAndBreaksRoadPropsButABumpPaysNothing()
		{
			Rigidbody car = Scene.Car.GetComponent<Rigidbody>();
			Collider police = null, prop = null;
			Shake building = null;
			Add(() =>
			{
				police = Go("PoliceCar", null, typeof(BoxCollider)).GetComponent<Collider>();
				police.tag = "PoliceCar";
				police.transform.position = new Vector3(0f, 0f, -50f);
				building = Go("Tower", null, typeof(BoxCollider), typeof(MeshRenderer)).AddComponent<Shake>();
				building.tag = "BuildingDestroy";
				building.transform.position = new Vector3(50f, 15f, 50f);
				building.transform.localScale = new Vector3(10f, 30f, 10f);
				Transform dust = Go("ParticalContainer").transform;
				Go("Dust", dust, typeof(ParticleSystem));
				dust.gameObject.AddComponent<ParticalManager>();
				prop = Go("Hydrant", null, typeof(BoxCollider), typeof(DestroyRoadProps)).GetComponent<Collider>();
				prop.tag = "RoadProps";
				prop.transform.position = new Vector3(-50f, 0f, 50f);
			});
			Seconds(2f);
			int cash = Cash;
			// A hit with the car standing still pays nothing but plays the car sound.
			Hit(car, police);
			Assert.Equal(cash, Cash);
			Assert.True(MainManager.MAIN_MANAGER.soundManager.CarSource.isPlaying);

			// At speed 10, ramming police adds 500; the prop adds 200 more, for 700, and loses its
			// tag so it cannot pay twice.
			car.velocity = new Vector3(0f, 0f, 10f);
			Hit(car, police);
			Assert.Equal(cash + 500, Cash);
			Hit(car, prop);
			Assert.Equal(cash + 700, Cash);
			Assert.Equal("Untagged", prop.tag);
			float top = building.transform.position.y;
			// The building is scaled 30 high with its centre at 15; the hit marks it to shake, and
			// after 1.5 s it has paid 100 more, for 800, and sunk more than 1 unit.
			Hit(car, building);
			Assert.True(building.readyForShake);
			Seconds(1.5f);
			Assert.Equal(cash + 800, Cash);
			Assert.True(building.transform.position.y < top - 1f);
			Assert.Empty(Errors());
		}
	}
}
