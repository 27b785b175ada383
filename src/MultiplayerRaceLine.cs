/*
 * Fills one row of a race list from a Race and starts that race when it is chosen. Populate stores
 * the race and writes the labels; StartRace must run after it, because it reads that race and, for
 * bracket races, parses the dial label that Populate wrote.
 */
using System;
using UnityEngine;

public class MultiplayerRaceLine : MonoBehaviour
{
	public UILabel name;
	public UILabel comboDetails;
	public UILabel dial;
	public UILabel wager;
	public GameObject membershipIcon;
	public Race race;

	public UILabel treeType;

	public MultiplayerRaceLine()
	{
	}

	public void Populate(Race race)
	{
		this.race = race;
		this.name.text = race.opponentName;
		// With a comma group separator, 1500 shows as $1,500; a zero payout is then overwritten
		// with Friendly.
		this.wager.text = race.payout.ToString("$0,0");

		if (race.payout == 0)
		{
			this.wager.text = "Friendly";
		}

		if (race.opponentDialIn == 0f)
		{
			this.dial.text = "N/A";
		}
		else
		{
			this.dial.text = race.opponentDialIn.ToString("0.00");
		}

		if (race.isBracket)
		{
			this.dial.text = Utility.Round(TuneTable.CalculateDialIn(race.opponentPowerMin), 3).ToString();
		}

		if (race.treeType == TreeType.PRO)
		{
			this.treeType.text = "Pro Tree";
		}
		else
		{
			this.treeType.text = "Full Tree";
		}

		if (race is MultiplayerRace)
		{
			this.membershipIcon.SetActive(((MultiplayerRace)race).hostedByMember);
		}
		else
		{
			this.membershipIcon.SetActive(false);
		}

		if (race is MultiplayerRace)
		{
			this.comboDetails.text = race.opponentPoweradder + " on " + ((MultiplayerRace)race).tires;
		}
		else
		{
			this.comboDetails.text = race.opponentPoweradder + " on " + race.OpponentTires;
		}
	}

	public void StartRace()
	{
		// Passes if cash covers the wager or the gold equivalent does; only when both fall short
		// does it offer gold and stop.
		if (race.payout > GameState.Cash)
		{
			if (Utility.CashCostToGoldCost(race.payout) > GameState.Gold)
			{
				UIController.Instance.BuyGold("You don't have enough cash for that wager. You can buy gold to continue.");
				return;
			}
		}

		if (race is MultiplayerRace)
		{
			MultiplayerManager.Instance.JoinRace((MultiplayerRace)race);
			Debug.Log("Multiplayer race");
		}
		else
		{
			Debug.Log(race.opponentName);
			Debug.Log(race.opponentResourceName);

			float totalPower = GameState.CurrentVehicle.TotalPower;

			race.type = RaceType.QUICK;
			race.opponentSkill = 0.9f;

			if (!race.isBracket)
			{
				// With 200 total power the opponent gets between 170 and 200.
				race.opponentPowerMin = UnityEngine.Random.Range(totalPower * 0.85f, totalPower * 1.0f);
			}
			else
			{
				race.opponentDialIn = float.Parse(dial.text);
			}

			Debug.Log("Set current race");
			GameState.currentRace = race;
			// The int overload excludes the upper bound, so this passes 0 or 1.
			UIController.Instance.StartRace(UnityEngine.Random.Range(0, 2), true);
		}
	}
}
