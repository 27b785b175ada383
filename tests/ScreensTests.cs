/*
 * Drives the menu screens through TestGame with tap commands and checks the results in the screen
 * text dump, the UI components and GameState. Each test first runs the same three taps to dismiss
 * the tutorial nag, close the no-bike notice and buy the first bike, which leaves 1000 cash.
 * Panels in scrolled lists are recycled. Tests therefore fetch the panel in a slot, then tap it by
 * its index among the active panels of its type.
 */
using System;
using UnityEngine;
using Xunit;

// The menu screens from the start: career groups and races, the upgrade shop, the tuning screen, the
// quick-race lobby and the Race screen choices.
public class ScreensTests
{
	/// <summary>
	/// Start dismisses the nag, Garage hides the no-bike notice, and Buy spends 10000 of the
	/// starting 11000 on the first bike.
	/// </summary>
	const string Start = "tap UIController.TutorialLater";
	const string Garage = "tap UIController.HideNoCar";
	const string Buy = "tap UIController.BuyVehicle";

	// The tap index ("#n") of a panel among the active ones of its type.
	static int TapIndex(Component panel)
	{
		// FindObjectsOfType lists the active objects of the panel's own type. The position is made
		// 1-based, so a panel that isn't found gives 0.
		return Array.IndexOf(UnityEngine.Object.FindObjectsOfType(panel.GetType()), panel) + 1;
	}

	/// <summary>
	/// Reads the component from the recycled panel in slot template, which holds whatever item the
	/// list last put there, not necessarily item template.
	/// </summary>
	static T Shown<T>(ItemList list, int template) where T : Component
	{
		return list.items[template].GetComponent<T>();
	}

	[Fact]
	public void CareerListsTheGroupsThenTheRacesOfOneAndALockedRaceDoesNotStart()
	{
		using (TestGame game = new TestGame())
		{
			// Opening the Race screen lists the career groups; the first group is open and the
			// second carries its locked overlay.
			game.Run(Start, Garage, Buy, "tap UIController.ShowScreen Race");
			string screen = game.Show();
			Assert.Contains("Groups/Panel/RaceGroupPanel(Clone)/Name: City Championship", screen);
			RaceGroupDisplay[] groups = Array.ConvertAll(RaceGroupListHandler.Instance.list.items, g => g.GetComponent<RaceGroupDisplay>());
			Assert.False(groups[0].lockedScreen.activeSelf);
			Assert.True(groups[1].lockedScreen.activeSelf);

			game.Run("tap RaceGroupDisplay.GoRacing");
			RaceScreen race = RaceScreen.Instance;
			Assert.True(race.careerRaces.activeSelf);
			Assert.False(race.careerRaceGroups.activeSelf);
			ItemList list = CareerRaceListHandler.Instance.list;
			// Entering a group swaps the group list for that group's races, with one list entry
			// per race of group 1.
			Assert.Equal(Race.GroupRaces(1).Length, list.listData.Length);
			CareerRaceDisplay first = Shown<CareerRaceDisplay>(list, 0);
			Assert.Equal("Heads Up Race", first.name.text);
			Assert.Equal("Hollywood", first.opponent.text.Trim());
			Assert.Equal("$270", first.payout.text);
			Assert.Equal("City Dragway", first.track.text);
			Assert.False(first.lockedScreen.activeSelf);

			// Sliding on refills the recycled panels: the fourth race comes into the first panel.
			game.Run("tap ItemList.SlideLeft", "tap ItemList.SlideLeft", "tap ItemList.SlideLeft");
			// Three slides bring item 3, race id 4, into slot 0, matching 3 % 3 = 0 for the three
			// recycled panels.
			CareerRaceDisplay fourth = Shown<CareerRaceDisplay>(list, 0);
			Assert.Equal(4, fourth.race.id);
			Assert.True(fourth.lockedScreen.activeSelf);
			// Starting a locked race must not set a current race, and the Race screen stays up.
			game.Run("tap CareerRaceDisplay#" + TapIndex(fourth) + ".StartRace");
			Assert.Null(GameState.currentRace);
			Assert.Contains("screens: Race", game.Show());
		}
	}

