/*
 * Drives the game with TestGame command strings ("tap Class.Method", "wait seconds") and plays the
 * other side through PhotonOtherPlayer, which hosts, calls, spawns bikes and leaves. Each test
 * opens its own TestGame in a using block and reaches the Multiplayer screen through
 * ToMultiplayer. It then checks the text from Show, the room's custom properties, cash and gold.
 * Sent reads back what our side sent by filtering the RPCs the other player received. WeWin
 * replays a race's end on RaceTiming with two chosen timeslips, so the winner rules are checked
 * apart from driving.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Online races on the in-process server, with its other player: the lobbies, hosting, joining from a
// lobby row or by PIN, the networked race, its winner and leaving it.
public class MultiplayerTests
{
	// The other player's bike as SendVehicle sends it: name|dial|colour|material|blower|nitrous|turbo|
	// wheelie bars|tyres|power adder|hood|wheels|spoiler|class|rider.
	const string TheirBike = "Rival|14|1,0,0|0|False|False|False|True|Race Slick|Turbo||5||0|biker_orange";

	// From the start into the Multiplayer screen with the first bike, connected and in the lobby.
	static readonly string[] ToMultiplayer = { "tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.BuyVehicle",
		"tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen Multiplayer", "wait 1.1" };

	// A race the other player hosts, through the host's command (a turbo bike on slicks, lane 1).
	static void TheyHost(TestGame game, MultiplayerRaceType type, int wager, string password)
	{
		// Set before the host command so that the race and its lobby row carry this name, which
		// the asserts below look for.
		PhotonOtherPlayer.Name = "Rival";
		// The command text is the race type's enum name, the wager and the password; an empty
		// password makes a public race that the lobbies count.
		game.Run("other host " + type + " " + wager + " " + password);
	}

	// Joins the one race of the lobby's list and lets the other player's bike appear in it.
	static GameObject JoinAndMeet(TestGame game, string lobby)
	{
		// Each lobby in these tests lists a single race, so tapping MultiplayerRaceLine.StartRace
		// joins that one.
		game.Run("tap MultiplayerScreen.Show" + lobby + "Lobby", "tap MultiplayerRaceLine.StartRace", "wait 0.1");
		// Their bike's description arrives first, then its object is spawned at the origin; the
		// last wait gives our side a step to take up both before the asserts on networkCar and the
		// style.
		PhotonOtherPlayer.Call("ReceiveVehicle", TheirBike);
		GameObject bike = PhotonOtherPlayer.SpawnBike("Bandit", Vector3.zero);
		game.Run("wait 0.1");
		return bike;
	}

	static Timeslip Slip(float reaction, float finish)
	{
		// Only the reaction and finish are set; a finish of 0 counts as no finish in the heads-up
		// test.
		Timeslip slip = new Timeslip();
		slip.reactionTime = reaction;
		slip.finishTime = finish;
		return slip;
	}

	// Runs the race's end again with these two slips (ours in lane 0): whether we won.
	static bool WeWin(TestGame game, Timeslip ours, Timeslip theirs)
	{
		// Initialize is called first so that each call judges afresh; WeWin is used several times
		// on one joined race.
		RaceTiming timing = RaceTiming.Instance;
		timing.Initialize();
		timing.MultiplayerRunComplete(0, ours);
		// Their slip travels the network way, as serialized text for lane 1; the 0.02 s wait lets
		// the call be handled before raceOver is checked.
		PhotonOtherPlayer.Call("ReceiveRunComplete", 1, theirs.Serialize());
		game.Run("wait 0.02");
		Assert.True(timing.raceOver);
		return timing.timeslips[0].won;
	}

	/// <summary>
	/// Returns the arguments of every RPC of that name the other player received, which is what our
	/// side sent, in the order received.
	/// </summary>
	static List<object[]> Sent(string method)
	{
		List<object[]> found = new List<object[]>();
		foreach (KeyValuePair<string, object[]> rpc in PhotonOtherPlayer.Received)
		{
			if (rpc.Key == method)
			{
				found.Add(rpc.Value);
			}
		}
		return found;
	}

	[Fact]
	public void OpeningMultiplayerConnectsAndCountsTheOpenPublicRacesOfEachType()
	{
		using (TestGame game = new TestGame())
		{
			// Hosted before we connect, so the race is already listed when the Multiplayer screen
			// first counts.
			TheyHost(game, MultiplayerRaceType.GRUDGE, 500, string.Empty);
			game.Run(ToMultiplayer);
			string screen = game.Show();
			Assert.True(PhotonNetwork.connected);
			// Counts are per race type: the one public grudge race shows as 1, and a type with
			// none shows as "--".
			Assert.Contains("Main/GrudgeCount: 1 races", screen);
			Assert.Contains("Main/BracketCount: -- races", screen);
			MultiplayerScreen online = TestGame.Find<MultiplayerScreen>();
			// With no races run, the newbie join panel is shown rather than the VIP one.
			Assert.True(online.newbieLobbyJoinScreen.activeSelf);
			Assert.False(online.vipLobbyJoinScreen.activeSelf);

			// From 25 races run it is the VIP lobby; a private race is not counted.
			GameState.RaceCount = 25;
			TheyHost(game, MultiplayerRaceType.GRUDGE, 500, "123456");
			// Going to Career and back reopens the Multiplayer screen, which counts again; the
			// asserts expect no grudge race counted after the private host.
			game.Run("tap RaceScreen.ShowScreen Career", "tap RaceScreen.ShowScreen Multiplayer");
			Assert.Contains("Main/GrudgeCount: -- races", game.Show());
			Assert.False(online.newbieLobbyJoinScreen.activeSelf);
			Assert.True(online.vipLobbyJoinScreen.activeSelf);

			// An index race with no wager is still counted under its own type in the VIP lobby.
			TheyHost(game, MultiplayerRaceType.INDEX690, 0, string.Empty);
			game.Run("tap RaceScreen.ShowScreen Career", "tap RaceScreen.ShowScreen Multiplayer");
			Assert.Contains("Main/Index690Count: 1 races", game.Show());
		}
	}

	[Fact]
	public void ALobbyListsTheOpenPublicRacesOfItsTypeAndTheVipLobbyNeedsAdsOff()
	{
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.GRUDGE, 500, string.Empty);
			game.Run(ToMultiplayer);
			game.Run("tap MultiplayerScreen.ShowGrudgeLobby");
			string screen = game.Show();
			Assert.Contains("GrudgeLobby/RaceCount: 1 races", screen);
			// The row shows the host's name, the power adder and tyres of the host's bike, and the
			// wager in dollars.
			Assert.Contains("MultiplayerRaceLine(Clone)/Name: Rival", screen);
			Assert.Contains("MultiplayerRaceLine(Clone)/Combo: Turbo on Race Slick", screen);
			Assert.Contains("MultiplayerRaceLine(Clone)/Wager: $500", screen);

			game.Run("tap MultiplayerScreen.ShowHeadsupLobby");
			// The lobby shows 0 here, where the main screen shows "--" for no races.
			Assert.Contains("HeadsUpLobby/RaceCount: 0 races", game.Show());

			// Without VIP, this lobby leads to BuyCoins with the message; turning EnableAds off is
			// what lets it open.
			game.Run("tap MultiplayerScreen.ShowVIPLobby");
			screen = game.Show();
			Assert.Contains("screens: BuyCoins", screen);
			Assert.Contains("You are not a VIP. To become a VIP, you must buy any gold package.", screen);

			GameState.EnableAds = false;
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen Multiplayer", "tap MultiplayerScreen.ShowVIPLobby");
			Assert.True(TestGame.Find<MultiplayerScreen>().vipLobby.activeSelf);
		}
	}

	[Fact]
	public void HostingAPrivateRaceMakesItsRoomAndWaitsWithItsPin()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(ToMultiplayer);
			game.Run("tap MultiplayerScreen.ShowGrudgeLobby", "tap Lobby.HostRace");
			string screen = game.Show();
			Assert.Contains("HostScreen/Title: Host Grudge Race", screen);
			// A new host screen starts at a $100 wager, and one step down gives a friendly race
			// with no wager.
			Assert.Contains("HostScreen/Wager: $100", screen);
			game.Run("tap HostScreen.DecrementWager");
			Assert.Contains("HostScreen/Wager: Friendly", game.Show());
			// Ten steps of $100 up from Friendly would reach $1,000, but with $1,000 cash the
			// wager stops at $900.
			for (int i = 0; i < 10; i++)
			{
				game.Run("tap HostScreen.IncrementWager");
			}
			// $1,000 would take all the cash: refused.
			Assert.Contains("HostScreen/Wager: $900", game.Show());

			// Right lane, the Warehouse location, a pro tree, private, then hosted; the asserts
			// read these back as lane 1, location 8 and TreeType.PRO.
			game.Run("tap HostScreen.ChooseRight", "tap HostScreen.ChooseWarehouse", "tap HostScreen.ChoosePro",
				"tap HostScreen.SetPrivate", "tap HostScreen.HostNow", "wait 0.1");
			Hashtable properties = PhotonNetwork.room.customProperties;
			string pin = (string)properties["password"];
			// A private room's PIN is six digits, kept in the room's "password" property.
			Assert.Matches("^[0-9]{6}$", pin);
			Assert.Equal(1, properties["lane"]);
			Assert.Equal(8, properties["location"]);
			Assert.Equal((int)TreeType.PRO, properties["treeType"]);
			Assert.Equal(900, properties["wager"]);
			Assert.Equal(1, RaceTiming.Instance.playerLaneIndex);
			// Hosting takes the wager at once: 1000 - 900 leaves 100.
			Assert.Equal(100L, GameState.Cash);
			Assert.Contains("InfoBox/Text: Waiting for competitor to join. / Race PIN: " + pin, game.Show());

			PhotonOtherPlayer.Name = "Rival";
			// JoinOurRoom reports whether the other player got in; after one step we have their
			// name.
			Assert.True(PhotonOtherPlayer.JoinOurRoom());
			game.Run("wait 0.1");
			Assert.Equal("Rival", MultiplayerManager.Instance.networkPlayerName);
		}
	}

	[Fact]
	public void BracketAndIndexHostsHaveTheirDialBeforeTheRoomIsMade()
	{
		using (TestGame game = new TestGame())
		{
			game.Run(ToMultiplayer);
			// A bracket race keeps the full tree and asks for the dial-in first.
			game.Run("tap MultiplayerScreen.ShowBracketLobby", "tap Lobby.HostRace", "tap HostScreen.ChoosePro", "tap HostScreen.HostNow");
			// No room exists until the dial-in is entered and Done is tapped.
			Assert.True(UIController.Instance.enterDialIn.activeSelf);
			Assert.False(PhotonNetwork.inRoom);
			// Clear, then 1 and 2, gives a dial of 12, which goes into the room properties and is
			// sent to the other player with ReceiveDialIn.
			game.Run("tap SetDialIn.Clear", "tap SetDialIn.Entry 1", "tap SetDialIn.Entry 2", "tap SetDialIn.Done", "wait 0.1");
			Assert.Equal(12f, PhotonNetwork.room.customProperties["dial"]);
			Assert.Equal((int)TreeType.FULL, PhotonNetwork.room.customProperties["treeType"]);
			Assert.Equal(12f, Sent("ReceiveDialIn")[0][0]);

			// After ExitGame, the lobby tapped as 1050 hosts a room of type INDEX990 with its dial
			// set to 9.9 without the dial-in panel, and dialIn[0] holds it too.
			game.Run("tap UIController.ExitGame", "tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen Multiplayer",
				"tap MultiplayerScreen.Show1050Lobby", "tap Lobby.HostRace", "tap HostScreen.HostNow", "wait 0.1");
			Assert.Equal(MultiplayerRaceType.INDEX990, (MultiplayerRaceType)PhotonNetwork.room.customProperties["type"]);
			Assert.Equal(9.9f, PhotonNetwork.room.customProperties["dial"]);
			Assert.Equal(9.9f, RaceTiming.Instance.dialIn[0]);
		}
	}

	[Fact]
	public void JoiningFromALobbyRowRacesTheOtherPlayerToTheResults()
	{
		// Their timeslips come as text where numbers are written with a decimal comma.
		TestGame.UseDecimalComma();
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 500, string.Empty);
			game.Run(ToMultiplayer);
			GameObject theirs = JoinAndMeet(game, "Headsup");
			// The host took lane 1, so we race in lane 0; joining took the $500 wager from $1,000,
			// closed the room and took it off the list.
			Assert.Equal(0, RaceTiming.Instance.playerLaneIndex);
			Assert.Equal(500L, GameState.Cash);
			Assert.False(PhotonNetwork.room.open);
			Assert.Empty(PhotonNetwork.GetRoomList());
			// Our bike goes out as "Guest" with dial 0, in the same text layout as TheirBike.
			Assert.StartsWith("Guest|0|", (string)Sent("ReceiveVehicle")[0][0]);

			Assert.Contains("Message/Text: Now racing: Rival / Turbo on Race Slick", game.Show());
			Assert.Same(theirs.GetComponent<MobileCarControllerProxy>(), MultiplayerManager.Instance.networkCar);
			// The style comes from TheirBike: wheelie bars True, and colour 1,0,0, which is red.
			Style style = theirs.GetComponent<ApplyVehicleStyle>().style;
			Assert.True(style.HasWheelieBar);
			Assert.Equal(Color.red, style.Color);

			// Their tree status and run stage arrive as enum numbers, with an empty timeslip and
			// their lane 1: prestaged, then staged.
			PhotonOtherPlayer.Call("ReceiveUpdate", (int)TreeStatus.PRESTAGED, (int)RunStage.PRESTAGED, new Timeslip().Serialize(), 1);
			PhotonOtherPlayer.Call("ReceiveUpdate", (int)TreeStatus.STAGED, (int)RunStage.STAGED, new Timeslip().Serialize(), 1);
			// They finish while we are on our run.
			RaceTiming.Instance.IntervalTime += (lane, slip, stage) =>
			{
				// Only our own lane's SIXTY interval triggers it, so their finish arrives while
				// our run is under way.
				if (lane == 0 && stage == RunStage.SIXTY)
				{
					PhotonOtherPlayer.Call("ReceiveRunComplete", 1, Slip(0.3f, 16f).Serialize());
				}
			};
			game.DriveRace();

			// Argument 1 of each update we sent is the run stage, and one of them must be STAGED;
			// exactly one run-complete goes out.
			Assert.Contains((int)RunStage.STAGED, Sent("ReceiveUpdate").ConvertAll(update => update[1]));
			Assert.Single(Sent("ReceiveRunComplete"));
			string screen = game.Show();
			Assert.Contains("screens: RaceOver", screen);
			Assert.Contains("Timeslips/MyName: Guest", screen);
			Assert.Contains("Timeslips/TheirName: Rival", screen);
			Assert.Contains("1320ET/Theirs: 16", screen);
			Assert.Contains("WonLost: You won!", screen);
			// A win returns the wager and pays as much again: 500 left after the bet + 500 + 500 =
			// 1500.
			Assert.Contains("Payout: $500", screen);
			Assert.Equal(1500L, GameState.Cash);

			// A ReceiveRep call from them adds one rep point.
			PhotonOtherPlayer.Call("ReceiveRep");
			Assert.Equal(1, GameState.Rep);
		}
	}

	[Fact]
	public void JoiningByPinFindsThePrivateRace()
	{
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 0, "246802");
			game.Run(ToMultiplayer);
			game.Run("tap MultiplayerScreen.ShowGrudgeLobby", "tap Lobby.JoinPrivate");
			// Only three digits, 2, 4 and 6, then Done: no race has the PIN 246.
			game.Run("tap EnterPINScreen.Entry2", "tap EnterPINScreen.Entry4", "tap EnterPINScreen.Entry6", "tap EnterPINScreen.Done");
			Assert.Contains("Message/Text: Race not found!", game.Show());

			// The digits already entered stay, so 8, 0 and 2 complete 246802, and Done joins that
			// race.
			game.Run("tap EnterPINScreen.Entry8", "tap EnterPINScreen.Entry0", "tap EnterPINScreen.Entry2", "tap EnterPINScreen.Done", "wait 0.1");
			Assert.False(UIController.Instance.enterCode.activeSelf);
			Assert.True(PhotonNetwork.inRoom);
			// The joined race is a MultiplayerRace carrying that PIN, and as the joiner we take
			// lane 0.
			Assert.Equal("246802", ((MultiplayerRace)GameState.currentRace).password);
			Assert.Equal(0, RaceTiming.Instance.playerLaneIndex);
		}
	}

	[Fact]
	public void AWagerBeyondTheCashTakesGoldOrIsRefusedAndAVipRaceNeedsAdsOff()
	{
		using (TestGame game = new TestGame())
		{
			// A $5,000 wager against $1,000 cash, with no gold yet.
			TheyHost(game, MultiplayerRaceType.GRUDGE, 5000, string.Empty);
			game.Run(ToMultiplayer);
			game.Run("tap MultiplayerScreen.ShowGrudgeLobby", "tap MultiplayerRaceLine.StartRace");
			string screen = game.Show();
			Assert.Contains("screens: BuyCoins", screen);
			Assert.Contains("You don't have enough cash for that wager.", screen);
			Assert.False(PhotonNetwork.inRoom);

			// The same wager reached by PIN is refused in the same way.
			TheyHost(game, MultiplayerRaceType.GRUDGE, 5000, "111111");
			game.Run("tap UIController.EnterPIN");
			for (int i = 0; i < 6; i++)
			{
				game.Run("tap EnterPINScreen.Entry1");
			}
			game.Run("tap EnterPINScreen.Done");
			Assert.Contains("You don't have enough cash for that wager.", game.Show());

			// A SUPPORTER race reached by PIN needs VIP, which this player lacks, so no room is
			// joined.
			TheyHost(game, MultiplayerRaceType.SUPPORTER, 0, "111111");
			game.Run("tap UIController.EnterPIN", "tap EnterPINScreen.Entry1", "tap EnterPINScreen.Entry1", "tap EnterPINScreen.Entry1",
				"tap EnterPINScreen.Entry1", "tap EnterPINScreen.Entry1", "tap EnterPINScreen.Entry1", "tap EnterPINScreen.Done");
			Assert.Contains("You are not a VIP.", game.Show());
			Assert.False(PhotonNetwork.inRoom);

			// With the gold for it the wager is taken in gold.
			GameState.AddGold(50);
			TheyHost(game, MultiplayerRaceType.GRUDGE, 5000, string.Empty);
			// ToMultiplayer[3] and [4] reopen the Multiplayer screen; the tutorial and purchase
			// steps are already done.
			game.Run(ToMultiplayer[3], ToMultiplayer[4], "tap MultiplayerScreen.ShowGrudgeLobby", "tap MultiplayerRaceLine.StartRace", "wait 0.1");
			Assert.True(PhotonNetwork.inRoom);
			// All 50 gold is spent, and the $1,000 cash is left whole.
			Assert.Equal(0, GameState.Gold);
			Assert.Equal(1000L, GameState.Cash);
		}
	}

	[Fact]
	public void ALaneNotStagedInTheAutoStartTimeIsDisqualifiedAndLoses()
	{
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 500, string.Empty);
			game.Run(ToMultiplayer);
			JoinAndMeet(game, "Headsup");
			// Only they stage; our lane never does.
			PhotonOtherPlayer.Call("ReceiveUpdate", (int)TreeStatus.STAGED, (int)RunStage.STAGED, new Timeslip().Serialize(), 1);
			// After 10 s the start warning shows; 6.1 s more, 16.1 s in all, disqualifies our lane
			// 0 but not theirs.
			game.Run("wait 10");
			Assert.True(UIController.Instance.startWarning.activeSelf);
			game.Run("wait 6.1");
			Assert.True(RaceTiming.Instance.disqualified[0]);
			Assert.False(RaceTiming.Instance.disqualified[1]);
			Assert.True(UIController.Instance.playerDQ.activeSelf);

			PhotonOtherPlayer.Call("ReceiveRunComplete", 1, Slip(0.3f, 14f).Serialize());
			// Their 14 s run ends the race, the DQ loses it, and the $500 wager stays lost,
			// leaving 500.
			game.Run("wait 3.1");
			string screen = game.Show();
			Assert.Contains("WonLost: You lost!", screen);
			Assert.Contains("Margin: DQ", screen);
			Assert.Equal(500L, GameState.Cash);
		}
	}

	[Fact]
	public void LeavingRefundsTheWagerUntilTheOtherBikeIsThereAndLeavesTheRoom()
	{
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 500, string.Empty);
			game.Run(ToMultiplayer);
			// We have joined but their bike is not there yet: the pause button still shows and the
			// $500 wager is held.
			game.Run("tap MultiplayerScreen.ShowHeadsupLobby", "tap MultiplayerRaceLine.StartRace", "wait 0.1");
			Assert.True(UIController.Instance.pauseButton.activeSelf);
			Assert.Equal(500L, GameState.Cash);
			// Exiting now refunds it, 500 back to 1000, leaves the room and returns to the main
			// screen.
			game.Run("tap UIController.ExitGame");
			Assert.Equal(1000L, GameState.Cash);
			Assert.False(PhotonNetwork.inRoom);
			Assert.Contains("screens: Main", game.Show());

			// With their bike there, the pause screen warns that leaving costs the wager, and it does.
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 500, string.Empty);
			// Reopens the Multiplayer screen, with the same 1.1 s wait as ToMultiplayer.
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen Multiplayer", "wait 1.1");
			JoinAndMeet(game, "Headsup");
			// Once their bike is there the pause button is hidden, and the test pauses through
			// UIController.PauseGame directly.
			Assert.False(UIController.Instance.pauseButton.activeSelf);
			game.Run("tap UIController.PauseGame");
			Assert.Contains("PauseScreen/QuitWarning/Cost: $500", game.Show());
			game.Run("tap UIController.ExitGame");
			// Leaving now keeps the loss: 1000 - 500 = 500.
			Assert.Equal(500L, GameState.Cash);
			Assert.False(PhotonNetwork.inRoom);

			// Their bike goes with them when they leave, and so do the warning and the loss.
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 500, string.Empty);
			game.Run("tap UIController.ShowScreen Race", "tap RaceScreen.ShowScreen Multiplayer", "wait 1.1");
			JoinAndMeet(game, "Headsup");
			// Leave takes them and their bike out of the room, and after one step the pause screen
			// has no quit warning.
			PhotonOtherPlayer.Leave();
			game.Run("wait 0.1", "tap UIController.PauseGame");
			Assert.DoesNotContain("QuitWarning", game.Show());
			game.Run("tap UIController.ExitGame");
			// Cash was 500 before this join and is 500 after exiting, so this wager comes back.
			Assert.Equal(500L, GameState.Cash);
		}
	}

	[Fact]
	public void AHeadsUpRaceGoesToTheBetterStartAndTimeUnlessARedLightOrTheOtherLeft()
	{
		using (TestGame game = new TestGame())
		{
			TheyHost(game, MultiplayerRaceType.HEADS_UP, 0, string.Empty);
			game.Run(ToMultiplayer);
			JoinAndMeet(game, "Headsup");
			// Reaction time counts: 0.5 + 12.0 loses to 0.1 + 12.3.
			Assert.False(WeWin(game, Slip(0.5f, 12f), Slip(0.1f, 12.3f)));
			// A red light loses however fast; of two, the earlier one loses.
			Assert.False(WeWin(game, Slip(-0.01f, 11f), Slip(0.4f, 13f)));
			// Their red light at -0.2 comes before ours at -0.01, so they lose, and we win despite
			// their 11 s finish.
			Assert.True(WeWin(game, Slip(-0.01f, 13f), Slip(-0.2f, 11f)));
			// An opponent without a finish loses, and so does one who left the room.
			Assert.True(WeWin(game, Slip(0.3f, 14f), Slip(0.1f, 0f)));
			// Their finish of 0 above counts as no finish.
			PhotonOtherPlayer.Leave();
			game.Run("wait 0.02");
			// After they leave, even their 0.1 + 12 = 12.1 beats our 0.3 + 14 = 14.3 and still
			// loses.
			Assert.True(WeWin(game, Slip(0.3f, 14f), Slip(0.1f, 12f)));
		}
	}

	[Fact]
	public void ABracketRaceGoesToTheRunClosestToItsDialWithoutBreakingOut()
	{
		using (TestGame game = new TestGame())
		{
			// They dial 14 through TheirBike; we enter 13 at the dial-in panel that joining a
			// bracket race opens.
			TheyHost(game, MultiplayerRaceType.BRACKET, 0, string.Empty);
			game.Run(ToMultiplayer);
			game.Run("tap MultiplayerScreen.ShowBracketLobby", "tap MultiplayerRaceLine.StartRace");
			Assert.True(UIController.Instance.enterDialIn.activeSelf);
			game.Run("tap SetDialIn.Clear", "tap SetDialIn.Entry 1", "tap SetDialIn.Entry 3", "tap SetDialIn.Done", "wait 0.1");
			PhotonOtherPlayer.Call("ReceiveVehicle", TheirBike);
			PhotonOtherPlayer.SpawnBike("Bandit", Vector3.zero);
			game.Run("wait 0.1");
			Assert.Contains("Now racing: Rival / Turbo on Race Slick / Dial: 14", game.Show());
			Assert.Equal(13f, RaceTiming.Instance.dialIn[0]);
			// Our dial sits in slot 0 and theirs in slot 1. Both reactions below are 0.1, so only
			// the finishes differ: 0.1 over 13 against 0.3 over 14, a breakout of 0.05, then
			// breakouts of 0.1 and 0.5.
			Assert.Equal(14f, RaceTiming.Instance.dialIn[1]);

			// Closest to the dial wins: 13.1 on 13 against 14.3 on 14.
			Assert.True(WeWin(game, Slip(0.1f, 13.1f), Slip(0.1f, 14.3f)));
			// Breaking out loses, even by less than the other is over.
			Assert.False(WeWin(game, Slip(0.1f, 12.95f), Slip(0.1f, 14.5f)));
			// Of two who broke out, the one who broke out by less wins.
			Assert.True(WeWin(game, Slip(0.1f, 12.9f), Slip(0.1f, 13.5f)));
		}
	}
}
