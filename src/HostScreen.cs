/*
 * Backs a race-hosting form: button handlers record lane, location ID, tree type, privacy and
 * wager, toggling paired UIButtons so one choice per group shows selected. Start sets the
 * defaults, while OnEnable retitles the form from raceType and resets privacy each time it opens.
 * HostNow packs the stored choices with the player's name and current vehicle into a
 * MultiplayerRace and hands it to MultiplayerManager.
 */
using UnityEngine;

public class HostScreen : MonoBehaviour {
	
	public UIButton left;
	public UIButton right;
	
	public UIButton city;
	public UIButton world;
	public UIButton warhouse;
	public UIButton cityCenter;
	
	public UIButton proTree;
	public UIButton fullTree;
	
	public UIButton privateRace;
	public UIButton publicRace;
	
	public int locationID = 1;
	
	/// <summary>
	/// Wager in cash; 0 is shown as a friendly race and passed to the race as is.
	/// </summary>
	int currentWager = 100;
	public UILabel wager;
	
	public UILabel title;
	
	public MultiplayerRaceType raceType;
	
	private TreeType treeType;
	
	public int lane;
	
	public bool racePrivate;
	
	void Start()
	{
		DisplayWager();
		
		ChooseLeft();	
		ChooseCity();
		ChooseFull();
	}
	
	void OnEnable()
	{
		switch(raceType)
		{
			case MultiplayerRaceType.BRACKET:
				title.text = "Host Bracket Race";
				// Bracket races always use the full tree, and ChoosePro refuses to switch while
				// raceType is BRACKET.
				ChooseFull();
				break;
			case MultiplayerRaceType.GRUDGE:		
				title.text = "Host Grudge Race";
				break;
			case MultiplayerRaceType.HEADS_UP:		
				title.text = "Host Heads Up Race";
				break;
			case MultiplayerRaceType.INDEX990:
				title.text = "Host 9.90 Index Race";
				break;
			case MultiplayerRaceType.INDEX690:
				title.text = "Host 6.90 Index Race";
				break;
			case MultiplayerRaceType.SUPPORTER:
				title.text = "Host VIP Race";
				break;
			case MultiplayerRaceType.NEWBIE:
				title.text = "Host Newbie Race";
				break;
				
		}
		
		// Drops to a friendly race only when the wager exceeds both cash and its gold equivalent;
		// affording either one keeps it.
		if(currentWager > GameState.Cash && Utility.CashCostToGoldCost(currentWager) > GameState.Gold)
		{
			currentWager = 0;
			DisplayWager();
		}
		
		// Every time the form opens, privacy goes back to public, whatever was chosen before.
		SetPublic();
		
		
	}
	
	public void SetPrivate()
	{
		racePrivate = true;
		
		UIUtility.SetState(privateRace, true);
		UIUtility.SetState(publicRace, false);
	}
	
	public void SetPublic()
	{
		racePrivate = false;
		
		UIUtility.SetState(privateRace, false);
		UIUtility.SetState(publicRace, true);
	}
	
	public void ClearLocation()
	{
		UIUtility.SetState(city, false);
		UIUtility.SetState(world, false);
		UIUtility.SetState(warhouse, false);
		UIUtility.SetState(cityCenter, false);
	}
	
	public void ChooseCity()
	{
		ClearLocation();
		UIUtility.SetState(city, true);
		locationID = 1;	
	}
	
	public void ChoosePro()
	{
		if(raceType == MultiplayerRaceType.BRACKET)
		{
			return;
		}
		
		UIUtility.SetState(proTree, true);
		UIUtility.SetState(fullTree, false);
		
		treeType = TreeType.PRO;
	}
	
	public void ChooseFull()
	{
		UIUtility.SetState(proTree, false);
		UIUtility.SetState(fullTree, true);
		
		treeType = TreeType.FULL;
	}
	
	public void ChooseWorld()
	{
		ClearLocation();
		UIUtility.SetState(world, true);
		locationID = 6;	
	}

	public void ChooseWarehouse()
	{
		ClearLocation();
		UIUtility.SetState(warhouse, true);
		locationID = 8;	
	}

	public void ChooseCityCenter()
	{
		ClearLocation();
		UIUtility.SetState(cityCenter, true);
		locationID = 7;	
	}
	
	public void ChooseLeft()
	{
		UIUtility.SetState(left, true);
		UIUtility.SetState(right, false);
		
		lane = 0;
	}
	
	public void ChooseRight()
	{
		UIUtility.SetState(right, true);
		UIUtility.SetState(left, false);
		
		lane = 1;
	}
	
	public void IncrementWager()
	{
		int newWager = currentWager;
		
		// Step size grows with the wager: up to three digits adds 100 (900 becomes 1000), below
		// 10000 adds 1000, below 30000 adds 5000 (25000 becomes 30000), below 100000 adds 10000;
		// at 100000 or more nothing is added.
		if(currentWager.ToString().Length <= 3)
		{
			newWager += 100;
		}
		else if(currentWager < 10000)
		{
			newWager += 1000;
		}
		else if(currentWager < 30000)
		{
			newWager += 5000;
		}
		else if(currentWager < 100000)
		{
			newWager += 10000;
		}
			
		// The raised wager is kept if cash or gold strictly exceeds its cost; otherwise the old
		// value stays.
		if(newWager < GameState.Cash || Utility.CashCostToGoldCost(newWager) < GameState.Gold)
		{
			currentWager = newWager;
		}
		
		DisplayWager();
	}
	
	private void DisplayWager()
	{
		if(currentWager > 0)
		{
			wager.text = currentWager.ToString("$0,0");
		}
		else
		{
			wager.text = "Friendly";
		}

	}
	
	public void DecrementWager()
	{
		// Steps mirror IncrementWager, so going up then down returns to the start: 1000 drops to
		// 900, 10000 to 9000, 30000 to 25000; above 100000 nothing changes and anything under 100
		// becomes 0.
		if(currentWager < 100)
		{
			currentWager = 0;
		}
		else if(currentWager.ToString().Length <= 3)
		{
			currentWager -= 100;
		}
		else if(currentWager <= 1000)
		{
			currentWager -= 100;
		}
		else if(currentWager <= 10000)
		{
			currentWager -= 1000;
		}
		else if(currentWager <= 30000)
		{
			currentWager -= 5000;
		}
		else if(currentWager <= 100000)
		{
			currentWager -= 10000;
		}
		
		DisplayWager();
		
	}
	
	public void HostNow()
	{
		//Create the race object
		MultiplayerRace newRace = new MultiplayerRace(GameState.RacerName, 0, currentWager, 
			GameState.CurrentVehicle.PowerAdder, GameState.CurrentVehicle.tires,
			raceType, string.Empty, treeType, lane);
		
		// A private race is marked only by a non-empty password; Lobby.LoadRaces leaves such races
		// out of its list.
		if(racePrivate)
		{
			newRace.password = "SETIT";
		}
		
		newRace.locationID = locationID;
		
		Debug.Log("Just before create race: " + raceType);
	
		MultiplayerManager.Instance.CreateRace(newRace);
	}
}