	[Fact]
	public void TheShopBuysInstallsAndUninstallsAPartAndTheBarsAndBalancesFollow()
	{
		using (TestGame game = new TestGame())
		{
			// The shop opens on its category picker, with the part list hidden until a filter is
			// applied.
			game.Run(Start, Garage, Buy, "tap UIController.ShowScreen Upgrade");
			UpgradeListHandler shop = UpgradeListHandler.Instance;
			Assert.True(shop.categories.activeSelf);
			Assert.False(shop.listPanel.activeSelf);
			GameState.AddCash(20000);
			Vehicle bike = GameState.CurrentVehicle;

			game.Run("tap UpgradeListHandler.ApplyFilter ENGINE false");
			Assert.False(shop.categories.activeSelf);
			// The ENGINE filter lists every engine part of the catalogue, in catalogue order.
			Assert.Equal(Array.FindAll(Modification.Modifications, m => m.type == ModificationType.ENGINE), Array.ConvertAll(shop.list.listData, m => (Modification)m));
			ModificationDisplay stroked = Shown<ModificationDisplay>(shop.list, 0);
			Assert.Equal("Stroked Stock Block", stroked.name.text);
			Assert.Equal("$1,500", stroked.cashCost.text);
			Assert.Equal("15", stroked.goldCost.text);
			// Power bars read (power − 300) / 265. Stock 350 gives 50/265, and the stroked block's
			// 350 × 1.02 = 357 gives 57/265 as the preview.
			Assert.Equal(50f / 265f, stroked.power.value, 4);
			Assert.Equal((357f - 300f) / 265f, stroked.newPower.value, 4);
			Assert.Equal("+2%", stroked.powerAddition.text);

			game.Run("tap ModificationDisplay.OnBuyNow");
			// The 1000 left after the bike plus the 20000 added is 21000, and the block costs
			// 1500.
			Assert.Equal(21000L - 1500L, GameState.Cash);
			Assert.Equal(357f, bike.TotalPower, 2);
			// After buying, the current bar catches up with the preview, and the card swaps its
			// buy button for the installed label.
			Assert.Equal(57f / 265f, stroked.power.value, 4);
			Assert.True(stroked.installedLabel.activeSelf);
			Assert.False(stroked.buyNowButton.activeSelf);

			// The next block replaces it; the first is kept, to install again, and a lower part than
			// the one installed shows no gain.
			game.Run("tap ItemList.SlideLeft");
			ModificationDisplay aluminum = Shown<ModificationDisplay>(shop.list, 1);
			game.Run("tap ModificationDisplay#" + TapIndex(aluminum) + ".OnBuyNow");
			Assert.Equal(19500L - 3000L, GameState.Cash);
			// With the second block in, power is 350 × 1.03 = 360.5, at a price of 3000 cash.
			Assert.Equal(350f * 1.03f, bike.TotalPower, 2);
			Assert.False(bike.HasModificationInstalled("Stroked Stock Block"));
			Assert.True(stroked.installNowButton.activeSelf);
			Assert.Equal("+0%", stroked.powerAddition.text);

			// Sliding back brings the stroked card into view. Installing an owned part charges
			// nothing, so cash stays at 16500, and the other block's card now offers its install
			// button.
			game.Run("tap ItemList.SlideRight", "tap ModificationDisplay#" + TapIndex(stroked) + ".OnInstallNow");
			Assert.Equal(357f, bike.TotalPower, 2);
			Assert.True(stroked.installedLabel.activeSelf);
			Assert.True(aluminum.installNowButton.activeSelf);
			Assert.Equal(16500L, GameState.Cash);

			// Uninstalling returns power to stock but keeps the part owned: HasModification stays
			// true after it leaves the bike.
			game.Run("tap ModificationDisplay#" + TapIndex(stroked) + ".OnUninstallNow");
			Assert.Equal(350f, bike.TotalPower, 2);
			Assert.Equal(50f / 265f, stroked.power.value, 4);
			Assert.True(stroked.installNowButton.activeSelf);
			Assert.True(bike.HasModification(Modification.GetByName("Stroked Stock Block").id));

			// A member pays the price the card shows.
			GameState.IsMember = true;
			// Applying the filter again and tapping ShowItem 2 put the billet block's card into
			// slot 2 before it is read.
			game.Run("tap UpgradeListHandler.ApplyFilter ENGINE false", "tap ItemList.ShowItem 2");
			ModificationDisplay billet = Shown<ModificationDisplay>(shop.list, 2);
			Assert.Equal("$4,800", billet.cashCost.text);
			game.Run("tap ModificationDisplay#" + TapIndex(billet) + ".OnBuyNow");
			Assert.Equal(16500L - 4800L, GameState.Cash);
		}
	}

