/*
 * Checks the results screen and the scene around a race mostly without driving one. The helpers
 * buy the first bike with named parts and start a race. They then build Timeslip pairs by hand and
 * push them through DisplayResults.Populate before tapping ShowResults. Other tests read the
 * captured ad log lines, the scores and achievements GoogleGPGS records, and scene objects such as
 * the dashboard, bike styling, track detail, mirror camera and the prototype level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The results screen and the services around a race (ads, the reward video, Google Play), and the
// parts of the scene a race uses.
public class ResultsTests
{
	// A fresh game with the first bike bought and these parts on it.
	static TestGame BikeBought(params string[] parts)
	{
		TestGame game = TestGame.WithBike();
		// Every name is resolved to an id and all are installed in one call. With no names, an
		// empty array is installed.
		GameState.CurrentVehicle.InstallModifications(parts.Select(part => Modification.GetByName(part).id).ToArray());
		return game;
	}

	// A race started on that bike, the first career race by default.
	static TestGame StartRace(Race race, params string[] parts)
	{
		TestGame game = BikeBought(parts);
		// A null race picks the first career race.
		GameState.currentRace = race ?? Race.CareerRaces[0];
		game.Run("tap UIController.StartRace 0 true");
		return game;
	}

	// The finish: the race is over, the slips reach the results, which show after the delay.
	static string Results(TestGame game, Timeslip mine, Timeslip theirs)
	{
		// raceOver is set by hand because no race was run. Populate takes the player's slip first
		// and the opponent's second.
		RaceTiming.Instance.raceOver = true;
		UIController.Instance.displayResultsScript.Populate(new Timeslip[] { mine, theirs });
		game.Run("tap UIController.ShowResults");
		return game.Show();
	}

	/// <summary>
	/// The splits are fixed fractions of the ET. For example, et 11.5 gives 1.725 at 60 ft and 7.36
	/// at 660 ft, and the margin is +0.25 or -0.25 by the won flag.
	/// </summary>
	static Timeslip Slip(float reaction, float et, float mph, bool won)
	{
		Timeslip slip = new Timeslip();
		slip.reactionTime = reaction;
		slip.sixtyFootTime = et * 0.15f;
		slip.sixSixtyFootTime = et * 0.64f;
		slip.trap660MPH = mph * 0.8f;
		slip.finishTime = et;
		slip.trap1320MPH = mph;
		slip.margin = won ? 0.25f : -0.25f;
		slip.won = won;
		return slip;
	}

	[Fact]
	public void ALostRaceShowsBothSlipsTheWearAndARepair()
	{
		using (TestGame game = StartRace(null))
		{
			long cash = GameState.Cash;
			string screen = Results(game, Slip(0.12f, 11.5f, 120f, false), Slip(0.3f, 11.2f, 125f, true));
			Assert.Contains("screens: RaceOver", screen);
			Assert.Contains("RaceOver/Timeslips/RT/Mine: 0.12", screen);
			Assert.Contains("RaceOver/Timeslips/1320ET/Mine: 11.5", screen);
			Assert.Contains("RaceOver/Timeslips/1320ET/Theirs: 11.2", screen);
			Assert.Contains("RaceOver/Timeslips/1320MPH/Theirs: 125", screen);
			// The margin shown is the slip's own -0.25, and a loss pays nothing.
			Assert.Contains("RaceOver/Margin: -0.25", screen);
			Assert.Contains("WonLost: You lost!", screen);
			Assert.Contains("RaceOver/Payout: ---", screen);
			Assert.Contains("RaceOver/Note: Tip: ", screen);
			// One race takes each of engine and tires to 99%, and the repair is priced at $100.
			Assert.Contains("VehicleState/Engine: 99%", screen);
			Assert.Contains("VehicleState/Tires: 99%", screen);
			Assert.Contains("VehicleState/RepairCost: $100", screen);
			Assert.True(TestGame.Find<DisplayResults>().retry.activeSelf);
			Assert.Equal(cash, GameState.Cash);

			// Without the money the repair sends to the store; with it, it mends both.
			GameState.SpendCash(cash - 50);
			game.Run("tap DisplayResults.Repair");
			Assert.StartsWith("screens: BuyCoins\n", game.Show());
			GameState.AddCash(cash - 50);
			// With the money back, the repair brings the engine to 100% and the cost to $0, and
			// takes exactly 100.
			game.Run("tap UIController.ShowScreen RaceOver", "tap DisplayResults.Repair");
			screen = game.Show();
			Assert.Contains("VehicleState/Engine: 100%", screen);
			Assert.Contains("VehicleState/RepairCost: $0", screen);
			Assert.Equal(cash - 100, GameState.Cash);
		}
	}

	[Fact]
	public void AQuickRaceMarginTellsARedLightOrADisqualification()
	{
		using (TestGame game = BikeBought())
		{
			Race quick = Race.RandomRaces(1)[0];
			quick.isBracket = false;
			// payout and calculatedPayout are both set to 200, and the 200 wager is taken at the
			// start.
			quick.payout = quick.calculatedPayout = 200;
			GameState.currentRace = quick;
			game.Run("tap UIController.StartRace 0 true");
			Assert.Equal(1000L - 200L, GameState.Cash);
			// Marking lane 0 disqualified prints DQ even though the player's slip is quicker. The
			// wager already taken stays lost.
			RaceTiming.Instance.disqualified[0] = true;
			string screen = Results(game, Slip(0.1f, 11f, 120f, false), Slip(0.2f, 11.5f, 118f, true));
			Assert.Contains("RaceOver/Margin: DQ", screen);
			Assert.Contains("WonLost: You lost!", screen);
			Assert.Contains("RaceOver/Payout: -$200", screen);
			Assert.Equal(800L, GameState.Cash);

			// Next race: the opponent leaves before green; the win pays the wager back with the winnings.
			RaceTiming.Instance.disqualified[0] = false;
			// The opponent's negative reaction prints Redlight. The win returns twice the wager:
			// 800 + 400 = 1200, shown as a $200 total.
			screen = Results(game, Slip(0.1f, 11f, 120f, true), Slip(-0.05f, 11.5f, 118f, false));
			Assert.Contains("RaceOver/Margin: Redlight", screen);
			Assert.Contains("WonLost: You won!", screen);
			Assert.Contains("RaceOver/Total: $200", screen);
			Assert.Equal(1200L, GameState.Cash);
		}
	}

	// Log lines of the ad stand-ins while the results screen is shown count times.
	static string ShowResultsScreens(TestGame game, int count)
	{
		// Console output is captured with Debug enabled only around the screen switches. The
		// finally block restores both even if a tap throws. Lines mentioning "Ads:" or "AdMob:"
		// are joined with "|".
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		UnityEngine.Debug.Enabled = true;
		try
		{
			for (int i = 0; i < count; i++)
			{
				game.Run("tap UIController.ShowScreen RaceOver", "tap UIController.ShowScreen Main");
			}
		}
		finally
		{
			UnityEngine.Debug.Enabled = false;
			Console.SetOut(console);
		}
		return string.Join("|", log.ToString().Split('\n').Where(line => line.Contains("Ads:") || line.Contains("AdMob:")));
	}

	[Fact]
	public void AdsBetweenRacesFollowTheProviderAndStopWhenDisabled()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater");
			// Each pair of results screens logs the same first line. The second line is where the
			// chosen provider shows. With ads off nothing is logged, yet the video button stays
			// offered.
			Assert.Equal("AdMob: load interstitial (show when loaded)|AdMob: show interstitial", ShowResultsScreens(game, 2));
			UIController.Instance.adProvider = AdProvider.Unity;
			Assert.Equal("AdMob: load interstitial (show when loaded)|Unity Ads: video shown", ShowResultsScreens(game, 2));
			UIController.Instance.adProvider = AdProvider.Amazon;
			Assert.Equal("AdMob: load interstitial (show when loaded)|Amazon Ads: load interstitial (timeout 20000 ms)", ShowResultsScreens(game, 2));
			GameState.EnableAds = false;
			Assert.Equal("", ShowResultsScreens(game, 2));
			Assert.True(UIController.Instance.displayResultsScript.watchVideo.activeSelf);
		}
	}

	[Fact]
	public void WatchingTheVideoEarnsFiveToTenGoldOnce()
	{
		using (TestGame game = StartRace(null))
		{
			Results(game, Slip(0.1f, 11f, 120f, true), Slip(0.2f, 11.5f, 118f, false));
			Assert.True(UIController.Instance.displayResultsScript.watchVideo.activeSelf);
			game.Run("tap DisplayResults.WatchVideo");
			// The reward falls between 5 and 10 gold inclusive. The button hides after one use.
			Assert.InRange(GameState.Gold, 5, 10);
			Assert.Contains("Message/Text: You earned " + GameState.Gold + " gold!", game.Show());
			Assert.False(UIController.Instance.displayResultsScript.watchVideo.activeSelf);
		}
	}

	[Fact]
	public void ScoresAndAchievementsGoToGooglePlayWhenSignedInAndEnabled()
	{
		using (TestGame game = StartRace(null, "Supersport", "100 Shot Nitrous"))
		{
			GoogleGPGS play = GoogleGPGS.Instance();
			Results(game, Slip(0f, 9.5f, 150f, true), Slip(0.2f, 11.5f, 118f, false));
			// Before sign-in, no score is recorded.
			Assert.Empty(play.Scores);

			// ShowLeaderboards signs the player in.
			game.Run("tap UIController.ShowLeaderboards");
			Assert.True(play.IsUserLoggedIn());
			Results(game, Slip(0f, 9.5f, 150f, true), Slip(0.2f, 11.5f, 118f, false));
			Assert.Equal(new string[] { "LEADERBOARD_BEST_ET_ID", "LEADERBOARD_QUARTER_MILE_TRAP_SPEED_ID", "LEADERBOARD_NITROUS_OXIDE_ID", "LEADERBOARD_SUPER_SPORT_ID", "LEADERBOARD_RACES_RUN_ID" },
				play.Scores.Select(score => score.Key));
			// ET is sent in milliseconds, so 9.5 s is 9500. Races run is 2, counting the result
			// shown before sign-in.
			Assert.Equal(9500L, play.Scores[0].Value);
			Assert.Equal(2L, play.Scores[4].Value);
			// A 9.5 s run and a 0 reaction time earn exactly these two achievements.
			Assert.Equal(new string[] { "ACHIEVEMENT_10_SEC_ID", "ACHIEVEMENT_PERFECT_START_ID" }, play.Achievements);

			// An achievement is sent once; a run under 5 s is no valid run; turned off, nothing goes.
			Results(game, Slip(0f, 4.9f, 150f, true), Slip(0.2f, 11.5f, 118f, false));
			// A 4.9 s result adds no scores and repeats no achievement.
			Assert.Equal(5, play.Scores.Count);
			game.Run("tap UIController.ShowScreen Settings");
			game.Run("tap SettingsScreen.DisableGooglePlay");
			Results(game, Slip(0f, 9.5f, 150f, true), Slip(0.2f, 11.5f, 118f, false));
			// With Google Play turned off in settings, a valid run sends nothing.
			Assert.Equal(5, play.Scores.Count);
			Assert.Equal(2, play.Achievements.Count);
		}
	}

	[Fact]
	public void TheBlownEngineWarningBlinksAboutOnceASecond()
	{
		using (TestGame game = StartRace(null))
		{
			game.Run("tap UIController.BlownUp");
			GameObject warning = UIController.Instance.blownEngine;
			int changes = 0;
			bool shown = warning.activeSelf;
			// 150 steps of 0.02 s cover 3 s. A toggle about every half second gives 5 to 7
			// changes.
			for (int frame = 0; frame < 150; frame++)
			{
				game.Run("wait 0.02");
				changes += warning.activeSelf != shown ? 1 : 0;
				shown = warning.activeSelf;
			}
			Assert.InRange(changes, 5, 7);
		}
	}

	static GameObject PlayerBike()
	{
		return RaceTiming.Instance.playerCarController.gameObject;
	}

	[Fact]
	public void TheDashboardShowsThePlayersRpmGearSpeedAndShiftLight()
	{
		using (TestGame game = StartRace(null))
		{
			Drivetrain drivetrain = PlayerBike().GetComponent<Drivetrain>();
			Dashboard dashboard = PlayerBike().GetComponentInChildren<Dashboard>();
			game.Run("touch Shift", "wait 1.5");
			// The burnout revs the engine in first gear past the shift light without moving the bike.
			Assert.True(drivetrain.rpm > dashboard.shiftLightRPM);
			// Precision 0 compares the tachometer and rpm rounded to whole numbers.
			Assert.Equal(drivetrain.rpm, UIController.Instance.tachometer.value, 0);
			Assert.Equal("1", UIController.Instance.gear.text);
			Assert.Equal("0", UIController.Instance.speed.text);
			Assert.Equal(1f, UIController.Instance.shiftLight.color.a);
			game.Run("release", "wait 1");
			Assert.Equal(drivetrain.rpm, UIController.Instance.tachometer.value, 0);
			// Once Shift is released, the shift light goes fully transparent.
			Assert.Equal(0f, UIController.Instance.shiftLight.color.a);
		}
	}

	[Fact]
	public void TheWheelieBarAndTheFlipStopKeepTheBikeDown()
	{
		using (TestGame game = StartRace(null, "Wheelie Bar"))
		{
			WheelCollider bar = PlayerBike().GetComponent<WheelCollider>();
			// The wheelie bar is a single WheelCollider on the bike. Its suspension distance is
			// the tune's bar height, and its centre sits 20 back.
			Assert.Equal(GameState.CurrentVehicle.tune.wheelieBarHeight, bar.suspensionDistance);
			Assert.Equal(new Vector3(0f, bar.suspensionDistance, -20f), bar.center);
			Assert.Single(PlayerBike().GetComponents<WheelCollider>());

			Rigidbody body = PlayerBike().GetComponent<Rigidbody>();
			// A 355° (−5°) tilt is left alone, while 340° (−20°) gets a positive x angular
			// velocity within one 0.02 s step.
			PlayerBike().transform.rotation = Quaternion.Euler(355f, 0f, 0f);
			game.Run("wait 0.02");
			Assert.Equal(0f, body.angularVelocity.x);
			PlayerBike().transform.rotation = Quaternion.Euler(340f, 0f, 0f);
			game.Run("wait 0.02");
			Assert.True(body.angularVelocity.x > 0f, "pushed back down");
		}
	}

	[Fact]
	public void TheBikeWearsItsColourWheelsSwingarmNitrousAndRider()
	{
		using (TestGame game = BikeBought("Chrome Wheels", "Chrome Swingarm", "12in Ext. Swingarm", "100 Shot Nitrous", "Wheel 3"))
		{
			// The colour is passed as one comma-separated argument and lands on both the main
			// material and the fork.
			game.Run("tap UIController.SetColor 0.2,0.4,0.6");
			GameState.currentRace = Race.CareerRaces[0];
			game.Run("tap UIController.StartRace 0 true");
			ApplyVehicleStyle style = PlayerBike().GetComponent<ApplyVehicleStyle>();
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f), style.mainMaterial.color);
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f), style.forkRenderer.material.color);
			Transform front = style.frontWheelHolder.transform.GetChild(0);
			Assert.Equal("04Whl Drag Front(Clone)", front.name);
			Assert.Equal("sportbikechrome", front.GetComponent<MeshRenderer>().materials[front.GetComponent<CustomWheel>().WheelMaterialIndex].name);
			Assert.Equal("sportbikechrome", style.swingArm.material.name);
			// The 12in extended swingarm puts both rear wheel holders at local z -1.0.
			Assert.Equal(-1.0f, style.unityCarLeftRearWheelHolder.transform.localPosition.z);
			Assert.Equal(-1.0f, style.unityCarRightRearWheelHolder.transform.localPosition.z);
			Assert.True(style.NOSBottle.activeSelf);
			Assert.Equal(GameState.CurrentVehicle.riderMaterial, style.rider.materials[0].name);

			ApplyVehicleStyle opponent = RaceTiming.Instance.aiCarController.GetComponent<ApplyVehicleStyle>();
			Assert.Equal(GameState.currentRace.opponentColor, opponent.mainMaterial.color);
			// The colour goes on the body's fairings slot; the frame's slot keeps its paint.
			Material[] body = opponent.bodyRenderer.materials;
			Assert.Equal(GameState.currentRace.opponentColor, body[opponent.fairingsMaterialIndex].color);
			Assert.NotEqual(GameState.currentRace.opponentColor, body[0].color);
			// The nitrous bottle shows when the opponent's power adder contains "NITROUS" in any
			// letter case.
			Assert.Equal(GameState.currentRace.opponentPoweradder.ToUpper().Contains("NITROUS"), opponent.NOSBottle.activeSelf);
			Assert.Equal(GameState.currentRace.opponentRiderColor, opponent.rider.materials[0].name);
		}
	}

	[Fact]
	public void TheTrackShowsItsDetailByGraphicsQuality()
	{
		using (TestGame game = BikeBought())
		{
			game.Run("tap UIController.ShowScreen Settings", "tap SettingsScreen.ChooseLow");
			GameState.currentRace = Race.CareerRaces[0];
			game.Run("tap UIController.StartRace 0 true");
			// On the low setting the city stays visible, but its medium and high detail objects
			// are hidden.
			LOD city = UIController.Instance.raceSetup.trackCity.GetComponent<LOD>();
			Assert.True(city.gameObject.activeSelf);
			Assert.False(city.medium[0].activeSelf);
			Assert.False(city.high[0].activeSelf);

			// After exiting, choosing High and restarting, the same city object shows both detail
			// levels.
			game.Run("tap UIController.ExitGame", "tap UIController.ShowScreen Settings", "tap SettingsScreen.ChooseHigh", "tap UIController.StartRace 0 true");
			Assert.True(city.medium[0].activeSelf);
			Assert.True(city.high[0].activeSelf);
		}
	}

	[Fact]
	public void TheTurntableTurnsAndTheMirrorCameraIsFlipped()
	{
		using (TestGame game = BikeBought())
		{
			Transform table = UIController.Instance.turnTable.transform;
			float before = table.eulerAngles.z;
			game.Run("wait 1");
			// The table turns 50° per second. Mathf.Repeat wraps the difference so crossing 360°
			// still compares correctly.
			Assert.Equal(50f, Mathf.Repeat(table.eulerAngles.z - before, 360f), 1);

			Camera mirror = TestGame.Find<InvertCamera>().GetComponent<Camera>();
			// A negative m00 mirrors the image horizontally. After a reset, the next frame negates
			// the plain value again without reversing backface culling.
			Assert.True(mirror.projectionMatrix.m00 < 0f);
			mirror.ResetProjectionMatrix();
			float plain = mirror.projectionMatrix.m00;
			game.Run("wait 0.02");
			Assert.Equal(-plain, mirror.projectionMatrix.m00);
			Assert.False(GL.revertBackfacing);
		}
	}

	[Fact]
	public void ALongSwipeSlidesTheListAndAShortOneDoesNot()
	{
		using (TestGame game = BikeBought())
		{
			game.Run("tap UIController.ShowScreen Race");
			Transform panel = TestGame.Find<RaceGroupListHandler>().list.parentPanel.transform;
			// A 50 px swipe leaves the panel at 0, while a 200 px swipe slides it one page to
			// -600. Two swipes to the right bring it back to 0 and no further.
			game.Run("swipe 700 300 650 300", "wait 1");
			Assert.Equal(0f, panel.localPosition.x, 1);
			game.Run("swipe 700 300 500 300", "wait 2");
			Assert.Equal(-600f, panel.localPosition.x, 0);
			game.Run("swipe 500 300 700 300", "swipe 500 300 700 300", "wait 2");
			Assert.Equal(0f, panel.localPosition.x, 0);
		}
	}

	[Fact]
	public void ThePrototypeLevelRunsItsBikesFromItsButtons()
	{
		using (TestGame game = BikeBought())
		{
			// LoadScene from the credits screen loads the DragBike level, which draws its controls
			// and readouts as gui lines.
			game.Run("tap UIController.ShowScreen Credits", "tap LoadScene.OnClick", "wait 0.02");
			Assert.Equal("DragBike", Engine.LoadedLevel);
			string screen = game.Show();
			Assert.Contains("gui: [Launch]\ngui: [Burnout]\ngui: [Stage]\ngui: Speed: 0\ngui: ElapsdedTime: 0\ngui: Start", screen);
			DragBike dragBike = TestGame.Find<DragBike>();
			Transform shadow = dragBike.GetComponent<ShadowPlacement>().shadow;
			Assert.Equal(0.1f, shadow.position.y, 3);

			// Stage, Burnout and Launch are pressed in that order. After 8 s the bike has passed
			// 60 ft and its shadow follows the bike's z.
			game.Run("gui Stage", "gui Burnout", "gui Launch", "wait 8");
			screen = game.Show();
			Assert.Contains("gui: 60 ft", screen);
			Assert.Contains("gui: ElapsdedTime: 7.9", screen);
			Assert.True(dragBike.CurrentSpeed > 5f);
			Assert.True(shadow.position.z > 4f);
			Assert.Equal(dragBike.transform.position.z, shadow.position.z, 3);
			Assert.True(TestGame.Find<Bike>().transform.position.z > 4f);

			// Past the finish the clock stops.
			game.Run("wait 20");
			Assert.Contains("gui: Finished", game.Show());
			float elapsed = dragBike.elapsedTime;
			game.Run("wait 1");
			Assert.Equal(elapsed, dragBike.elapsedTime);

			// Pressing LoadScene again returns to TrackWork at the main screen, with no gui lines
			// left.
			game.Run("tap LoadScene.OnClick", "wait 0.02");
			Assert.Equal("TrackWork", Engine.LoadedLevel);
			Assert.StartsWith("screens: Main\n", game.Show());
			Assert.DoesNotContain("gui: ", game.Show());
		}
	}
}
