/*
 * Shows one race's opponent, payout and type, and on StartRace fixes the opponent's strength
 * before starting the race.
 */
using UnityEngine;

public class RaceLine : MonoBehaviour {

	public Race race;
	public UILabel name, wager, type, dial;

	public void SetData(Race race)
	{
		this.race = race;
		name.text = race.opponentName;
		wager.text = race.payout.ToString("$0,0");
		if (race.isBracket) {
			type.text = "Bracket"; 
			dial.text = Utility.Round(TuneTable.CalculateDialIn(race.opponentPowerMin), 3).ToString();
		}
		else type.text = "Heads Up";
	}

	public void StartRace ()
	{
		float power = GameState.CurrentVehicle.TotalPower;
		// Heads-up opponents get a random power from 90% to 105% of the player's, e.g. 400 gives
		// 360 to 420; bracket races reuse the dial-in shown on the label.
		if (!race.isBracket) race.opponentPowerMin = Random.Range(power * 0.9f, power * 1.05f);
		else race.opponentDialIn = float.Parse(dial.text);
		GameState.currentRace = race;
		UIController.Instance.StartRace (Random.Range(0,2), true);
	}


}
