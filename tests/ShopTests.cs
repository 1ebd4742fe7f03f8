// Shops and survival: the gun store and its owner, the ammo carts, stamina and the meal shop, the
// revive panel and the dance bar, each run from its trigger, button or the engine's frames.
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>
	/// The shared helpers for both fixtures; the flag passed to GameTest decides whether a rewarded
	/// video is ready, false in ShopTests and true in ShopTestsWithAds.
	/// </summary>
	public abstract class ShopScene : GameTest
	{
		protected ShopScene(bool adsAvailable) : base(adsAvailable) { }

		/// <summary>
		/// The live parameters of the current session; tests write cash into these directly.
		/// </summary>
		protected static ConfigParameters Save { get { return ConfigSaver.CONFIG_SAVER.parameters; } }

		/// <summary>The save as the next session would read it from the file.</summary>
		protected static ConfigParameters Saved()
		{
			// The live singleton is saved before a new ConfigSaver reads the file and is restored
			// afterwards, so Save keeps pointing at the session's own parameters.
			ConfigSaver live = ConfigSaver.CONFIG_SAVER;
			ConfigParameters saved = new ConfigSaver().parameters;
			ConfigSaver.CONFIG_SAVER = live;
			return saved;
		}

		/// <summary>
		/// This reads activeSelf, so a panel under a hidden parent still counts as active.
		/// </summary>
		protected static bool Active(Object owner, string field) { return Get<GameObject>(owner, field).activeSelf; }

		/// <summary>A pedestrian of the scene's AI prefab, placed in the level.</summary>
		protected Pedestrian Npc(Vector3 position, Pedestrian.cVisualType type)
		{
			Pedestrian npc = null;
			EngineHost.BuildScene(() =>
			{
				npc = Object.Instantiate(Scene.Pedestrians.pedestrianPrefabList[0], position, Quaternion.identity);
				npc.visualType = type;
			});
			return npc;
		}

		/// <summary>The scene's dance bar door.</summary>
		protected Collider DanceBarDoor() { return Scene.DanceBar.transform.Find("Door").GetComponent<Collider>(); }

		/// <summary>The player at the door presses the enter button.</summary>
		protected void UseDoor(Collider door)
		{
			// The button goes down and is held through one frame before the door's OnTriggerStay
			// runs, so the press is registered when the door handler checks it; it is released
			// only after that.
			CrossPlatformInputManager.SetButtonDown("EnterOrExitBuilding");
			EngineHost.RunFrame();
			EngineHost.Send(Scene.Player, "OnTriggerStay", door);
			CrossPlatformInputManager.SetButtonUp("EnterOrExitBuilding");
		}

		protected static Vector3 BarInside { get { return new Vector3(40f, 0f, 40f); } }

		/// <summary>Police on the player's trail, past their start-up waits.</summary>
		protected List<GameObject> Police()
		{
			// One 2.1-second wait comes before the crime and one after it, so the police are
			// spawned and moving before the private policeAi list of officers is returned.
			Seconds(2.1f);
			Scene.Crime.checkCrime(1000f);
			Seconds(2.1f);
			return Get<List<GameObject>>(Scene.Crime, "policeAi");
		}

		protected RespawnIfAdAvailable RespawnChoice()
		{
			RespawnIfAdAvailable choice = null;
			EngineHost.BuildScene(() =>
			{
				choice = Make<RespawnIfAdAvailable>("RespawnChoice");
				choice.medPackUI = Panel("MedPackOption", choice.transform);
				choice.videoUI = Panel("VideoOption", choice.transform);
			});
			// One frame lets the new component's start-up logic choose which of its two panels to
			// show.
			EngineHost.RunFrame();
			return choice;
		}

		protected MedPack MedPackPanel { get { return Get<GameObject>(Scene.UI, "m_MedPack").GetComponent<MedPack>(); } }

		protected void KillPlayer()
		{
			// 1000 damage from a heavy weapon kills the player outright, and 6.5 seconds carry the
			// death through until the revive panel appears.
			Scene.PlayerPedestrian.Hit(Scene.Player.transform.position, 5f, 1000f, false, false, false, false, "Heavy Weapon");
			Seconds(6.5f);
		}
	}

	public class ShopTests : ShopScene
	{
		public ShopTests() : base(false) { }

		[Fact]
		public void GunCounterOpensTheStoreWithThePlayersWeaponsAndSellsOne()
		{
			GameObject counter = null;
			// The Purchase tag on a plain box collider is all the player's OnTriggerEnter needs to
			// open the store; one frame later the store is shown and the game UI is hidden.
			EngineHost.BuildScene(() => { counter = Go("GunCounter", null, typeof(BoxCollider)); counter.tag = "Purchase"; });
			Save.actualTotalCash = 2000;
			EngineHost.Send(Scene.Player, "OnTriggerEnter", counter.GetComponent<Collider>());
			EngineHost.RunFrame();

			Assert.True(Scene.GunStore.gameObject.activeSelf);
			Assert.False(Active(Scene.UI, "m_GameUI"));
			WeaponUI[] rows = Get<WeaponUI[]>(Scene.GunStore, "m_WeaponUI");
			Assert.Equal("$ 2000", Get<Text>(Scene.GunStore, "m_CashText").text);
			Assert.Equal(new[] { "Rifle", "Grenade", "Bazooka" }, rows.Select(r => r.gunName.text));
			// Each row's price text follows the weapon order: the rifle is free, the grenade costs
			// 1500 and the bazooka 3000.
			Assert.Equal(new[] { "$ 0", "$ 1500", "$ 3000" }, rows.Select(r => r.gunPrice.text));
			Assert.Equal(90f, rows[1].damageSlider.value);
			Assert.Equal(40f, rows[1].accuracySlider.value);

			Scene.GunStore.OnBuyClick(rows[1]);
			// Buying the grenade with 2000 leaves 2000 - 1500 = 500, marks the row as equipped,
			// shows the purchase popup and plays the PopUp clip.
			Assert.Equal(500, Save.actualTotalCash);
			Assert.Equal("Equipped", rows[1].buyText.text);
			Assert.True(Get<WeaponUI>(Scene.GunStore, "m_GunPurchaseUI").gameObject.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("WeaponUnlocked"));
			Assert.Equal("PopUp", Scene.Sound.GetComponent<AudioSource>().lastOneShotClip.name);
			// The cash and the unlocked flag are already written to the file, not only held in
			// memory.
			Assert.Equal(500, Saved().actualTotalCash);
			Assert.Equal(1, Saved().listOfUnlockedWeapons[1]);
			Assert.Empty(Errors());

			// The next session's player owns it: the store shows it equipped from the start.
			GameScene next = GameScene.Build(SaveFolder);
			next.GunStore.gameObject.SetActive(true);
			WeaponUI[] nextRows = Get<WeaponUI[]>(next.GunStore, "m_WeaponUI");
			Assert.True(nextRows[1].isUnlocked);
			Assert.Equal("Equipped", nextRows[1].buyText.text);
			Assert.NotEqual("Equipped", nextRows[2].buyText.text);
		}

		[Fact]
		public void GunStoreRefusesShortCashAndOwnedWeapons()
		{
			Save.actualTotalCash = 2000;
			Scene.UI.ToggleScreen(ScreenType.GunStore, true);
			WeaponUI[] rows = Get<WeaponUI[]>(Scene.GunStore, "m_WeaponUI");

			// The bazooka at 3000 costs more than the 2000 held: no cash is taken, the not-enough
			// popup and sound appear, and slot 2 stays locked.
			Scene.GunStore.OnBuyClick(rows[2]);
			Assert.Equal(2000, Save.actualTotalCash);
			Assert.True(Active(Scene.GunStore, "m_NotEnoughCash"));
			Assert.Equal("NotEnoughCash", Scene.Sound.GetComponent<AudioSource>().lastOneShotClip.name);
			Assert.False(Get<WeaponUI>(Scene.GunStore, "m_GunPurchaseUI").gameObject.activeSelf);
			Assert.Equal(0, Save.listOfUnlockedWeapons[2]);

			Scene.GunStore.OnBuyClick(rows[1]);
			// Clicking an owned weapon again charges nothing: 2000 - 1500 leaves 500 after both
			// clicks.
			Scene.GunStore.OnBuyClick(rows[1]);
			Assert.Equal(500, Save.actualTotalCash);
		}

		[Fact]
		public void GunPurchaseSuccessFinishesAWeaponPurchaseMission()
		{
			GenericBuyWeapon mission = null;
			EngineHost.BuildScene(() =>
			{
				GameObject trigger = Go("Mission_2", null, typeof(BoxCollider), typeof(MeshRenderer));
				Go("MissionBase", trigger.transform);
				trigger.GetComponent<Collider>().isTrigger = true;
				mission = trigger.AddComponent<GenericBuyWeapon>();
				// Mission index 2 pays 700 when the weapon purchase completes it.
				mission.index = 2;
				mission.missionPayment = 700;
				Set(mission, "m_MissionType", MissionType.PurchaseWeapon);
			});
			// Listed first by the manager, as a level holding it would have it at start.
			EngineHost.RunFrame();
			mission.LoadIndicator(Scene.Missions.GenericMiniMapIndicatorPrefab);
			// The indicator is loaded first, and the mission goes to the front of the manager's
			// private deactivableMissionList.
			Get<List<GenericMission>>(Scene.Missions, "deactivableMissionList").Insert(0, mission);
			EngineHost.RunFrame();
			EngineHost.Send(mission.gameObject, "OnTriggerEnter", Scene.Player.GetComponent<Collider>());
			// Entering the trigger and confirming with OK makes this the enabled mission, each
			// step followed by three frames.
			EngineHost.RunFrames(3);
			Scene.MissionUI.OnOkButtonClick();
			EngineHost.RunFrames(3);
			Assert.Same(mission, Scene.Missions.actualEnabledMission);

			Save.actualTotalCash = 1500;
			Scene.UI.ToggleScreen(ScreenType.GunStore, true);
			Scene.GunStore.OnBuyClick(Get<WeaponUI[]>(Scene.GunStore, "m_WeaponUI")[1]);
			Scene.GunStore.OnPurchaseSuccessClick();
			Seconds(1f);
			Assert.Equal(1, Saved().listOfDoneMissions[2]);
			// 1500 cash minus the 1500 grenade plus the 700 payment leaves 700 in the file,
			// mission 2 is saved as done, and no mission stays enabled.
			Assert.Equal(700, Saved().actualTotalCash);
			Assert.Null(Scene.Missions.actualEnabledMission);
			Assert.Empty(Errors());
		}

		[Fact]
		public void GunShopOwnerSpeaksEvery10To20SecondsAtPeaceAndRespawnsWhenTheShopCloses()
		{
			Pedestrian owner = Npc(new Vector3(-20f, 0f, 0f), Pedestrian.cVisualType.male);
			GunShop shop = null;
			EngineHost.BuildScene(() =>
			{
				shop = Make<GunShop>("GunShop");
				Set(shop, "m_GunOwner", owner);
				Set(shop, "m_GunOwnerAudio", Clips("GunOwner", 3));
			});
			AudioSource voice = owner.GetComponent<AudioSource>();
			List<float> lines = new List<float>();
			bool was = false;
			// Stepping frames of 0.02 seconds, Listen records the time only when the voice starts
			// playing, so a clip that spans many frames counts once.
			void Listen(float seconds)
			{
				for (float t = 0f; t < seconds; t += 0.02f)
				{
					EngineHost.RunFrame();
					if (voice.isPlaying && !was) lines.Add(Time.time);
					was = voice.isPlaying;
				}
			}
			Listen(50f);
			Assert.InRange(lines.Count, 3, 5);
			// The 10.9 to 21.1 second range allows about a second of margin around 10 to 20
			// seconds between lines.
			for (int i = 1; i < lines.Count; i++) Assert.InRange(lines[i] - lines[i - 1], 10.9f, 21.1f);
			Assert.StartsWith("GunOwner", voice.lastOneShotClip.name);
			int heard = lines.Count;
			owner.AIState = Pedestrian.cAIState.killing;
			// In the killing state the owner stays silent for 25 seconds.
			Listen(25f);
			Assert.Equal(heard, lines.Count);

			owner.Hit(owner.transform.position, 5f, 1000f, false, false, false, false, "Rifle");
			Assert.False(owner.GetAlive());
			// Closing the shop revives the killed owner and returns it to peace.
			shop.gameObject.SetActive(false);
			Assert.True(owner.GetAlive());
			Assert.Equal(Pedestrian.cAIState.peace, owner.AIState);
			Assert.Empty(Errors());
		}

		[Fact]
		public void AmmoCartsShowTheirPacksAndBuyingAddsRounds()
		{
			Scene.Ammo.showWeaponUI("Grenade");
			Scene.Ammo.showWeaponUI("Bazooka");
			EngineHost.RunFrame();
			WeaponCartBtn grenades = Scene.Ammo.grenadeCartBttn[0];
			// The grenade cart sells 5 grenades for $500; the bazooka cart's pack holds 3.
			Assert.Equal("$ 500", grenades.m_CartPropertise.WeaponPriceTextField.text);
			Assert.Equal("5 Grenade", grenades.m_CartPropertise.WeaponQuantity.text);
			Assert.Equal("3 Bazooka", Scene.Ammo.bazookaCartBttn[0].m_CartPropertise.WeaponQuantity.text);

			Save.actualTotalCash = 1200;
			Scene.Ammo.GetGrenadeAmmo(0);
			Assert.True(Active(Scene.Ammo, "weaponBuyConfermationPanel"));
			Scene.Ammo.AmmoBuy();
			// The grenade pack costs 500, so 1200 leaves 700; the 5 rounds reach the ammo field,
			// PlayerPrefs and the HUD count, and the confirmation panel closes.
			Assert.Equal(700, Saved().actualTotalCash);
			Assert.Equal(5, Scene.Ammo.grenade);
			Assert.Equal(5, PlayerPrefs.GetInt("grenade"));
			Assert.Equal("5", Get<Text>(Scene.UI, "m_WeaponCount").text);
			Assert.False(Active(Scene.Ammo, "weaponBuyConfermationPanel"));
			Assert.True(Scene.SoundA.AmmoSoundSource.isPlaying);

			Scene.Ammo.GetBazookaAmmo(0);
			// The bazooka pack is refused at 700 cash; with no video ready, the RateUs panel opens
			// instead of the video panel, and the cash is untouched.
			Assert.True(Active(Scene.Ammo, "RateUsPanel"));
			Assert.False(Active(Scene.Ammo, "weaponBuyConfermationPanel"));
			Assert.False(Scene.Ammo.videoAdPanel.activeSelf);
			Assert.Equal(700, Save.actualTotalCash);
		}

		[Fact]
		public void FiringAnEmptyBazookaOpensItsCart()
		{
			// Unlocking slot 2 in the save lets ChangeWeapon select the bazooka, which has no
			// rounds.
			Save.listOfUnlockedWeapons[2] = 1;
			Press("ChangeWeapon");
			Seconds(0.5f);
			Assert.Equal(WeaponType.Bazooka, Scene.PlayerPedestrian.CurrentWeapon.type);
			CrossPlatformInputManager.SetButtonDown("Attack1Button");
			Seconds(1f);
			CrossPlatformInputManager.SetButtonUp("Attack1Button");
			// Firing the empty bazooka opens its cart instead of firing.
			Assert.True(Scene.Ammo.bazookaCartPanel.activeSelf);
			Assert.Equal(0, Scene.Ammo.bazooka);
		}

		float Drain(string axis, float value)
		{
			if (axis != null) CrossPlatformInputManager.SetAxis(axis, value);
			// Five frames let the movement settle before the one-second sample, and five more
			// after the axis is cleared, so the next call starts from standing still; a null axis
			// measures idling.
			EngineHost.RunFrames(5);
			float before = Scene.Health.currentLife;
			Seconds(1f);
			float drained = before - Scene.Health.currentLife;
			if (axis != null) CrossPlatformInputManager.SetAxisZero(axis);
			EngineHost.RunFrames(5);
			return drained;
		}

		[Fact]
		public void StaminaDrainsByMovementAndFillsTheBar()
		{
			// Full forward drains about 2 stamina per second and idling about 0.4, and the HUD
			// slider mirrors currentLife.
			Assert.InRange(Drain("Joystick_Vertical", 1f), 1.9f, 2.1f);
			Assert.InRange(Drain(null, 0f), 0.35f, 0.45f);
			Assert.Equal(Scene.Health.currentLife, Get<Slider>(Scene.UI, "staminaBar").value);
		}

		[Fact]
		public void WalkingAnyWayCostsOneAndTheVehicleOrAMealPanelChangeTheRate()
		{
			// Forward at 0.6, backward and either side all drain about 1 per second; only full
			// forward reaches 2.
			Assert.InRange(Drain("Joystick_Vertical", 0.6f), 0.9f, 1.1f);
			Assert.InRange(Drain("Joystick_Vertical", -1f), 0.9f, 1.1f);
			Assert.InRange(Drain("Joystick_Horizontal", 1f), 0.9f, 1.1f);
			Assert.InRange(Drain("Joystick_Horizontal", -1f), 0.9f, 1.1f);
			MainManager.MAIN_MANAGER.lastRealVehicle = Scene.Car;
			// With a vehicle as lastRealVehicle, idling drains about 0.5 per second, and an open
			// meal chart stops the drain entirely.
			Assert.InRange(Drain(null, 0f), 0.45f, 0.55f);
			Scene.Health.MealChartToggle(true);
			Assert.Equal(0f, Drain("Joystick_Vertical", 1f));
		}

		[Fact]
		public void ExhaustionOpensTheMealPanelAndFreezesThePolice()
		{
			List<GameObject> police = Police();
			Assert.NotEmpty(police);
			Scene.Health.currentLife = 0.01f;
			// Two frames after stamina falls to 0.01, the drain has clamped it to 0, opened the
			// meal chart without a close button, put the player in the energy state and taken
			// every chasing officer out of action.
			EngineHost.RunFrames(2);

			Assert.True(Scene.Health.MealChartPanel.activeSelf);
			Assert.False(Active(Scene.Health, "closeButton"));
			Assert.Equal(Pedestrian.cPedState.energy, Scene.PlayerPedestrian.pedState);
			Assert.Equal(0f, Scene.Health.currentLife);
			Assert.All(police, p => Assert.False(p.GetComponent<EnemyController>().alive));
			Assert.Empty(Errors());
		}

		[Fact]
		public void MealShopSellsAMealAndResumesPlay()
		{
			// The burger sits at index 4 of the meal buttons and shows a price of 1000 and 8000
			// calories.
			ButtonValue burger = Scene.Health._buttonValue[4];
			Assert.Equal(" $ 1000", burger.meal1.mealPrice.text);
			Assert.Equal("BURGER", burger.meal1.mealName.text);
			Assert.Equal("8000", burger.meal1.mealCalorie.text);

			List<GameObject> police = Police();
			Scene.Health.currentLife = 0.01f;
			EngineHost.RunFrames(2);
			Save.actualTotalCash = 1500;
			Scene.Health.GetHealth(Meal.BURGER);
			Assert.True(Active(Scene.Health, "FinalDealOnMeal"));
			Scene.Health.FinalDeal();

			// The burger takes 1000 from 1500, sets stamina to 80, closes both panels and brings
			// the officers back.
			Assert.Equal(80f, Scene.Health.currentLife);
			Assert.Equal(500, Saved().actualTotalCash);
			Assert.True(Scene.SoundA.FoodFeedSoundSource.isPlaying);
			Assert.False(Scene.Health.MealChartPanel.activeSelf);
			Assert.False(Active(Scene.Health, "FinalDealOnMeal"));
			Assert.All(police, p => Assert.True(p.GetComponent<EnemyController>().alive));
			Seconds(2.5f);
			Assert.Equal(Pedestrian.cPedState.idle, Scene.PlayerPedestrian.pedState);
			// After 2.5 seconds the player is idle again and stamina is draining from 80.
			Assert.True(Scene.Health.currentLife < 80f);
			Assert.Empty(Errors());
		}

		[Fact]
		public void MealShopCapsStaminaAndRefusesWhenFullOrShortOfCash()
		{
			Save.actualTotalCash = 5000;
			Scene.Health.currentLife = 50f;
			Scene.Health.GetHealth(Meal.PIZZA);
			Scene.Health.FinalDeal();
			// The pizza costs 1500 (5000 to 3500) and lifts 50 stamina only to the cap of 100.
			Assert.Equal(100f, Scene.Health.currentLife);
			Assert.Equal(3500, Save.actualTotalCash);

			Scene.Health.getLifeFull();
			Scene.Health.GetHealth(Meal.FRENCH_FRIES);
			// At full stamina no meal reaches the final-deal panel.
			Assert.False(Active(Scene.Health, "FinalDealOnMeal"));

			Save.actualTotalCash = 200;
			Scene.Health.currentLife = 50f;
			Scene.Health.GetHealth(Meal.SANDWICH);
			// 200 cash cannot buy a sandwich; with no video ready, RateUs opens instead.
			Assert.False(Active(Scene.Health, "FinalDealOnMeal"));
			Assert.True(Active(Scene.Health, "RateUsPanel"));
			Assert.False(Scene.Health.videoAdPanel.activeSelf);
		}

		[Fact]
		public void DeathOffersTheMedPackAndPaying1000RespawnsAtTheHospital()
		{
			KillPlayer();
			MedPack medPack = MedPackPanel;
			Assert.True(medPack.gameObject.activeSelf);
			// The med pack offer appears before, and instead of, the wasted screen.
			Assert.False(Active(Scene.UI, "m_WastedBG"));

			Save.actualTotalCash = 2500;
			medPack.CheckCash();
			// The med pack costs 1000, so 2500 leaves 1500; the player respawns alive at the
			// hospital with full life and full stamina.
			Assert.Equal(1500, Save.actualTotalCash);
			Assert.False(medPack.gameObject.activeSelf);
			Assert.True(Active(Scene.UI, "m_GameUI"));
			Assert.True(Scene.PlayerPedestrian.alive);
			Assert.Equal(100f, Scene.PlayerPedestrian.Life);
			Assert.Equal(Scene.Hospital.position, Scene.Player.transform.position);
			Assert.Equal(100f, Scene.Health.currentLife);
			Assert.True(Scene.Health.alive);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ReviveBelow1000OffersRateUsAndTheMedPackWithoutAVideo()
		{
			KillPlayer();
			MedPack medPack = MedPackPanel;
			Save.actualTotalCash = 600;
			// With 600 cash and no video ready, the panel offers RateUs and hides the video
			// option.
			medPack.CheckCash();
			Assert.True(Active(medPack, "m_RateUs"));
			Assert.False(Active(medPack, "m_WatchVideo"));
			Assert.True(medPack.gameObject.activeSelf);
			Assert.Equal(600, Save.actualTotalCash);
			Assert.False(Scene.PlayerPedestrian.alive);
			int shown = IronSource.ShowRewardedVideoCount;
			medPack.OnWatchVidoClick();
			// Clicking the video does not request one and leaves the player dead.
			Assert.Equal(shown, IronSource.ShowRewardedVideoCount);
			Assert.False(Scene.PlayerPedestrian.alive);

			// The respawn choice also falls back to the med pack when no video is ready.
			RespawnIfAdAvailable choice = RespawnChoice();
			Assert.True(choice.medPackUI.activeSelf);
			Assert.False(choice.videoUI.activeSelf);
		}

		[Fact]
		public void PayingAtTheDanceBarDoorLetsThePlayerInAndTheIdlePlayerDances()
		{
			Collider door = DanceBarDoor();
			Save.actualTotalCash = 1500;
			UseDoor(door);
			GameObject entry = Get<GameObject>(Scene.UI, "m_DanceBarEntry");
			Assert.True(entry.activeSelf);

			entry.GetComponent<DanceBarEntryUI>().OnOKClick();
			// The 1000 entry fee leaves 500, the player is placed at BarInside with the interior
			// shown, the screen fades and the minimap hides, and the entry is both saved and
			// reported.
			Assert.Equal(500, Save.actualTotalCash);
			Assert.False(entry.activeSelf);
			Assert.Equal(BarInside, Scene.Player.transform.position);
			Assert.True(door.transform.parent.Find("Interior").gameObject.activeSelf);
			GameObject fade = Get<GameObject>(Scene.UI, "m_FadeBG");
			Assert.True(fade.activeSelf);
			Assert.False(Active(Scene.UI, "m_MiniMap"));
			Assert.Equal(1, PlayerPrefs.GetInt("EnteredDanceBar"));
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, e => e.Name == "Dacen Bar Entered");

			Seconds(4f);
			// After 4 seconds the fade is gone and the player stands idle; 1.5 seconds more of
			// idling start the dance.
			Assert.False(fade.activeSelf);
			Assert.Equal(Pedestrian.cPedState.idle, Scene.PlayerPedestrian.pedState);
			Seconds(1.5f);
			Assert.Equal(Pedestrian.cPedState.dancing, Scene.PlayerPedestrian.pedState);
			Assert.Empty(Errors());
		}

		[Fact]
		public void DanceBarDoorTurnsAwayAPlayerShortOfCash()
		{
			Collider door = DanceBarDoor();
			// 999 is one short of the 1000 fee.
			Save.actualTotalCash = 999;
			UseDoor(door);
			DanceBarEntryUI entry = Get<GameObject>(Scene.UI, "m_DanceBarEntry").GetComponent<DanceBarEntryUI>();
			entry.OnOKClick();
			Assert.Equal(999, Save.actualTotalCash);
			Assert.False(Active(entry, "m_EntryPopUp"));
			Assert.True(Active(entry, "m_NotEnoughPopUp"));
			Assert.NotEqual(BarInside, Scene.Player.transform.position);
		}

		[Fact]
		public void DancersDanceAloneStopForThePlayerAndReturnWhenTheBarCloses()
		{
			Scene.DanceBar.ToggleBuilding(true);
			DanceBar bar = Scene.DanceBar.GetComponentInChildren<DanceBar>();
			Pedestrian dancer = bar.GetComponentInChildren<Pedestrian>();
			// The player stands 1.5 units from the dancer, but the dancer keeps dancing until the
			// player's trigger actually touches it.
			Scene.Player.transform.position = dancer.transform.position - new Vector3(0f, 0f, 1.5f);
			EngineHost.RunFrames(3);
			Assert.Equal(Pedestrian.cPedState.dancing, dancer.pedState);
			Assert.Equal("Dancing", dancer.actualAnimationName);
			// RandomDance is a blend value between 0 and 1.
			Assert.InRange(dancer.GetComponentInChildren<Animator>().GetFloat("RandomDance"), 0f, 1f);

			EngineHost.Send(Scene.Player, "OnTriggerStay", dancer.GetComponent<Collider>());
			EngineHost.RunFrames(3);
			Assert.True(dancer.isPlayerNearBy);
			Assert.Equal(Pedestrian.cPedState.idle, dancer.pedState);
			// Contact makes the dancer stop and return to the normal idle animation.
			Assert.Equal("vincent@idlenormal", dancer.actualAnimationName);

			dancer.Hit(dancer.transform.position, 5f, 1000f, false, false, false, false, "Rifle");
			bar.gameObject.SetActive(false);
			// Closing the bar revives the killed dancer.
			Assert.True(dancer.GetAlive());
		}

		[Fact]
		public void DanceBarVideoLetsThePlayerInWhenItEnds()
		{
			Scene.Input.GoToDanceBar();
			Seconds(1.5f);
			// With the default ad type the player is not yet inside after 1.5 seconds but is by
			// 2.5, and the button hides.
			Assert.NotEqual(BarInside, Scene.Player.transform.position);
			Seconds(1f);
			Assert.Equal(BarInside, Scene.Player.transform.position);
			Assert.False(Scene.Input.goToDanceBarButton.activeSelf);

			// Without a ready video, the IronSource branch neither shows one nor lets the player in.
			Scene.PlayerPedestrian.Respawn();
			// Respawn brings the player back out of the bar before the IronSource branch is tried.
			StreamVideo.Instance.adType = AdType.IronSource;
			Scene.Input.goToDanceBarButton.SetActive(true);
			Scene.Input.GoToDanceBar();
			Seconds(3f);
			Assert.True(Scene.Input.goToDanceBarButton.activeSelf);
			// The button stays and the player stays outside.
			Assert.NotEqual(BarInside, Scene.Player.transform.position);
		}

	}

	/// <summary>The same shops with a rewarded video ready.</summary>
	public class ShopTestsWithAds : ShopScene
	{
		public ShopTestsWithAds() : base(true) { }

		[Fact]
		public void ShortCashAtTheAmmoAndMealShopsOffersTheVideo()
		{
			Save.actualTotalCash = 100;
			Scene.Ammo.GetGrenadeAmmo(0);
			// With a video ready, short cash at either shop opens the video panel instead of
			// RateUs; the ammo panel is closed before the meal shop is tried.
			Assert.True(Scene.Ammo.videoAdPanel.activeSelf);
			Assert.False(Active(Scene.Ammo, "RateUsPanel"));
			Scene.Ammo.videoAdPanel.SetActive(false);

			Scene.Health.currentLife = 50f;
			Scene.Health.GetHealth(Meal.BURGER);
			Assert.True(Scene.Health.videoAdPanel.activeSelf);
			Assert.False(Active(Scene.Health, "RateUsPanel"));
			Assert.False(Active(Scene.Health, "FinalDealOnMeal"));
		}

		[Fact]
		public void ReviveBelow1000OffersTheVideoAndWatchingRespawns()
		{
			KillPlayer();
			MedPack medPack = MedPackPanel;
			Save.actualTotalCash = 600;
			medPack.CheckCash();
			Assert.True(Active(medPack, "m_WatchVideo"));
			Assert.False(Active(medPack, "m_RateUs"));

			int shown = IronSource.ShowRewardedVideoCount;
			medPack.OnWatchVidoClick();
			// The click requests exactly one video, and the player stays dead until it is watched
			// to the end.
			Assert.Equal(shown + 1, IronSource.ShowRewardedVideoCount);
			Assert.False(Scene.PlayerPedestrian.alive);
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.False(medPack.gameObject.activeSelf);
			Assert.True(Scene.PlayerPedestrian.alive);
			Assert.Equal(Scene.Hospital.position, Scene.Player.transform.position);
			// Watching to the end respawns the player at the hospital for free, leaving the 600
			// untouched.
			Assert.Equal(600, Save.actualTotalCash);

			RespawnIfAdAvailable choice = RespawnChoice();
			Assert.False(choice.medPackUI.activeSelf);
			// With a video ready, the respawn choice shows the video option instead of the med
			// pack.
			Assert.True(choice.videoUI.activeSelf);
		}

		[Fact]
		public void DanceBarIronSourceVideoLetsThePlayerIn()
		{
			StreamVideo.Instance.adType = AdType.IronSource;
			int shown = IronSource.ShowRewardedVideoCount;
			Scene.Input.GoToDanceBar();
			Assert.Equal(shown + 1, IronSource.ShowRewardedVideoCount);
			// The button stays up while the video plays; only its end lets the player in, hides
			// the button and records the entry.
			Assert.True(Scene.Input.goToDanceBarButton.activeSelf);
			IronSource.WatchRewardedVideoToTheEnd();
			Assert.Equal(BarInside, Scene.Player.transform.position);
			Assert.False(Scene.Input.goToDanceBarButton.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("EnteredDanceBar"));
		}
	}
}
