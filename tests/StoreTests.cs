/*
 * Drives a new game through the gold store and the unlock-code keypad and checks what each action
 * grants. Logged captures the console for one action with the game's debug logging switched on,
 * and the tests read that log for purchased item ids and request results. Each test records gold,
 * cash and the ad and member flags first and compares them afterwards. The purchase test then
 * reopens its data folder to check that the result was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The gold store and the unlock code: the billing stand-in never takes money and the unlock service
// is refused, so nothing is granted unless a test completes a purchase itself.
public class StoreTests
{
	// What the game logs while the action runs.
	static string Logged(Action action)
	{
		// The original writer is kept so the finally block can put it back even when the action
		// throws, and later output does not land in this test's log.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		UnityEngine.Debug.Enabled = true;
		try
		{
			action();
		}
		finally
		{
			UnityEngine.Debug.Enabled = false;
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void EveryGoldItemIsAnsweredUnpaidAndRestoringRestoresNothing()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.BuyGold");
			Assert.Contains("screens: BuyCoins", game.Show());
			int gold = GameState.Gold;
			long cash = GameState.Cash;
			List<string> asked = new List<string>();
			for (int n = 1; n <= 4; n++)
			{
				// Dismisses the previous attempt's failure message, so the message checked below
				// comes from this purchase.
				game.Run("tap UIController.HideMessage");
				string log = Logged(() => game.Run("tap PurchaseButton#" + n + ".Purchase"));
				Assert.Contains("unpaid, reported as failed", log);
				// Takes the rest of the line after the 12-character "Purchasing: " prefix, which
				// is the item id.
				asked.Add(log.Substring(log.IndexOf("Purchasing: ") + 12).Split('\n')[0].Trim());
				Assert.Contains("Message/Text: Purchase failed. Maybe try again later?", game.Show());
			}
			// Sorted so the check does not depend on which button sells which item.
			asked.Sort();
			Assert.Equal(new string[] { "com.rendavo.twisted.100gold", "com.rendavo.twisted.250gold", "com.rendavo.twisted.500gold", "com.rendavo.twisted.750gold" }, asked);

			Assert.Contains("nothing to restore", Logged(() => game.Run("tap UIController.RestorePurchases")));
			Assert.Equal(gold, GameState.Gold);
			Assert.Equal(cash, GameState.Cash);
			Assert.True(GameState.EnableAds);
			Assert.False(GameState.IsMember);
		}
	}

	[Fact]
	public void ACompletedPurchaseGrantsItsGoldAndTurnsAdsOffButAnUnknownItemNothing()
	{
		string data;
		using (TestGame game = new TestGame())
		{
			data = game.DataPath;
			game.Run("tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.BuyGold");
			long cash = GameState.Cash;

			// This id is not among the four items the store offers, so it must grant nothing and
			// show no message.
			Unibiller.CompletePurchaseForTest("com.rendavo.twisted.1000gold");
			// Gives the game frames to handle the completion before the state is read.
			game.Run("wait 0.1");
			Assert.Equal(0, GameState.Gold);
			Assert.True(GameState.EnableAds);
			Assert.DoesNotContain("Message/Text", game.Show());

			Unibiller.CompletePurchaseForTest("com.rendavo.twisted.500gold");
			game.Run("wait 0.1");
			Assert.Equal(500, GameState.Gold);
			Assert.Equal(cash, GameState.Cash);
			Assert.False(GameState.EnableAds);
			Assert.False(GameState.IsMember);
			string screen = game.Show();
			Assert.Contains("Message/Text: Transaction complete! Good luck with your racing!", screen);
			Assert.Contains("Header/Gold: Gold: 500", screen);
		}
		// The gold and the ad setting are saved.
		using (TestGame again = new TestGame(data))
		{
			// A new game on the same folder shows what was saved rather than what was held in
			// memory.
			Assert.Equal(500, GameState.Gold);
			Assert.False(GameState.EnableAds);
		}
	}

	[Fact]
	public void TheRemoteUnlockCodeIsRefusedAndGrantsNothingWhileTheKeypadStaysUsable()
	{
		using (TestGame game = new TestGame())
		{
			game.Run("tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.EnterCode");
			int gold = GameState.Gold;
			long cash = GameState.Cash;
			int level = GameState.CareerProgress;
			// Six characters at most, one point.
			game.Run("tap EnterPINScreen.Entry1", "tap EnterPINScreen.EntryPoint", "tap EnterPINScreen.EntryPoint",
				"tap EnterPINScreen.Entry2", "tap EnterPINScreen.Entry3", "tap EnterPINScreen.Entry4",
				"tap EnterPINScreen.Entry5", "tap EnterPINScreen.Entry6", "tap EnterPINScreen.Backspace", "tap EnterPINScreen.Entry0");
			// Traced: 1, the first point, then 2 to 5 make "1.2345", six characters. The second
			// point and the 6 are refused, backspace drops the 5, and 0 gives "1.2340".
			Assert.Contains("EnterPIN/Current: 1.2340", game.Show());

			string log = Logged(() => game.Run("tap EnterPINScreen.Done", "wait 0.5"));
			Assert.Contains("Is Remote!", log);
			Assert.Contains("Request failed: Refused", log);
			Assert.DoesNotContain("Response:", log);
			Assert.Equal(gold, GameState.Gold);
			Assert.Equal(cash, GameState.Cash);
			Assert.Equal(level, GameState.CareerProgress);
			Assert.True(GameState.EnableAds);
			Assert.False(GameState.IsMember);
			string screen = game.Show();
			Assert.DoesNotContain("Success - thanks!", screen);
			// The refused code stays on the keypad.
			Assert.Contains("EnterPIN/Current: 1.2340", screen);

			// Corrected with Clear, it is still sent as an unlock code.
			game.Run("tap EnterPINScreen.Clear", "tap EnterPINScreen.Entry9");
			Assert.Contains("EnterPIN/Current: 9", game.Show());
			log = Logged(() => game.Run("tap EnterPINScreen.Done", "wait 0.5"));
			Assert.Contains("Is Remote!", log);
			Assert.Contains("Request failed: Refused", log);
			// Cancel must close the keypad even after failed requests.
			game.Run("tap EnterPINScreen.Cancel");
			Assert.DoesNotContain("EnterPIN/", game.Show());
		}
	}
}
