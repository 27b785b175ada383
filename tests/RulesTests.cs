/*
 * Checks the game rules that run without a scene: modification totals on a vehicle, reloading a
 * saved vehicle, dial-in lookups, timeslip serialization and the order in which purchases take
 * cash and then gold. Tests that touch GameState or the vehicle list wrap their work in a
 * TestGame. The tune-table and timeslip tests call static code directly.
 */
using Xunit;

// The game's own rules that need no scene: vehicle totals, saved vehicles, dial-ins, timeslips and
// paying for things.
public class RulesTests
{
	[Fact]
	public void InstalledModsRaiseTheTotalsUpToTheirCaps()
	{
		using (new TestGame())
		{
			Vehicle bike = Vehicle.Vehicles[0];
			// Installing clears the group on the bike itself, whichever bike is current.
			GameState.CurrentVehicle = Vehicle.Vehicles[1];
			bike.InstallModifications(new int[] { Modification.GetByName("Billet Race Block").id, Modification.GetByName("Billet Heads").id });
			// Each installed part multiplies base power, so 350 with the race block and heads
			// gives 350 × 1.05 × 1.025 ≈ 376.69.
			Assert.Equal(350f * 1.05f * 1.025f, bike.TotalPower, 2);

			// A second block replaces the first: one part a group.
			bike.InstallModifications(new int[] { Modification.GetByName("Stroked Stock Block").id });
			// Swapping to the stroked block changes only the block factor: 350 × 1.02 × 1.025 ≈
			// 365.93, with the heads kept.
			Assert.Equal(350f * 1.02f * 1.025f, bike.TotalPower, 2);
			Assert.False(bike.HasModificationInstalled("Billet Race Block"));

			bike.InstallModifications(new int[] {
				Modification.GetByName("Billet Race Block").id, Modification.GetByName("Custom Race Heads").id,
				Modification.GetByName("Race Valvetrain").id, Modification.GetByName("Race Slick").id,
				Modification.GetByName("12in Ext. Swingarm").id, Modification.GetByName("Chromoly Lightweight Frame").id });
			// With the full race set the totals are expected to sit at fixed values, 80 strength,
			// 5 grip and 11500 revs.
			Assert.Equal(80f, bike.TotalStrength);
			Assert.Equal(5f, bike.TotalGrip);
			Assert.Equal(11500f, bike.MaxRevs());
		}
	}

	[Fact]
	public void AVehicleComesBackFromTheDataStoreAsSaved()
	{
		using (new TestGame())
		{
			Vehicle bike = Vehicle.Vehicles[1];
			bike.isOwned = true;
			bike.color = new UnityEngine.Color(0.25f, 0.5f, 0.75f);
			bike.tune.firstRatio = 3.1f;
			bike.tune.frontSprocket = 15;
			bike.AddModification(Modification.GetByName("Race Slick").id, true);
			bike.AddModification(Modification.GetByName("Wheel 7").id, true);

			// A fresh Vehicle built under the same resource name is expected to read back what was
			// saved above, so the asserted fields come from storage and not from the other
			// constructor arguments.
			Vehicle loaded = new Vehicle(bike.resourceName, "copy", 350, 1300, 2.6f);
			Assert.True(loaded.isOwned);
			Assert.Equal(0.5f, loaded.color.g);
			Assert.Equal(3.1f, loaded.tune.firstRatio);
			Assert.Equal(15, loaded.tune.frontSprocket);
			// Changing tune fields is expected to leave the tune marked as the user's own after
			// reload.
			Assert.True(loaded.tune.isUserTune);
			Assert.Equal("Race Slick", loaded.tires);
			Assert.True(loaded.HasModificationInstalled("Wheel 7"));
			Assert.Equal("8", loaded.WheelsetID);
		}
	}

	[Fact]
	public void DialInsComeFromTheTableOrBetweenItsEntries()
	{
		// 400 and 550 match table entries exactly; 410 falls between entries and is expected near
		// 12.37, checked to three decimals.
		Assert.Equal(12.55f, TuneTable.CalculateDialIn(400));
		Assert.Equal(12.37f, TuneTable.CalculateDialIn(410), 3);
		Assert.Equal(10.7f, TuneTable.CalculateDialIn(550));
	}

	[Fact]
	public void GetTuneHandsOutACopyAndLeavesTheTableAsBuilt()
	{
		// Writing to the returned tune must not reach the table, so the dial-in for 410 and the
		// entry for 400 stay as built.
		TuneTable tune = TuneTable.GetTune(410);
		tune.dialIn = 1f;
		Assert.Equal(410f, tune.powerLevel);
		Assert.Equal(12.37f, TuneTable.CalculateDialIn(410), 3);
		Assert.Equal(12.55f, TuneTable.GetTune(400).dialIn);
		Assert.Equal(10100f, TuneTable.GetTune(310).maxRPM);
	}

	[Fact]
	public void ATimeslipReadsBackWhatItWrote()
	{
		// Serialize and the string constructor must round-trip every field, including a negative
		// reaction time and both flags set at once.
		Timeslip slip = new Timeslip();
		slip.reactionTime = -0.012f;
		slip.sixtyFootTime = 1.71f;
		slip.finishTime = 12.345f;
		slip.trap1320MPH = 109.5f;
		slip.won = true;
		slip.disqualified = true;

		Timeslip copy = new Timeslip(slip.Serialize());
		Assert.Equal(slip.reactionTime, copy.reactionTime);
		Assert.Equal(slip.sixtyFootTime, copy.sixtyFootTime);
		Assert.Equal(slip.finishTime, copy.finishTime);
		Assert.Equal(slip.trap1320MPH, copy.trap1320MPH);
		Assert.True(copy.won);
		Assert.True(copy.disqualified);
	}

	[Fact]
	public void PurchasesPayCashThenGoldAndRefuseWhenNeitherCovers()
	{
		using (new TestGame())
		{
			// A TestGame starts with 11000 cash and no gold.
			Assert.Equal(11000L, GameState.Cash);
			Assert.Equal(PurchaseStatus.COMPLETE, Purchase.Item(1000));
			Assert.Equal(10000L, GameState.Cash);

			// Too little cash: the gold equivalent pays.
			GameState.AddGold(200);
			// 15000 exceeds the 10000 cash, so 150 gold is taken and 200 drops to 50. That is 100
			// cash to one gold, and cash is left untouched.
			Assert.Equal(PurchaseStatus.COMPLETE, Purchase.Item(15000));
			Assert.Equal(50, GameState.Gold);
			Assert.Equal(10000L, GameState.Cash);

			// 50000 is beyond both the 10000 cash and the 50 gold, so the purchase is refused and
			// neither balance moves.
			Assert.Equal(PurchaseStatus.INSUFFICIENT_FUNDS, Purchase.Item(50000));
			Assert.Equal(10000L, GameState.Cash);
			Assert.Equal(50, GameState.Gold);
		}
	}
}
