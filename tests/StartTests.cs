/*
 * Plays the first-run path through TestGame and checks the results in the screen dump, the UI
 * objects and GameState. The path covers the tutorial nag, the garage, buying and activating
 * bikes, paint, repair and settings. Tests that check saving keep the first game's DataPath and
 * start new TestGame instances on it. Each later block therefore sees only what the earlier runs
 * wrote.
 */
using UnityEngine;
using Xunit;

// The start of the game, the garage and the settings, as the player reaches them from the first run.
public class StartTests
{
	const string Garage = "tap UIController.HideNoCar";

	static bool Selected(UIButton button)
	{
		// Settings buttons mark the chosen option with a non-white default colour, so any other
		// colour counts as selected.
		return button.defaultColor != Color.white;
	}

	static void StartCareerRace(TestGame game)
	{
		// Opens the Race screen, enters a career group and starts one of its races, the path used
		// wherever a test needs to be in a race.
		game.Run("tap UIController.ShowScreen Race", "tap RaceGroupDisplay.GoRacing", "tap CareerRaceDisplay.StartRace");
	}

	[Fact]
	public void TheFirstRunShowsTheStartingBalancesAndTheTutorialNag()
	{
		using (TestGame game = new TestGame())
		{
			string screen = game.Show();
			// The trailing newline makes each match end with the line, so "$11,000" cannot match a
			// longer amount.
			Assert.Contains("screens: Main\n", screen);
			Assert.Contains("Header/Cash: $11,000\n", screen);
			Assert.Contains("Header/Gold: Gold: 0\n", screen);
			Assert.Contains("Header/Rep: Rep: 0\n", screen);
			Assert.Contains("TutorialNag/Text: New here? Take the tutorial!", screen);

			game.Run("tap UIController.TutorialLater");
			screen = game.Show();
			Assert.DoesNotContain("TutorialNag", screen);
			// Dismissing the nag with Later brings up the no-bike notice. Closing that shows the
			// garage with the first bike's 10000 price.
			Assert.Contains("NoCar/Text: You have no bike yet", screen);
			game.Run(Garage);
			Assert.Contains("Garage/Purchase/CostCash: $10,000", game.Show());
		}
	}

	[Fact]
	public void LaterNagsAgainNextRunNeverDoesNotAndTheRunsKeepWhatWasSaved()
	{
		string dataPath;
		using (TestGame game = new TestGame())
		{
			dataPath = game.DataPath;
			// The first run buys the Bandit, leaving 1000, and is disposed before the next run
			// loads from the same path.
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle");
		}
		using (TestGame game = new TestGame(dataPath))
		{
			string screen = game.Show();
			Assert.Contains("Header/Cash: $1,000\n", screen);
			// Later only hides the nag for that run: it is back after the restart, with the bought
			// bike still current.
			Assert.Contains("TutorialNag/Text", screen);
			Assert.Equal("Bandit", GameState.CurrentVehicle.resourceName);
			// Never is saved, so the third run starts with neither the nag nor the no-bike notice.
			game.Run("tap UIController.TutorialNever");
			Assert.DoesNotContain("TutorialNag", game.Show());
			Assert.True(UIController.Instance.vehicles[0].activeSelf);
		}
		using (TestGame game = new TestGame(dataPath))
		{
			string screen = game.Show();
			Assert.DoesNotContain("TutorialNag", screen);
			Assert.DoesNotContain("NoCar", screen);
			Assert.Contains("Header/Cash: $1,000\n", screen);
			// The garage is loaded at the start: the current bike stands on the turntable.
			Assert.True(UIController.Instance.vehicles[0].activeSelf);
		}
	}

