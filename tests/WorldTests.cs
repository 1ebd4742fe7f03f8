// The destructible world, pickups, minimap, water and effects (issue 11). The objects these jobs
// need are built beside the game scene, inside EngineHost.BuildScene as a scene load would.
using System;
using System.Linq;
using TalleTra.LowPolyPoliceOfficersPack;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;
using ZENVOVIK;
using ZENVOVIK.MISANOR.OneClickCarCreator;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>
	/// Tests for buildings, road props, restoring props, grenades, cash pickups, minimap, water,
	/// blood, timed objects, UI fades and small world scripts. Each test builds its objects with
	/// EngineHost.BuildScene, advances time with Seconds or RunFrame, and asserts on the state the
	/// components leave behind.
	/// </summary>
	public class WorldTests : GameTest
	{
		/// <summary>
		/// The object is created inside BuildScene, as if a scene load made it, and the closure
		/// copies the result out. made stays default(T) if BuildScene never runs the lambda.
		/// </summary>
		static T Build<T>(Func<T> make) { T made = default(T); EngineHost.BuildScene(() => made = make()); return made; }
		static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
		/// <summary>
		/// Returns the same component so a call can be wrapped around a constructor and still be
		/// chained.
		/// </summary>
		static T At<T>(T c, Vector3 position) where T : Component { c.transform.position = position; return c; }
		/// <summary>
		/// The live cash total from the shared ConfigSaver. Some tests also read a newly
		/// constructed ConfigSaver and expect the same figure.
		/// </summary>
		static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
		/// <summary>
		/// Both bounds are inclusive, so an error of exactly the tolerance still passes.
		/// </summary>
		static void Near(float expected, float actual, float tolerance = 0.01f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }
		static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) { Assert.True(Vector3.Distance(expected, actual) <= tolerance, expected + " != " + actual); }
		/// <summary>
		/// Counts every loaded Transform whose name matches exactly, so spawned copies are counted
		/// under their "(Clone)" names.
		/// </summary>
		static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
		/// <summary>Payouts raise crime, and CrimeRate measures from the player only 2 s after the start.</summary>
		static void PastTheStart() { Seconds(2.1f); }
		/// <summary>
		/// Parenting under Scene.Prefabs keeps these templates apart from the objects that are
		/// spawned from them.
		/// </summary>
		GameObject Prefab(string name, params Type[] components) { return Go(name, Scene.Prefabs, components); }
		/// <summary>The collision the engine reports.</summary>
		static void Ram(GameObject car, Component target) { EngineHost.Send(car, "OnCollisionEnter", new Collision(target.GetComponent<Collider>())); }

		// 1. buildings

		static Shake Building(string name, float x)
		{
			// The object has no parent, and its box collider is the one Ram hands to the engine's
			// collision.
			GameObject building = Go(name, null, typeof(MeshRenderer), typeof(BoxCollider));
			// This tag is set before Shake is added.
			building.tag = "BuildingDestroy";
			// The later checks expect y = -15 after the first fall and y = -30 after the second.
			building.transform.localScale = V(10f, 45f, 10f); // 3 stages of 15
			// Its position (50, 0, 50) is where the test later expects the building sound and the
			// dust container to be moved to.
			return At(building.AddComponent<Shake>(), V(x, 0f, 50f));
		}

		[Fact]
		public void RammedBuildingSinksByStagesPaysAndCountsInTheCityDestroyed()
		{
			// The dust is created inside the build lambda, so it is captured in a local to be
			// checked afterwards.
			ParticleSystem dust = null;
			Shake building = Build(() =>
			{
				// The dust is a child of the ParticalManager container, and the test checks that
				// the container, not the dust, moves to the building.
				dust = Make<ParticleSystem>("Dust", Make<ParticalManager>("ParticalContainer").transform);
				// With playOnAwake off, isPlaying can only turn true because the fall started the
				// dust.
				dust.playOnAwake = false;
				// A second building that stays standing, so destroying the first one later reads
				// as 1 of 2, or 50 %.
				Building("Building_2", -80f);
				return Building("Building_1", 50f);
			});
			// Start runs after both buildings exist, so its count includes both of them.
			Call(Scene.UI, "Start"); // the count UIManager takes of the scene's buildings
			GameObject car = Scene.Car.gameObject;
			PastTheStart();
			// The baselines are taken after PastTheStart, so any payout made during the start does
			// not count.
			int cash = Cash, vibrations = Handheld.VibrateCount;
			Text status = Get<Text>(Scene.UI, "m_CityDistructionPer");

			// The first ram pays 100 and, as the next lines check, plays the sound, moves the dust
			// to the building at 20 per second and vibrates twice.
			Ram(car, building);
			Seconds(1.1f);
			// A newly constructed ConfigSaver is read here, so the payout must already be in the
			// value that constructor reads.
			Assert.Equal(cash + 100, new ConfigSaver().parameters.actualTotalCash);
			Assert.Equal(vibrations + 2, Handheld.VibrateCount); // the shake and the fall
			Assert.True(Scene.SoundA.BuildingDestructinSource.isPlaying);
			Near(V(50f, 0f, 50f), Scene.SoundA.BuildingSoundFxSource.position, 0.3f);
			Near(V(50f, 0f, 50f), dust.transform.parent.position, 0.3f);
			Assert.True(dust.isPlaying);
			Assert.Equal(20f, dust.emission.rateOverTime.constant);
			Seconds(3f);
			Near(-15f, building.transform.position.y, 0.35f); // each stage stops within 0.1 of its target
			// The second ram comes after the 3 s wait, so it lands outside the cooldown that the
			// next test measures.
			Ram(car, building);
			Seconds(4f);
			Near(-30f, building.transform.position.y, 0.35f);
			// After the second stage the dust has stopped, and the status stays empty because the
			// building is still alive.
			Assert.False(dust.isPlaying);
			Assert.Equal("", status.text);

			// The third fall sinks much further than one stage, to about -95, and leaves alive
			// false.
			Ram(car, building);
			Seconds(5f);
			Near(-95f, building.transform.position.y, 0.35f);
			Assert.False(building.alive);
			// One of the two counted buildings is down, which gives 50 %.
			Assert.Equal("50 % CITY DESTROYED", status.text);
			// Three paid falls of 100 each, so cash is 300 above the baseline.
			Assert.Equal(cash + 300, Cash);
			Assert.Empty(Errors());
		}

		[Fact]
		public void BuildingIgnoresFallsInItsCooldownAndOnceDown()
		{
			// The container is made even though its dust is never checked here, so that the fall
			// can find a ParticalManager.
			Shake building = Build(() => { Make<ParticalManager>("ParticalContainer"); return Building("Building_1", 50f); });
			PastTheStart();
			int cash = Cash;
			building.triggerFall();
			// This second call comes in the same instant and must not pay.
			building.triggerFall();
			Seconds(2.9f);
			// At 2.9 s the building is still in its cooldown, so the total stays at +100.
			building.triggerFall();
			Assert.Equal(cash + 100, Cash);
			Seconds(0.2f);
			// At 3.1 s the cooldown is over, so the cooldown ends somewhere between 2.9 s and 3.1
			// s.
			building.triggerFall();
			Assert.Equal(cash + 200, Cash);
			// Once alive is false, no fall pays, even well after the cooldown.
			building.alive = false;
			Seconds(3.1f);
			building.triggerFall();
			Assert.Equal(cash + 200, Cash);
		}

		// 2. road props

		static DestroyRoadProps RoadProp()
		{
			// The prop has a Rigidbody and a BoxCollider and is tagged RoadProps before its
			// DestroyRoadProps is added.
			return Build(() => { GameObject prop = Go("Cone", null, typeof(Rigidbody), typeof(BoxCollider)); prop.tag = "RoadProps"; return prop.AddComponent<DestroyRoadProps>(); });
		}

		[Fact]
		public void CarHitDestroysARoadPropPaysAndRemovesIt()
		{
			DestroyRoadProps prop = RoadProp();
			GameObject car = Scene.Car.gameObject;
			PastTheStart();
			int cash = Cash;
			// A car hit pays 200 at once and removes the RoadProps tag.
			Ram(car, prop);
			Assert.Equal(cash + 200, Cash);
			Assert.True(Scene.SoundA.CarSource.isPlaying);
			Assert.Equal("Untagged", prop.tag);
			Seconds(3.1f);
			// Unity's == reports destroyed components as null, so this checks that the physics
			// pieces are gone while the object is still there.
			Assert.True(prop.GetComponent<Rigidbody>() == null && prop.GetComponent<Collider>() == null && prop.gameObject != null);
			Seconds(3f);
			// By about 6.1 s the whole object has been destroyed.
			Assert.True(prop.gameObject == null);
		}

		[Fact]
		public void RoadPropHitsPayTwentyWearItAndRestASecond()
		{
			DestroyRoadProps prop = RoadProp();
			PastTheStart();
			int cash = Cash;
			// The bool chooses whether a hit pays. A paid hit on a standing prop gives 20.
			prop.triggerRoadProps(30f, true, "Bullet");
			prop.triggerRoadProps(30f, true, "Bullet"); // within its second: ignored
			Assert.Equal(cash + 20, Cash);
			// Waiting 1.02 s puts the next hit just past the one-second rest.
			Seconds(1.02f);
			prop.triggerRoadProps(30f, false, "Bullet"); // 40 left, unpaid
			Seconds(1.02f);
			prop.triggerRoadProps(30f, true, "Bullet");
			Assert.Equal(cash + 40, Cash);
			Seconds(1.02f);
			prop.triggerRoadProps(10f, true, "Bullet"); // down: 200
			Seconds(1.02f);
			prop.triggerRoadProps(30f, true, "Bullet"); // a wreck pays nothing
			// The payouts are 20 + 20 + 200. The hit that knocks the prop down pays only the 200,
			// and a hit on the wreck pays nothing.
			Assert.Equal(cash + 240, Cash);
		}

		// 3. props that restore

		[Fact]
		public void BumpedPropIsFreedAndRestoredOncePlayerIsFar()
		{
			Rigidbody body = Build(() =>
			{
				// The restore pose the test expects is this placement, (20, 0, 0) turned 45°.
				Rigidbody bin = At(Go("Bin", null, typeof(BoxCollider), typeof(AutorestorableObject)).AddComponent<Rigidbody>(), V(20f, 0f, 0f));
				bin.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
				return bin;
			});
			// The frame is run before any contact happens.
			EngineHost.RunFrame();
			// A touch from the player on foot leaves the body kinematic.
			Ram(body.gameObject, Scene.Player.transform);
			Assert.True(body.isKinematic);
			// A car contact frees the body for physics.
			Ram(body.gameObject, Scene.Car);
			Assert.False(body.isKinematic);
			body.velocity = V(2f, 0f, 0f);
			body.transform.rotation = Quaternion.identity;
			Seconds(1f);
			// A velocity of 2 for 1 s carries the bin from x 20 to about 22.
			Near(22f, body.transform.position.x, 0.1f);

			// Moving the player 150 units away is enough to trigger the restore within 0.1 s.
			Scene.Player.transform.position = V(-150f, 0f, 0f);
			Seconds(0.1f);
			Assert.True(body.isKinematic);
			Assert.Equal(V(20f, 0f, 0f), body.transform.position);
			Near(45f, body.transform.eulerAngles.y);
		}

		// 4. explosions

		static BlastObj BlastObject(string name, float x, GameObject damaged)
		{
			// The damaged model is set by field name, and every blast object stands at z = -40.
			return At(Set(Go(name, null, typeof(BoxCollider)).AddComponent<BlastObj>(), "m_DamagedObj", damaged.transform), V(x, 0f, -40f));
		}

		/// <summary>A grenade in the hand, thrown slowly, with a 1.5 s fuse and a blast radius of 5.</summary>
		GenericWeapon Grenade()
		{
			// The grenade starts at x 40. The tanker at x 43 is 3 away, inside the radius of 5,
			// and the one at x 60 is 20 away, outside it.
			HeavyWeapon grenade = At(Go("Grenade", null, typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer)).AddComponent<HeavyWeapon>(), V(40f, 0f, -40f));
			grenade.type = WeaponType.Grenade;
			return Set(Set(Set(Set(grenade, "m_ThrowSpeed", 0.5f), "m_ExplosionRadius", 5f), "m_DestroyTime", 1.5f), "m_Explosion", Prefab("Explosion").transform);
		}

		[Fact]
		public void GrenadeExplodesOnTimeAndDisablesWhatIsInItsRadius()
		{
			BlastObj near = null, far = null;
			GenericWeapon grenade = Build(() =>
			{
				GameObject damaged = Prefab("DamagedTanker");
				near = BlastObject("Tanker", 43f, damaged);
				far = BlastObject("FarTanker", 60f, damaged);
				return Grenade();
			});
			EngineHost.RunFrame();
			// Throwing spawns a copy that is found by its clone name, and the template stays in
			// place.
			grenade.ShootNow();
			GameObject thrown = GameObject.Find("Grenade(Clone)");
			// At 1.4 s the 1.5 s fuse has not run out, so there is no explosion yet.
			Seconds(1.4f);
			Assert.Equal(0, Count("Explosion(Clone)"));
			Assert.True(near.gameObject.activeSelf);
			Vector3 at = thrown.transform.position;

			// The extra 0.2 s crosses the fuse, and the explosion appears where the thrown grenade
			// was.
			Seconds(0.2f);
			Near(at, GameObject.Find("Explosion(Clone)").transform.position, 0.2f);
			Assert.False(near.alive || near.gameObject.activeSelf);
			// The damaged copy replaces the tanker at the tanker's own position.
			Assert.Equal(near.transform.position, GameObject.Find("DamagedTanker(Clone)").transform.position);
			Assert.True(far.gameObject.activeSelf);
			Assert.True(thrown == null);
		}

		[Fact]
		public void GrenadeExplodesOnImpactOnceAndShowsOneDamagedModel()
		{
			BlastObj tanker = null;
			GenericWeapon grenade = Build(() =>
			{
				tanker = BlastObject("Tanker", 41f, Prefab("DamagedTanker"));
				// The ram below targets the root tanker. The child collider keeps a second
				// collider in the hierarchy.
				Go("Tank", tanker.transform, typeof(SphereCollider)); // a child collider reaches the root's BlastObj
				return Grenade();
			});
			EngineHost.RunFrame();
			grenade.ShootNow();
			Seconds(0.3f);
			// An impact at 0.3 s sets the grenade off before its fuse.
			Ram(GameObject.Find("Grenade(Clone)"), tanker);
			Assert.False(tanker.gameObject.activeSelf);
			Seconds(2f);
			// After 2 s, which is past the fuse too, there is still only one explosion.
			Assert.Equal(1, Count("Explosion(Clone)"));
			Assert.Equal(1, Count("DamagedTanker(Clone)"));
			tanker.gameObject.SetActive(true);
			// Calling DisableOnDamage again after reactivating the tanker spawns a second model,
			// so the single model above comes from the tanker being disabled after the first
			// blast.
			tanker.DisableOnDamage();
			Assert.Equal(2, Count("DamagedTanker(Clone)"));
		}

		// 5. cash pickups

		static GameObject CashPickup(string name, float x)
		{
			// The CashGiver is on the root and its trigger is on the child, so Enter sends to
			// child 0.
			GameObject pickup = At(Make<CashGiver>(name), V(x, 0f, 5f)).gameObject;
			Go("Trigger", pickup.transform, typeof(SphereCollider), typeof(CashGiverBase)).GetComponent<Collider>().isTrigger = true;
			return pickup;
		}
		/// <summary>
		/// This only works while the trigger object is the pickup's first child.
		/// </summary>
		static void Enter(GameObject pickup, Component body) { EngineHost.Send(pickup.transform.GetChild(0).gameObject, "OnTriggerEnter", body.GetComponent<Collider>()); }

		[Fact]
		public void PlayerOnFootPicksUpCashAndFarPickupsHide()
		{
			GameObject far = null, near = Build(() => { far = CashPickup("Cash_2", 60f); return CashPickup("Cash_1", 5f); });
			EngineHost.RunFrame();
			// After one frame the pickup at x 5 shows and the one at x 60 is hidden.
			Assert.True(near.activeSelf && !far.activeSelf);
			int cash = Cash;
			Enter(near, Scene.Player.transform);
			Assert.False(near.activeSelf);
			// The payout is not fixed, so the test accepts any of the four amounts.
			Assert.Contains(Cash - cash, new[] { 100, 200, 300, 500 });
			Assert.Equal(Cash, new ConfigSaver().parameters.actualTotalCash);
			Assert.True(GameObject.Find("GetMoneySound").GetComponent<AudioSource>().isPlaying);
			// No cash-received panel is left showing after the pickup.
			Assert.False(Get<RectTransform>(Scene.UI, "m_CashRecieved").gameObject.activeSelf);
		}

		[Fact]
		public void CashPickupPaysNothingToACarOrAnotherBody()
		{
			GameObject pickup = Build(() => CashPickup("Cash_1", 5f));
			EngineHost.RunFrame();
			int cash = Cash;
			Enter(pickup, Scene.Car);
			Scene.Main.ForceVehicle(Scene.Car);
			// The car pays nothing whether it is driven or not, and the pickup stays active.
			Enter(pickup, Scene.Car);
			Assert.True(pickup.activeSelf);
			Assert.Equal(cash, Cash);
		}

		// 6. minimap

		[Fact]
		public void MinimapFollowsAndTurnsWithPlayerAndHoldsMarkersNear()
		{
			GenericObject contact = null;
			Transform mapCam = null;
			MiniMapManager minimap = Build(() =>
			{
				MiniMapManager manager = Make<MiniMapManager>("MiniMapManager");
				// The minimap camera stands at height 400, and the checks expect that height to be
				// kept while x follows the player.
				At(Make<Camera>("MiniMapCamera", manager.transform), V(0f, 400f, 0f));
				manager.MiniMapFogPrefab = Prefab("Fog", typeof(MeshRenderer));
				manager.MiniMapArrowPrefab = Prefab("Arrow", typeof(MeshRenderer));
				manager.MiniMapPlayerPrefab = Prefab("PlayerMarker", typeof(MeshRenderer));
				contact = At(Make<GenericObject>("Contact"), V(100f, 0f, 0f));
				contact.indicatorColor = Color.blue;
				MiniMap map = Make<MiniMap>("MiniMap");
				// The big map's camera stands at height 200, and later it follows the player on x.
				mapCam = At(Make<Camera>("MapCamera", map.transform), V(0f, 200f, 0f)).transform;
				Set(Set(map, "m_MapCam", mapCam), "m_PlayerCam", Scene.Camera.transform);
				return manager;
			});
			minimap.AddSpecialPlayerIndicator(contact);
			// The player is at x 10 facing yaw 90, so the minimap camera looks straight down and
			// turns to yaw 90.
			Scene.Player.transform.position = V(10f, 0f, 0f);
			Scene.Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			Seconds(0.3f);
			Transform camera = minimap.transform.Find("MiniMapCamera");
			Near(V(10f, 400f, 0f), camera.position);
			Near(V(90f, 90f, 0f), camera.eulerAngles);
			Transform indicators = GameObject.Find("_INDICATORS").transform, marker = indicators.Find("PlayerMarker(Clone)");
			// The arrow is under the player at height 350.
			Near(V(10f, 350f, 0f), indicators.Find("Arrow(Clone)").position);
			// The contact at x 100 is 90 units from the player, and its marker is held 30 units
			// out, at 10 + 30 = 40, at height 300.
			Near(V(40f, 300f, 0f), marker.position);
			Assert.Equal(Color.blue, marker.GetComponent<Renderer>().material.color);

			contact.gameObject.SetActive(false);
			Seconds(0.2f);
			// An inactive contact's marker is parked at 99999 on all three axes.
			Assert.Equal(99999f * Vector3.one, marker.position);
			Near(V(10f, 200f, 0f), mapCam.position);
			// The big map turns only with the yaw of the player's camera.
			Near(Scene.Camera.transform.eulerAngles.y, mapCam.eulerAngles.y);
		}

		[Fact]
		public void MinimapIconsAreHeldNearAndPoliceIconBlinks()
		{
			Transform far = null, near = null, mission = null, cam = null;
			SpriteRenderer police = Build(() =>
			{
				far = At(Go("ShopIcon").transform, V(500f, 5f, 0f));
				near = At(Go("BarIcon").transform, V(50f, 5f, 0f));
				mission = Go("MissionIcon", At(Go("MissionTarget").transform, V(20f, 0f, 20f))).transform;
				mission.localPosition = V(3f, 7f, 3f);
				cam = Go("MiniMapCamera").transform;
				cam.rotation = Quaternion.Euler(90f, 30f, 0f);
				// The null slots in the icon array must not break the update.
				Set(Set(Make<IconManager>("Icons"), "m_Icons", new[] { far, near, null, null, mission }), "m_MiniMapCamTransform", cam);
				return Set(Set(Make<PoliceIcon>("PoliceIcon"), "m_Color1", Color.red), "m_Color2", Color.blue).gameObject.AddComponent<SpriteRenderer>();
			});
			Seconds(0.5f);
			Assert.Equal(Color.white, police.color);
			// Icons farther than 170 on x are pulled in to that distance, so the icon at 500 sits
			// at 170 and the one at 50 stays put.
			Near(V(170f, 5f, 0f), far.position);
			Near(V(50f, 5f, 0f), near.position);
			// The mission icon loses its x and z offset and keeps its height of 7.
			Near(V(0f, 7f, 0f), mission.localPosition);
			Near(cam.eulerAngles, near.eulerAngles);

			// With the player at 340, the icon at 500 is only 160 away and goes back to x 500. The
			// icon at 50 is 290 away and is held at 340 - 170 = 170.
			Scene.Player.transform.position = V(340f, 0f, 0f);
			Seconds(0.1f);
			// The police icon starts white, turns red after the player moves, and is blue 0.6 s
			// later.
			Assert.Equal(Color.red, police.color);
			Near(V(500f, 5f, 0f), far.position);
			Near(V(170f, 5f, 0f), near.position);
			Seconds(0.6f);
			Assert.Equal(Color.blue, police.color);
		}

		// 7. water

		[Fact]
		public void WaterTilesAreLaidOceanScrollsAndWavesFollowNoise()
		{
			Ocean ocean = null;
			MeshFilter waves = null;
			WaterManager water = Build(() =>
			{
				WaterManager manager = At(Go("Water", null, typeof(MeshRenderer)).AddComponent<WaterManager>(), V(7f, 0f, 3f));
				// A tileNumber of 2 lays a 2 × 2 grid, which gives the four tiles checked below.
				manager.tileNumber = 2;
				manager.waterColor = Color.blue;
				manager.waterTile = Prefab("WaterTile", typeof(MeshRenderer));
				ocean = Go("Ocean", null, typeof(MeshRenderer)).AddComponent<Ocean>();
				waves = Go("Waves", null, typeof(MeshRenderer)).AddComponent<MeshFilter>();
				waves.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, V(1f, 0f, 0f), V(3f, 0f, 2f) } };
				waves.gameObject.AddComponent<PerlinAnimateMesh>();
				return manager;
			});
			Seconds(1f);
			Assert.False(water.GetComponent<Renderer>().enabled);
			Transform[] tiles = GameObject.Find("_WATER").transform.Cast<Transform>().ToArray();
			Assert.Equal(4, tiles.Length);
			// The first tile is the manager's (7, 0, 3) moved by -2500 on x and z, and the last
			// tile sits on the manager itself.
			Assert.Equal(V(-2493f, 0f, -2497f), tiles[0].position);
			Assert.Equal(V(7f, 0f, 3f), tiles[3].position);
			// Only the first tile gets GerstnerDisplace and WaterBase.
			Assert.Equal(new[] { true, false, false, false }, tiles.Select(t => t.GetComponent<GerstnerDisplace>() != null && t.GetComponent<WaterBase>() != null));
			Assert.All(tiles, t => Assert.Equal(Color.blue, t.GetComponent<Renderer>().material.GetColor("_ReflectionColor")));
			water.transform.position = V(0f, 1f, 0f);
			EngineHost.RunFrame();
			// The last tile follows the manager after one frame.
			Assert.Equal(V(0f, 1f, 0f), tiles[3].position);

			Material sea = ocean.GetComponent<Renderer>().material;
			Near(0.102f, sea.GetTextureOffset("_BumpMap").x, 0.001f);
			Near(-0.00102f, sea.GetTextureOffset("_MainTex").y, 0.00001f);
			float t0 = Time.timeSinceLevelLoad;
			Vector3[] heights = waves.mesh.vertices;
			foreach (Vector3 v in heights)
				Near((Mathf.PerlinNoise(v.x * 4.56f + t0, v.z * 4.56f + t0) - 0.5f) * 2f, v.y, 1e-4f);
			EngineHost.RunFrame();
			// Vertex 2 has nonzero x and z, so its height changes in the next frame.
			Assert.NotEqual(heights[2].y, waves.mesh.vertices[2].y);
		}

		// 8. blood and timed disabling

		[Fact]
		public void HitPlayerBleedsAndBloodHidesAfterItsTime()
		{
			// m_AlphaSpeed is set to 5 so the overlay's alpha changes within the short waits
			// below.
			BloodController overlay = Set(UIManager.Instance.BloodController, "m_AlphaSpeed", 5f);
			CanvasGroup group = overlay.GetComponent<CanvasGroup>();
			Vector3 at = Scene.Player.transform.position + Vector3.up;
			// The drop spawns exactly at the hit point.
			Scene.PlayerPedestrian.Hit(at, 5f, 50f, false, true, false, false, "Test");
			GameObject drop = GameObject.Find("BloodDrop(Clone)");
			Assert.Equal(at, drop.transform.position);
			Seconds(0.14f);
			// After 0.14 s the overlay's group alpha is at 0.5.
			Assert.Equal(0.5f, group.alpha);
			Assert.True(drop.activeSelf);
			Seconds(0.36f);
			// By 0.5 s in total the drop and the overlay are both inactive, and the alpha is back
			// at 0.
			Assert.False(drop.activeSelf || overlay.gameObject.activeSelf);
			Assert.Equal(0f, group.alpha);
		}

		[Fact]
		public void TimedObjectsAreRecycledOrHiddenAfterTheirTime()
		{
			GameObject spark = null, decal = Build(() =>
			{
				// The spark is a recycled template that turns off after 0.5 s. The decal below is
				// not recycled and turns off after 0.3 s.
				spark = Set(Set(Prefab("Spark").AddComponent<DisableObject>(), "m_DisableTime", 0.5f), "m_Recylce", true).gameObject;
				return Set(Make<DisableObject>("Decal"), "m_DisableTime", 0.3f).gameObject;
			});
			// Spawn gives back a copy at (1, 1, 1), and the copy is timed like its template.
			Transform first = spark.transform.Spawn(Vector3.one);
			Seconds(0.3f);
			Assert.True(!decal.activeSelf && first.gameObject.activeSelf);
			Seconds(0.3f);
			Assert.False(first.gameObject.activeSelf);
			// After the copy turns off, the next Spawn hands back the same transform.
			Assert.Same(first, spark.transform.Spawn(Vector3.zero));
			Seconds(0.6f);
			// The reused copy times out again on its own clock.
			Assert.False(first.gameObject.activeSelf);
		}

		// 9. UI fades and pulses

		CanvasGroup Fade(FadeType type, bool autoDisable)
		{
			// The fade type, a factor of 2 and the auto-disable flag are set by field name on a
			// new CanvasGroup under the UI.
			FadeInOut fade = Set(Set(Set(Go(type.ToString(), Scene.UI.transform, typeof(CanvasGroup)).AddComponent<FadeInOut>(), "type", type), "m_FadeFactor", 2f), "m_AutomaticDisable", autoDisable);
			return fade.GetComponent<CanvasGroup>();
		}

		[Fact]
		public void UiFadesAndPulsesChangeAlphaAndScaleOverFrames()
		{
			CanvasGroup fadeIn = null, fadeOut = null;
			Image cartoon = null, extended = null;
			Transform button = null, badge = null, ui = Scene.UI.transform;
			EngineHost.BuildScene(() =>
			{
				fadeIn = Fade(FadeType.FadeIn, true);
				fadeOut = Fade(FadeType.FadeOut, false);
				cartoon = Ui<Image>("Cartoon", ui);
				cartoon.rectTransform.localScale = V(2f, 2f, 1f);
				cartoon.gameObject.AddComponent<CartoonImage2D>().scaleAnimation = true;
				extended = Ui<Image>("Extended", ui);
				extended.color = Color.red;
				extended.gameObject.AddComponent<ImageExtended>();
				button = Make<ButtonScaler>("Button", ui).transform;
				button.localScale = 2f * Vector3.one;
				badge = Make<AutoScaler>("Badge", ui).transform;
				badge.localScale = 3f * Vector3.one;
			});
			Assert.Equal(V(0f, 1f, 0f), V(fadeIn.alpha, fadeOut.alpha, 0f));
			EngineHost.RunFrames(10);
			// Frames here are 0.02 s long, since 125 frames make the 2.5 s noted later. With
			// factor 2, ten frames move each alpha by 0.4.
			Near(V(0.4f, 0.6f, 0f), V(fadeIn.alpha, fadeOut.alpha, 0f));
			// 25 frames make 0.5 s, and in that time the button pulses between 2 and about 2.192.
			float[] pulse = Enumerable.Range(0, 25).Select(i => { EngineHost.RunFrame(); return button.localScale.x; }).ToArray();
			Near(2.192f, pulse.Max());
			Near(2f, pulse.Min(), 0.001f);
			// The badge scale is its base of 3 times 1 plus a ping-pong of 0.25.
			Near(3f * (1f + Mathf.PingPong(Time.time, 0.25f)), badge.localScale.y, 1e-4f);
			// The cartoon image keeps its scale until its animation is restarted.
			Assert.Equal(V(2f, 2f, 1f), cartoon.rectTransform.localScale);

			cartoon.GetComponent<CartoonImage2D>().SetFading(0.3f);
			cartoon.GetComponent<CartoonImage2D>().RestartScaleAnimation();
			extended.GetComponent<ImageExtended>().SetFading(0.4f);
			// SetFading changes only the alpha and keeps the red.
			Assert.Equal(new Color(1f, 0f, 0f, 0.4f), extended.color);
			EngineHost.RunFrame();
			Assert.Equal(0.3f, cartoon.color.a);
			// One frame after the restart the cartoon is at about 1.12, and it is back to 2 after
			// 0.5 s.
			Near(1.12f, cartoon.rectTransform.localScale.x);
			Seconds(0.5f);
			Assert.Equal(V(2f, 2f, 1f), cartoon.rectTransform.localScale);
			Assert.False(fadeIn.gameObject.activeSelf);
			// With auto-disable off, the fade-out ends at alpha 0 and stays active.
			Assert.True(fadeOut.alpha == 0f && fadeOut.gameObject.activeSelf);
		}

		// 10. small world components

		[Fact]
		public void OscilatorRotatorFaceToCameraBlobShadowMoveThings()
		{
			Transform wobble = null, spinner = null, sign = null, truck = null, shadow = null;
			EngineHost.BuildScene(() =>
			{
				wobble = Go("Wobble", Go("Base").transform, typeof(Oscilator)).transform;
				wobble.localPosition = V(1f, 2f, 3f);
				wobble.GetComponent<Oscilator>().oscilationRange = 0.5f;
				spinner = Make<Rotator>("Spinner").transform;
				spinner.GetComponent<Rotator>().rotationVector = V(0f, 90f, 0f);
				sign = At(Make<FaceToCamera>("Sign"), V(300f, 50f, -200f)).transform;
				truck = At(Go("Truck").transform, V(5f, 0f, 5f));
				truck.rotation = Quaternion.Euler(0f, 30f, 0f);
				shadow = Go("Shadow", truck, typeof(Projector)).transform;
				shadow.rotation = Quaternion.Euler(90f, 0f, 0f);
				shadow.gameObject.AddComponent<BlobShadow>();
			});
			// Each sample is taken after a frame, as the offset from the start position, for 125
			// frames or 2.5 s.
			Vector3[] path = Enumerable.Range(0, 125).Select(i => { EngineHost.RunFrame(); return wobble.localPosition - V(1f, 2f, 3f); }).ToArray();
			Assert.Equal(Vector3.zero, path[0]);
			// The oscillation swings about ±0.5 on x and y and never moves on z.
			Near(0.5f, path.Max(p => p.x), 0.04f);
			Near(-0.5f, path.Min(p => p.y), 0.04f);
			Assert.All(path, p => Assert.Equal(0f, p.z));
			Near(225f, spinner.eulerAngles.y, 0.1f); // 90° a second for 2.5 s
			// The sign's forward points at the main camera.
			Near((Camera.main.transform.position - sign.position).normalized, sign.forward);
			// The shadow is unparented and its projector stays on.
			Assert.True(shadow.parent == null && shadow.GetComponent<Projector>().enabled);

			truck.position = V(100f, 0f, 0f);
			truck.rotation = Quaternion.Euler(0f, 60f, 0f);
			EngineHost.RunFrames(2);
			// Two frames after the truck moves, the shadow is at its position. It keeps 90° on x
			// and turns -60 on z to match the truck's yaw of 60.
			Assert.Equal(truck.position, shadow.position);
			Assert.InRange(Quaternion.Angle(Quaternion.Euler(90f, 0f, 0f) * Quaternion.Euler(0f, 0f, -60f), shadow.rotation), 0f, 0.1f);
			Assert.False(shadow.GetComponent<Projector>().enabled);
		}

		[Fact]
		public void LightFlickersFpsShowsLowQualityObjectsGoOff()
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
			// In the first frame the intensity is between 0 and 3/40.
			Assert.InRange(flicker.flickerLight.intensity, 0f, 3f / 40f);
			Seconds(1f);
			float intensity = flicker.flickerLight.intensity;
			// The intensity is 3 times the average of the smoothing samples.
			Near(3f * Get<float[]>(flicker, "smoothing").Average(), intensity, 1e-5f);
			EngineHost.RunFrame();
			Assert.NotEqual(intensity, flicker.flickerLight.intensity);
			// About 50 fps, which fits the 0.02 s frames.
			Near(50f, Get<float>(fps, "m_lastFramerate"), 0.5f);
			// Integer arithmetic, so the font size is truncated.
			Assert.Equal(4 * Screen.height * 2 / 100, Get<GUIStyle>(fps, "style").fontSize);
		}

		[Fact]
		public void RigTakesIkGoalChestTwistAndRagdollSettings()
		{
			Transform target = null, chest = null;
			Rigidbody arm = null;
			Animator rig = Build(() =>
			{
				Animator animator = Go("Officer", null, typeof(Animator), typeof(Rigidbody)).GetComponent<Animator>();
				chest = Go("Chest", Go("Spine", animator.transform).transform).transform;
				arm = Go("Arm", chest, typeof(Rigidbody), typeof(CharacterJoint)).GetComponent<Rigidbody>();
				arm.mass = 2f;
				target = At(Go("Detonator").transform, V(1f, 2f, 3f));
				target.rotation = Quaternion.Euler(0f, 45f, 0f);
				Set(Set(Set(animator.gameObject.AddComponent<CharacterIK>(), "m_AvatarIKGoal", AvatarIKGoal.RightHand), "m_IKWeight", 0.8f), "m_IKTarget", target);
				Set(animator.gameObject.AddComponent<PlantingBomb>(), "m_RotationOffset", V(0f, 30f, 0f));
				animator.gameObject.AddComponent<RagdollConfigurator>();
				return animator;
			});
			EngineHost.RunFrame();
			// The IK goal takes the target's position and rotation, and both weights are set to
			// 0.8.
			Assert.Equal(target.position, rig.GetIKPosition(AvatarIKGoal.RightHand));
			Assert.Equal(target.rotation, rig.GetIKRotation(AvatarIKGoal.RightHand));
			Assert.Equal(V(0.8f, 0.8f, 0f), V(rig.GetIKPositionWeight(AvatarIKGoal.RightHand), rig.GetIKRotationWeight(AvatarIKGoal.RightHand), 0f));
			// The chest turns by the 30° set in m_RotationOffset.
			Near(30f, chest.eulerAngles.y);
			// Both masses are multiplied by 6: the root's default of 1 becomes 6 and the arm's 2
			// becomes 12.
			Assert.Equal(new[] { 6f, 12f }, rig.GetComponentsInChildren<Rigidbody>().Select(b => b.mass));
			Assert.True(arm.GetComponent<CharacterJoint>().enableProjection);
		}

		[Fact]
		public void RotorSpinsWithSoundOnlyWhileDriven()
		{
			GenericVehicle heli = Build(() =>
			{
				GenericVehicle v = At(Go("Heli", null, typeof(Rigidbody), typeof(BoxCollider)).AddComponent<GenericVehicle>(), V(-30f, 0f, 0f));
				v.controllableType = GenericControllable.cControllableType.helicopter;
				Sound("Rotor", v.transform).gameObject.AddComponent<Rotor>();
				return v;
			});
			Transform rotor = heli.transform.GetChild(0);
			EngineHost.RunFrame();
			// While nobody drives the helicopter, the rotor stays at identity.
			Assert.Equal(Quaternion.identity, rotor.localRotation);
			Scene.Main.ForceVehicle(heli);
			Seconds(0.1f);
			// After 0.1 s of driving, the rotor is at a local yaw of about 90°.
			Near(90f, rotor.localEulerAngles.y, 0.1f);
			Seconds(1.5f);
			Assert.True(rotor.GetComponent<AudioSource>().isPlaying); // looped past the clip's second
			Scene.Main.SetMainCharToPlayer();
			EngineHost.RunFrame();
			// Leaving the helicopter snaps the rotor back to identity and stops its sound.
			Assert.Equal(Quaternion.identity, rotor.localRotation);
			Assert.False(rotor.GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void TransformSnapshotsRestoreAndTrailClearsAFrame()
		{
			Transform parent = At(Go("Parent").transform, V(10f, 0f, 0f)), t = Go("Thing", parent).transform;
			parent.rotation = Quaternion.Euler(0f, 90f, 0f);
			t.localPosition = V(1f, 2f, 3f);
			t.localScale = V(2f, 2f, 2f);
			// The local snapshot is taken relative to the parent, and the world snapshot holds the
			// absolute pose.
			StoreTransform local = t.SaveLocal(), world = t.SaveWorld();
			Vector3 worldPosition = t.position;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			t.LoadLocal(local);
			Assert.Equal(V(2f, 2f, 2f), t.localScale);
			Assert.Equal(V(1f, 2f, 3f), t.localPosition);
			parent.position = Vector3.zero;
			// The world snapshot puts the object back at its old world position even though the
			// parent has moved.
			t.LoadWorld(world);
			Near(worldPosition, t.position);

			TrailRenderer trail = Make<TrailRenderer>("Trail");
			// ClearTrail sets time to 0, and after one frame it is back at 5.
			trail.ClearTrail(Scene.UI);
			Assert.Equal(0f, trail.time);
			EngineHost.RunFrame();
			Assert.Equal(5f, trail.time);
		}
	}
}
