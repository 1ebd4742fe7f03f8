// The destructible world, pickups, minimap, water and effects (issue 11). The objects these jobs
// need are built beside the game scene, inside EngineHost.BuildScene as a scene load would.
using System;
using System.Linq;
using TalleTra.LowPolyPoliceOfficersPack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;
using ZENVOVIK.MISANOR.OneClickCarCreator;
using static Example.SceneKit;

namespace Tests
{
	public class WorldTests : GameTest
	{
		static T Build<T>(Func<T> make)
		{
			T made = default(T);
			EngineHost.BuildScene(() => made = make());
			return made;
		}

		static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
		static int SavedCash { get { return new ConfigSaver().parameters.actualTotalCash; } }
		static void Near(float expected, float actual, float tolerance = 0.01f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }
		static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) { Assert.True(Vector3.Distance(expected, actual) <= tolerance, expected + " != " + actual); }

		/// <summary>Payouts raise crime, and CrimeRate measures from the player only 2 s after the start.</summary>
		static void PastTheStart() { Seconds(2.1f); }

		GameObject Prefab(string name, params Type[] components) { return Go(name, Scene.Prefabs, components); }

		/// <summary>A car that wrecks what it rams, and the collision the engine would report.</summary>
		GameObject RamCar() { return Build(() => { GameObject car = Go("RamCar", null, typeof(Rigidbody), typeof(BoxCollider)); car.AddComponent<ObjectKiller>(); return car; }); }
		static void Ram(GameObject car, GameObject target) { EngineHost.Send(car, "OnCollisionEnter", new Collision(target.GetComponent<Collider>())); }

		Shake Building(string name, Vector3 position)
		{
			GameObject building = Go(name, null, typeof(MeshRenderer), typeof(BoxCollider));
			building.tag = "BuildingDestroy";
			building.transform.position = position;
			building.transform.localScale = new Vector3(10f, 45f, 10f);
			return building.AddComponent<Shake>();
		}

		// ------------------------------------------------------------------ 1. buildings

		[Fact]
		public void RammedBuildingSinksByStagesPaysAndCountsTowardsTheCityDestroyed()
		{
			ParticleSystem dust = null;
			Shake building = Build(() =>
			{
				GameObject container = Go("ParticalContainer");
				dust = Make<ParticleSystem>("Dust", container.transform);
				dust.playOnAwake = false;
				container.AddComponent<ParticalManager>();
				Building("Building_2", new Vector3(-80f, 0f, 50f));
				return Building("Building_1", new Vector3(50f, 0f, 50f));
			});
			Call(Scene.UI, "Start"); // the count UIManager takes of the scene's buildings
			GameObject car = RamCar();
			PastTheStart();
			int cash = Cash, vibrations = Handheld.VibrateCount;

			Ram(car, building.gameObject);
			Seconds(1.1f);
			Assert.Equal(cash + 100, Cash);
			Assert.Equal(cash + 100, SavedCash);
			Assert.Equal(vibrations + 2, Handheld.VibrateCount); // the shake and the fall
			Assert.True(Scene.SoundA.BuildingDestructinSource.isPlaying);
			Near(new Vector3(50f, 0f, 50f), Scene.SoundA.BuildingSoundFxSource.position, 0.3f);
			Near(new Vector3(50f, 0f, 50f), GameObject.Find("ParticalContainer").transform.position, 0.3f);
			Assert.True(dust.isPlaying);
			Assert.Equal(20f, dust.emission.rateOverTime.constant);
			Seconds(3f);
			Near(-15f, building.transform.position.y, 0.35f); // each stage stops within 0.1 of its target
			Assert.False(building.startMovingDown);

			Ram(car, building.gameObject);
			Seconds(4f);
			Near(-30f, building.transform.position.y, 0.35f);
			Assert.False(dust.isPlaying);
			Assert.True(building.alive);
			Text status = Get<Text>(Scene.UI, "m_CityDistructionPer");
			Assert.Equal("", status.text);

			Ram(car, building.gameObject);
			Seconds(5f);
			Near(-95f, building.transform.position.y, 0.35f);
			Assert.False(building.alive);
			Assert.Equal("50 % CITY DESTROYED", status.text);
			Assert.Equal(cash + 300, Cash);
			Assert.Empty(Errors().Where(e => !e.Contains("EnemyController"))); // the payouts' police are issue 10's
		}