	[Fact]
	public void BrowsingWrapsAroundAndShowsEachBikesStatsClassAndPrice()
	{
		using (TestGame game = new TestGame())
		{
			UIController ui = UIController.Instance;
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.PreviousVehicle");
			// Stepping back from the first bike wraps round to index 5.
			Assert.True(ui.vehicles[5].activeSelf);
			// Bars use the shop's (power − 300) / 265 scale, so the Bandit's 350 gives the 50/265
			// checked below.
			Assert.Equal(75f / 265f, ui.vehiclePower.value, 4);
			Assert.Equal(0.2f, ui.vehicleGrip.value, 4);
			Assert.Equal(1f, ui.vehicleWeight.value, 4);
			Assert.Equal(0.25f, ui.vehicleStrength.value, 4);
			string screen = game.Show();
			Assert.Contains("Stats/Class: STREET", screen);
			Assert.Contains("Purchase/CostCash: $15,000", screen);
			Assert.Contains("Purchase/CostGold: 150", screen);

			game.Run("tap UIController.NextVehicle");
			// Stepping forward from index 5 wraps to 0 and hides the bike shown before.
			Assert.True(ui.vehicles[0].activeSelf);
			Assert.False(ui.vehicles[5].activeSelf);
			Assert.Equal(50f / 265f, ui.vehiclePower.value, 4);
			Assert.Contains("Purchase/CostCash: $10,000", game.Show());

			// Members see the discounted price.
			GameState.IsMember = true;
			// Three steps forward reach index 3, whose card shows the member price of 12000 cash
			// or 120 gold.
			game.Run("tap UIController.NextVehicle", "tap UIController.NextVehicle", "tap UIController.NextVehicle");
			screen = game.Show();
			Assert.Contains("Purchase/CostCash: $12,000", screen);
			Assert.Contains("Purchase/CostGold: 120", screen);
		}
	}

	[Fact]
	public void BuyingPaysCashThenGoldAndWithTooLittleOfBothShowsBuyCoins()
	{
		using (TestGame game = new TestGame())
		{
			UIController ui = UIController.Instance;
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle");
			// The Bandit's 10000 comes out of the 11000 starting cash. The bike becomes current
			// and active, and the purchase panel is hidden.
			Assert.Equal(1000L, GameState.Cash);
			Assert.True(Vehicle.Vehicles[0].isOwned);
			Assert.Equal("Bandit", GameState.CurrentVehicle.resourceName);
			Assert.Contains("Garage/Active/Text: Active", game.Show());
			Assert.False(ui.purchaseVehicle.activeSelf);

			GameState.AddGold(200);
			// Index 5 costs 15000 or 150 gold. With only 1000 cash the gold pays, 200 drops to 50,
			// and the bike becomes current.
			game.Run("tap UIController.PreviousVehicle", "tap UIController.BuyVehicle");
			Assert.Equal(1000L, GameState.Cash);
			Assert.Equal(50, GameState.Gold);
			Assert.Equal("CBR1000", GameState.CurrentVehicle.resourceName);

			// Index 4 is beyond 1000 cash and 50 gold, so the gold store opens and neither the
			// bike nor the balances change.
			game.Run("tap UIController.PreviousVehicle", "tap UIController.BuyVehicle");
			string screen = game.Show();
			Assert.Contains("screens: BuyCoins\n", screen);
			Assert.Contains("Message/Text: Looks like you don't have enough cash! You can buy gold to continue", screen);
			Assert.False(Vehicle.Vehicles[4].isOwned);
			Assert.Equal(1000L, GameState.Cash);
			Assert.Equal(50, GameState.Gold);
		}
	}

