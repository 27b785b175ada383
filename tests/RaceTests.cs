using UnityEngine;
using Xunit;

// Each race type from its start to its results, driven with the race buttons.
public class RaceTests
{
	[Fact]
	public void ACareerHeadsUpWinPaysAndAdvancesTheCareer()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.BuyVehicle",
				"tap UIController.ShowScreen Race", "tap RaceGroupDisplay.GoRacing", "tap CareerRaceDisplay.StartRace");
			Assert.Equal(1, GameState.currentRace.id);
			game.DriveRace();

			string screen = game.Show();
			Assert.Contains("screens: RaceOver", screen);
			Assert.Contains("WonLost: You won!", screen);
			Assert.Contains("Note: 4 more races until a hired gun race!", screen);
			Assert.Equal(1000L + 270L, GameState.Cash);
			Assert.Equal(2, GameState.CareerProgress);
			Assert.True(TestGame.Find<DisplayResults>().nextRace.activeSelf);
		}
	}
}
