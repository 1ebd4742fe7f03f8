// The game scene, built in code as the engine would load it: the ground, the managers, the HUD and
// screens, the player and pedestrian prefabs with the children their scripts look up, a mission, a car,
// the dance bar, and the prefabs the managers instantiate. The example and the tests build their scenes
// through Build().
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using ZENVOVIK;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// Holds a handle to each object it builds, so callers and extraBuild can reach the managers,
	/// the UI and the prefabs without searching the hierarchy. Every public field is filled during
	/// Create, inside the scene load that Build starts.
	/// </summary>
	public class GameScene
	{
		/// <summary>
		/// The parent of every template that the managers copy. Create makes it inactive before any
		/// child is added, so in Unity the objects under it stay inactive in the hierarchy and
		/// their scripts do not wake until copies are made.
		/// </summary>
		public Transform Prefabs;
		public MainManager Main;
		public UIManager UI;
		public InputManager Input;
		public MissionManager Missions;
		public WeaponManager Weapons;
		public VehicleManager Vehicles;
		public PedestrianManager Pedestrians;
		public RaceCamera Camera;
		public Health Health;
		public WeaponM Ammo;
		public CrimeRate Crime;
		public SoundManager Sound;
		public SoundManagerA SoundA;
		public AnalyticsManager Analytics;
		public GunStore GunStore;
		public MissionUI MissionUI;
		public GenericMission Mission;
		public GenericVehicle Car;
		public Building DanceBar;
		public Transform PlayerSpawn, Hospital;
		/// <summary>
		/// The shared blast template made in CreateWeapons. The grenade, the missile and the
		/// player's time bomb all take it, so CreateWeapons must run before the player's
		/// PedestrianPrefab call in CreateManagers.
		/// </summary>
		Transform explosion;
		/// <summary>
		/// Looks the object up by name on every access. It returns null until an object with that
		/// exact name exists, and each read costs a scene search.
		/// </summary>
		public GameObject Player { get { return GameObject.Find("MainPedestrian"); } }
		/// <summary>
		/// Reads the static on Pedestrian, not a field of this scene, so it reflects whichever
		/// pedestrian that static currently holds.
		/// </summary>
		public Pedestrian PlayerPedestrian { get { return Pedestrian.MAIN_PEDESTRIAN; } }

		/// <summary>Builds the scene with fresh engine state and a save folder of its own, then runs its first frame.
		/// extraBuild, if given, adds objects to the scene as part of the same load (before any Awake).</summary>
		public static GameScene Build(string saveFolder, System.Action<GameScene> extraBuild = null)
		{
			// The reset, the environment variable and the cleared statics all happen before
			// BuildScene, so scripts that wake during the new load never see values left by an
			// earlier build.
			EngineHost.Reset();
			// The variable is process-wide, so scenes built one after another in the same process
			// see whichever folder was set last.
			System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			ConfigSaver.CONFIG_SAVER = null;
			// A chained assignment that clears both pause flags at once.
			SceneConnector.STORE_PAUSE = SceneConnector.SPECIAL_PAUSE = false;
			GameScene scene = new GameScene();
			// extraBuild runs after Create in the same callback, so it can read and change every
			// field that Create filled.
			EngineHost.BuildScene(() =>
			{
				scene.Create();
				if (extraBuild != null) extraBuild(scene);
			});
			// Build returns only after this frame has run, so the scene it hands back has already
			// been through one update.
			EngineHost.RunFrame();
			return scene;
		}

		/// <summary>
		/// The order matters. CreateUI comes before CreateManagers, which hangs panels on
		/// UI.transform and sets fields on UI. CreateManagers, through CreateWeapons, sets
		/// explosion before any pedestrian prefab is built. CreateDanceBar comes last and reuses
		/// PedestrianPrefab and Prefabs.
		/// </summary>
		void Create()
		{
			GameObject prefabs = Go("Prefabs");
			// Made inactive before children are added, so no template under it is ever active
			// during the load.
			prefabs.SetActive(false);
			Prefabs = prefabs.transform;

			PlayerSpawn = Go("PlayerSpawnPoint").transform;
			Hospital = Go("HospitalSpawnPoint").transform;
			// Only the hospital point is moved; PlayerSpawn stays at the origin.
			Hospital.position = new Vector3(10f, 0f, 10f);
			GameObject ground = Go("Ground", null, typeof(BoxCollider));
			ground.tag = "Ground";
			// The box is 1 unit thick and centred at y = -0.5, so it spans y from -1 to 0. Its top
			// face is the y = 0 plane that the spawn points and objects sit on.
			ground.GetComponent<BoxCollider>().size = new Vector3(4000f, 1f, 4000f);
			ground.transform.position = new Vector3(0f, -0.5f, 0f);

			CreateCamera();
			CreateUI();
			CreateInput();
			CreateManagers();
			CreateMissions();
			CreateVehicles();
			CreateDanceBar();
		}

		// ------------------------------------------------------------------ camera

		void CreateCamera()
		{
			// The "MainCamera" tag set on the next line lets lookups by that tag find this camera.
			GameObject cam = Go("RaceCamera", null, typeof(Camera), typeof(CameraShake), typeof(Grayscale));
			cam.tag = "MainCamera";
			Camera = cam.AddComponent<RaceCamera>();
			// The presets by index: 0 boat/animal, 2 rifle, 3 grenade, 4 bazooka, 5 on foot, 6 car, 8 air, 10 dead.
			System.Type presetType = typeof(RaceCamera).GetNestedType("CameraAttribute", System.Reflection.BindingFlags.NonPublic);
			// Eleven slots, so every index in the list above, up to 10 for the dead state, exists.
			// Slots without a named mode still get a full preset.
			System.Array presets = System.Array.CreateInstance(presetType, 11);
			for (int i = 0; i < presets.Length; i++)
			{
				// The true argument lets Activator use a non-public parameterless constructor.
				object preset = System.Activator.CreateInstance(presetType, true);
				// Indexes 0, 6 and 8 get the vehicle framing. For example, i = 6 gives heights 2
				// to 4 at distance 8, while i = 5 (on foot) gives 1.5 to 2.5 at distance 4.
				bool vehicle = i == 0 || i == 6 || i == 8;
				Set(preset, "minHeight", vehicle ? 2f : 1.5f);
				Set(preset, "maxHeight", vehicle ? 4f : 2.5f);
				Set(preset, "distance", vehicle ? 8f : 4f);
				Set(preset, "heightDamping", 2f);
				Set(preset, "rotationDamping", 3f);
				// Only indexes 2, 3 and 4 (rifle, grenade and bazooka) sit 0.7 to the side; every
				// other preset stays centred.
				Set(preset, "lateralDistance", i >= 2 && i <= 4 ? 0.7f : 0f);
				Set(preset, "nearClipPlane", 0.3f);
				presets.SetValue(preset, i);
			}
			// The array is assigned as a whole once every slot is filled, replacing whatever the
			// camera held.
			Set(Camera, "m_CameraAttribute", presets);
		}

		// ------------------------------------------------------------------ UIManager and its screens

		void CreateUI()
		{
			Transform canvas = Go("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
			UI = canvas.gameObject.AddComponent<UIManager>();
			// The trailing true, as on StoreBG below, marks panels that start active; panels built
			// without it start off.
			GameObject gameUI = Panel("GameUI", canvas, true);
			Set(UI, "m_GameUI", gameUI);
			GameObject fade = Panel("FadeBG", canvas);
			fade.AddComponent<CanvasGroup>();
			// A fade-out at factor 2 that disables itself when done. The CanvasGroup added just
			// before gives it an alpha to drive.
			FadeInOut fadeOut = fade.AddComponent<FadeInOut>();
			Set(fadeOut, "type", FadeType.FadeOut);
			Set(fadeOut, "m_FadeFactor", 2f);
			Set(fadeOut, "m_AutomaticDisable", true);
			Set(UI, "m_FadeBG", fade);
			Set(UI, "m_WastedBG", Panel("WastedBG", canvas));
			Set(UI, "m_MiniMap", Panel("MiniMap", canvas, true));
			Set(UI, "m_RateUs", Panel("RateUs", canvas));
			Set(UI, "m_WeaponCount", Label("WeaponCount", gameUI.transform));
			Set(UI, "m_CityDistructionPer", Label("CityDistructionPer", gameUI.transform));
			UI.hintButton = Panel("HintButton", gameUI.transform);
			UI.carhealth = Make<CarHealth>("CarHealth", canvas);
			Set(UI.carhealth, "healthSlider", Ui<Slider>("CarHealthSlider", UI.carhealth.transform));
			Set(UI.carhealth, "healthCanvas", UI.carhealth.gameObject);
			// The car health bar runs from 0 to 10, while the stamina bar below runs from 0 to
			// 100.
			Get<Slider>(UI.carhealth, "healthSlider").maxValue = 10f;
			Set(UI, "staminaBar", Ui<Slider>("StaminaBar", gameUI.transform));
			Get<Slider>(UI, "staminaBar").maxValue = 100f;
			Transform crimeBar = Go("CrimeBar", gameUI.transform, typeof(RectTransform)).transform;
			// Five star panels named Star0 to Star4, one for each of the five crimeRatio
			// thresholds set in CreateManagers.
			for (int i = 0; i < 5; i++) Panel("Star" + i, crimeBar);
			Set(UI, "crimeBar", crimeBar);

			BloodController blood = Ui<BloodController>("Blood", canvas);
			blood.gameObject.AddComponent<CanvasGroup>();
			Set(blood, "m_AlphaSpeed", 4f);
			// Deactivated only after the CanvasGroup and fade speed are in place, so the blood
			// overlay starts hidden but complete.
			blood.gameObject.SetActive(false);
			Set(UI, "m_BloodController", blood);

			// The cast holds because Panel's object carries a RectTransform; the popup's label and
			// tween are then hung on it.
			RectTransform cashPopUp = (RectTransform)Panel("CashRecieved", canvas).transform;
			Set(UI, "m_CashRecieved", cashPopUp);
			Set(UI, "m_CashRecievedAmount", Label("CashRecievedAmount", cashPopUp));
			Set(UI, "m_CashRecievedTween", cashPopUp.gameObject.AddComponent<EasyTween>());
			// When the cash tween plays its intro, UIManager.CashSuccesfullyRecieved is called.
			// The tween is fetched back through the field just set, so this line depends on the
			// line before it.
			Get<EasyTween>(UI, "m_CashRecievedTween").animationParts.IntroEvents.AddListener(UI.CashSuccesfullyRecieved);

			CreateMissionUI(canvas);
			CreateGunStore(canvas);
			CreateMedPack(canvas);
			CreateScreens(canvas);
		}

		void CreateMissionUI(Transform canvas)
		{
			MissionUI = Ui<MissionUI>("MissionUI", canvas);
			GameObject panel = Panel("MissionPanel", MissionUI.transform);
			// The header, summary and button labels all sit under this one panel, so hiding it
			// hides all three.
			Set(MissionUI, "m_Mission", panel);
			Set(MissionUI, "m_MissionHeader", Label("MissionHeader", panel.transform));
			Set(MissionUI, "m_MissionSummary", Label("MissionSummary", panel.transform));
			Set(MissionUI, "m_MissionButtonText", Label("MissionButtonText", panel.transform));
			GameObject info = Panel("MissionInfo", MissionUI.transform);
			// The info box's background, text and tween share one object.
			Set(MissionUI, "m_MissionInfoBG", info.AddComponent<RawImage>());
			Set(MissionUI, "m_MissionInfoText", Label("MissionInfoText", info.transform));
			Set(MissionUI, "m_MissionInfoTween", info.AddComponent<EasyTween>());
			Set(UI, "m_MissionUI", MissionUI);
		}

		void CreateGunStore(Transform canvas)
		{
			GunStore = Ui<GunStore>("GunStore", canvas);
			GunStore.gameObject.SetActive(false);
			Transform store = GunStore.transform;
			// Three store rows, WeaponUI_0 to WeaponUI_2, laid out by WeaponRow.
			WeaponUI[] rows = new WeaponUI[3];
			for (int i = 0; i < rows.Length; i++) rows[i] = WeaponRow("WeaponUI_" + i, store);
			Set(GunStore, "m_WeaponUI", rows);
			Set(GunStore, "m_NotEnoughCash", Panel("NotEnoughCash", store));
			Set(GunStore, "m_NotEnoughCashAudio", Clip("NotEnoughCash"));
			Set(GunStore, "m_CashText", Label("CashText", store));
			// The purchase-success view reuses the row layout and starts hidden. Its god-ray panel
			// is parented under it, so the ray shows only when the success row does.
			WeaponUI success = WeaponRow("GunPurchaseSuccess", store);
			success.gameObject.SetActive(false);
			Set(GunStore, "m_GunGodsRay", Panel("GunGodsRay", success.transform, true).transform);
			Set(GunStore, "m_GunPurchaseUI", success);
			Set(GunStore, "m_GodsRaySpeed", 30f);
			Set(GunStore, "m_CashGodsRay", Panel("CashGodsRay", store, true).transform);
			Set(UI, "m_GunStore", GunStore);
		}

		static WeaponUI WeaponRow(string name, Transform parent)
		{
			WeaponUI row = Ui<WeaponUI>(name, parent);
			row.gunName = Label("GunName", row.transform);
			row.gunPrice = Label("GunPrice", row.transform);
			row.gunImage = Ui<Image>("GunImage", row.transform);
			row.damageSlider = Ui<Slider>("Damage", row.transform);
			row.accuracySlider = Ui<Slider>("Accuracy", row.transform);
			// The damage and accuracy sliders both run from 0 to 100, the same range as the damage
			// and accuracy values given to the weapons in CreateWeapons.
			row.damageSlider.maxValue = row.accuracySlider.maxValue = 100f;
			row.buyText = Label("BuyText", row.transform);
			return row;
		}

		void CreateMedPack(Transform canvas)
		{
			MedPack med = Ui<MedPack>("BuyMedPack", canvas);
			// Hidden right after creation. UI only keeps its GameObject, so code that wants the
			// MedPack component must fetch it from that object.
			med.gameObject.SetActive(false);
			Set(med, "m_NotEnoughMoney", Panel("NotEnoughMoney", med.transform));
			Set(med, "m_RateUs", Panel("MedRateUs", med.transform));
			Set(med, "m_WatchVideo", Panel("WatchVideo", med.transform));
			Set(med, "m_Cash", Label("MedCash", med.transform));
			Set(UI, "m_MedPack", med.gameObject);
		}

		void CreateScreens(Transform canvas)
		{
			IAPScreen inApp = Ui<IAPScreen>("InApp", canvas);
			// The in-app screen and its success popup both start hidden. The popup is wired into
			// both the screen and UI, so either one can show it.
			inApp.gameObject.SetActive(false);
			Set(UI, "m_InApp", inApp.gameObject);
			PurchaseSuccess success = Ui<PurchaseSuccess>("PurchaseSuccess", canvas);
			success.gameObject.SetActive(false);
			Set(success, "m_CashGodsRay", Panel("GodsRay", success.transform, true).transform);
			Set(success, "m_GodsRaySpeed", 30f);
			Set(success, "m_OldCashText", Label("OldCash", success.transform));
			Set(success, "m_NewCashText", Label("NewCash", success.transform));
			Set(success, "m_TotalCashText", Label("TotalCash", success.transform));
			Set(success, "m_RecievedCashText", Label("RecievedCash", success.transform));
			Set(inApp, "m_PurchaseSuccess", success);
			Set(UI, "m_PurchaseSuccess", success.gameObject);
			DanceBarEntryUI danceEntry = Ui<DanceBarEntryUI>("DanceBarEntry", canvas);
			danceEntry.gameObject.SetActive(false);
			Set(danceEntry, "m_EntryPopUp", Panel("EntryPopUp", danceEntry.transform, true));
			Set(danceEntry, "m_NotEnoughPopUp", Panel("NotEnoughPopUp", danceEntry.transform));
			Set(UI, "m_DanceBarEntry", danceEntry.gameObject);
			PauseScreen pause = Ui<PauseScreen>("PauseScreen", canvas);
			pause.gameObject.SetActive(false);
			// Two sliders declared in one statement, both children of the pause screen.
			Slider sensitivity = Ui<Slider>("Sensitivity", pause.transform), vibration = Ui<Slider>("Vibration", pause.transform);
			// Each listener drops the slider value v and calls a method that takes no argument, so
			// the screen reads the value some other way.
			sensitivity.onValueChanged.AddListener(v => pause.OnSensitivityChange());
			vibration.onValueChanged.AddListener(v => pause.ToggleVibrationSetting());
			Set(pause, "m_SensitivitySlider", sensitivity);
			Set(pause, "m_VibrationSlider", vibration);
		}

		// ------------------------------------------------------------------ InputManager and the HUD

		void CreateInput()
		{
			Transform hud = Go("InputManager", null, typeof(RectTransform)).transform;
			// Six control groups, one per kind of thing the player can control, all starting
			// active under the HUD root.
			foreach (string group in new[] { "CarButtons", "AirButtons", "WaterButtons", "HumanButtons", "AnimalButtons", "CycleButtons" })
				Panel(group, hud, true);
			foreach (string button in new[] { "Joystick", "Crosshair", "ShootButton", "ChangeWeapon", "LightSirenButton" })
				Panel(button, hud, true);
			// The touch area under "Joystick": it places the pad where the finger lands and fades it in and out.
			GameObject joystick = hud.Find("Joystick").gameObject;
			CanvasGroup joystickGroup = joystick.AddComponent<CanvasGroup>();
			RectTransform pad = Ui<RectTransform>("JoystickBG", joystick.transform);
			// A position rather than an anchored offset, so the pad starts 150 units from the
			// origin on both axes until the area moves it.
			pad.position = new Vector3(150f, 150f, 0f);
			JoystickArea area = joystick.AddComponent<JoystickArea>();
			Set(area, "m_JoystickCanvas", joystickGroup);
			Set(area, "m_JoystickBG", pad);
			Set(area, "m_MobileJoystick", Ui<Joystick>("JoystickHandle", pad));
			Set(area, "m_AlphaSpeed", 4f);
			Ui<RawImage>("PadBG", hud);
			Label("TotalCashText", hud);
			Ui<Slider>("HealthSlider", hud).maxValue = 100f;

			Transform pause = Panel("PauseBG", hud).transform;
			// The inner Panel call builds WeaponButton_i under PauseBG, and the outer one puts a
			// "Locked" child under it, for i from 1 to 3. Several objects share the name "Locked",
			// so finding one by name needs its parent first.
			for (int i = 1; i <= 3; i++) Panel("Locked", Panel("WeaponButton_" + i, pause, true).transform, true);
			Panel("UnlockButton", pause, true);
			Panel("Weapon_selector", pause, true).AddComponent<CartoonImage2D>();
			// The label names, spelling included, are the ones looked up elsewhere; a changed
			// string would not be found.
			foreach (string n in new[] { "SeletecWeaponNameText", "SeletecWeaponDescriptionText", "SeletecWeaponPrice", "PauseInformationText" }) Label(n, pause);

			// Active: the store buttons cache their images in Start, before UpdateStoreMode fades them.
			Transform store = Panel("StoreBG", hud, true).transform;
			Transform properties = Panel("Properties", store, true).transform;
			for (int i = 1; i <= 3; i++)
			{
				GenericProperty property = Ui<GenericProperty>("PropertyButton_" + i, properties);
				property.fullName = "Property " + i;
				Set(property, "m_DescriptionText", "A place of your own");
				// The prices go 1000, 2000 and 3000 for buttons 1 to 3.
				property.price = 1000 * i;
				property.gameObject.AddComponent<Image>();
				Panel("Locked", property.transform, true);
			}
			// Each of the four store buttons gets an Image and then an ImageExtended on the same
			// object.
			foreach (string n in new[] { "CustomOutfitButton", "DatingButton", "PropertiesButton", "CarsButton" }) Ui<Image>(n, store).gameObject.AddComponent<ImageExtended>();
			Panel("StoreUnlockButton", store, true);
			Panel("Store_selector", store, true).AddComponent<CartoonImage2D>();
			foreach (string n in new[] { "SeletecStoreNameText", "SeletecStoreDescriptionText", "SeletecStorePrice", "StoreInformationText", "SelectedOutfitText" }) Label(n, store);
			OutfitManager outfits = Make<OutfitManager>("OutfitManager");
			// Starts a fresh list and fills four named materials, so the outfit indexes run from 0
			// (Generic) to 3 (Commando).
			outfits.outfitMaterialList = new List<Material>();
			foreach (string n in new[] { "Generic", "Yakuza", "Drake", "Commando" }) outfits.outfitMaterialList.Add(new Material { name = n });

			InteractiveButton interactive = Ui<InteractiveButton>("InteractiveButton", hud);
			Set(interactive, "m_ButtonRotate", Panel("ButtonRotate", interactive.transform, true).transform);
			GameObject[] subButtons = new GameObject[7];
			// The object names run from SubButtons_1 to SubButtons_7, while the array indexes run
			// from 0 to 6.
			for (int i = 0; i < subButtons.Length; i++) subButtons[i] = Panel("SubButtons_" + (i + 1), interactive.transform);
			Set(interactive, "m_SubInteractiveButtons", subButtons);
			// MiddleFinger and TimeBomb both live on SubButtons_1 (index 0), and DanceRequest
			// lives on SubButtons_2 (index 1).
			Set(interactive, "m_VehicleMiddleFinger", Panel("MiddleFinger", subButtons[0].transform, true));
			Set(interactive, "m_VehicleTimeBomb", Panel("TimeBomb", subButtons[0].transform, true));
			Set(interactive, "m_DanceBar", Panel("DanceRequest", subButtons[1].transform, true));
			// The button is switched off only after all its children and fields are set.
			interactive.gameObject.SetActive(false);

			// Added last, so its fields can point to a button that is already complete.
			Input = hud.gameObject.AddComponent<InputManager>();
			Set(Input, "m_InteractiveButton", interactive);
			Input.goToDanceBarButton = Panel("GoToDanceBar", hud, true);
		}

		// ------------------------------------------------------------------ managers

		void CreateManagers()
		{
			GameObject main = Go("MainManager");
			// CrimeRate spawns police at the children of its object's first child, beyond minDistToSpawn (100) from the player.
			Transform policeSpawns = Go("PoliceSpawnPoints", main.transform).transform;
			// Places the four points at (80,0,80), (-80,0,80), (80,0,-80) and (-80,0,-80). Each is
			// about 113 from the origin, beyond the 100 spawn limit for a player standing at the
			// origin. Since the children of main's first child are read, this object must stay the
			// first child made under main.
			for (int i = 0; i < 4; i++) Go("PoliceSpawn_" + i, policeSpawns).transform.position = new Vector3(80f * (i % 2 == 0 ? 1 : -1), 0f, 80f * (i < 2 ? 1 : -1));
			Health = main.AddComponent<Health>();
			// Panels for the manager are parented on the canvas, where UIManager lives, not on
			// main.
			Health.MealChartPanel = Panel("MealChartPanel", UI.transform);
			Health.videoAdPanel = Panel("VideoAdPanel", UI.transform);
			// The video-ad panel gets a VideoAd with a cash label. Ammo shares this same panel
			// further down.
			Set(Health.videoAdPanel.AddComponent<VideoAd>(), "m_Cash", Label("VideoCash", Health.videoAdPanel.transform));
			Health.alive = true;
			Set(Health, "closeButton", Panel("CloseButton", Health.MealChartPanel.transform, true));
			Set(Health, "FinalDealOnMeal", Panel("FinalDealOnMeal", Health.MealChartPanel.transform));
			Set(Health, "RateUsPanel", Panel("MealRateUs", UI.transform));
			// The sprites, the properties and the buttons are three collections of six entries,
			// matched by index 0 to 5.
			Health.mealSprite = new Sprite[6];
			for (int i = 0; i < 6; i++) Health.mealSprite[i] = Sprite("Meal" + i);
			Health._buttonValue = new List<ButtonValue>();
			Health.m_mealChartPropertise = new mealChartPropertise[6];
			for (int i = 0; i < 6; i++)
			{
				Health.m_mealChartPropertise[i] = new mealChartPropertise();
				ButtonValue button = Ui<ButtonValue>("Meal_" + i, Health.MealChartPanel.transform);
				button.meal1.mealImage = Ui<Image>("Image", button.transform);
				button.meal1.mealPrice = Label("Price", button.transform);
				button.meal1.mealName = Label("Name", button.transform);
				button.meal1.mealCalorie = Label("Calorie", button.transform);
				Health._buttonValue.Add(button);
			}

			Ammo = main.AddComponent<WeaponM>();
			Ammo.grenadeCartPanel = Panel("GrenadeCart", UI.transform);
			Ammo.bazookaCartPanel = Panel("BazookaCart", UI.transform);
			// The grenade cart sells 5 at 500 and the bazooka cart sells 3 at 800. Each button
			// lives in its own cart panel.
			CartButton("GrenadeCart_1", Ammo.grenadeCartPanel.transform, 500, 5, "Grenade");
			CartButton("BazookaCart_1", Ammo.bazookaCartPanel.transform, 800, 3, "Bazooka");
			Set(Ammo, "weaponBuyConfermationPanel", Panel("WeaponBuyConfirmation", UI.transform));
			Set(Ammo, "RateUsPanel", Panel("AmmoRateUs", UI.transform));
			Ammo.videoAdPanel = Health.videoAdPanel;

			Sound = Make<SoundManager>("SoundManager");
			Set(Sound, "m_PopUpAudio", Clip("PopUp"));
			Set(Sound, "m_AmmoFillAudio", Clip("AmmoFill"));
			Sound.gameObject.AddComponent<AudioSource>();
			SoundA = main.AddComponent<SoundManagerA>();
			SoundA.m_soundManager = Sound;
			SoundA.BuildingDestructinSource = Sound("BuildingDestruction", main.transform);
			// The building effects transform is the same object as the destruction source, so
			// moving one moves the other.
			SoundA.BuildingSoundFxSource = SoundA.BuildingDestructinSource.transform;
			SoundA.CarSource = Sound("CarHit", main.transform);
			SoundA.FoodFeedSoundSource = Sound("FoodFeed", main.transform);
			SoundA.AmmoSoundSource = Sound("AmmoSound", main.transform);
			SoundA.clickAudioClip = Clip("Click");
			Set(SoundA, "CarHitAudioClip", Clips("CarHit", 2));

			Crime = main.AddComponent<CrimeRate>();
			// Crime in parts per thousand of 10000: 1000 cash shows one star and calls one police car.
			Set(Crime, "maxCrime", 10000);
			Set(Crime, "minCrime", 100);
			Set(Crime, "crimeRatio", new[] { 100, 250, 500, 750, 1000 });
			Set(Crime, "playerLostDistance", 300f);
			// Builds the police template under Prefabs. It stays inactive there until CrimeRate
			// makes copies.
			Set(Crime, "policeCarPrefab", PoliceCarPrefab());
			Set(UI, "crimeRate", Crime);

			// Added after Health, WeaponM, SoundManagerA and CrimeRate exist on the same object,
			// and given direct references to them.
			Main = main.AddComponent<MainManager>();
			Main.mainHealth = Health;
			Main.weaponM = Ammo;
			Main.soundManager = SoundA;
			Main.crimeRate = Crime;
			Set(Main, "m_HospitalSpawnPoint", Hospital);

			Analytics = Make<AnalyticsManager>("AnalyticsManager");
			// Created for its side effects only; no field keeps it.
			Make<StreamVideo>("StreamVideo");

			// Must run before the PedestrianPrefab calls below, which hand the explosion template
			// to the player's time bomb.
			CreateWeapons();

			Pedestrians = Make<PedestrianManager>("PedestrianManager");
			// A one-element array holding the player template. With ai false its bones carry the
			// "mixamorig:" prefix.
			Set(Pedestrians, "m_PlayerPed", new[] { PedestrianPrefab("Player", false) });
			Set(Pedestrians, "m_PlayerSpawnPoint", PlayerSpawn);
			Pedestrians.pedestrianPrefabList.Add(PedestrianPrefab("Pedestrian_male", true));
			Pedestrians.maleScreamAudioList.Add(Clip("MaleScream"));
			Pedestrians.femaleScreamAudioList.Add(Clip("FemaleScream"));
			Make<PedestrianSpawner>("PedestrianSpawner").transform.position = new Vector3(5f, 0f, 5f);
		}

		/// <summary>
		/// Fills the cart properties object that the fresh button already holds, instead of
		/// replacing it.
		/// </summary>
		static void CartButton(string name, Transform panel, int price, int count, string weapon)
		{
			WeaponCartBtn button = Ui<WeaponCartBtn>(name, panel);
			weaponCartBttnPropertise cart = button.m_CartPropertise;
			cart.WeaponImage = Ui<Image>("Image", button.transform);
			cart.WeaponSprite = Sprite(weapon);
			cart.WeaponPriceTextField = Label("Price", button.transform);
			cart.WeaponQuantity = Label("Quantity", button.transform);
			cart.WeaponPrice = price;
			cart.AmmoCount = count;
			cart.WeaponName = weapon;
		}

		void CreateWeapons()
		{
			Weapons = Make<WeaponManager>("WeaponManager");
			Weapons.gunImage = Ui<Image>("GunImage", UI.transform);
			Weapons.handSprite = Sprite("Hand");

			// The blast that the missile, the grenade and the time bomb spawn, recycled when it has played.
			DisableObject blast = Make<DisableObject>("Explosion", Prefabs);
			Set(blast, "m_DisableTime", 2f);
			Set(blast, "m_Recylce", true);
			explosion = blast.transform;

			GameObject weapons = Go("Weapons", Prefabs);
			// The rifle costs 0, has damage 40 and accuracy 70, and overrides Weapon's default of
			// 1 between shots with 8.
			GenericWeapon rifle = Weapon<GenericWeapon>("Rifle", weapons.transform, WeaponType.Rifle, 0, 40f, 70f);
			rifle.timeBetweenShoots = 8f;
			rifle.numberOfBullesPerShoot = 1;
			// Thrown explosive: the copy flies off the launch zone and blows up when its fuse runs out or it hits something.
			HeavyWeapon grenade = Weapon<HeavyWeapon>("Grenade", weapons.transform, WeaponType.Grenade, 1500, 90f, 40f);
			// The template's body is kinematic and its collider and trail are off. The copy that
			// flies is the one that turns them on, per the comment above.
			grenade.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			grenade.gameObject.AddComponent<SphereCollider>().enabled = false;
			grenade.gameObject.AddComponent<TrailRenderer>().enabled = false;
			Set(grenade, "m_Explosion", explosion);
			Set(grenade, "m_DestroyTime", 3f);
			Set(grenade, "m_ExplosionRadius", 5f);
			// The bazooka has price 3000, damage 100 and accuracy 60. No reference is kept, since
			// it lives under the weapons container.
			Weapon<GenericWeapon>("Bazooka", weapons.transform, WeaponType.Bazooka, 3000, 100f, 60f);
			// The whole container is the prefab, so the three weapons are copied together as its
			// children.
			Weapons.weaponsPrefab = weapons;

			GameObject fist = Go("ManualWeapon", Prefabs, typeof(SphereCollider), typeof(Rigidbody));
			// The fist is a trigger sphere, so it reports overlaps to PedestrianKiller instead of
			// pushing bodies.
			fist.GetComponent<Collider>().isTrigger = true;
			fist.AddComponent<PedestrianKiller>();
			Weapons.ManualWeaponPrefab = fist;

			GameObject bullet = Go("GenericBullet", Prefabs);
			bullet.AddComponent<GenericPhyBullet>();
			Weapons.genericBullet = bullet;
			Weapons.shootLightPrefab = Go("ShootLight", Prefabs, typeof(Light));

			GameObject missile = Go("BazookaMissile", Prefabs, typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer));
			Weapons.bazookaMissile = missile.AddComponent<BazookaMissile>();
			// The missile and the grenade share the same blast template, 3 second lifetime and 5
			// radius.
			Set(Weapons.bazookaMissile, "m_Explosion", explosion);
			Set(Weapons.bazookaMissile, "m_DestroyTime", 3f);
			Set(Weapons.bazookaMissile, "m_ExplosionRadius", 5f);
		}

		/// <summary>
		/// The constraint lets one helper build both the plain weapon and HeavyWeapon; HeavyWeapon
		/// must derive from GenericWeapon for that.
		/// </summary>
		T Weapon<T>(string name, Transform parent, WeaponType type, int price, float damage, float accuracy) where T : GenericWeapon
		{
			T weapon = Make<T>(name, parent);
			weapon.type = type;
			weapon.gunName = name;
			weapon.price = price;
			weapon.damage = damage;
			weapon.accuracy = accuracy;
			weapon.gunSprite = Sprite(name);
			// Defaults that callers may overwrite afterwards, as the rifle does with
			// timeBetweenShoots.
			weapon.timeBetweenShoots = 1f;
			weapon.numberOfBullesPerShoot = 1;
			// LaunchZone sits half a unit ahead on the weapon's local z axis, where its shots
			// start.
			Go("LaunchZone", weapon.transform).transform.localPosition = new Vector3(0f, 0f, 0.5f);
			weapon.gameObject.AddComponent<AudioSource>();
			// Turned off, so a weapon under the container shows only when it is switched on.
			weapon.gameObject.SetActive(false);
			return weapon;
		}

		/// <summary>A pedestrian prefab with the body parts, sounds and hit boxes its scripts look up.</summary>
		Pedestrian PedestrianPrefab(string name, bool ai)
		{
			// The AI bones are named plainly ("Hips") and the player's carry a prefix
			// ("mixamorig:Hips"), so each kind's lookups find its own names.
			string bone = ai ? "" : "mixamorig:";
			// Every template lands under Prefabs, even ones like the dancers that are later moved
			// elsewhere.
			GameObject root = Go(name, Prefabs, typeof(Rigidbody), typeof(SphereCollider), typeof(NavMeshAgent), typeof(AudioSource));
			root.tag = ai ? "HumanArea" : "Player";
			root.GetComponent<SphereCollider>().center = new Vector3(0f, 1f, 0f); // the body, where the player's interaction ray meets it
			root.AddComponent<SmoothMouseLook>();
			Transform pedBase = Go("PedBase", root.transform, typeof(Animator)).transform;
			pedBase.gameObject.AddComponent<PedestrianAnimator>();
			// The bones form Hips, then Spine1, then Spine2 with both hands under it. RightLeg
			// hangs directly under Hips.
			Transform hips = Go(bone + "Hips", pedBase, typeof(Rigidbody)).transform;
			// The player's hips, and the hitboxes under them, around the start of his ground and interaction rays, which so meet only the world.
			if (!ai) hips.localPosition = new Vector3(0f, 1f, 0f);
			Transform spine1 = Go(bone + "Spine1", hips).transform;
			Transform spine2 = Go(bone + "Spine2", spine1).transform;
			Go(bone + "LeftHand", spine2);
			Transform rightHand = Go(bone + "RightHand", spine2).transform;
			// The leg is a trigger hitbox whose PedestrianKiller deals the kick.
			GameObject leg = Go(bone + "RightLeg", hips, typeof(SphereCollider), typeof(Rigidbody));
			leg.GetComponent<Collider>().isTrigger = true;
			PedestrianKiller kick = leg.AddComponent<PedestrianKiller>();
			kick.damage = ai ? 75f : 10f; // as GetBasics sets up the hitboxes it makes
			kick.damageRandomSplitter = 3f;
			kick.speed = 2f;
			kick.weAreAI = ai;
			// This "Weapons" holder is under the spine. It is separate from the "Weapons" template
			// container under Prefabs.
			Go("Weapons", spine2);
			Go("WaterSplash", root.transform);
			Transform ray = Go("InteractionRaycast", root.transform).transform;
			// The interaction ray starts 1 up and 0.3 forward of the root, the same height as the
			// body collider's centre.
			ray.localPosition = new Vector3(0f, 1f, 0.3f);

			PedestrianSound sound = root.AddComponent<PedestrianSound>();
			Set(sound, "m_FootStepAudioSource", Make<AudioSource>("FootSteps", root.transform));
			Set(sound, "m_InteractionAudioSource", Make<AudioSource>("Interaction", root.transform));
			// Each of the eight clip fields is filled by Clips under its own field name.
			foreach (string clips in new[] { "m_FootstepSounds", "m_FallFromBuilding", "m_StealingCar", "m_KilledPedestrian", "m_AbusePedestrian", "m_ProvokePedestrian", "m_RandomAudios", "m_PlayerNearBy" })
				Set(sound, clips, Clips(clips, 2));
			Set(sound, "m_TriggerEnter", Clip("TriggerEnter"));
			Set(sound, "m_TriggerExit", Clip("TriggerExit"));
			Set(sound, "m_RandomAudioTime", 20f);
			Set(sound, "m_WalkStepInterval", 1f);
			Set(sound, "m_RunStepInterval", 2f);

			Pedestrian pedestrian = root.AddComponent<Pedestrian>();
			pedestrian.weAreAI = ai;
			pedestrian.mainFocus = Go("MainFocus", root.transform).transform;
			pedestrian.mainFocusNormal = Go("MainFocusNormal", root.transform).transform;
			// The normal focus is at head height. The shooting focus below is at the same height,
			// shifted 0.5 to the side.
			pedestrian.mainFocusNormal.localPosition = new Vector3(0f, 1.6f, 0f);
			pedestrian.mainFocusShooting = Go("MainFocusShooting", root.transform).transform;
			pedestrian.mainFocusShooting.localPosition = new Vector3(0.5f, 1.6f, 0f);
			pedestrian.icon = Go("Icon", root.transform);
			pedestrian.icon.SetActive(false);
			pedestrian.life = 100f;
			pedestrian.resistance = 1f;
			pedestrian.AICanShoot = false;
			Set(pedestrian, "m_InteractionRaycast", ray);
			Set(pedestrian, "m_InteractionRaycastDistance", 3f);
			Set(pedestrian, "m_LookRotationSpeed", 5f);
			// Each call makes its own BloodDrop under Prefabs. The four calls (player, male
			// pedestrian and two dancers) leave four of them.
			Set(pedestrian, "m_Blood", Go("BloodDrop", Prefabs, typeof(Blood)).transform);
			GameObject bat = Go("BaseBallBat", spine2, typeof(BoxCollider));
			bat.GetComponent<Collider>().isTrigger = true;
			PedestrianKiller batKiller = bat.AddComponent<PedestrianKiller>();
			// The bat is marked as a hand weapon, unlike the leg hitbox, and keeps the default
			// damage because none is set here.
			batKiller.handWeapon = true;
			batKiller.speed = 2f;
			Set(pedestrian, "m_BaseBallBat", bat);
			pedestrian.visualType = Pedestrian.cVisualType.male;
			// Only the player gets camera mounts and a time bomb.
			if (!ai)
			{
				CameraMounts(pedestrian, 1.6f, 0.3f);
				PlayerTimerBomb(pedBase.GetComponent<PedestrianAnimator>(), rightHand);
			}
			return pedestrian;
		}

		/// <summary>The mounts RaceCamera parents the camera to in its attached modes (frontal, interior, wheel, inverse frontal).</summary>
		static void CameraMounts(GenericControllable owner, float height, float front)
		{
			// Given height h and front f, the mounts sit at (0,h,f), (0,h,0), (1,0.5,f) and
			// (0,h,f+3), the last turned 180°. The car (1.5, 2.5) gets frontal (0,1.5,2.5) and
			// inverse (0,1.5,5.5); the player (1.6, 0.3) gets frontal (0,1.6,0.3).
			owner.FrontalCameraTransform = Go("FrontalCamera", owner.transform).transform;
			owner.FrontalCameraTransform.localPosition = new Vector3(0f, height, front);
			owner.InteriorCameraTransform = Go("InteriorCamera", owner.transform).transform;
			owner.InteriorCameraTransform.localPosition = new Vector3(0f, height, 0f);
			owner.WheelCameraTransform = Go("WheelCamera", owner.transform).transform;
			owner.WheelCameraTransform.localPosition = new Vector3(1f, 0.5f, front);
			owner.InverseFrontalCameraTransform = Go("InverseFrontalCamera", owner.transform).transform;
			owner.InverseFrontalCameraTransform.localPosition = new Vector3(0f, height, front + 3f);
			owner.InverseFrontalCameraTransform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		/// <summary>The time bomb in the player's right hand, off until the plant animation shows it; its ray looks ahead at car height.</summary>
		void PlayerTimerBomb(PedestrianAnimator events, Transform hand)
		{
			// The bomb object is a child of the right hand, so it moves with the hand once it is
			// active.
			TimerBomb bomb = Go("TimerBomb", hand, typeof(AudioSource)).AddComponent<TimerBomb>();
			// events is on PedBase, so its parent is the pedestrian root. The ray therefore hangs
			// from the body at 0.5 up and 0.3 ahead, not from the hand.
			Transform ray = Go("BombRay", events.transform.parent).transform;
			ray.localPosition = new Vector3(0f, 0.5f, 0.3f);
			Set(bomb, "m_RayTransform", new[] { ray });
			Set(bomb, "m_Explosion", explosion);
			Set(bomb, "m_BombTriggerTime", 5f);
			Set(bomb, "m_ExplosionRadius", 3f);
			Set(bomb, "m_FixingTimeBombAudioClip", Clip("Fixing"));
			Set(bomb, "m_TimeBombTimerAudioClip", Clip("Countdown"));
			// Deactivated only after every field is set.
			bomb.gameObject.SetActive(false);
			// The animator holds the bomb so that its events can turn it on.
			Set(events, "m_TimerBomb", bomb);
		}

		/// <summary>A police car with what CarMotor and CrimeRate look up: the parked obstacle on child 0, the door,
		/// the officer as child 2 (its agent and collider off until it leaves the car), its way out, and the siren flares.</summary>
		GameObject PoliceCarPrefab()
		{
			GameObject car = Go("PoliceCar", Prefabs, typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider));
			car.tag = "PoliceCar";
			// Sets the speed of the car's agent.
			car.GetComponent<NavMeshAgent>().speed = 12f;
			// Body is created first so that it is child 0 of the car. Door and Officer follow as
			// children 1 and 2, so reordering these Go calls changes the indexes that are looked
			// up.
			Go("Body", car.transform, typeof(NavMeshObstacle)).GetComponent<NavMeshObstacle>().enabled = false;
			Transform door = Go("Door", car.transform).transform;
			GameObject officer = Go("Officer", car.transform, typeof(NavMeshAgent), typeof(Animator), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
			officer.tag = "PoliceAI";
			officer.GetComponent<NavMeshAgent>().enabled = false;
			// The officer stops 8 units from its target.
			officer.GetComponent<NavMeshAgent>().stoppingDistance = 8f;
			officer.GetComponent<Collider>().enabled = false;
			// The officer's body and hips are kinematic, so physics does not move them while the
			// officer rides in the car.
			officer.GetComponent<Rigidbody>().isKinematic = true;
			Go("Hips", officer.transform, typeof(Rigidbody)).GetComponent<Rigidbody>().isKinematic = true;
			Animator animator = officer.GetComponent<Animator>();
			animator.AddTransition("DrivingMode", 1, "OutLeft_Car");
			Transform carOut = Go("CarOutPosition", car.transform).transform;
			// The officer's way out is 2.5 units to the car's left.
			carOut.localPosition = new Vector3(-2.5f, 0f, 0f);
			EnemyController enemy = officer.AddComponent<EnemyController>();
			Set(enemy, "m_Animator", animator);
			Set(enemy, "carOutPosition", carOut);
			Set(enemy, "shootingPosition", Go("ShootingPosition", officer.transform).transform);
			Set(enemy, "gunFireAudioSource", Sound("GunFire", officer.transform));
			CarMotor motor = car.AddComponent<CarMotor>();
			Set(motor, "carDoor", door);
			// The police car keeps 10 from the player and never drops below speed 5.
			motor.policeCarData.policeDistanceFromPlayer = 10f;
			motor.policeCarData.carMinimumSpeed = 5f;
			foreach (string side in new[] { "leftLight", "rightLight" })
			{
				// Read from the motor and filled in place. Each side gets a LensFlare child of the
				// car named after that side.
				LensFlareAnim flare = Get<LensFlareAnim>(motor, side);
				flare.lensFlare = Make<LensFlare>(side, car.transform);
				flare.lensFlareBrightness = 1f;
				flare.fadeSpeed = 1f;
			}
			return car;
		}

		// ------------------------------------------------------------------ missions

		void CreateMissions()
		{
			GameObject manager = Go("MissionManager");
			foreach (string n in new[] { "MissionStarted", "MissionCompleted", "GetMoneySound", "SwimSound", "JetpackSound" })
				Sound(n, manager.transform);
			Missions = manager.AddComponent<MissionManager>();
			// The minimap indicator template lives under Prefabs with a mesh and text.
			Missions.GenericMiniMapIndicatorPrefab = Go("MissionIndicator", Prefabs, typeof(MeshRenderer), typeof(TextMesh));

			// A live trigger at the scene root rather than a template, placed 20 units ahead along
			// z.
			GameObject trigger = Go("Mission_1", null, typeof(BoxCollider), typeof(MeshRenderer));
			Go("MissionBase", trigger.transform);
			trigger.GetComponent<Collider>().isTrigger = true;
			trigger.transform.position = new Vector3(0f, 0f, 20f);
			Mission = trigger.AddComponent<GenericSimpleStoryMission>();
			Mission.index = 1;
			// Mission 1 pays 1000. Its text lists hold one description and one summary.
			Mission.missionPayment = 1000;
			Set(Mission, "descriptionTextList", new List<string> { "Meet the boss's driver." });
			Set(Mission, "summaryTextList", new List<string> { "Well done." });
		}

		// ------------------------------------------------------------------ vehicles

		void CreateVehicles()
		{
			Vehicles = Make<VehicleManager>("VehicleManager");
			// The parked car: the root's box is the "VehicleArea" trigger the player stands in to use it (and the tag
			// police read on the car he drives); the child "Body" is the solid collider tagged "Vehicle".
			GameObject car = Go("Car", null, typeof(Rigidbody), typeof(BoxCollider), typeof(AIDriver), typeof(ObjectKiller));
			car.tag = "VehicleArea";
			car.transform.position = new Vector3(3f, 0f, 0f);
			BoxCollider area = car.GetComponent<BoxCollider>();
			area.isTrigger = true;
			// The trigger box is 5×4×7 around the car's origin at (3,0,0), larger than the 2×1.5×4
			// body, so the player enters the area before touching the body.
			area.size = new Vector3(5f, 4f, 7f);
			GameObject body = Go("Body", car.transform, typeof(BoxCollider));
			body.tag = "Vehicle";
			// Raised 0.75 so that the 1.5 tall body spans y from 0 to 1.5, resting on the ground
			// plane.
			body.transform.localPosition = new Vector3(0f, 0.75f, 0f);
			body.GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
			// The four named points are made first and then placed by Find, so their names must
			// match this list.
			foreach (string part in new[] { "Door", "OpenDoorPosition", "SitPosition", "LeavePosition" }) Go(part, car.transform);
			car.transform.Find("Door").localPosition = new Vector3(-1f, 0.75f, 0.5f);
			car.transform.Find("OpenDoorPosition").localPosition = new Vector3(-1.5f, 0f, 0.5f);
			car.transform.Find("SitPosition").localPosition = new Vector3(-0.4f, 0.5f, 0f);
			// Every point is on the car's -x side. The leave point at local -2.5 is at world
			// (0.5,0,0).
			car.transform.Find("LeavePosition").localPosition = new Vector3(-2.5f, 0f, 0f);
			Car = car.AddComponent<GenericVehicle>();
			Car.controllableType = GenericControllable.cControllableType.car;
			CameraMounts(Car, 1.5f, 2.5f);
		}

		// ------------------------------------------------------------------ the dance bar

		/// <summary>The dance bar the HUD's GoToDanceBar button leads to: a Building tagged "DanceBar" with its door and exit
		/// triggers and its enter and exit points, and the interior, off until entered, where the DanceBar's dancers are.</summary>
		void CreateDanceBar()
		{
			GameObject root = Go("DanceBarBuilding");
			root.tag = "DanceBar";
			root.transform.position = new Vector3(0f, 0f, -30f);
			DanceBar = root.AddComponent<Building>();
			Set(DanceBar, "m_BuildingType", InteractionButtonType.DanceBar);
			GameObject interior = Go("Interior", root.transform);
			// Set as a world position after parenting, so the interior sits at (40,0,40), away
			// from the building at (0,0,-30).
			interior.transform.position = new Vector3(40f, 0f, 40f);
			// The dancers are built under Prefabs like any AI pedestrian and then moved into the
			// interior.
			Pedestrian[] dancers = { PedestrianPrefab("Dancer_female", true), PedestrianPrefab("Dancer_male", true) };
			for (int i = 0; i < dancers.Length; i++)
			{
				dancers[i].visualType = i == 0 ? Pedestrian.cVisualType.danceBarFemale : Pedestrian.cVisualType.danceBarMale;
				// False keeps the local values, and the next two lines set them anyway. Dancer 0
				// sits at local x -2 and dancer 1 at x 2, both 6 ahead and turned to face back.
				dancers[i].transform.SetParent(interior.transform, false);
				dancers[i].transform.localPosition = new Vector3(4f * i - 2f, 0f, 6f);
				dancers[i].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
			Set(interior.AddComponent<DanceBar>(), "m_PartyPedestrian", dancers);
			// The interior is switched off only after it and its dancers are set up, so the
			// dancers do not wake until it is entered.
			interior.SetActive(false);
			Set(DanceBar, "m_BuildingModel", interior);
			Transform enter = Go("EnterPoint", root.transform).transform, exit = Go("ExitPoint", root.transform).transform;
			// The enter point is the interior's world position (40,0,40), so entering puts the
			// player inside it.
			enter.position = interior.transform.position;
			// The exit point is 4 ahead of the building, at world (0,0,-26).
			exit.localPosition = new Vector3(0f, 0f, 4f);
			Set(DanceBar, "m_EnterSpawnPoint", enter);
			Set(DanceBar, "m_ExitSpawnPoint", exit);
			// The door trigger is at (0,0,-28). The exit trigger is at (40,0,37), 3 units behind
			// the enter point. Both are children of the building root, so they stay active while
			// the interior is off.
			Trigger("Door", root.transform, "EnterBuilding", root.transform.position + new Vector3(0f, 0f, 2f));
			Trigger("Exit", root.transform, "ExitBuilding", enter.position - new Vector3(0f, 0f, 3f));
		}

		static void Trigger(string name, Transform parent, string tag, Vector3 position)
		{
			// A box collider made into a trigger. Setting the collider's tag sets the tag of its
			// GameObject.
			Collider trigger = Go(name, parent, typeof(BoxCollider)).GetComponent<Collider>();
			trigger.isTrigger = true;
			trigger.tag = tag;
			// A world position, so the trigger lands at the given point wherever its parent is.
			trigger.transform.position = position;
		}
	}
}
