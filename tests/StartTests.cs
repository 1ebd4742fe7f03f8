// The start and what it holds: the save, receiving cash, the screens, sounds and analytics, the pause
// screen and the player's spawn, run on the scene the example builds.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>
	/// Tests that run the shared scene from GameTest forward with Seconds and Press or with direct
	/// calls, then check the save, UI objects, sounds and analytics. Seven of the nine end by
	/// asserting that Errors() is empty, so any script error logged during the run fails them.
	/// </summary>
	public class StartTests : GameTest
	{
		/// <summary>
		/// Reads the live parameters object on each access, so assignments through Save change the
		/// same state that the later asserts and the save file see.
		/// </summary>
		static ConfigParameters Save { get { return ConfigSaver.CONFIG_SAVER.parameters; } }
		/// <summary>
		/// Finds a descendant transform by name under root through BasicFunctions and returns its T
		/// component; used here for audio sources nested under managers.
		/// </summary>
		static T Child<T>(Component root, string name) where T : Component { return BasicFunctions.GetTransformInChildsByName(root.transform, name).GetComponent<T>(); }
		static bool Active(GameObject go) { return go.activeSelf; }

		[Fact]
		public void TheSceneStartsAndRunsWithoutScriptErrors()
		{
			// Cleared first so the Game Started check below can only match an event sent by this
			// run.
			Analytics.SentEvents.Clear();
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured because startup prints the summary lines compared below;
			// the finally restores the real writer even if Main throws.
			Console.SetOut(output);
			try { Program.Main(new string[0]); }
			finally { Console.SetOut(console); }
			Assert.Empty(Errors());
			// Splitting on '\n' and trimming '\r' keeps the comparison independent of line-ending
			// style; the four lines must appear in exactly this order.
			Assert.Equal(new[] { "Saved cash: $0", "Main character: MainPedestrian at (0.0, 0.0, 0.0)", "Active mission: Mission_1: Meet the boss's driver.", "Wanted level: 0 (crime 0)" },
				output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')));
			Assert.Contains(Analytics.SentEvents, e => e.Name == "Game Started" && e.Parameters.ContainsKey("device ID"));
		}

		[Fact]
		public void TheSaveIsWrittenAndASecondRunReadsIt()
		{
			// SaveFolder must end with the directory separator, since it is concatenated directly
			// here and trimmed before GameScene.Build below.
			string file = SaveFolder + "RSAG_Config_0009.txt";
			Assert.Equal(524, File.ReadAllLines(file).Length);
			// These writes go to the in-memory parameters; after the rebuild the test expects them
			// read back, except leftVideosToSee, which it expects to come back as 0.
			Save.listOfUnlockedWeapons[2] = 1;
			Save.listOfDoneMissions[1] = 1;
			Save.selectedOufit = 2;
			Save.sensitivity = 0.5f;
			Save.leftVideosToSee = 2;
			MainManager.MAIN_MANAGER.AddNewCash(1234);

			// Rebuilding on the same folder acts as a second launch that reads what the first run
			// left on disk.
			GameScene.Build(SaveFolder.TrimEnd(Path.DirectorySeparatorChar));
			Assert.Equal(1234, Save.actualTotalCash);
			Assert.Equal(1, Save.listOfUnlockedWeapons[2]);
			Assert.Equal(1, Save.listOfDoneMissions[1]);
			Assert.Equal(2, Save.selectedOufit);
			Assert.Equal(0.5f, Save.sensitivity);
			Assert.Equal(0, Save.leftVideosToSee);
			// The first line of the save is the cash total as plain text; the cash test checks the
			// same layout.
			Assert.Equal("1234", File.ReadAllLines(file)[0]);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ReceivingCashPaysShowsThePopUpAndRaisesCrime()
		{
			// Lets the scene run past its start before any cash arrives.
			Seconds(2.5f);
			GameObject popUp = Get<RectTransform>(Scene.UI, "m_CashRecieved").gameObject;
			// One call pays, saves, opens the pop-up and adds the same amount to crime: 500 paid
			// gives currentCrime 500.
			Scene.UI.RecieveCash(500);
			Assert.Equal(500, Save.actualTotalCash);
			Assert.Equal("500", File.ReadAllLines(SaveFolder + "RSAG_Config_0009.txt")[0]);
			Assert.True(popUp.activeSelf);
			// The label is "$", a tab, then the amount.
			Assert.Equal("$\t500", Get<Text>(Scene.UI, "m_CashRecievedAmount").text);
			Assert.Equal(500f, Get<float>(Scene.Crime, "currentCrime"));

			Scene.UI.CashSuccesfullyRecieved(); // the tween's end
			Assert.False(popUp.activeSelf);
			// The money sound starts when the pop-up closes, not when it opens, as the next test
			// also checks.
			Assert.True(Child<AudioSource>(Scene.Missions, "GetMoneySound").isPlaying);
			// A payment while crime is already raised adds to it: 500 + 1000 gives 1500 for both
			// cash and crime.
			Scene.UI.RecieveCash(1000);
			Assert.True(popUp.activeSelf);
			Assert.Equal(1500, Save.actualTotalCash);
			Assert.Equal(1500f, Get<float>(Scene.Crime, "currentCrime"));
			Assert.True(Get<Transform>(Scene.UI, "crimeBar").GetChild(1).gameObject.activeSelf); // 1500 of 10000 is the second star
			// A short run afterwards catches errors from anything still pending after the pop-up
			// closed.
			Seconds(0.1f);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TwoPayoutsSecondsApartEachShowTheirAmountThenCloseWithTheMoneySound()
		{
			Seconds(2.5f);
			GameObject popUp = Get<RectTransform>(Scene.UI, "m_CashRecieved").gameObject;
			AudioSource money = Child<AudioSource>(Scene.Missions, "GetMoneySound");
			foreach (int amount in new[] { 300, 400 })
			{
				Scene.UI.RecieveCash(amount);
				// On opening, the pop-up is shown but the money sound has not started yet.
				Assert.True(popUp.activeSelf && !money.isPlaying);
				Assert.Equal("$\t" + amount, Get<Text>(Scene.UI, "m_CashRecievedAmount").text);
				// After 1.2 s the pop-up has closed by itself and the money sound is playing; the
				// extra second lets that sound end before the next payout.
				Seconds(1.2f);
				Assert.True(!popUp.activeSelf && money.isPlaying);
				Seconds(1f);
			}
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheRateUsPanelOpensOncePastTenThousand()
		{
			Seconds(2.5f);
			GameObject rateUs = Get<GameObject>(Scene.UI, "m_RateUs");
			// Setting the total directly skips the pop-up and the save, so only the threshold
			// logic is exercised.
			Save.actualTotalCash = 9000;
			Scene.UI.RecieveCash(2000);
			// The test expects the panel to stay shut on the payment that takes the total from
			// 9000 past 10000 and to open only on the next one.
			Assert.False(rateUs.activeSelf);
			Scene.UI.RecieveCash(10);
			Assert.True(rateUs.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
			// Once closed by hand, further payments above the threshold leave it shut.
			rateUs.SetActive(false);
			Scene.UI.RecieveCash(10);
			Assert.False(rateUs.activeSelf);
			// With the total back under 10000, the next payment is expected to reset the RateUs
			// pref to 0.
			Save.actualTotalCash = 5000;
			Scene.UI.RecieveCash(10);
			Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
		}

		[Fact]
		public void ToggleScreenShowsAndHidesEachPanelWithItsPopUpSound()
		{
			AudioSource ui = Scene.Sound.GetComponent<AudioSource>();
			// Each row gives the screen, the UIManager field holding its panel, and whether
			// opening it should play the PopUp clip.
			foreach (var (screen, field, sound) in new (ScreenType, string, bool)[] {
				(ScreenType.MiniMap, "m_MiniMap", false), (ScreenType.GameUI, "m_GameUI", false), (ScreenType.GunStore, "m_GunStore", true),
				(ScreenType.DanceBarEntry, "m_DanceBarEntry", false), (ScreenType.Wasted, "m_WastedBG", false), (ScreenType.FadeBG, "m_FadeBG", false),
				(ScreenType.BuyMedPack, "m_MedPack", true), (ScreenType.InApp, "m_InApp", true), (ScreenType.PurchaseSuccess, "m_PurchaseSuccess", true) })
			{
				object panel = Get<object>(Scene.UI, field);
				// The panel fields are declared as either GameObject or Component, so both kinds
				// are handled.
				GameObject go = panel as GameObject ?? ((Component)panel).gameObject;
				// Playing "Before" first lets a silent screen be told apart: lastOneShotClip stays
				// "Before" unless opening the screen plays PopUp.
				Scene.Sound.PlayOneShot(Clip("Before"));
				Scene.UI.ToggleScreen(screen, true);
				Assert.True(go.activeSelf, screen.ToString());
				Assert.Equal(sound ? "PopUp" : "Before", ui.lastOneShotClip.name);
				Scene.UI.ToggleScreen(screen, false);
				Assert.False(go.activeSelf, screen.ToString());
			}
			// The med pack panel shows the cash total; nothing was paid in this test, so it reads
			// "$\t0".
			Assert.Equal("$\t0", Get<Text>(Get<GameObject>(Scene.UI, "m_MedPack").GetComponent<MedPack>(), "m_Cash").text);
			Assert.Empty(Errors());
		}

		[Fact]
		public void SoundsAndAnalyticsReachTheStandIns()
		{
			// One-shots from the sound managers go through the AudioSource on Scene.Sound, whose
			// lastOneShotClip records the last clip played.
			AudioSource ui = Scene.Sound.GetComponent<AudioSource>();
			Scene.SoundA.clickSound();
			Assert.Equal("Click", ui.lastOneShotClip.name);
			SoundManager.Instance.AmmoGotFull();
			Assert.Equal("AmmoFill", ui.lastOneShotClip.name);
			Scene.SoundA.FoodFeed();
			Scene.SoundA.AmmoFull();
			Scene.SoundA.BuildingDestruction(Scene.Hospital);
			Assert.True(Scene.SoundA.FoodFeedSoundSource.isPlaying && Scene.SoundA.AmmoSoundSource.isPlaying && Scene.SoundA.BuildingDestructinSource.isPlaying);
			Assert.Equal(Scene.Hospital.position, Scene.SoundA.BuildingSoundFxSource.position);
			Scene.SoundA.CarHit();
			AudioSource car = Scene.SoundA.CarSource;
			// CarHit picks clip CarHit0, a pitch of 1 or 2 and a volume from 0.5 to 0.9.
			Assert.True(car.isPlaying && car.clip.name == "CarHit0" && (car.pitch == 1f || car.pitch == 2f) && car.volume >= 0.5f && car.volume <= 0.9f);
			// Pitch 3 is outside anything CarHit sets, so it survives only if the second call
			// leaves the playing source alone.
			car.pitch = 3f;
			Scene.SoundA.CarHit();
			Assert.Equal(3f, car.pitch); // skipped while one plays

			MissionManager missions = MissionManager.MISSION_MANAGER;
			missions.PlayMissionStartedSound();
			// The hint button is shown when a mission starts and hidden when it is completed.
			Assert.True(Child<AudioSource>(missions, "MissionStarted").isPlaying && Scene.UI.hintButton.activeSelf);
			missions.PlayMissionCompletedSound();
			Assert.True(Child<AudioSource>(missions, "MissionCompleted").isPlaying && !Scene.UI.hintButton.activeSelf);
			missions.PlaySwimSound(true);
			missions.PlayJetpackSound(true, true);
			Assert.True(Child<AudioSource>(missions, "SwimSound").isPlaying);
			// Jetpack with both flags true plays at pitch 2.
			Assert.Equal(2f, Child<AudioSource>(missions, "JetpackSound").pitch);
			missions.PlaySwimSound(false);
			missions.PlayJetpackSound(false, false);
			Assert.False(Child<AudioSource>(missions, "SwimSound").isPlaying || Child<AudioSource>(missions, "JetpackSound").isPlaying);

			// Cleared so that exactly these five events, in this order, are compared.
			Analytics.SentEvents.Clear();
			AnalyticsManager.Instance.OnMissionStarted(3);
			AnalyticsManager.Instance.OnMissionOver(3);
			Scene.Input.OnScreenShotClick();
			AnalyticsManager.Instance.OnDanceBarEntry();
			AnalyticsManager.Instance.OnProductPurchase("cash_1000", 0.99m, "USD");
			Analytics.SentEvent[] sent = Analytics.SentEvents.ToArray();
			Assert.Equal(new[] { "Mission Started", "Mission Over", "Screenshot shared", "Dacen Bar Entered", "Transaction" }, sent.Select(e => e.Name));
			// sent[1] is the Mission Over event, carrying the mission number 3 that was passed in.
			Assert.Equal(3, sent[1].Parameters["Mission No."]);
			Assert.Equal("cash_1000", sent[4].Parameters["productId"]);
		}

		[Fact]
		public void ThePauseScreenStopsTimeAndKeepsItsSettings()
		{
			PauseScreen pause = Scene.UI.transform.Find("PauseScreen").GetComponent<PauseScreen>();
			Slider sensitivity = Get<Slider>(pause, "m_SensitivitySlider"), vibration = Get<Slider>(pause, "m_VibrationSlider");
			// Vibration is set to 0.5 before the screen opens, and the asserts below expect
			// vibrationOnOff false and the sensitivity slider at 1.
			PlayerPrefs.SetFloat("Vibration", 0.5f);
			Press("Pause");
			pause.gameObject.SetActive(true);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1f, sensitivity.value);
			Assert.False(MainManager.MAIN_MANAGER.vibrationOnOff);

			// Setting slider values fires their listeners: sensitivity 0.6 is stored and the mouse
			// look gets 0.3, and vibration 0 is stored and sets vibrationOnOff to true.
			sensitivity.value = 0.6f;
			vibration.value = 0f;
			Assert.Equal(0.6f, PlayerPrefs.GetFloat("Sensitivity"));
			Assert.Equal(0.3f, Scene.Player.GetComponent<SmoothMouseLook>().sensitivity, 4);
			Assert.Equal(0f, PlayerPrefs.GetFloat("Vibration"));
			Assert.True(MainManager.MAIN_MANAGER.vibrationOnOff);
			pause.OnMainMenuClick();
			// LoadedScenes records the scene loads the code asked for.
			Assert.Equal(new[] { "MainMenu" }, EngineHost.LoadedScenes);

			// Resume clears the pause flag and restores a time scale of 1; reopening the screen
			// keeps the last slider values.
			pause.OnResumeClick();
			pause.gameObject.SetActive(false);
			Assert.False(SceneConnector.PAUSE_MODE);
			Assert.Equal(1f, Time.timeScale);
			pause.gameObject.SetActive(true);
			Assert.Equal(0.6f, sensitivity.value);
			Assert.Equal(0f, vibration.value);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ThePlayerSpawnsAtTheSpawnPointAsTheMainCharacter()
		{
			Seconds(1f);
			// Filtering out AI pedestrians leaves the player-controlled ones, and Single fails if
			// the spawn made none or more than one.
			Pedestrian[] players = UnityEngine.Object.FindObjectsOfType<Pedestrian>().Where(p => !p.weAreAI).ToArray();
			Pedestrian player = Assert.Single(players);
			Assert.Equal("MainPedestrian", player.name);
			Assert.Equal(Scene.PlayerSpawn.position, player.transform.position);
			Assert.Same(player, Pedestrian.MAIN_PEDESTRIAN);
			Assert.Same(player, MainManager.MAIN_MANAGER.mainCharacter);
			Assert.Equal(0, PlayerPrefs.GetInt("Player"));
			Assert.Empty(Errors());
		}
	}
}