	[Fact]
	public void ActivatingAnOwnedBikeMakesItCurrent()
	{
		using (TestGame game = new TestGame())
		{
			UIController ui = UIController.Instance;
			// With 150 gold added the second bike can be bought, and buying makes it current.
			// Browsing back to the Bandit then shows it owned but inactive, with Activate offered
			// and no repair section.
			GameState.AddGold(150);
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle",
				"tap UIController.NextVehicle", "tap UIController.BuyVehicle", "tap UIController.PreviousVehicle");
			Assert.Equal("Cati748", GameState.CurrentVehicle.resourceName);
			Assert.True(ui.activateVehicle.activeSelf);
			Assert.False(ui.repairSection.activeSelf);

			// Activating switches the current bike, shows the active label and the repair section,
			// and puts the Bandit on the turntable.
			game.Run("tap UIController.ActivateVehicle");
			Assert.Equal("Bandit", GameState.CurrentVehicle.resourceName);
			Assert.True(ui.vehicleActive.activeSelf);
			Assert.False(ui.activateVehicle.activeSelf);
			Assert.True(ui.repairSection.activeSelf);
			Assert.True(ui.vehicles[0].activeSelf);
		}
	}

	[Fact]
	public void PaintAndRiderColoursAreSavedPerBikeAndComeBackAfterARestart()
	{
		string dataPath;
		using (TestGame game = new TestGame())
		{
			dataPath = game.DataPath;
			game.Run("tap UIController.TutorialNever", Garage, "tap UIController.BuyVehicle",
				"tap UIController.SetColor 0.25,0.5,0.75", "tap UIController.ChangeRiderMaterial biker_red");
			// Paint and rider material apply to the current bike's model at once.
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f), UIController.Instance.vehicles[0].GetComponent<ApplyVehicleStyle>().mainMaterial.color);
		}
		using (TestGame game = new TestGame(dataPath))
		{
			UIController ui = UIController.Instance;
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f), Vehicle.Vehicles[0].color);
			Assert.Equal("biker_red", Vehicle.Vehicles[0].riderMaterial);
			// After a restart the saved colour and rider material are put back on the model and
			// the rider, and the other bike keeps its own colour.
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f), ui.vehicles[0].GetComponent<ApplyVehicleStyle>().mainMaterial.color);
			Assert.Equal("biker_red", ui.lobbyBiker.transform.Find("biker-v3").GetComponent<SkinnedMeshRenderer>().materials[0].name);
			Assert.NotEqual(new Color(0.25f, 0.5f, 0.75f), Vehicle.Vehicles[1].color);
			GameState.AddGold(150);
			// The added 150 gold buys the second bike, which takes over as current for the last
			// run.
			game.Run("tap UIController.NextVehicle", "tap UIController.BuyVehicle");
		}
		// Browsing back to the painted bike, no longer the current one, keeps its paint.
		using (TestGame game = new TestGame(dataPath))
		{
			game.Run("tap UIController.PreviousVehicle");
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f), Vehicle.Vehicles[0].color);
			Assert.Equal(new Color(0.25f, 0.5f, 0.75f), UIController.Instance.vehicles[0].GetComponent<ApplyVehicleStyle>().mainMaterial.color);
		}
	}

	[Fact]
	public void RepairChargesTheCostAndRestoresEngineAndTiresOrShowsBuyCoins()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle");
			StartCareerRace(game);
			// After one career race the engine shows 99% and the repair cost is 100.
			game.DriveRace();
			game.Run("tap UIController.ExitGame");
			Assert.Contains("Repair/Engine: 99%", game.Show());
			int cost = GameState.RepairCosts;
			Assert.Equal(100, cost);
			long cash = GameState.Cash;

			game.Run("tap UIController.RepairNow");
			// Repairing takes the cost from cash and brings engine and tires to full, leaving
			// nothing to pay.
			Assert.Equal(cash - cost, GameState.Cash);
			string screen = game.Show();
			Assert.Contains("Repair/Engine: 100%", screen);
			Assert.Contains("Repair/Tires: 100%", screen);
			Assert.Contains("Repair/Cost: $0", screen);

			// Worn again with nothing to pay: the gold store.
			GameState.EngineState = 10;
			GameState.SpendCash(GameState.Cash);
			// With no cash and no gold the gold store opens, and the engine state stays at 10.
			game.Run("tap UIController.RepairNow");
			Assert.Contains("screens: BuyCoins\n", game.Show());
			Assert.Equal(10, GameState.EngineState);
		}
	}

	[Fact]
	public void ARacerNameIsStrippedOfBarsAndStoredOnlyWhenFourToTwentyLong()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", "tap UIController.ShowScreen Settings");
			Assert.Contains("Settings/RacerName: Guest", game.Show());

			// Bars are dropped before the length check. "a|b|c" becomes 3 letters and is refused,
			// as is the 21-letter name below, and the stored name stays Guest.
			game.Run("type Settings/RacerName a|b|c", "tap SettingsScreen.RacerNameChanged");
			Assert.Contains("Message/Text: Name must be more than 4 characters long.", game.Show());
			game.Run("type Settings/RacerName abcdefghij|klmnopqrstu", "tap SettingsScreen.RacerNameChanged");
			Assert.Contains("Message/Text: Name must be less than 20 characters long.", game.Show());
			Assert.Equal("Guest", GameState.RacerName);

			// 4 and 20 letters are the shortest and longest names stored, with "ab|cd" going in as
			// "abcd".
			game.Run("type Settings/RacerName ab|cd", "tap SettingsScreen.RacerNameChanged");
			Assert.Equal("abcd", GameState.RacerName);
			game.Run("type Settings/RacerName abcdefghij|klmnopqrst", "tap SettingsScreen.RacerNameChanged");
			Assert.Equal("abcdefghijklmnopqrst", GameState.RacerName);
			Assert.Contains("Settings/RacerName: abcdefghijklmnopqrst", game.Show());
		}
	}

	[Fact]
	public void SettingsAreShownAsChosenAndTheRaceTakesSoundAndQualityFromThem()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle", "tap UIController.ShowScreen Settings");
			SettingsScreen settings = TestGame.Find<SettingsScreen>();
			// The defaults are medium quality, sound on, Google Play on and error logging off.
			Assert.True(Selected(settings.medium));
			Assert.True(Selected(settings.enableSound) && Selected(settings.enableGooglePlay) && Selected(settings.disableErrorLogging));

			game.Run("tap SettingsScreen.DisableSound", "tap SettingsScreen.DisableGooglePlay", "tap SettingsScreen.EnableErrorLogging",
				"tap SettingsScreen.ChooseHigh");
			// Each group of buttons shows only the choice just made as selected, and GameState
			// holds the same values.
			Assert.True(Selected(settings.high) && !Selected(settings.medium) && !Selected(settings.low));
			Assert.True(Selected(settings.disableSound) && !Selected(settings.enableSound));
			Assert.True(Selected(settings.disableGooglePlay) && !Selected(settings.enableGooglePlay));
			Assert.True(Selected(settings.enableErrorLogging) && !Selected(settings.disableErrorLogging));
			Assert.False(GameState.EnableSound || GameState.EnableGooglePlay);
			Assert.True(GameState.EnableErrorLogging);

			game.Run("tap SettingsScreen.ChooseLow");
			Assert.True(Selected(settings.low) && !Selected(settings.high));
			StartCareerRace(game);
			// With sound off, the race pauses the audio listener.
			Assert.True(AudioListener.pause);
			GameObject track = TestGame.Find<RaceSetup>().trackCity;
			Assert.True(track.activeSelf);
			// Low quality leaves the city track on but hides the first medium-detail and
			// high-detail objects of its LOD.
			Assert.False(track.GetComponent<LOD>().medium[0].activeSelf || track.GetComponent<LOD>().high[0].activeSelf);
		}
	}

	[Fact]
	public void ChangeViewCyclesTheThreeCameraViewsAndTheViewIsSaved()
	{
		string dataPath;
		using (TestGame game = new TestGame())
		{
			dataPath = game.DataPath;
			game.Run("tap UIController.TutorialLater", Garage, "tap UIController.BuyVehicle");
			StartCareerRace(game);
			UIController ui = UIController.Instance;
			Transform cameras = ui.carCameras;
			// A race starts on the car camera.
			Assert.True(ui.carCamera.GetComponent<Camera>().enabled);

			// Successive ChangeView taps move from the car camera to the roof view, then
			// drivers-away, then back to the car camera, which gets its camera and audio listener
			// back.
			game.Run("tap UIController.ChangeView");
			Assert.True(cameras.Find("CameraRoof").gameObject.activeSelf);
			Assert.False(ui.carCamera.GetComponent<Camera>().enabled || ui.carCamera.GetComponent<AudioListener>().enabled);
			game.Run("tap UIController.ChangeView");
			Assert.True(cameras.Find("CameraDriversAway").gameObject.activeSelf);
			Assert.False(cameras.Find("CameraRoof").gameObject.activeSelf);
			game.Run("tap UIController.ChangeView");
			Assert.True(ui.carCamera.GetComponent<Camera>().enabled && ui.carCamera.GetComponent<AudioListener>().enabled);
			Assert.False(cameras.Find("CameraDriversAway").gameObject.activeSelf);
			// A fourth tap leaves the roof view, and the restarted game opens its race in that
			// view, so the choice is saved.
			game.Run("tap UIController.ChangeView");
		}
		using (TestGame game = new TestGame(dataPath))
		{
			game.Run("tap UIController.TutorialLater");
			StartCareerRace(game);
			Assert.True(UIController.Instance.carCameras.Find("CameraRoof").gameObject.activeSelf);
			Assert.False(UIController.Instance.carCamera.GetComponent<Camera>().enabled);
		}
	}
}