		[Fact]
		public void BuildingIgnoresFallsWithinItsCooldownAndOnceDown()
		{
			Shake building = Build(() => { Make<ParticalManager>("ParticalContainer"); return Building("Building_1", new Vector3(50f, 0f, 50f)); });
			PastTheStart();
			int cash = Cash;
			building.triggerFall();
			building.triggerFall();
			Seconds(2.9f);
			building.triggerFall();
			Assert.Equal(cash + 100, Cash);
			Seconds(0.2f);
			building.triggerFall();
			Assert.Equal(cash + 200, Cash);

			building.alive = false;
			Seconds(3.1f);
			building.triggerFall();
			Assert.Equal(cash + 200, Cash);
		}

		// ------------------------------------------------------------------ 2. road props

		DestroyRoadProps RoadProp()
		{
			return Build(() =>
			{
				GameObject prop = Go("Cone", null, typeof(Rigidbody), typeof(BoxCollider));
				prop.tag = "RoadProps";
				return prop.AddComponent<DestroyRoadProps>();
			});
		}

		[Fact]
		public void CarHitDestroysARoadPropPaysAndRemovesIt()
		{
			DestroyRoadProps prop = RoadProp();
			GameObject car = RamCar();
			PastTheStart();
			int cash = Cash;

			Ram(car, prop.gameObject);
			Assert.Equal(cash + 200, Cash);
			Assert.True(Scene.SoundA.CarSource.isPlaying);
			Assert.Equal("Untagged", prop.tag);
			Seconds(3.1f);
			Assert.Null(prop.GetComponent<Rigidbody>());
			Assert.Null(prop.GetComponent<Collider>());
			Assert.True(prop.gameObject != null);
			Seconds(3f);
			Assert.True(prop.gameObject == null);
		}

		[Fact]
		public void RoadPropHitsPayTwentyWearItDownAndRestForASecond()
		{
			DestroyRoadProps prop = RoadProp();
			PastTheStart();
			int cash = Cash;
			prop.triggerRoadProps(30f, true, "Bullet");
			prop.triggerRoadProps(30f, true, "Bullet");
			Assert.Equal(cash + 20, Cash);
			Seconds(1.02f);
			prop.triggerRoadProps(30f, false, "Bullet");
			Assert.Equal(cash + 20, Cash);
			Seconds(1.02f);
			prop.triggerRoadProps(30f, true, "Bullet");
			Assert.Equal(cash + 40, Cash);
			Seconds(1.02f);
			prop.triggerRoadProps(10f, true, "Bullet");
			Assert.Equal(cash + 240, Cash);
			Seconds(1.02f);
			prop.triggerRoadProps(30f, true, "Bullet");
			Assert.Equal(cash + 240, Cash);
		}

		// ------------------------------------------------------------------ 3. props that restore

		[Fact]
		public void BumpedPropIsFreedAndBackAtItsStartOnceThePlayerIsFar()
		{
			Rigidbody body = Build(() =>
			{
				GameObject bin = Go("Bin", null, typeof(Rigidbody), typeof(BoxCollider));
				bin.transform.position = new Vector3(20f, 0f, 0f);
				bin.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
				bin.AddComponent<AutorestorableObject>();
				return bin.GetComponent<Rigidbody>();
			});
			EngineHost.RunFrame();
			Assert.True(body.isKinematic);
			EngineHost.Send(body.gameObject, "OnCollisionEnter", new Collision(Scene.Player.GetComponent<Collider>()));
			Assert.True(body.isKinematic);

			EngineHost.Send(body.gameObject, "OnCollisionEnter", new Collision(Scene.Car.GetComponent<Collider>()));
			Assert.False(body.isKinematic);
			body.velocity = new Vector3(2f, 0f, 0f);
			body.transform.rotation = Quaternion.identity;
			Seconds(1f);
			Near(22f, body.transform.position.x, 0.1f);

			Scene.Player.transform.position = new Vector3(-150f, 0f, 0f);
			Seconds(0.1f);
			Assert.True(body.isKinematic);
			Assert.Equal(new Vector3(20f, 0f, 0f), body.transform.position);
			Near(45f, body.transform.eulerAngles.y);
		}

		// ------------------------------------------------------------------ 4. explosions

		BlastObj BlastObject(string name, Vector3 position, GameObject damaged)
		{
			GameObject go = Go(name, null, typeof(BoxCollider));
			go.transform.position = position;
			BlastObj blast = go.AddComponent<BlastObj>();
			Set(blast, "m_DamagedObj", damaged.transform);
			return blast;
		}

