// The HUD (InputManager): the controls shown for the main character, the cash and health, the HUD
// buttons, and the pause menu and store that the Pause and Store buttons open.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>
	/// Every test drives the HUD only through Press and Seconds, so each button handler and HUD
	/// update runs inside an engine frame, in the order a player's taps would cause.
	/// </summary>
	public class HudTests : GameTest
	{
		/// <summary>
		/// The parameters of the current ConfigSaver instance; the tests write cash, unlock flags
		/// and video credits here directly, and the HUD picks them up on its next frame.
		/// </summary>
		static ConfigParameters Save { get { return ConfigSaver.CONFIG_SAVER.parameters; } }
		/// <summary>
		/// Searches the whole hierarchy under the InputManager by name, so a HUD object is found
		/// however deep it sits; the name has to exist there, since .gameObject is read on the
		/// result.
		/// </summary>
		GameObject Hud(string name) { return BasicFunctions.GetTransformInChildsByName(Scene.Input.transform, name).gameObject; }
		string Text(string name) { return Hud(name).GetComponent<Text>().text; }
		/// <summary>
		/// Keeps the given names in their given order and drops those whose own activeSelf flag is
		/// off, so assertions compare exact ordered arrays; with only HumanButtons and Joystick on,
		/// Shown(Controls) is {"HumanButtons", "Joystick"}.
		/// </summary>
		string[] Shown(params string[] names) { return names.Where(n => Hud(n).activeSelf).ToArray(); }
		/// <summary>
		/// The order here is the order Shown reports, and every expected array in the tests follows
		/// it.
		/// </summary>
		static readonly string[] Controls = { "CarButtons", "AirButtons", "WaterButtons", "HumanButtons", "AnimalButtons", "CycleButtons", "Joystick", "Crosshair", "ShootButton", "ChangeWeapon" };

		[Fact]
		public void TheHudShowsTheMainCharactersControlsCashAndHealth()
		{
			// Cash and life are set before any frame runs, so the first HUD update already shows
			// 750 and 40.
			Save.actualTotalCash = 750;
			Scene.PlayerPedestrian.Life = 40f;
			Seconds(0.1f);
			// On foot with no weapon unlocked, only the human controls and the joystick are on,
			// and the pad background is drawn.
			Assert.Equal(new[] { "HumanButtons", "Joystick" }, Shown(Controls));
			Assert.True(Hud("PadBG").GetComponent<RawImage>().enabled);
			Assert.Equal("$ 750", Text("TotalCashText"));
			Assert.Equal(40f, Hud("HealthSlider").GetComponent<Slider>().value);

			// Unlocking the first weapon slot gives ChangeWeapon a weapon to pick; the 1.5 s wait
			// lets the switch complete before the weapon controls are checked.
			Save.listOfUnlockedWeapons[0] = 1;
			Press("ChangeWeapon");
			Seconds(1.5f);
			Assert.Equal(new[] { "HumanButtons", "Joystick", "Crosshair", "ShootButton", "ChangeWeapon" }, Shown(Controls));
			// Pausing takes the crosshair away; ContinueButton then resumes so the car part starts
			// unpaused.
			Press("Pause");
			Seconds(0.1f);
			Assert.DoesNotContain("Crosshair", Shown(Controls));
			Press("ContinueButton");
			Assert.Empty(Errors());

			// One frame after the main character becomes the car, the HUD swaps to the car set,
			// keeps ChangeWeapon, and turns the pad background off.
			MainManager.MAIN_MANAGER.mainCharacter = Scene.Car; // as entering it does (the rest of the car's entry is not run here)
			EngineHost.RunFrame();
			Assert.Equal(new[] { "CarButtons", "ChangeWeapon" }, Shown(Controls));
			Assert.False(Hud("PadBG").GetComponent<RawImage>().enabled);
		}

		[Fact]
		public void TheHudButtonsPauseStoreReloadAndClearTheMissionText()
		{
			// Each button is pressed for exactly one frame, and the flag it controls is checked
			// straight after, so every handler acts within that frame.
			Press("Pause");
			Assert.True(SceneConnector.PAUSE_MODE);
			Press("ContinueButton");
			Assert.False(SceneConnector.PAUSE_MODE);
			Press("Store");
			Assert.True(SceneConnector.STORE_PAUSE);
			Press("StoreContinueButton");
			Assert.False(SceneConnector.STORE_PAUSE);
			// The reload is recorded as one load request named "#0" rather than carried out.
			Press("ReloadScene");
			Assert.Equal(new[] { "#0" }, EngineHost.LoadedScenes);
			// The chained assignment sets both flags to true, so the next assertion shows the one
			// button clearing both of them.
			InputManager.MISSION_TEXT_FORCED = SceneConnector.SPECIAL_PAUSE = true;
			Press("RemoveMissionTextButton");
			Assert.False(InputManager.MISSION_TEXT_FORCED || SceneConnector.SPECIAL_PAUSE);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ThePauseMenuUnlocksWeaponsAndSellsMedkits()
		{
			// 1000 cash against the grenade's 1500 makes the first unlock attempt fail; the slot
			// stays locked.
			Save.actualTotalCash = 1000;
			Press("Pause");
			Press("WeaponButton_2");
			Assert.Equal("Grenade", Text("SeletecWeaponNameText"));
			Assert.Equal("1500$", Text("SeletecWeaponPrice"));
			Assert.StartsWith("Dispersion... ", Text("SeletecWeaponDescriptionText"));
			// The info text lists cash and life, each line ending in a newline; life reads 100
			// because the scene's pedestrian is untouched.
			Assert.Equal("CASH: 1000$\nLIFE: 100\n", Text("PauseInformationText"));
			Assert.True(Hud("UnlockButton").activeSelf);
			Press("UnlockButton");
			Assert.Equal("You don't have\nenough money!", Text("PauseInformationText"));
			// WeaponButton_2 maps to index 1 of listOfUnlockedWeapons: the buttons count from 1
			// and the list from 0.
			Assert.Equal(0, Save.listOfUnlockedWeapons[1]);

			Save.actualTotalCash = 2000;
			// With 2000 cash the retry succeeds: 2000 − 1500 leaves 500, which the asserts check
			// in memory and as the first line of the saved config file.
			Seconds(1.6f);
			Press("UnlockButton");
			Seconds(0.1f);
			Assert.Equal(1, Save.listOfUnlockedWeapons[1]);
			Assert.Equal(500, Save.actualTotalCash);
			Assert.False(Hud("UnlockButton").activeSelf);
			Assert.False(Hud("WeaponButton_2").transform.Find("Locked").gameObject.activeSelf);
			Assert.Equal("500", File.ReadAllLines(SaveFolder + "RSAG_Config_0009.txt")[0]);

			// At full life the medkit is refused; at 30 life it restores 100 and takes the 500
			// left, leaving 0.
			Press("GetMedkitButton");
			Assert.Equal("You don't need\nmedkits!", Text("PauseInformationText"));
			Scene.PlayerPedestrian.Life = 30f;
			Press("GetMedkitButton");
			Assert.Equal(100f, Scene.PlayerPedestrian.Life);
			Assert.Equal(0, Save.actualTotalCash);
			Press("ContinueButton");
			Assert.False(SceneConnector.PAUSE_MODE);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheStoreSellsPropertiesOutfitsAndVideoCreditsThenLetsThePlayerGo()
		{
			// 2500 cash buys Property 2 at 2000, leaving 500, which is too little for Property 3.
			Save.actualTotalCash = 2500;
			Press("Store");
			Press("PropertiesButton");
			// PropertiesButton slides the Properties panel to local x = −2132 instead of toggling
			// it.
			Assert.Equal(new Vector3(-2132f, 0f, 0f), Hud("Properties").transform.localPosition);
			Press("PropertyButton_2");
			Assert.Equal("Property 2", Text("SeletecStoreNameText"));
			Assert.Equal("2000$", Text("SeletecStorePrice"));
			Assert.Equal("CASH: 2500$\n", Text("StoreInformationText"));
			Press("StoreUnlockButton");
			Seconds(0.1f);
			// As with weapons, PropertyButton_2 maps to index 1 of listOfUnlockedProperties.
			Assert.Equal(1, Save.listOfUnlockedProperties[1]);
			Assert.Equal(500, Save.actualTotalCash);
			Assert.False(Hud("PropertyButton_2").transform.Find("Locked").gameObject.activeSelf);
			Press("PropertyButton_3");
			Press("StoreUnlockButton");
			Assert.Equal("You don't have\nenough money!", Text("StoreInformationText"));
			Assert.Equal(0, Save.listOfUnlockedProperties[2]);

			// With no outfit unlocked the selection stays GENERIC; flagging index 10 of
			// listOfUnlockedProperties makes the next press select DRAKE.
			Press("ChangeOutfitButton");
			Assert.Equal("GENERIC", Text("SelectedOutfitText"));
			Save.listOfUnlockedProperties[10] = 1;
			Press("ChangeOutfitButton");
			Assert.Equal("DRAKE", Text("SelectedOutfitText"));

			// The one-video button sets the reward per video to 2000 and the two-video button to
			// 2500; the three presses run three frames, so 5 credits − 3 = 2.
			Press("StoreWatchOneVideoButton");
			Assert.Equal(2000, Save.cashToGiveForEveryVideo);
			Press("StoreWatchTwoVideosButton");
			Press("StoreWatchTwoVideosButton");
			Assert.Equal(2, Save.leftVideosToSee); // 1 + 2 + 2, less the one the HUD spends each frame
			Assert.Equal(2500, Save.cashToGiveForEveryVideo);

			// The joystick axis set here stays at 1 until reset, so the same input that leaves the
			// player still during the store pause moves them once the store is closed.
			Vector3 start = Scene.Player.transform.position;
			CrossPlatformInput("Joystick_Vertical", 1f);
			Seconds(1f);
			Assert.Equal(start, Scene.Player.transform.position);
			Press("StoreContinueButton");
			Assert.False(SceneConnector.STORE_PAUSE);
			Seconds(1f);
			Assert.NotEqual(start, Scene.Player.transform.position);
			Assert.Empty(Errors());
		}

		[Fact]
		public void StoreVideoCreditsAreSpentThroughTheAdsManagerAndTheHudAnswersAgain()
		{
			Press("Store");
			Press("StoreWatchTwoVideosButton");
			Press("StoreContinueButton");
			Seconds(0.1f);
			Assert.Equal(0, Save.leftVideosToSee);
			Assert.Equal("Video\ndisabled!", Text("PauseInformationText"));
			Save.actualTotalCash = 300;
			Press("Store");
			Assert.True(SceneConnector.STORE_PAUSE);
			Assert.Equal("$ 300", Text("TotalCashText"));
			Press("StoreContinueButton");
			Press("Pause");
			Assert.True(SceneConnector.PAUSE_MODE);
			Assert.Empty(Errors());
		}

		/// <summary>
		/// Sets a virtual axis that keeps its value until changed; GameTest.Dispose resets the
		/// input manager after each test.
		/// </summary>
		static void CrossPlatformInput(string axis, float value) { UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis(axis, value); }
	}
}