	[Fact]
	public void AppearancePartsSellForGoldOnlyAndTooLittleOpensBuyCoins()
	{
		using (TestGame game = new TestGame())
		{
			// ShowItem 11 scrolls the appearance list so that item 11 lands in slot 11 % 3 = 2.
			game.Run(Start, Garage, Buy, "tap UIController.ShowScreen Upgrade", "tap UpgradeListHandler.ApplyFilter APPEARANCE false");
			GameState.AddCash(20000);
			ItemList list = UpgradeListHandler.Instance.list;
			game.Run("tap ItemList.ShowItem 11");
			ModificationDisplay wheel = Shown<ModificationDisplay>(list, 11 % 3);
			Assert.Equal("Wheel 7", wheel.modification.name);
			// A gold-only part hides its cash price and shows the gold-only marker instead.
			Assert.True(wheel.goldOnly.activeSelf);
			Assert.False(wheel.cashCost.gameObject.activeSelf);

			// Cash does not pay for it.
			game.Run("tap ModificationDisplay#" + TapIndex(wheel) + ".OnBuyNow");
			string screen = game.Show();
			Assert.Contains("screens: BuyCoins", screen);
			Assert.Contains("Message/Text: The item you tried to purchase must be purchased with gold.", screen);
			// Nothing is charged or added: cash stays at 21000 and the wheel is not owned.
			Assert.Equal(21000L, GameState.Cash);
			Assert.False(GameState.CurrentVehicle.HasModification(wheel.modification.id));

			GameState.AddGold(40);
			// The buy-coins screen replaced the shop, so the test goes back, applies the filter
			// again and fetches the slot before buying.
			game.Run("tap UIController.ShowScreen Upgrade", "tap UpgradeListHandler.ApplyFilter APPEARANCE false", "tap ItemList.ShowItem 11");
			wheel = Shown<ModificationDisplay>(list, 11 % 3);
			game.Run("tap ModificationDisplay#" + TapIndex(wheel) + ".OnBuyNow");
			// 40 gold less the price leaves 10, so the wheel costs 30 gold and cash is not
			// touched.
			Assert.Equal(10, GameState.Gold);
			Assert.Equal(21000L, GameState.Cash);
			Assert.True(wheel.installedLabel.activeSelf);
			// Installing the wheel is expected to set the wheelset id to "8".
			Assert.Equal("8", GameState.CurrentVehicle.WheelsetID);
		}
	}

	[Fact]
	public void TunedValuesAreSavedOnLeavingTuneAndShownOnReturn()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(Start, Garage, Buy, "tap UIController.ShowTune");
			TuneScreen tune = TuneScreen.Instance;
			// The bike starts at a 3.66 first ratio and a 17-tooth front sprocket.
			Assert.Equal("3.66", tune.firstRatio.valueLabel.text);
			Assert.Equal("17", tune.frontSprocket.valueLabel.text);

			// The front sprocket stops at its most teeth.
			game.Run("tap TuningSlider.Increase", "tap TuningSlider.Increase", "tap TuningSlider.Decrease", "tap TuningSlider.Increase",
				"tap SprocketSelector.Increase", "tap SprocketSelector.Increase", "tap SprocketSelector#2.Decrease");
			// Labels show two decimals while the tune keeps more, as the saved 3.684 below shows.
			Assert.Equal("3.68", tune.firstRatio.valueLabel.text);
			Assert.Equal(18, tune.frontSprocket.currentValue);
			Assert.Equal("40", tune.rearSprocket.valueLabel.text);

			// Leaving for the Main screen writes the slider values into the current vehicle's
			// tune.
			game.Run("tap UIController.ShowScreen Main");
			TuneTable saved = GameState.CurrentVehicle.tune;
			Assert.Equal(3.684f, saved.firstRatio, 3);
			Assert.Equal(18, saved.frontSprocket);
			Assert.Equal(40, saved.rearSprocket);
			// The rear ratio is rear teeth over front teeth times 2.5: 40 / 18 × 2.5 ≈ 5.556,
			// which the label shows as 5.56 on return.
			Assert.Equal(40f / 18f * 2.5f, saved.rearRatio, 2);