		GenericWeapon Grenade(GameObject explosion)
		{
			GameObject go = Go("Grenade", null, typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer));
			go.transform.position = new Vector3(40f, 0f, -40f);
			HeavyWeapon grenade = go.AddComponent<HeavyWeapon>();
			grenade.type = WeaponType.Grenade;
			Set(grenade, "m_ThrowSpeed", 0.5f);
			Set(grenade, "m_ExplosionRadius", 5f);
			Set(grenade, "m_DestroyTime", 1.5f);
			Set(grenade, "m_Explosion", explosion.transform);
			return grenade;
		}

		[Fact]
		public void ThrownHeavyWeaponExplodesWhenItsTimeRunsOutAndDisablesWhatIsInItsRadius()
		{
			BlastObj near = null, far = null;
			GenericWeapon grenade = Build(() =>
			{
				GameObject damaged = Prefab("DamagedTanker");
				near = BlastObject("Tanker", new Vector3(43f, 0f, -40f), damaged);
				far = BlastObject("FarTanker", new Vector3(60f, 0f, -40f), damaged);
				return Grenade(Prefab("Explosion"));
			});
			EngineHost.RunFrame();
			grenade.ShootNow();
			GameObject thrown = GameObject.Find("Grenade(Clone)");
			Assert.True(thrown.GetComponent<TrailRenderer>().enabled);
			Seconds(1.4f);
			Assert.Null(GameObject.Find("Explosion(Clone)"));
			Assert.True(near.gameObject.activeSelf);
			Vector3 at = thrown.transform.position;

			Seconds(0.2f);
			Near(at, GameObject.Find("Explosion(Clone)").transform.position, 0.2f);
			Assert.False(near.gameObject.activeSelf);
			Assert.False(near.alive);
			Assert.Equal(near.transform.position, GameObject.Find("DamagedTanker(Clone)").transform.position);
			Assert.True(far.gameObject.activeSelf);
			Assert.True(thrown == null);
		}

		[Fact]
		public void HeavyWeaponExplodesOnImpactOnceAndABlastObjectShowsOneDamagedModel()
		{
			BlastObj tanker = null;
			GenericWeapon grenade = Build(() =>
			{
				tanker = BlastObject("Tanker", new Vector3(41f, 0f, -40f), Prefab("DamagedTanker"));
				Go("Tank", tanker.transform, typeof(SphereCollider)); // a child collider reaches the root's BlastObj
				return Grenade(Prefab("Explosion"));
			});
			EngineHost.RunFrame();
			grenade.ShootNow();
			Seconds(0.3f);
			EngineHost.Send(GameObject.Find("Grenade(Clone)"), "OnCollisionEnter", new Collision(tanker.GetComponent<Collider>()));
			Assert.False(tanker.gameObject.activeSelf);
			Seconds(2f);
			Assert.Single(GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "Explosion(Clone)"));
			Assert.Single(GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "DamagedTanker(Clone)"));

			tanker.gameObject.SetActive(true);
			tanker.DisableOnDamage();
			Assert.Equal(2, GameObject.FindObjectsOfType<Transform>().Count(t => t.name == "DamagedTanker(Clone)"));
		}

		// ------------------------------------------------------------------ 5. cash pickups

		GameObject CashPickup(string name, Vector3 position)
		{
			GameObject pickup = Go(name);
			pickup.transform.position = position;
			pickup.AddComponent<CashGiver>();
			GameObject trigger = Go("Trigger", pickup.transform, typeof(SphereCollider));
			trigger.GetComponent<Collider>().isTrigger = true;
			trigger.AddComponent<CashGiverBase>();
			return pickup;
		}

		[Fact]
		public void PlayerOnFootPicksUpCashAndFarPickupsHide()
		{
			GameObject near = null, far = null;
			EngineHost.BuildScene(() => { near = CashPickup("Cash_1", new Vector3(5f, 0f, 5f)); far = CashPickup("Cash_2", new Vector3(60f, 0f, 0f)); });
			EngineHost.RunFrame();
			Assert.True(near.activeSelf);
			Assert.False(far.activeSelf);
			int cash = Cash;

			EngineHost.Send(near.transform.GetChild(0).gameObject, "OnTriggerEnter", Scene.Player.GetComponent<Collider>());
			Assert.False(near.activeSelf);
			Assert.Contains(Cash - cash, new[] { 100, 200, 300, 500 });
			Assert.Equal(Cash, SavedCash);
			Assert.True(GameObject.Find("GetMoneySound").GetComponent<AudioSource>().isPlaying);
			Assert.False(Get<RectTransform>(Scene.UI, "m_CashRecieved").gameObject.activeSelf);
		}

		[Fact]
		public void CashPickupPaysNothingToACarOrToAnotherBody()
		{
			GameObject pickup = Build(() => CashPickup("Cash_1", new Vector3(5f, 0f, 5f)));
			EngineHost.RunFrame();
			int cash = Cash;
			GameObject trigger = pickup.transform.GetChild(0).gameObject;
			EngineHost.Send(trigger, "OnTriggerEnter", Scene.Car.GetComponent<Collider>());
			Scene.Main.ForceVehicle(Scene.Car);
			EngineHost.Send(trigger, "OnTriggerEnter", Scene.Car.GetComponent<Collider>());
			Assert.True(pickup.activeSelf);
			Assert.Equal(cash, Cash);
		}

		// ------------------------------------------------------------------ 6. minimap

		[Fact]
		public void MinimapCameraFollowsAndTurnsWithThePlayerAndHoldsMarkersWithinTheirRadius()
		{
			GenericObject contact = null;
			Transform mapCam = null;
			MiniMapManager minimap = Build(() =>
			{
				MiniMapManager manager = Make<MiniMapManager>("MiniMapManager");
				Go("MiniMapCamera", manager.transform, typeof(Camera)).transform.position = new Vector3(0f, 400f, 0f);
				manager.MiniMapFogPrefab = Prefab("Fog", typeof(MeshRenderer));
				manager.MiniMapArrowPrefab = Prefab("Arrow", typeof(MeshRenderer));
				manager.MiniMapPlayerPrefab = Prefab("PlayerMarker", typeof(MeshRenderer));
				contact = Make<GenericObject>("Contact");
				contact.transform.position = new Vector3(100f, 0f, 0f);
				contact.indicatorColor = Color.blue;
				MiniMap map = Make<MiniMap>("MiniMap");
				mapCam = Go("MapCamera", map.transform, typeof(Camera)).transform;
				mapCam.position = new Vector3(0f, 200f, 0f);
				Set(map, "m_MapCam", mapCam);
				Set(map, "m_PlayerCam", Scene.Camera.transform);
				return manager;
			});
			minimap.AddSpecialPlayerIndicator(contact);
			Scene.Player.transform.position = new Vector3(10f, 0f, 0f);
			Scene.Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			Seconds(0.3f);

			Transform camera = minimap.transform.Find("MiniMapCamera");
			Near(new Vector3(10f, 400f, 0f), camera.position);
			Near(new Vector3(90f, 90f, 0f), camera.eulerAngles);
			Transform indicators = GameObject.Find("_INDICATORS").transform;
			Assert.Equal(3, indicators.childCount);
			Near(new Vector3(10f, 350f, 0f), indicators.Find("Arrow(Clone)").position);
			Transform marker = indicators.Find("PlayerMarker(Clone)");
			Near(new Vector3(40f, 300f, 0f), marker.position);
			Assert.Equal(Color.blue, marker.GetComponent<Renderer>().material.color);
			Assert.InRange(Enumerable.Range(0, 30).Count(i => { EngineHost.RunFrame(); return camera.GetComponent<Camera>().enabled; }), 2, 3);

			contact.gameObject.SetActive(false);
			Seconds(0.2f);
			Assert.Equal(99999f * Vector3.one, marker.position);
			Near(new Vector3(10f, 200f, 0f), mapCam.position);
			Near(Scene.Camera.transform.eulerAngles.y, mapCam.eulerAngles.y);
		}

		[Fact]
		public void MinimapIconsAreHeldWithinTheirRadiusAndThePoliceIconBlinks()
		{
			Transform far = null, near = null, mission = null, cam = null;
			SpriteRenderer police = Build(() =>
			{
				IconManager icons = Make<IconManager>("Icons");
				far = Go("ShopIcon").transform; far.position = new Vector3(500f, 5f, 0f);
				near = Go("BarIcon").transform; near.position = new Vector3(50f, 5f, 0f);
				GameObject target = Go("MissionTarget"); target.transform.position = new Vector3(20f, 0f, 20f);
				mission = Go("MissionIcon", target.transform).transform; mission.localPosition = new Vector3(3f, 7f, 3f);
				cam = Go("MiniMapCamera").transform; cam.rotation = Quaternion.Euler(90f, 30f, 0f);
				Set(icons, "m_Icons", new[] { far, near, null, null, mission });
				Set(icons, "m_MiniMapCamTransform", cam);
				PoliceIcon blink = Make<PoliceIcon>("PoliceIcon");
				Set(blink, "m_Color1", Color.red);
				Set(blink, "m_Color2", Color.blue);
				return blink.gameObject.AddComponent<SpriteRenderer>();
			});
			Seconds(0.5f);
			Assert.Equal(Color.white, police.color);
			Near(new Vector3(170f, 5f, 0f), far.position);
			Near(new Vector3(50f, 5f, 0f), near.position);
			Near(new Vector3(0f, 7f, 0f), mission.localPosition);
			Near(cam.eulerAngles, near.eulerAngles);

			Scene.Player.transform.position = new Vector3(340f, 0f, 0f);
			Seconds(0.1f);
			Assert.Equal(Color.red, police.color);
			Near(new Vector3(500f, 5f, 0f), far.position);
			Near(new Vector3(170f, 5f, 0f), near.position);
			Seconds(0.6f);
			Assert.Equal(Color.blue, police.color);
		}

		// ------------------------------------------------------------------ 7. water

		[Fact]
		public void WaterTilesAreLaidUnderTheContainerTheOceanScrollsAndTheWavesFollowTheNoise()
		{
			Ocean ocean = null;
			MeshFilter waves = null;
			WaterManager water = Build(() =>
			{
				WaterManager manager = Go("Water", null, typeof(MeshRenderer)).AddComponent<WaterManager>();
				manager.transform.position = new Vector3(7f, 0f, 3f);
				manager.tileNumber = 2;
				manager.waterColor = Color.blue;
				manager.waterTile = Prefab("WaterTile", typeof(MeshRenderer));
				ocean = Go("Ocean", null, typeof(MeshRenderer)).AddComponent<Ocean>();
				ocean.transform.position = new Vector3(0f, -2f, 0f);
				waves = Go("Waves", null, typeof(MeshRenderer)).AddComponent<MeshFilter>();
				waves.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(3f, 0f, 2f) } };
				waves.gameObject.AddComponent<PerlinAnimateMesh>();
				return manager;
			});
			Seconds(1f);

			Assert.False(water.GetComponent<Renderer>().enabled);
			Transform[] tiles = GameObject.Find("_WATER").transform.Cast<Transform>().ToArray();
			Assert.Equal(4, tiles.Length);
			Assert.Equal(new Vector3(-2493f, 0f, -2497f), tiles[0].position);
			Assert.Equal(new Vector3(7f, 0f, 3f), tiles[3].position);
			Assert.Equal(new Vector3(50f, 1f, 25f), tiles[1].localScale);
			Assert.Equal(new[] { true, false, false, false }, tiles.Select(t => t.GetComponent<UnityStandardAssets.Water.GerstnerDisplace>() != null && t.GetComponent<UnityStandardAssets.Water.WaterBase>() != null));
			Assert.All(tiles, t => Assert.Equal(Color.blue, t.GetComponent<Renderer>().material.GetColor("_ReflectionColor")));
			water.transform.position = new Vector3(0f, 1f, 0f);
			EngineHost.RunFrame();
			Assert.Equal(new Vector3(0f, 1f, 0f), tiles[3].position);

			Assert.Same(ocean, Ocean.MAIN_OCEAN);
			Assert.Equal(-2f, ocean.Height);
			Material sea = ocean.GetComponent<Renderer>().material;
			Near(0.102f, sea.GetTextureOffset("_BumpMap").x, 0.001f);
			Near(-0.00102f, sea.GetTextureOffset("_MainTex").y, 0.00001f);

			float t0 = Time.timeSinceLevelLoad;
			Vector3[] heights = waves.mesh.vertices;
			foreach (Vector3 v in heights)
				Near((Mathf.PerlinNoise(v.x * 4.56f + t0, v.z * 4.56f + t0) - 0.5f) * 2f, v.y, 1e-4f);
			EngineHost.RunFrame();
			Assert.NotEqual(heights[3].y, waves.mesh.vertices[3].y);
		}

		// ------------------------------------------------------------------ 8. blood and timed disabling

		[Fact]
		public void HitPlayerBleedsAndTheBloodIsHiddenAfterItsTime()
		{
			Get<Transform>(Scene.PlayerPedestrian, "m_Blood").gameObject.AddComponent<Blood>();
			BloodController overlay = UIManager.Instance.BloodController;
			Set(overlay, "m_AlphaSpeed", 5f);
			CanvasGroup group = overlay.GetComponent<CanvasGroup>();
			Vector3 at = Scene.Player.transform.position + Vector3.up;

			Scene.PlayerPedestrian.Hit(at, 5f, 50f, false, true, false, false, "Test");
			GameObject drop = GameObject.Find("BloodDrop(Clone)");
			Assert.Equal(at, drop.transform.position);
			Assert.True(overlay.gameObject.activeSelf);
			Seconds(0.14f);
			Assert.Equal(0.5f, group.alpha);
			Assert.True(drop.activeSelf);
			Seconds(0.36f);
			Assert.False(drop.activeSelf);
			Assert.False(overlay.gameObject.activeSelf);
			Assert.Equal(0f, group.alpha);
		}

		[Fact]
		public void TimedObjectsAreRecycledOrHiddenAfterTheirTime()
		{
			GameObject spark = null;
			GameObject decal = Build(() =>
			{
				spark = Prefab("Spark");
				Set(spark.AddComponent<DisableObject>(), "m_DisableTime", 0.5f);
				Set(spark.GetComponent<DisableObject>(), "m_Recylce", true);
				GameObject d = Go("Decal");
				Set(d.AddComponent<DisableObject>(), "m_DisableTime", 0.3f);
				return d;
			});
			Transform first = spark.transform.Spawn(Vector3.one);
			Seconds(0.3f);
			Assert.False(decal.activeSelf);
			Assert.True(first.gameObject.activeSelf);
			Seconds(0.3f);
			Assert.False(first.gameObject.activeSelf);
			Transform second = spark.transform.Spawn(Vector3.zero);
			Assert.Same(first, second);
			Seconds(0.6f);
			Assert.False(second.gameObject.activeSelf);
		}

		// ------------------------------------------------------------------ 9. UI fades and pulses

		[Fact]
		public void UiFadesAndPulsesChangeAlphaAndScaleOverFrames()
		{
			CanvasGroup fadeIn = null, fadeOut = null;
			Image cartoon = null, extended = null;
			Transform button = null, badge = null;
			EngineHost.BuildScene(() =>
			{
				fadeIn = Go("FadeIn", UI(), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
				Set(Set(Set(fadeIn.gameObject.AddComponent<FadeInOut>(), "type", FadeType.FadeIn), "m_FadeFactor", 2f), "m_AutomaticDisable", true);
				fadeOut = Go("FadeOut", UI(), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
				Set(Set(fadeOut.gameObject.AddComponent<FadeInOut>(), "type", FadeType.FadeOut), "m_FadeFactor", 2f);
				cartoon = Ui<Image>("Cartoon", UI());
				cartoon.rectTransform.localScale = new Vector3(2f, 2f, 1f);
				cartoon.gameObject.AddComponent<CartoonImage2D>().scaleAnimation = true;
				extended = Ui<Image>("Extended", UI());
				extended.color = Color.red;
				extended.gameObject.AddComponent<ImageExtended>();
				button = Make<ButtonScaler>("Button", UI()).transform;
				button.localScale = 2f * Vector3.one;
				badge = Make<AutoScaler>("Badge", UI()).transform;
				badge.localScale = 3f * Vector3.one;
			});
			Assert.Equal(0f, fadeIn.alpha);
			Assert.Equal(1f, fadeOut.alpha);
			EngineHost.RunFrames(10);
			Near(0.4f, fadeIn.alpha);
			Near(0.6f, fadeOut.alpha);
			float[] pulse = Enumerable.Range(0, 25).Select(i => { EngineHost.RunFrame(); return button.localScale.x; }).ToArray();
			Near(2.192f, pulse.Max());
			Near(2f, pulse.Min(), 0.001f);
			Near(3f * (1f + Mathf.PingPong(Time.time, 0.25f)), badge.localScale.y, 1e-4f);
			Assert.Equal(new Vector3(2f, 2f, 1f), cartoon.rectTransform.localScale);

			CartoonImage2D fader = cartoon.GetComponent<CartoonImage2D>();
			fader.SetFading(0.3f);
			fader.RestartScaleAnimation();
			extended.GetComponent<ImageExtended>().SetFading(0.4f);
			Assert.Equal(new Color(1f, 0f, 0f, 0.4f), extended.color);
			EngineHost.RunFrame();
			Assert.Equal(0.3f, cartoon.color.a);
			Near(1.12f, cartoon.rectTransform.localScale.x);
			Seconds(0.5f);
			Assert.Equal(new Vector3(2f, 2f, 1f), cartoon.rectTransform.localScale);
			Assert.False(fadeIn.gameObject.activeSelf);
			Assert.Equal(0f, fadeOut.alpha);
			Assert.True(fadeOut.gameObject.activeSelf);
			Near(3f * (1f + Mathf.PingPong(Time.time, 0.25f)), badge.localScale.x, 1e-4f);
		}

		Transform UI() { return Scene.UI.transform; }

		// ------------------------------------------------------------------ 10. small world components

		[Fact]
		public void OscilatorRotatorFaceToCameraAndBlobShadowMoveTheirObjects()
		{
			Transform wobble = null, spinner = null, sign = null, truck = null, shadow = null;
			EngineHost.BuildScene(() =>
			{
				wobble = Go("Wobble", Go("Base").transform).transform;
				wobble.localPosition = new Vector3(1f, 2f, 3f);
				wobble.gameObject.AddComponent<Oscilator>().oscilationRange = 0.5f;
				spinner = Go("Spinner").transform;
				spinner.gameObject.AddComponent<Rotator>().rotationVector = new Vector3(0f, 90f, 0f);
				sign = Make<FaceToCamera>("Sign").transform;
				sign.position = new Vector3(300f, 50f, -200f);
				truck = Go("Truck").transform;
				truck.position = new Vector3(5f, 0f, 5f);
				truck.rotation = Quaternion.Euler(0f, 30f, 0f);
				shadow = Go("Shadow", truck, typeof(Projector)).transform;
				shadow.rotation = Quaternion.Euler(90f, 0f, 0f);
				shadow.gameObject.AddComponent<BlobShadow>();
			});
			Vector3[] path = Enumerable.Range(0, 125).Select(i => { EngineHost.RunFrame(); return wobble.localPosition - new Vector3(1f, 2f, 3f); }).ToArray();
			Assert.Equal(Vector3.zero, path[0]);
			Near(0.5f, path.Max(p => p.x), 0.04f);
			Near(-0.5f, path.Min(p => p.y), 0.04f);
			Assert.All(path, p => Assert.Equal(0f, p.z));
			Near(225f, spinner.eulerAngles.y, 0.1f); // 90° a second for 2.5 s
			Near((Camera.main.transform.position - sign.position).normalized, sign.forward, 0.01f);
			Assert.Null(shadow.parent);
			Assert.True(shadow.GetComponent<Projector>().enabled);

			truck.position = new Vector3(100f, 0f, 0f);
			truck.rotation = Quaternion.Euler(0f, 60f, 0f);
			EngineHost.RunFrame();
			Assert.Equal(truck.position, shadow.position);
			Assert.InRange(Quaternion.Angle(Quaternion.Euler(90f, 0f, 0f) * Quaternion.Euler(0f, 0f, -60f), shadow.rotation), 0f, 0.1f);
			EngineHost.RunFrame();
			Assert.False(shadow.GetComponent<Projector>().enabled);
		}

		[Fact]
		public void LightFlickersFpsIsShownAndLowQualityObjectsAreDeactivated()
		{
			Flickering_Light flicker = null;
			GameObject lowQuality = null;
			FPSDisplay fps = Build(() =>
			{
				flicker = Make<Flickering_Light>("Lamp");
				flicker.flickerLight = flicker.gameObject.AddComponent<Light>();
				lowQuality = Make<DeactivableOnLowQualityMode>("Reflections").gameObject;
				return Make<FPSDisplay>("FPS");
			});
			EngineHost.RunFrame();
			Assert.False(lowQuality.activeSelf);
			Assert.InRange(flicker.flickerLight.intensity, 0f, 3f / 40f);
			Seconds(1f);
			float intensity = flicker.flickerLight.intensity;
			Near(3f * Get<float[]>(flicker, "smoothing").Average(), intensity, 1e-5f);
			EngineHost.RunFrame();
			Assert.NotEqual(intensity, flicker.flickerLight.intensity);
			Near(50f, Get<float>(fps, "m_lastFramerate"), 0.5f);
			Assert.Equal(4 * Screen.height * 2 / 100, Get<GUIStyle>(fps, "style").fontSize);
		}

		[Fact]
		public void CharacterRigTakesItsIkGoalChestTwistAndRagdollSettings()
		{
			Transform target = null, chest = null;
			Rigidbody arm = null;
			Animator rig = Build(() =>
			{
				Animator animator = Go("Officer", null, typeof(Animator), typeof(Rigidbody)).GetComponent<Animator>();
				chest = Go("Chest", Go("Spine", animator.transform).transform).transform;
				arm = Go("Arm", chest, typeof(Rigidbody), typeof(CharacterJoint)).GetComponent<Rigidbody>();
				arm.mass = 2f;
				target = Go("Detonator").transform;
				target.position = new Vector3(1f, 2f, 3f);
				target.rotation = Quaternion.Euler(0f, 45f, 0f);
				CharacterIK ik = animator.gameObject.AddComponent<CharacterIK>();
				Set(Set(Set(ik, "m_AvatarIKGoal", AvatarIKGoal.RightHand), "m_IKWeight", 0.8f), "m_IKTarget", target);
				Set(animator.gameObject.AddComponent<PlantingBomb>(), "m_RotationOffset", new Vector3(0f, 30f, 0f));
				animator.gameObject.AddComponent<RagdollConfigurator>();
				return animator;
			});
			EngineHost.RunFrame();
			Assert.Equal(target.position, rig.GetIKPosition(AvatarIKGoal.RightHand));
			Assert.Equal(target.rotation, rig.GetIKRotation(AvatarIKGoal.RightHand));
			Assert.Equal(0.8f, rig.GetIKPositionWeight(AvatarIKGoal.RightHand));
			Assert.Equal(0.8f, rig.GetIKRotationWeight(AvatarIKGoal.RightHand));
			Near(30f, chest.eulerAngles.y);
			Assert.Equal(12f, arm.mass);
			Assert.Equal(6f, rig.GetComponent<Rigidbody>().mass);
			Assert.True(arm.GetComponent<CharacterJoint>().enableProjection);
		}

		[Fact]
		public void RotorSpinsWithSoundOnlyWhileItsHelicopterIsDriven()
		{
			Transform rotor = Build(() =>
			{
				GenericVehicle heli = Go("Heli", null, typeof(Rigidbody), typeof(BoxCollider)).AddComponent<GenericVehicle>();
				heli.transform.position = new Vector3(-30f, 0f, 0f);
				heli.controllableType = GenericControllable.cControllableType.helicopter;
				Transform r = Example.SceneKit.Sound("Rotor", heli.transform).transform;
				r.gameObject.AddComponent<Rotor>();
				return r;
			});
			EngineHost.RunFrame();
			Assert.Equal(Quaternion.identity, rotor.localRotation);
			Scene.Main.ForceVehicle(rotor.parent.GetComponent<GenericVehicle>());
			Seconds(0.1f);
			Near(90f, rotor.localEulerAngles.y, 0.1f);
			Assert.True(rotor.GetComponent<AudioSource>().isPlaying);
			Seconds(1.5f);
			Assert.True(rotor.GetComponent<AudioSource>().isPlaying);
			Scene.Main.SetMainCharToPlayer();
			EngineHost.RunFrame();
			Assert.Equal(Quaternion.identity, rotor.localRotation);
			Assert.False(rotor.GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void TransformSnapshotsRestoreAndTrailResetClearsForOneFrame()
		{
			Transform parent = Go("Parent").transform;
			parent.position = new Vector3(10f, 0f, 0f);
			parent.rotation = Quaternion.Euler(0f, 90f, 0f);
			Transform t = Go("Thing", parent).transform;
			t.localPosition = new Vector3(1f, 2f, 3f);
			t.localRotation = Quaternion.Euler(10f, 0f, 0f);
			t.localScale = new Vector3(2f, 2f, 2f);
			StoreTransform local = t.SaveLocal(), world = t.SaveWorld();
			Vector3 worldPosition = t.position;
			Assert.Same(t, local.transform);

			t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one;
			t.LoadLocal(local);
			Assert.Equal(new Vector3(1f, 2f, 3f), t.localPosition);
			Assert.Equal(new Vector3(2f, 2f, 2f), t.localScale);
			parent.position = Vector3.zero;
			t.LoadWorld(world);
			Near(worldPosition, t.position);
			Assert.InRange(Quaternion.Angle(world.rotation, t.rotation), 0f, 0.1f);

			TrailRenderer trail = Make<TrailRenderer>("Trail");
			trail.ResetMissingScriptsFinderVariables(Scene.UI);
			Assert.Equal(0f, trail.time);
			EngineHost.RunFrame();
			Assert.Equal(5f, trail.time);
		}
	}
}
