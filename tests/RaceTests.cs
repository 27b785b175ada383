/*
 * Drives whole races through TestGame command strings ("tap", "touch", "release", "wait", "key")
 * and checks the outcome on GameState, RaceTiming and the text dump from game.Show(). The helpers
 * set the career progress and current race directly and tap UIController.StartRace, or pick a row
 * from the quick-race lobby. game.DriveRace or StageToGreen then runs the race. The slip helpers
 * index RaceTiming.Instance.timeslips by the player's lane, so they only mean something once a
 * race has started. Cash assertions are written against the 1000 a TestGame.WithBike game holds.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Each race type from its start to its results, driven with the race buttons.
public class RaceTests
{
	// Power, grip and lighter-frame parts on the player's bike, so the model's times win.
	static void InstallRaceParts()
	{
		// Each name is resolved through Modification.GetByName and only its id is kept, so all six
		// parts go to InstallModifications in one call.
		string[] parts = { "Stage 4 Turbo", "Billet Race Block", "Custom Race Heads", "Race Slick", "12in Ext. Swingarm", "Chromoly Lightweight Frame" };
		int[] ids = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			ids[i] = Modification.GetByName(parts[i]).id;
		}
		GameState.CurrentVehicle.InstallModifications(ids);
	}

	// The career race with that id, unlocked, started in the left lane against the AI.
	static void StartCareerRace(TestGame game, int id)
	{
		// Raising CareerProgress to the id makes that race the current one in the career. The race
		// list is zero-based, so id 1 is CareerRaces[0].
		GameState.CareerProgress = id;
		GameState.currentRace = Race.CareerRaces[id - 1];
		// No lobby is shown: the race starts straight from this tap, so callers go on to DriveRace
		// or StageToGreen.
		game.Run("tap UIController.StartRace 0 true");
	}

	// Opens the quick-race lobby and taps the first heads-up or bracket race listed.
	static Race StartQuickRace(TestGame game, bool bracket)
	{
		game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen QuickRace");
		// Rows are taken in the order FindObjectsOfType returns them, and the tap names a row by
		// its one-based position i + 1. The helper relies on that order matching TestGame's #n
		// numbering.
		UnityEngine.Object[] rows = UnityEngine.Object.FindObjectsOfType(typeof(MultiplayerRaceLine));
		for (int i = 0; i < rows.Length; i++)
		{
			if (((MultiplayerRaceLine)rows[i]).race.isBracket == bracket)
			{
				game.Run("tap MultiplayerRaceLine#" + (i + 1) + ".StartRace");
				// Tapping the row's StartRace sets GameState.currentRace. It is returned so the
				// test can read its payout and dial-in.
				return GameState.currentRace;
			}
		}
		// Assert.Fail throws, so the null return is never reached. C# still needs every path to
		// return a value.
		Assert.Fail("no such quick race listed");
		return null;
	}

	// Burnout, roll to pre-stage, stage, and hold launch control until the player's green.
	static void StageToGreen(TestGame game)
	{
		RaceTiming timing = RaceTiming.Instance;
		int lane = timing.playerLaneIndex;
		// Holding Shift for 3.3 s is the burnout. After the release the bike rolls up until its
		// lane reads PRESTAGED, waited for up to 30 s.
		game.Run("touch Shift", "wait 3.3", "release");
		Assert.True(game.WaitFor(() => timing.runStage[lane] == RunStage.PRESTAGED, 30f));
		// The second Shift tap moves from pre-stage to stage, and then LaunchControl is held. It
		// is still held when this returns, so each caller sends its own "release".
		game.Run("touch Shift", "release", "touch LaunchControl");
		Assert.True(game.WaitFor(() => timing.greenOn[lane], 30f));
	}

	static Timeslip PlayerSlip()
	{
		return RaceTiming.Instance.timeslips[RaceTiming.Instance.playerLaneIndex];
	}

	static Timeslip OpponentSlip()
	{
		// There are only lanes 0 and 1, so 1 - playerLaneIndex picks the other lane's slip.
		return RaceTiming.Instance.timeslips[1 - RaceTiming.Instance.playerLaneIndex];
	}

	/// <summary>
	/// Goes through the real menus instead of StartCareerRace: a new bike is offered career race 1.
	/// A win offers Next race but never Retry.
	/// </summary>
	[Fact]
	public void ACareerHeadsUpWinPaysAndAdvancesTheCareer()
	{
		using (TestGame game = TestGame.WithBike())
		{
			game.Run("tap UIController.ShowScreen Race", "tap RaceGroupDisplay.GoRacing", "tap CareerRaceDisplay.StartRace");
			Assert.Equal(1, GameState.currentRace.id);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("screens: RaceOver", screen);
			Assert.Contains("WonLost: You won!", screen);
			// After winning race 1 progress is 2, so races 2 to 5 remain before race 6, the
			// hired-gun race tested below.
			Assert.Contains("Note: 4 more races until a hired gun race!", screen);
			Assert.Equal(1000L + 270L, GameState.Cash);
			Assert.Equal(2, GameState.CareerProgress);
			Assert.Contains("RaceOver/NextRace/Label: Next race", screen);
			Assert.DoesNotContain("RaceOver/Retry/", screen);
		}
	}

	[Fact]
	public void AHeadsUpRaceGoesToTheLowerElapsedPlusReactionTimeAndARedLightLosesIt()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			StartCareerRace(game, 2);
			game.DriveRace();
			Timeslip mine = PlayerSlip();
			Timeslip theirs = OpponentSlip();
			Assert.True(mine.won);
			// The winner is decided by finishTime + reactionTime, not by finish time alone.
			Assert.True(mine.finishTime + mine.reactionTime < theirs.finishTime + theirs.reactionTime);
			// The margin is the absolute difference of the two sums, rounded with Utility.Round
			// exactly as the screen prints it.
			Assert.Contains("Margin: " + Utility.Round(Mathf.Abs((mine.reactionTime + mine.finishTime) - (theirs.reactionTime + theirs.finishTime))), game.Show());
			Assert.Equal(1000L + 275L, GameState.Cash);
			Assert.Equal(3, GameState.CareerProgress);

			// The same quicker bike leaves before green: a red light, lost, and the race offered again.
			game.Run("tap DisplayResults.NextRace");
			// Race 3 is driven with the start jumped, which the next assertion reads as a negative
			// reaction time.
			game.DriveRace(true);
			Assert.True(PlayerSlip().reactionTime < 0f);
			// The player still crosses the line first, yet the red light decides the race. Nothing
			// is paid and progress stays at 3.
			Assert.True(PlayerSlip().finishTime < OpponentSlip().finishTime);
			string screen = game.Show();
			Assert.Contains("WonLost: You lost!", screen);
			Assert.Contains("Margin: Redlight", screen);
			Assert.Contains("Payout: ---", screen);
			Assert.Equal(1000L + 275L, GameState.Cash);
			Assert.Equal(3, GameState.CareerProgress);
			Assert.Contains("RaceOver/Retry/Label: Retry", screen);
			Assert.DoesNotContain("RaceOver/NextRace/", screen);

			// Retry restarts race 3 straight onto the Play screen with raceOver cleared.
			game.Run("tap DisplayResults.RetryRace");
			Assert.Equal(3, GameState.currentRace.id);
			Assert.Contains("screens: Play", game.Show());
			Assert.False(RaceTiming.Instance.raceOver);
		}
	}

	[Fact]
	public void WinningAnEarlierCareerRaceAgainPaysButLeavesTheProgress()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			StartCareerRace(game, 1);
			// Progress is raised after the race has started, so race 1 is now behind the career.
			// Winning it pays 270 but leaves progress at 5.
			GameState.CareerProgress = 5;
			game.DriveRace();
			Assert.Contains("WonLost: You won!", game.Show());
			Assert.Equal(1000L + 270L, GameState.Cash);
			Assert.Equal(5, GameState.CareerProgress);
			// Tyres and engine wear one step a race: 20 of 20 becomes 19.
			Assert.Equal(19, GameState.EngineState);
			Assert.Equal(19, GameState.TireState);
		}
	}

	[Fact]
	public void AHiredGunRaceRunsTheBorrowedBikeWithoutWear()
	{
		using (TestGame game = TestGame.WithBike())
		{
			// Race 6 puts the borrowed vehicle under the player: the player's drivetrain now
			// reports 370 maxPower, whatever the player's own bike has.
			StartCareerRace(game, 6);
			Assert.Equal("Augusta", GameState.CurrentHiredGunVehicle.resourceName);
			Assert.Equal(370f, RaceTiming.Instance.playerCarController.GetComponent<Drivetrain>().maxPower);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("WonLost: You won!", screen);
			// The engine line shows "--", both wear values stay at 20 and the repair button is
			// hidden, since the borrowed bike took the wear.
			Assert.Contains("VehicleState/Engine: --", screen);
			Assert.Equal(1000L + 450L, GameState.Cash);
			Assert.Equal(7, GameState.CareerProgress);
			Assert.Equal(20, GameState.EngineState);
			Assert.Equal(20, GameState.TireState);
			Assert.False(TestGame.Find<DisplayResults>().repair.activeSelf);

			// Later borrowed bikes have more power at about the same weight.
			Vehicle borrowed = Race.HiredGunVehicle(38);
			Assert.Equal(460, borrowed.basePower);
			Assert.Equal(950, borrowed.baseWeight);
		}
	}

	[Fact]
	public void ASponsorshipWinSignsTheSponsorWhoPaysOnLaterWins()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			// Race 14 pays 450, and its win signs the sponsor, shows the sponsor window and one of
			// the two logos. The $50 bonus already counts on this win: 1000 + 450 + 50.
			StartCareerRace(game, 14);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("SponsorWindow/Text: TorveTro.com will now pay you a bonus of $50 for each race win!", screen);
			DisplayResults results = TestGame.Find<DisplayResults>();
			Assert.True(results.ybLogo.activeSelf);
			Assert.False(results.bangShiftLogo.activeSelf);
			Assert.Contains("SponsorBonus: $50", screen);
			Assert.Equal(1000L + 450L + 50L, GameState.Cash);

			// The window is closed first, and then NextRace moves on to race 15.
			game.Run("tap DisplayResults.CloseSponsorWindow", "tap DisplayResults.NextRace");
			Assert.Equal(15, GameState.currentRace.id);
			game.DriveRace();
			screen = game.Show();
			Assert.Contains("WonLost: You won!", screen);
			Assert.DoesNotContain("SponsorWindow", screen);
			Assert.Contains("SponsorBonus: $50", screen);
			// Race 15's payout is read from calculatedPayout, not fixed. The total adds the
			// sponsor's 50 formatted with "$0,0", so a payout of 500 would show "$550". Cash
			// builds on the 1500 left by race 14.
			int payout = GameState.currentRace.calculatedPayout;
			Assert.Contains("Total: " + (payout + 50).ToString("$0,0"), screen);
			Assert.Equal(1000L + 500L + payout + 50L, GameState.Cash);
		}
	}

	[Fact]
	public void AChampionshipRoundWinCountsDownToTheTitle()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			StartCareerRace(game, 7);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("WonLost: You won!", screen);
			// Race 7 is a championship round paying 450. After winning it, two more wins take the
			// title.
			Assert.Contains("Note: 2 more races and the championship is yours!", screen);
			Assert.Equal(1000L + 450L, GameState.Cash);
			Assert.Equal(8, GameState.CareerProgress);
		}
	}

	[Fact]
	public void AQuickRaceTakesTheWagerAtTheStartAndPaysItBackWithTheWinnings()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			// The wager equals the race payout and is taken as the race starts, so cash is 1000 -
			// payout while racing. A win returns twice the wager, which ends at 1000 + payout.
			Race race = StartQuickRace(game, false);
			Assert.Equal(RaceType.QUICK, race.type);
			Assert.True(race.payout > 0);
			Assert.Equal(1000L - race.payout, GameState.Cash);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("WonLost: You won!", screen);
			Assert.Contains("Payout: " + race.payout.ToString("$0,0"), screen);
			Assert.Equal(1000L + race.payout, GameState.Cash);
			// A quick race offers neither Retry nor Next race on its results.
			Assert.False(TestGame.Find<DisplayResults>().retry.activeSelf);
			Assert.False(TestGame.Find<DisplayResults>().nextRace.activeSelf);
		}
	}

	[Fact]
	public void ABracketQuickRaceTakesTheWagerAtTheDialInDelaysTheQuickerDialAndABreakoutLoses()
	{
		using (TestGame game = TestGame.WithBike())
		{
			InstallRaceParts();
			Race race = StartQuickRace(game, true);
			// A bracket race first stops on the dial-in keypad, and no money moves until Done is
			// tapped.
			Assert.Contains("EnterDialIn/Current", game.Show());
			Assert.Equal(1000L, GameState.Cash);

			// Clear, 1, 5, Done enters 15 as the player's dial-in. Only then is the wager taken.
			game.Run("tap SetDialIn.Clear", "tap SetDialIn.Entry1", "tap SetDialIn.Entry5", "tap SetDialIn.Done");
			Assert.Equal(15f, RaceTiming.Instance.dialIn[RaceTiming.Instance.playerLaneIndex]);
			Assert.Equal(1000L - race.payout, GameState.Cash);
			Assert.Contains("screens: Play", game.Show());
			game.DriveRace();

			// The opponent's quicker dial-in holds its tree back by the difference.
			Timeslip mine = PlayerSlip();
			Timeslip theirs = OpponentSlip();
			Assert.True(race.opponentDialIn < 15f);
			// The gap between the two start times is 15 minus the opponent's dial-in, within 0.35
			// s. For example, a 12.0 dial-in starts the opponent about 3.0 s later.
			Assert.Equal(15f - race.opponentDialIn, theirs.startTime - mine.startTime, 0.35f);
			// Far quicker than the 15 dialled: a breakout, which loses the bracket race.
			Assert.True(mine.overUnderTime < 0f);
			Assert.False(mine.won);
			string screen = game.Show();
			Assert.Contains("WonLost: You lost!", screen);
			Assert.Contains("Dial/Mine: 15", screen);
			// Over/under is the finish time minus the 15 dialled, negative here, and printed
			// through Utility.Round.
			Assert.Contains("OverUnder/Mine: " + Utility.Round(mine.finishTime - 15f), screen);
			// The lost wager is shown as a negative payout and is not returned, so cash stays at
			// 1000 - payout.
			Assert.Contains("Payout: -" + race.payout.ToString("$0,0"), screen);
			Assert.Equal(1000L - race.payout, GameState.Cash);
		}
	}

	[Fact]
	public void TheDialInKeypadReadsZeroAsFifteenClampsToFiveToFifteenAndTakesFifteenForNonsense()
	{
		using (TestGame game = TestGame.WithBike())
		{
			StartQuickRace(game, true);
			SetDialIn keypad = TestGame.Find<SetDialIn>();
			// The keys trace to "12.5". The second point adds nothing, since "12..5" would remain
			// after the backspace, and the backspace drops the 7.
			game.Run("tap SetDialIn.Clear", "tap SetDialIn.Entry1", "tap SetDialIn.Entry2", "tap SetDialIn.EntryPoint",
				"tap SetDialIn.EntryPoint", "tap SetDialIn.Entry5", "tap SetDialIn.Entry7", "tap SetDialIn.Backspace");
			Assert.Equal("12.5", keypad.current.text);
			game.Run("tap SetDialIn.Done");
			Assert.Equal(12.5f, GameState.CurrentVehicle.dialIn);

			string[][] entries = {
				new string[] { "Clear" },
				new string[] { "Clear", "Entry3", "Entry0" },
				new string[] { "Clear", "Entry1", "Entry9" },
				new string[] { "Clear", "EntryPoint" },
			};
			// 0 is 15; 30 is refused as typed, and 3 clamps to 5; 19 clamps to 15; "." does not parse.
			float[] dialIns = { 15f, 5f, 15f, 15f };
			for (int i = 0; i < entries.Length; i++)
			{
				// Each round starts the current bracket race again so the keypad reopens. It then
				// types that entry's keys and taps Done.
				game.Run("tap UIController.StartRace 0 true");
				foreach (string key in entries[i])
				{
					game.Run("tap SetDialIn." + key);
				}
				game.Run("tap SetDialIn.Done");
				Assert.Equal(dialIns[i], GameState.CurrentVehicle.dialIn);
			}
		}
	}

	[Fact]
	public void ATestAndTuneRunSavesTheGhostThatTheNextRunReplays()
	{
		string dataPath;
		// Saved and read back where numbers are written with a decimal comma.
		TestGame.UseDecimalComma();
		using (TestGame game = TestGame.WithBike())
		{
			// The data path is kept so that the second game opens the same saved files.
			dataPath = game.DataPath;
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.StartTuningRace");
			// A test-and-tune run has no AI bike in the other lane.
			Assert.Null(RaceTiming.Instance.aiCarController);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("WonLost: Nice run!", screen);
			// The run pays 100, writes Bandit_Replay under the data path, and offers Retry, which
			// loads that replay.
			Assert.Equal(1000L + 100L, GameState.Cash);
			Assert.True(File.Exists(Path.Combine(dataPath, "Bandit_Replay")));
			Assert.True(TestGame.Find<DisplayResults>().retry.activeSelf);
			game.Run("tap DisplayResults.RetryRace");
			Assert.True(UIController.Instance.replayManagerReplay.replayLoaded);
		}

		TestGame.UseDecimalComma();
		// This game starts from the saved data alone, so the ghost it loads must come from the
		// replay file.
		using (TestGame game = new TestGame(dataPath))
		{
			// A game made this way first shows the tutorial prompt, dismissed with TutorialLater.
			game.Run("tap UIController.TutorialLater", "tap UIController.ShowScreen Race", "tap RaceScreen.StartTuningRace");
			Replay ghost = UIController.Instance.replayManagerReplay;
			Assert.True(ghost.replayLoaded);
			// The ghost is loaded but stays hidden until the run starts.
			Assert.False(ghost.replayTarget.gameObject.activeSelf);
			game.DriveRace();
			// The ghost ran the recorded run in the other lane.
			Assert.True(ghost.replayTarget.gameObject.activeSelf);
			// Lateral position is checked exactly at 3.5, and z past 300 shows the ghost travelled
			// well down the track.
			Assert.Equal(3.5f, ghost.replayTarget.position.x);
			Assert.True(ghost.replayTarget.position.z > 300f);
		}
	}

	[Fact]
	public void TheTutorialWalksThroughARaceAndReturnsToMain()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialNow");
			Tutorial tutorial = Tutorial.Instance;
			Assert.Equal(0, tutorial.currentStep);
			// The tutorial holds timeScale at 0 while its first steps are read. Eight Next taps
			// reach step 8, and time runs again.
			Assert.Equal(0f, Time.timeScale);
			for (int i = 0; i < 8; i++)
			{
				game.Run("tap Tutorial.Next");
			}
			Assert.Equal(8, tutorial.currentStep);
			Assert.Equal(1f, Time.timeScale);

			RaceTiming timing = RaceTiming.Instance;
			// Each player action moves the tutorial one step: the burnout to 9, reaching pre-stage
			// to 10. The player runs in lane 0 here.
			game.Run("touch Shift", "wait 3.3", "release");
			Assert.Equal(9, tutorial.currentStep);
			Assert.True(game.WaitFor(() => timing.runStage[0] == RunStage.PRESTAGED, 30f));
			Assert.Equal(10, tutorial.currentStep);
			game.Run("tap Tutorial.Next", "touch Shift", "release");
			Assert.True(game.WaitFor(() => tutorial.currentStep == 12, 30f));
			game.Run("tap Tutorial.Next", "touch LaunchControl");
			Assert.True(game.WaitFor(() => timing.greenOn[0], 30f));
			game.Run("release");
			Assert.Equal(14, tutorial.currentStep);
			// On each frame WaitFor polls, the bike shifts whenever the shift light is fully lit,
			// until the race is over or 60 s pass.
			Assert.True(game.WaitFor(() => {
				if (UIController.Instance.shiftLight.color.a == 1f)
				{
					game.Run("touch Shift", "release");
				}
				return timing.raceOver;
			}, 60f));
			// After 3.1 s the tutorial race returns to Main with no results screen and no tutorial
			// UI left.
			game.Run("wait 3.1");

			string screen = game.Show();
			Assert.Contains("screens: Main", screen);
			Assert.DoesNotContain("TutorialNag", screen);
			Assert.DoesNotContain("Tutorial/", screen);
		}
	}

	[Fact]
	public void PauseStopsTheRaceExitLeavesItAndRReloadsTheLevel()
	{
		using (TestGame game = TestGame.WithBike())
		{
			StartCareerRace(game, 1);
			game.Run("touch Shift", "wait 1", "release");
			Transform bike = RaceTiming.Instance.playerCarController.transform;
			// While paused, neither Time.time nor the bike's position changes over a 2 s wait.
			game.Run("tap UIController.PauseGame");
			float time = Time.time;
			Vector3 position = bike.position;
			game.Run("wait 2");
			Assert.Equal(time, Time.time);
			Assert.Equal(position, bike.position);
			Assert.True(UIController.Instance.pauseScreen.activeSelf);

			// A second PauseGame tap resumes, so time moves on again.
			game.Run("tap UIController.PauseGame", "wait 1");
			Assert.True(Time.time > time);
			long cash = GameState.Cash;
			// Pausing and then exiting restores timeScale to 1 and removes the race's
			// MobileCarControllerProxy.
			game.Run("tap UIController.PauseGame", "tap UIController.ExitGame");
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(TestGame.Find<MobileCarControllerProxy>());
			// Leaving ends the race without a result: nothing is paid and no slip comes up.
			game.Run("wait 5");
			Assert.Contains("screens: Main", game.Show());
			Assert.Equal(cash, GameState.Cash);
			Assert.Equal(1, GameState.CareerProgress);

			StartCareerRace(game, 1);
			UIController before = UIController.Instance;
			// The R key reloads the level: a new UIController replaces the old one, and the scene
			// is back at Main with no race bike.
			game.Run("key R", "wait 0.1");
			Assert.NotSame(before, UIController.Instance);
			Assert.Null(TestGame.Find<MobileCarControllerProxy>());
			Assert.Contains("screens: Main", game.Show());
		}
	}

	[Fact]
	public void HoldingTheRevsPastTheEnginesLimitBlowsIt()
	{
		using (TestGame game = TestGame.WithBike())
		{
			// A rev limiter set above what the stock engine takes, and no shifting.
			Vehicle bike = GameState.CurrentVehicle;
			// The stock limit is 10000. The tune's maxRPM is raised to 12000 and saved before the
			// race starts, so the race runs with the raised limit.
			Assert.Equal(10000f, bike.MaxRevs());
			bike.tune.maxRPM = 12000f;
			bike.Save();
			StartCareerRace(game, 1);
			RaceTiming timing = RaceTiming.Instance;
			StageToGreen(game);
			// After launch control is released no shift is made, and the engine must blow within
			// 10 s and shake the camera.
			game.Run("release");
			Assert.True(game.WaitFor(() => timing.playerCarController.blewUp, 10f));
			Assert.True(UIController.Instance.cameraShakeTargetMagnitude > 0f);
			Assert.True(game.WaitFor(() => timing.raceOver, 120f));
			game.Run("wait 3.1");
			// Once the results come in after the blow-up, EngineState is 0.
			Assert.Equal(0, GameState.EngineState);
		}
	}

	[Fact]
	public void EachMarkIsTimedBetweenTheTwoFramesAroundIt()
	{
		using (TestGame game = TestGame.WithBike())
		{
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.StartTuningRace");
			RaceTiming timing = RaceTiming.Instance;
			// In a tuning run the player is lane 0, so this contact point and timeslips[0] belong
			// to the player.
			Transform contact = timing.vehicleContact[0];
			StageToGreen(game);
			game.Run("release");

			// The distance past the line and the run time after each frame.
			List<float> distances = new List<float>();
			List<float> times = new List<float>();
			Assert.True(game.WaitFor(() => {
				// One sample per polled frame: distance past the starting line and time since lane
				// 0's start.
				distances.Add(contact.position.z - timing.startingLine.position.z);
				times.Add(Time.time - timing.timeslips[0].startTime);
				if (UIController.Instance.shiftLight.color.a == 1f)
				{
					game.Run("touch Shift", "release");
				}
				return timing.runComplete[0];
			}, 60f));

			// The marks in metres are 60, 660, 1000 and 1320 ft, for example 60 × 0.3048 = 18.288.
			float[] marks = { 18.288f, 201.168f, 304.8f, 402.336f };
			float[] recorded = { timing.timeslips[0].sixtyFootTime, timing.timeslips[0].sixSixtyFootTime, timing.timeslips[0].thousandFootTime, timing.timeslips[0].finishTime };
			for (int m = 0; m < marks.Length; m++)
			{
				// i is the first frame past the mark, so frames i - 1 and i straddle it. This
				// needs at least one sample before the mark.
				int i = distances.FindIndex(d => d > marks[m]);
				// Linear interpolation between the two frames. For example, times 1.00 and 1.02 at
				// 18.0 m and 18.5 m give 1.00 + 0.02 × 0.288 / 0.5 = 1.01152 for 60 ft.
				float expected = times[i - 1] + (times[i] - times[i - 1]) * (marks[m] - distances[i - 1]) / (distances[i] - distances[i - 1]);
				Assert.Equal(expected, recorded[m], 0.0005f);
			}
			Timeslip slip = timing.timeslips[0];
			// The trap speed is 3600 / (gap × 88), rounded. A 0.5 s gap between trap1Time and the
			// finish gives 3600 / 44 ≈ 81.82 mph.
			Assert.Equal(Utility.Round(3600f / ((slip.finishTime - slip.trap1Time) * 88f)), slip.trap1320MPH, 0.01f);
		}
	}

	[Fact]
	public void TheFullTreeStepsItsAmbersHalfASecondApartAndTheProTreeGoesGreenSoonerAfterAllThree()
	{
		using (TestGame game = TestGame.WithBike())
		{
			// Race 1 runs a full tree, race 11 a pro tree: when each light came on after the tree started.
			int[] races = { 1, 11 };
			// The full tree has three amber events 0.5 s apart and green at 2.0. The pro tree has
			// a single amber event at 0.5 and green 0.37 s after it.
			float[][] expected = { new float[] { 0.5f, 1f, 1.5f, 2f }, new float[] { 0.5f, 0.87f } };
			for (int r = 0; r < races.Length; r++)
			{
				StartCareerRace(game, races[r]);
				RaceTiming timing = RaceTiming.Instance;
				List<float> lights = new List<float>();
				float started = 0f;
				// started is set when lane 0's GreenLightExpected fires, and every amber and the
				// green are timed from that moment.
				timing.GreenLightExpected += (lane, time) => { if (lane == 0) started = Time.time; };
				timing.YellowLight += (lane, light) => { if (lane == 0) lights.Add(Time.time - started); };
				timing.GreenLight += lane => { if (lane == 0) lights.Add(Time.time - started); };
				StageToGreen(game);
				Assert.Equal(expected[r].Length, lights.Count);
				for (int i = 0; i < lights.Count; i++)
				{
					// Each light must fall within 0.025 s of its expected time.
					Assert.Equal(expected[r][i], lights[i], 0.025f);
				}
			}
		}
	}
}