			game.Run("tap UIController.ShowScreen Tune");
			Assert.Equal("3.68", tune.firstRatio.valueLabel.text);
			Assert.Equal("18", tune.frontSprocket.valueLabel.text);
			Assert.Equal("40", tune.rearSprocket.valueLabel.text);
			Assert.Equal("5.56", tune.rearRatio.valueLabel.text);
		}
	}

	[Fact]
	public void TheTuneShopLiftsTheBlocksSellsAReadyTuneAndClearsToStockOnTheSecondTap()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(Start, Garage, Buy, "tap UIController.ShowTune");
			TuneScreen tune = TuneScreen.Instance;
			// Each tuning group starts behind a block overlay until it is bought.
			Assert.True(tune.transmissionBlock.activeSelf);

			// Too little cash for the transmission.
			game.Run("tap TuneScreen.BuyTransmission");
			// 1000 is below the 5000 transmission price, so the gold store opens and cash is
			// unchanged.
			Assert.Contains("screens: BuyCoins", game.Show());
			Assert.Equal(1000L, GameState.Cash);

			GameState.AddCash(20000);
			game.Run("tap UIController.ShowTune", "tap TuneScreen.BuyTransmission", "tap TuneScreen.BuySuspension", "tap TuneScreen.BuyLaunch");
			// 21000 − 5000 − 1500 − 2000 = 12500 after the transmission, suspension and launch
			// groups.
			Assert.Equal(21000L - 5000L - 1500L - 2000L, GameState.Cash);
			Assert.False(tune.transmissionBlock.activeSelf);
			Assert.False(tune.suspensionBlock.activeSelf);
			Assert.False(tune.launchBlock.activeSelf);
			// The bought groups stay unblocked after the player leaves the tune screen and opens
			// it again.
			game.Run("tap UIController.ShowScreen Main", "tap UIController.ShowTune", "tap TuneScreen.ShowScreen Help");
			Assert.False(tune.transmissionBlock.activeSelf);
			Assert.False(tune.mechanicBlock.activeSelf);

			game.Run("tap TuneScreen.BuyTune");
			// A ready tune costs 5000, which leaves 7500. It sets the rev limit and shift light on
			// the bike and moves the rev limiter slider to match.
			Assert.Equal(12500L - 5000L, GameState.Cash);
			Assert.Contains("Message/Text: Tune has been applied. Good luck!", game.Show());
			Assert.Equal(10400f, GameState.CurrentVehicle.tune.maxRPM);
			Assert.Equal(9800, GameState.CurrentVehicle.tune.shiftLight);
			Assert.Equal(10400f, tune.revLimiter.Value, 1);

			// The first Clear tap only asks for confirmation and leaves the tune alone. The second
			// tap resets it to stock, 10000 revs and a 9100 shift light.
			game.Run("tap TuneScreen.ClearTune");
			Assert.Equal("Tap again to confirm.", tune.clearTuneLabel.text);
			Assert.Equal(10400f, GameState.CurrentVehicle.tune.maxRPM);
			game.Run("tap TuneScreen.ClearTune");
			Assert.Equal("Stock Tune", tune.clearTuneLabel.text);
			Assert.Equal(10000f, GameState.CurrentVehicle.tune.maxRPM);
			Assert.Equal(9100, GameState.CurrentVehicle.tune.shiftLight);
			Assert.Equal(10000f, tune.revLimiter.Value, 1);
		}
	}

	[Fact]
	public void TheQuickLobbyListsTenRacesAndStartsAHeadsUpOneForItsWager()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(Start, Garage, Buy, "tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen QuickRace");
			// The lobby holds ten races. The test needs at least one heads-up race and one bracket
			// race among them, because Array.Find returns null when nothing matches.
			Assert.Contains("QuickLobby/RaceCount: 10 races", game.Show());
			MultiplayerRaceLine[] rows = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(MultiplayerRaceLine)), o => (MultiplayerRaceLine)o);
			Assert.Equal(10, rows.Length);
			MultiplayerRaceLine headsUp = Array.Find(rows, r => !r.race.isBracket);
			MultiplayerRaceLine bracket = Array.Find(rows, r => r.race.isBracket);
			// Heads-up races show no dial-in, while a bracket row shows the dial-in for its
			// opponent's minimum power, rounded to three places.
			Assert.Equal("N/A", headsUp.dial.text);
			Assert.Equal(Utility.Round(TuneTable.CalculateDialIn(bracket.race.opponentPowerMin), 3).ToString(), bracket.dial.text);
			Assert.Equal(headsUp.race.opponentPoweradder + " on " + headsUp.race.OpponentTires, headsUp.comboDetails.text);
			Assert.Equal("Full Tree", headsUp.treeType.text);

			// Too little cash and gold for the wager; then gold pays it.
			GameState.SpendCash(GameState.Cash);
			// SpendCash of the whole balance zeroes cash, and gold is also 0, so the tap leaves no
			// current race.
			game.Run("tap MultiplayerRaceLine#" + TapIndex(headsUp) + ".StartRace");
			string screen = game.Show();
			Assert.Contains("screens: BuyCoins", screen);
			Assert.Contains("Message/Text: You don't have enough cash for that wager.", screen);
			Assert.Null(GameState.currentRace);

			GameState.AddGold(10);
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen QuickRace");
			// Reopening the lobby means the heads-up row is looked up again among the active rows.
			headsUp = Array.Find(Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(MultiplayerRaceLine)), o => (MultiplayerRaceLine)o), r => !r.race.isBracket);
			game.Run("tap MultiplayerRaceLine#" + TapIndex(headsUp) + ".StartRace");
			Race race = GameState.currentRace;
			// The started race is the same object the row held. It is a QUICK race whose opponent
			// power lies between 85% and 100% of the bike's 350.
			Assert.Same(headsUp.race, race);
			Assert.Equal(RaceType.QUICK, race.type);
			Assert.InRange(race.opponentPowerMin, 350f * 0.85f, 350f);
			// The wager is paid in gold as payout / 100, using integer division, out of the 10
			// just added.
			Assert.Equal(10 - race.payout / 100, GameState.Gold);
			Assert.Contains("screens: Play", game.Show());
			Assert.NotNull(RaceTiming.Instance.aiCarController);
		}
	}

	[Fact]
	public void RaceScreenChoicesShowAsSelectedAndGoIntoTheRace()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(Start, Garage, Buy, "tap UIController.ShowScreen Race",
				"tap RaceScreen.SetRightLane", "tap RaceScreen.SetGhostOff", "tap RaceScreen.SetTreePro", "tap RaceScreen.SetLocationStreet");
			RaceScreen screen = RaceScreen.Instance;
			// The right lane was just picked, so its colour stands for selected and the left
			// lane's for unselected. The array checks each choice's pair of buttons against these
			// two colours.
			Color on = screen.rightLane.defaultColor;
			Color off = screen.leftLane.defaultColor;
			Assert.NotEqual(on, off);
			Assert.Equal(new Color[] { on, off, on, off, on }, new Color[] { screen.ghostNo.defaultColor, screen.ghostYes.defaultColor,
				screen.proTree.defaultColor, screen.fullTree.defaultColor, screen.streetLocation.defaultColor });
			Assert.False(screen.ghostOn);
			// Street locations are expected in 7–8, and strip locations in 1–6 below.
			Assert.InRange(screen.location, 7, 8);

			game.Run("tap RaceScreen.StartTuningRace");
			Assert.Equal(RaceType.TESTNTUNE, GameState.currentRace.type);
			Assert.Equal(TreeType.PRO, GameState.currentRace.treeType);
			Assert.Equal(screen.location, GameState.currentRace.locationID);
			// The right lane is index 1, and the left lane, checked below, is index 0.
			Assert.Equal(1, RaceTiming.Instance.playerLaneIndex);
			Assert.Contains("Message/Text: This is a Pro Tree race.", game.Show());

			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.SetLeftLane", "tap RaceScreen.SetTreeFull", "tap RaceScreen.SetLocationStrip");
			Assert.Equal(new Color[] { on, off, on, off, on, off }, new Color[] { screen.leftLane.defaultColor, screen.rightLane.defaultColor,
				screen.fullTree.defaultColor, screen.proTree.defaultColor, screen.stripLocation.defaultColor, screen.streetLocation.defaultColor });
			Assert.Equal(0, screen.playerLaneIndex);
			Assert.Equal(TreeType.FULL, screen.treeType);
			Assert.InRange(screen.location, 1, 6);
		}
	}

	[Fact]
	public void TheGaugesKeepTheirRangeAndTheSwatchShowsThePickedColour()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(Start, Garage, Buy, "tap UIController.SetColor 1,0.5,0");
			// SetColor takes comma-separated components, and the picker swatch shows the colour
			// they make.
			Assert.Equal(new Color(1f, 0.5f, 0f), UIController.Instance.customColorPicker.GetComponent<ColorSelector>().selectedColor.color);

			CircularGauage tach = UIController.Instance.tachometer;
			tach.SetValue(20000f);
			// Values above the range clamp: 20000 is held at 13000, with the needle at 240
			// degrees.
			Assert.Equal(13000f, tach.value);
			Assert.Equal(240f, tach.needle.localRotation.eulerAngles.z, 1);
			tach.SetValue(6500f);
			// 6500, half of 13000, puts the needle at 0. The % 360 folds Unity's 0–360 euler
			// reading so that 0 and 360 compare equal.
			Assert.Equal(0f, tach.needle.localRotation.eulerAngles.z % 360f, 1);
			CircularGauage temp = UIController.Instance.tireTemp;
			temp.SetValue(-5f);
			// Values below the range clamp too: −5 is held at 0, with the needle at 90 degrees.
			Assert.Equal(0f, temp.value);
			Assert.Equal(90f, temp.needle.localRotation.eulerAngles.z, 1);
		}
	}
}
