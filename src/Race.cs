/*
 * Holds drag race definitions: a fixed career table that is built once on first read of
 * CareerRaces, quick races generated from it, and a standalone tutorial race. The long constructor
 * stores opponent data and turns two integer inputs into text, the poweradder code into a label
 * and the race id into a sponsor bonus and name. Static helpers look races up by the same id or
 * group number: GroupRaces filters the cached table, GetRaceMessage and HiredGunVehicle switch on
 * the id, and Location maps a location number to a name. RandomRaces, IsLocked and OpponentTires
 * also read GameState, either the current vehicle's TotalPower or CareerProgress.
 */
using UnityEngine;

public class Race {


	// ivars
	public int id;
	/// <summary>
	/// Tier number from 1 to 7 in the career table. GroupRaces filters on it, and the one-argument
	/// constructor sets it to 1.
	/// </summary>
	public int groupID; 
	/// <summary>
	/// Display title passed to the long constructor; RandomRaces never sets it, so quick races keep
	/// null.
	/// </summary>
	public string name;
	/// <summary>
	/// Both payout paths, the long constructor and RandomRaces, copy this value into
	/// calculatedPayout, so the two start out equal.
	/// </summary>
	public int payout;		// step 1 for payout calc
	/// <summary>
	/// Career entries use SINGLE, HIREDGUN, SPONSORSHIP or CHAMPIONSHIP; RandomRaces always uses
	/// QUICK.
	/// </summary>
	public RaceType type;
	
	/// <summary>
	/// Stored exactly as passed, and many table entries carry trailing spaces.
	/// </summary>
	public string opponentName;
	/// <summary>
	/// Ranges from 0.92 to 1 in the career table. RandomRaces does not copy it, so quick races keep
	/// 0.
	/// </summary>
	public float opponentSkill;
	
	// power calculated before 
	public float opponentPowerBase;
	/// <summary>
	/// Every table entry and the tutorial pass 0.05. Quick races never set it, so it stays 0 for
	/// them.
	/// </summary>
	public float opponentPowerRange;
	/// <summary>
	/// The constructor takes an int and widens it to float. OpponentTires looks up a tune from it
	/// for bracket races, and RandomRaces either copies it from a career race or draws it from the
	/// player's power.
	/// </summary>
	public float opponentPowerMin;
	
	/// <summary>
	/// Every table entry and the tutorial pass null here; HiredGunVehicle builds a vehicle from the
	/// race id.
	/// </summary>
	public Vehicle opponentVehicle;		// step 3 for payout calc
		
	/// <summary>
	/// RandomRaces copies this from a random career race along with the other look fields.
	/// </summary>
	public Color opponentColor;			// racer color
	/// <summary>
	/// The table fills it from Vehicle.RandomRiderMaterial, read once per entry when the table is
	/// built, so each entry keeps the value it got then.
	/// </summary>
	public string opponentRiderColor;	// helmet color

	/// <summary>
	/// Set from the integer code 0 to 3 in the long constructor; any other code leaves it null.
	/// </summary>
	public string opponentPoweradder;	// nitrous, blown, turbo
	/// <summary>
	/// RandomRaces copies it, so quick-race opponents reuse a career opponent's look.
	/// </summary>
	public string opponentResourceName;	// used to grab correct sprite
	
	public float opponentDialIn;
	
	/// <summary>
	/// Set to 1 for most table entries, 5 for race 30 and 6 for race 46.
	/// </summary>
	public int unlockCount;
	/// <summary>
	/// FULL or PRO for each table entry; quick races keep the enum's default.
	/// </summary>
	public TreeType treeType;
	/// <summary>
	/// Set to true only by Tutorial, through an object initializer that runs after the constructor
	/// has finished.
	/// </summary>
	public bool isTutorial;
	/// <summary>
	/// The long constructor overwrites this, and only race 1 passes false. IsLocked compares ids
	/// with CareerProgress instead of reading this flag.
	/// </summary>
	public bool defaultLocked = true;
	/// <summary>
	/// Defaults to 1, so races made with the one-argument constructor report the first location
	/// name.
	/// </summary>
	public int locationID = 1;
	
	// sponsors
	public int sponsorBonus;	// due me for each win,
	/// <summary>
	/// Set together with sponsorBonus by the id switch in the long constructor, for eight race ids
	/// only; all other races keep null and a bonus of 0.
	/// </summary>
	public string sponsorName;	// if applicable
	
	/// <summary>
	/// Equals payout right after either payout path runs. The one-argument constructor leaves it 0
	/// until RandomRaces assigns it.
	/// </summary>
	public int calculatedPayout;
	/// <summary>
	/// Set only by RandomRaces. Career and tutorial races stay false, so OpponentTires sizes their
	/// tires from the player's power.
	/// </summary>
	public bool isBracket;
	
	
	// constructors
	public Race(RaceType type)
	{
		// Sets only group and type. Other fields keep their defaults: location 1, defaultLocked
		// true, null strings and zero numbers until a caller such as RandomRaces fills them.
		groupID = 1;
		this.type = type;
	}
	
	// big daddy mega multi parameter constructor from hell. params confirmed on 12/5
	public Race(int id, int groupID, int locationID, string name, int payout, RaceType type, string opponentName, float opponentSkill, float opponentPowerBase, 
		float opponentPowerRange, int opponentPowerMin, Vehicle opponentVehicle, int unlockCount, bool defaultLocked,
		string resourceName, Color color, int poweradderType, TreeType treeType, string opponentRiderColor) 
	{
		// The arguments are positional, so each table entry must keep this order: id, group,
		// location, name, payout, type, opponent name, skill, power base, power range, power min,
		// vehicle, unlock count, locked flag, resource name, color, poweradder code, tree type and
		// rider color.
		this.id = id;
		this.groupID = groupID;
		this.name = name;
		this.payout = payout;
		// Starts as a copy of payout, so the calculated value equals the base until something else
		// changes it.
		this.calculatedPayout = payout;
		this.type = type;
		this.treeType = treeType;		
		this.opponentName = opponentName;
		this.opponentSkill = opponentSkill;
		this.opponentPowerBase = opponentPowerBase;
		this.opponentPowerRange = opponentPowerRange;
		// The int argument widens to the float field, so a value such as 395 becomes 395f.
		this.opponentPowerMin = opponentPowerMin;
		this.opponentVehicle = opponentVehicle;
		this.locationID = locationID;
		this.unlockCount = unlockCount;
		this.defaultLocked = defaultLocked;
		this.opponentResourceName = resourceName;

		// Turns the integer code into a label; for example, code 2 becomes the nitrous label. A
		// code outside 0 to 3 matches no case and leaves the field null.
		switch (poweradderType)
		{
			case 0:
				this.opponentPoweradder = "Naturally Aspirated";
				break;
			case 1:
				this.opponentPoweradder = "Blown";
				break;			
			case 2:
				this.opponentPoweradder = "Nitrous";
				break;					
			case 3:
				this.opponentPoweradder = "Turbo";
				break;
		}	
		
		this.opponentColor = color;
		this.opponentRiderColor = opponentRiderColor;
		
		// set up bonus for sponsored races
		switch (id)
		{
			case 14:
				sponsorBonus = 50;
				sponsorName = "TorveTro.com";
				break;
			case 24:
				sponsorBonus = 100;
				sponsorName = "LanmeTor.com";
				break;
			case 25:
				sponsorBonus = 100;
				sponsorName = "TorveTro";
				break;
			case 39:
				sponsorBonus = 150;
				sponsorName = "TorveTro";
				break;								
			case 40:
				sponsorBonus = 150;
				sponsorName = "LanmeTor.com";
				break;
			case 57: 
				sponsorBonus = 100;
				sponsorName = "TorveTro";
				break;
			case 58:
				sponsorBonus = 200;
				sponsorName = "LanmeTor.com";
				break;
			case 59:
				sponsorBonus = 200;
				sponsorName = "TorveTro";
				break;
		}	
				
		
	}
	
	public string RaceMessage
	{
		get
		{
			// Looks the text up again by id on each read. Only ids 6, 9, 14, 24 and 25 return
			// text; every other id returns an empty string.
			return GetRaceMessage(this.id);
		}
	}
	
	public string OpponentTires
	{
		get
		{
					
			// Stays the result when the chosen tune's grip is 2.0 or lower.
			string tireName = "Street Tires";
			// The tune from the opponent's minimum power is kept only for bracket races; the next
			// block replaces it for all others.
			TuneTable tune =  TuneTable.GetTune( opponentPowerMin );
		
		
			// For non-bracket races the lookup uses the player's current TotalPower instead, so
			// the label follows the player's own power, not the opponent's.
			if ( !isBracket ) {	// what tires do you need to run 
				tune = TuneTable.GetTune( GameState.CurrentVehicle.TotalPower );
			
			}
		
		
		
			// The thresholds run from highest to lowest with a strict greater-than, so the first
			// match wins. Grip 3.2 fails the first test and passes the second, giving the drag
			// radial. Grip of exactly 3.0 falls through to the ultra soft.
			if (tune.grip > 4.0f) {
			
				tireName = "Race Slick";
			} else if (tune.grip > 3.0f) {
				tireName = "Drag Radial";
			
			} else if (tune.grip > 2.5f) {
				tireName = "Ultra Soft";
				
			} else if (tune.grip > 2.0f) {
				tireName = "Supersport Soft";
				
			}
			
			return tireName;
			
		}
	}
	
	
	//** static methods
	public static Race[] RandomRaces(int count)
	{
		// A count of 0 returns an empty array. A negative count makes the array allocation throw.
		Race[] races = new Race[count];
		for (int i = 0; i < count; i++)
		{
			// Uses the one-argument constructor, so each quick race is in group 1 at location 1
			// until it is changed.
			Race newRace = new Race(RaceType.QUICK);
			// Unity's integer Random.Range excludes its maximum, so any index from 0 to Length
			// minus 1 can be picked. The first call here also builds the career table.
			Race careerRace = CareerRaces[Random.Range(0, CareerRaces.Length)];
			
			// Only the opponent's look and poweradder are copied; name, skill, power range,
			// vehicle and tree type keep their defaults.
			newRace.opponentName = careerRace.opponentName;
			newRace.opponentResourceName = careerRace.opponentResourceName;
			newRace.opponentColor = careerRace.opponentColor;
			newRace.opponentPoweradder = careerRace.opponentPoweradder;
			
			newRace.opponentRiderColor = careerRace.opponentRiderColor;

				// Integer division rounds down to a whole hundred. With TotalPower 400, 400/120f
				// is 3.33 and rounds to 3, so the range is 100 to 299. A draw of 257 divides to 2
				// and becomes 200, so payouts here are 100 or 200.
				newRace.payout = (Random.Range(100, 100 *  Mathf.RoundToInt( (GameState.CurrentVehicle.TotalPower/120f) )) / 100) * 100;
				
			// Keeps calculatedPayout equal to the new payout, as the long constructor does.
			newRace.calculatedPayout = newRace.payout;
			
			
			// The integer range 0 to 2 yields 0 or 1, so about half of the generated races are
			// bracket races.
			newRace.isBracket = Random.Range(0,2) != 0;
			if (newRace.isBracket)
			{
				// Bracket races take the chosen career opponent's power values unchanged.
				newRace.opponentPowerBase = careerRace.opponentPowerBase;
				newRace.opponentPowerMin = careerRace.opponentPowerMin;
			} else
			{
				// The two draws are independent, so base and min can differ. With TotalPower 400,
				// each lands between 320 and 380.
				newRace.opponentPowerBase = GameState.CurrentVehicle.TotalPower * Random.Range(.8f, .95f);
				newRace.opponentPowerMin = GameState.CurrentVehicle.TotalPower * Random.Range(.8f, .95f);
				Debug.Log("Power: " + newRace.opponentPowerBase);
			}
			
			// Each slot receives a new object, so generated races share no Race instance with the
			// career table.
			races[i] = newRace;
		}
		
		return races;
	}
	
	public bool IsLocked
	{
		get
		{
			// A race is locked when its id is above CareerProgress. With progress 10, ids 1 to 10
			// are open and id 11 is locked.
			return (this.id > GameState.CareerProgress);
		}
	}
	
	public static Race Tutorial()
	{
		// Each call builds a new race that is not in the career table. It reuses id 36, so
		// id-based lookups such as HiredGunVehicle and IsLocked resolve as they do for career race
		// 36. Code 3 gives the turbo label, and the payout is 0.
		return new Race ( 36, 2, 1, "Hired Gun Race", 0, RaceType.HIREDGUN, "Sam Strutter  ", 0.95f, 0.83f, 0.05f, 395, null, 
			1, true, "CBRCustom", new Color(0f, 0.62f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial ) {isTutorial = true};		
	}
	
	public string LocationName
	{
		get
		{
			// Resolves the name from locationID on each read through the static Location switch.
			return Location (this.locationID);
		}
	}
	
	
	public static string Location (int locationID)
	{
		// Stays empty for any id outside 1 to 9, including 0.
		string locationName = string.Empty;
		switch(locationID)
		{
		// Ids 1 to 6 name the tiered dragways and 7 to 9 name other places; the career table uses
		// all nine.
		case 1:
			locationName = "City Dragway";
			break;
		case 2:
			locationName = "County Dragway";
			break;
		case 3:
			locationName = "State Dragway";
			break;
		case 4: 
			locationName = "Regional Dragway";
			break;
		case 5:
			locationName = "U.S. Dragway";
			break;
		case 6:
			locationName = "World Dragway";
			break;
		case 7:
			locationName = "The Ville";
			break;		
		case 8: 
			locationName = "Warehouse District";
			break;
		case 9: 
			locationName = "Convict District";
			break;
		}	
		return locationName;
	
	}
	
	public static Vehicle HiredGunVehicle(int raceID)
	{
		
		// these must match Race CareerRaces
		Debug.Log ("Race Index: " + raceID);
		// Starts as null and is replaced by the matching case.
		Vehicle vehicle = null;
		// The cases are exactly the HIREDGUN race ids in CareerRaces: 6, 13, 22, 23, 36 to 38, 53
		// to 56, 77 to 82 and 101 to 106. Adding or renumbering a hired-gun race needs a matching
		// case here. Across the cases, the third constructor argument climbs from 370 to 600 and
		// baseStrength from 60 to 100.
		switch(raceID)
		{
		case 6:	// unlocked at completion 8
			vehicle = new Vehicle("Augusta","Villian", 370, 1150, 4f);
			vehicle.baseStrength = 60;						
			break;			
		case 13:	// 
			vehicle = new Vehicle("Bandit","Krazy", 400, 1100, 4f);
			vehicle.baseStrength = 65; 			
			break;
		case 22:	// unlocked at completion 12
			vehicle = new Vehicle("CBRCustom","Skeeter", 420, 1050, 4f);
			vehicle.baseStrength = 70; 						
			break;
		case 23:
			vehicle = new Vehicle("HBusa","Dopeman", 430, 1050, 4f);
			vehicle.baseStrength = 72; 			
			break;
		case 36:
			vehicle = new Vehicle("CBR1000","Villian", 440, 1050, 4f);
			vehicle.baseStrength = 73;			
			break;
		case 37:
			vehicle = new Vehicle("Augusta","Villian", 450, 1050, 4f);
			vehicle.baseStrength = 75;			
			break;
		case 38:	// unlocked at completion 36
			vehicle = new Vehicle("Cati748","Jr", 460, 950, 4f);
			vehicle.baseStrength = 77;			
			break;
		case 53:
			vehicle = new Vehicle("Bandit","Villian", 470, 1050, 4f);
			vehicle.baseStrength = 80;	
			break;
		case 54:
			vehicle = new Vehicle("HBusa","Villian", 480, 1050, 4.3f);
			vehicle.baseStrength = 85;			
			break;
		case 55:
			vehicle = new Vehicle("Cati748","Villian", 490, 1050, 4.4f);
			vehicle.baseStrength = 87;		
			break;
		case 56:
			vehicle = new Vehicle("CBR1000","Villian", 500, 1050, 4.5f);
			vehicle.baseStrength = 90;			
			break;
		case 77:
			vehicle = new Vehicle("Augusta","Villian", 510, 1050, 5.0f);	
			vehicle.baseStrength = 93;						
			break;
		case 78:
			vehicle = new Vehicle("Bandit","Villian", 520, 1050, 5.0f);
			vehicle.baseStrength = 95;			
			break;
		case 79:
			vehicle = new Vehicle("HBusa","Villian", 530, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 80:
			vehicle = new Vehicle("CBRCustom","Villian", 540, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 81:
			vehicle = new Vehicle("Augusta","Villian", 550, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;			
		case 82:
			vehicle = new Vehicle("CBR1000","Villian", 550, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 101:
			vehicle = new Vehicle("CBRCustom","Villian", 560, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 102:
			vehicle = new Vehicle("HBusa","Villian", 570, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 103:
			vehicle = new Vehicle("Bandit","Villian", 580, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 104:
			vehicle = new Vehicle("CBR1000","Villian", 590, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 105:
			vehicle = new Vehicle("Augusta","Villian", 600, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		case 106:
			vehicle = new Vehicle("HBusa","Villian", 600, 1050, 5.0f);
			vehicle.baseStrength = 100;			
			break;
		}
		
		Debug.Log ("Hired Gun Vehicle: " + vehicle.resourceName);
		return vehicle;
		
	}
	
	public static Race[] GroupRaces(int groupID)
	{
		Debug.Log("RaceGroup: " + groupID);
		// Starting from an empty array means an unknown group returns an empty array rather than
		// null.
		Race[] races = new Race[0];
		// Scans the table in index order, so the result is ordered by race id.
		for (int i = 0; i < CareerRaces.Length; i++)
		{
			if (CareerRaces[i].groupID == groupID)
			{
				// Grows the result by one slot for each match by copying into a new array. The
				// largest groups, 6 and 7, hold 24 races each.
				Race[] newRaces = new Race[races.Length + 1];
				races.CopyTo(newRaces, 0);
				// Stores a reference to the cached table entry, so changes made through a returned
				// race also change CareerRaces.
				newRaces[newRaces.Length - 1] = CareerRaces[i];
				races = newRaces;
			}
		}
		
		return races;
	}
	
	public static string GetRaceMessage(int raceID)
	{
		// Ids 6, 14, 24 and 25 explain the hired-gun mode and the sponsor qualifiers, and id 9
		// opens the first championship final.
		switch (raceID)
		{
			case 6 : //****New message for hired gun mode
			return "Congrats! Your name is starting to make the rounds, and people are willing to pay for your talents. This is your first Hired Gun race. You will " +
			"race someone else\'s bike, and get a cut of the winnings. That is, if you win.";
		case 9: //****New message for championship round race
			return "Championship Race, let's do this! Good luck!";
			
		case 14 : //****New message for sponsorship qualifier
			return "Ready to get sponsored? You've attracted the attention of some local companies. Win this race and you\'ll win a sponsor who " +
			"will pay you a bonus on all of your career wins from here on out.";
		case 24: //********New message for Cycle business sponsorship       
			return "LanmeTor.com wants you on their side. Win this race and they will become one of your sponsors.";
		case 25: // sponsorship message for race 25
			return "TorveTro is willing to pay you a bonus for all of your future career wins, as long as you can get past this race.";
		default: break;
		}
		// Every id without a case, including the tutorial's id 36, returns an empty string.
		return string.Empty;
	}
	
	/// <summary>
	/// Stays null until CareerRaces is first read. Because the field is public, setting it back to
	/// null makes the next read rebuild the table with new Race objects.
	/// </summary>
	public static Race[] _careerRaces = null;
	
	public static Race[] CareerRaces
	{
		get
		{
			// only load once
			if (_careerRaces != null) return _careerRaces;	
	
			// Holds one slot per id from 1 to 116 at index id minus 1, so CareerRaces[id - 1] is
			// race id. Adding a race means growing this size and filling the new slot.
			_careerRaces = new Race[116];	// to keep track of our races
		
			//HBusa 
			//Cati748
			// CBRC
			// Augusta
			// CBR1000R
			// Bandit
		
			#region Heads Up Group 1
			   // Stock
				// Stock
				// Heads Up Group 1
				// The Street                    
				_careerRaces[0] = new Race ( 1, 1, 1, "Heads Up Race", 270, RaceType.SINGLE, "Hollywood  ", 				0.92f, 0.8f, 0.05f, 270, null, 
					1, false, "HBusa", new Color(0.384f, 0f, 0f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );
				
		// Group 1 covers ids 1 to 9. The third argument, location, changes within a group, so
		// group and location are separate.
		_careerRaces[1] = new Race ( 2, 1, 1, "Heads Up Race", 275, RaceType.SINGLE, "Vinny Vegas  ", 			0.92f, .8025f, 0.05f, 270, null, 
			1, true, "Augusta", 		 	new Color(0.976f, 0.973f, 0.733f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[2] = new Race ( 3, 1, 8, "Heads Up Race", 280, RaceType.SINGLE, "Fast Freddy  ", 				0.92f, .805f, 0.05f, 280, null , 						
			1, true, "Bandit", 		 	new Color(0.294f, 0.294f, 0.294f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[3] = new Race ( 4, 1, 8, "Heads Up Race", 290, RaceType.SINGLE, "Loosy Linda  ", 				0.92f, 0.805f, 0.05f, 285, null, 
			1, true, "Cati748",		 	new Color(1f, .643f, 0f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[4] = new Race ( 5, 1, 9, "Heads Up Race", 300, RaceType.SINGLE, "Hai Hamlet  ", 					0.92f, .8075f, 0.05f, 290, null, 
			1, true, "CBR1000", 	 	new Color(0f, 0.443f, 0.822f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );
			
		_careerRaces[5] = new Race ( 6, 1, 8, "Heads Up Race", 300, RaceType.SINGLE, "Yolanda Yocom  ", 				0.94f, 0.9f, 0.05f, 300, null, 
			1, true, "HBusa", 		 	new Color(0.976f, 0.973f, 0.733f), 0, TreeType.PRO, Vehicle.RandomRiderMaterial );		
		//Hired Gun
		_careerRaces[5] = new Race ( 6, 1, 9, "Hired Gun Race", 450, RaceType.HIREDGUN, "Boogie Da DoorGuy", 		0.94f, .8125f, .05f, 330, null, 
			1, true, "CBRCustom", 		new Color(0.384f, 0f, 0f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// city
		_careerRaces[6] = new Race ( 7, 1, 1, "City Championship Round 1", 450, RaceType.CHAMPIONSHIP, "Wes Wells", 0.96f, .815f, 0.05f, 340, null, 
			1, true, "HBusa", 		 	new Color(0.976f, 0.973f, 0.733f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
		_careerRaces[7] = new Race ( 8, 1, 1, "City Championship Semi-Finals", 600, RaceType.CHAMPIONSHIP, "Chas Crosland  ", 	0.96f, .8175f, 0.05f, 360, null, 
			1, true, "Bandit", 		 	new Color(0.294f, 0.294f, 0.294f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );
		// Id 9 closes group 1 and is the id that GetRaceMessage greets as a championship race.
		_careerRaces[8] = new Race ( 9, 1, 1, "City Championship Finals", 800, RaceType.CHAMPIONSHIP, "Rafael Reeve  ", 		0.96f, 0.96f, 0.05f, 370, null, 
			1, true, "Augusta", 		new Color(0.169f, 0.325f, 0.169f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
			#endregion
		
			#region Heads Up Group 2
			
		// Group 2 covers ids 10 to 17 at the first three locations and 7 and 9.
		_careerRaces[9] = new Race ( 10, 2, 2, "Heads Up Race", 350, RaceType.SINGLE, "Emanuel Espinoza  ", 			0.94f, .8225f, 0.05f, 370, null, 
			1, true, "CBRCustom", new Color(0.824f, 0f, 0f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[10] = new Race ( 11, 2, 1, "Heads Up Race", 350, RaceType.SINGLE, "Dewitt Draeger  ", 			0.94f, .825f, 0.05f, 375, null, 
			1, true, "Cati748", 			new Color(1f, 1f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[11] = new Race ( 12, 2, 9, "Heads Up Race", 350, RaceType.SINGLE, "Alec Ahmad  ", 		0.94f, .8275f, 0.05f, 375, null, 
			1, true, "CBR1000", 		 new Color(1f, 0.643f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );
			
			
		// Id 13 is a hired-gun race; HiredGunVehicle has a matching case for it.
		_careerRaces[12] = new Race ( 13, 2, 7, "Hired Gun Race", 450, RaceType.HIREDGUN, "Thora Troxler  ", 		0.96f, .83f, 0.05f, 376, null, 
			1, true, "HBusa", new Color(0f, 0.62f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Id 14 is the first sponsorship qualifier. The constructor's id switch gives it a bonus
		// of 50, and GetRaceMessage shows its explanation text.
		_careerRaces[13] = new Race ( 14, 2, 1, "Sponsorship Qualifier", 450, RaceType.SPONSORSHIP, "Billie Bennette  ", 		0.96f, .8325f, 0.05f, 375, null, 
			1, true, "Bandit", 		 	new Color(0.094f, 0.094f, 0.094f), 0, TreeType.FULL, Vehicle.RandomRiderMaterial );
			
		_careerRaces[14] = new Race ( 15, 2, 2, "County Championship Round 1", 350, RaceType.CHAMPIONSHIP, "Darron Dickey  ", 	0.96f,  .835f, 0.05f, 350, null, 
			1, true, "Augusta", 			new Color(0.169f, 0.325f, 0.169f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[15] = new Race ( 16, 2, 2, "County Championship Semi-Finals", 450, RaceType.CHAMPIONSHIP, "Tomas Titus  ", 	0.98f, .8375f, 0.05f, 380, null, 
			1, true, "Cati748", 		 	new Color(0.824f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Id 17 ends group 2 with the group's largest payout, 850.
		_careerRaces[16] = new Race ( 17, 2, 2, "County Championship Finals", 850, RaceType.CHAMPIONSHIP, "Lane Leng  ", 	0.98f, 0.98f, 0.05f,  385, null, 
			1, true, "CBRCustom", new Color(0.804f, 0f, 0.816f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		#endregion
			
		#region Heads Up Group 3
			// State
		_careerRaces[17] = new Race ( 18, 3, 3, "Heads Up Race", 450, RaceType.SINGLE, "Dusty Dafoe  ", 		0.94f, .8425f, 0.05f, 385, null, 
			1, true, "Bandit",	 												new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		// Group 3 covers ids 18 to 30, with state championship rounds from id 26 to id 30.
		_careerRaces[18] = new Race ( 19, 3, 1, "Heads Up Race", 450, RaceType.SINGLE, "Mose Mara  ", 				0.94f, .845f, 0.05f, 380, null, 
			1, true, "CBR1000", 		 new Color(0.294f, 0.294f, 0.294f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[19] = new Race ( 20, 3, 2, "Heads Up Race", 450, RaceType.SINGLE, "Darrell Demoura  ", 			0.95f, .8475f, 0.05f, 382, null, 
			1, true, "CBRCustom", new Color(0.804f, 0f, 0.816f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[20] = new Race ( 21, 3, 8, "Heads Up Race", 450, RaceType.SINGLE, "Garret Gualtieri  ", 	0.95f, .85f, 0.05f, 387, null,
			1, true, "Cati748", 			new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
			
		// Ids 22 and 23 are hired-gun races, each matched by a case in HiredGunVehicle.
		_careerRaces[21] = new Race ( 22, 3, 7, "Hired Gun Race", 450, RaceType.HIREDGUN, "Desmond Dash  ", 	0.95f, .8525f, 0.05f, 390, null, 
			1, true, "HBusa", 		 new Color(0.824f, 0f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[22] = new Race ( 23, 3, 9, "Hired Gun Race", 450, RaceType.HIREDGUN, "Cordell Corwin  ", 	0.95f, .855f, 0.05f, 387, null, 
			1, true, "CBR1000", 		 new Color(0.824f, 0f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Ids 24 and 25 are sponsorship qualifiers; the constructor's switch gives each a bonus of
		// 100, and each has its own message.
		_careerRaces[23] = new Race ( 24, 3, 1, "Sponsorship Qualifier", 500, RaceType.SPONSORSHIP, "Horace Hurrell  ", 	0.97f, .8575f, 0.05f, 392, null, 
			1, true, "CBRCustom", 		 	new Color(0.294f, 0.294f, 0.294f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[24] = new Race ( 25, 3, 9, "Sponsorship Qualifier", 500, RaceType.SPONSORSHIP, "Brandon Bachelor  ", 	0.97f, .86f, 0.05f, 393, null, 
			1, true, "Cati748",		 	new Color(0.094f, 0.094f, 0.094f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial	);

		_careerRaces[25] = new Race ( 26, 3, 3, "State Championship Round 1", 450, RaceType.CHAMPIONSHIP, "Jonathan Jackman  ", 	0.96f, .8625f, 0.05f, 385, null, 
			1, true, "HBusa", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[26] = new Race ( 27, 3, 3, "State Championship Round 2", 500, RaceType.CHAMPIONSHIP, "Elissa Ensign", 	0.97f, .865f, 0.05f, 394, null, 
			1, true, "CBR1000", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[27] = new Race ( 28, 3, 3, "State Championship Round 3", 600, RaceType.CHAMPIONSHIP, "Hai Hamlet  ", 	0.98f, .8675f, 0.05f, 395, null, 
			1, true, "Cati748", 		 	new Color(0.094f, 0.094f, 0.094f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[28] = new Race ( 29, 3, 3, "State Championship Semi-Finals", 700, RaceType.CHAMPIONSHIP, "Yolanda Yocom  ", 	0.99f, .87f, 0.05f, 398, null, 
			1, true, "Bandit", 		 	new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Id 30 ends group 3 with payout 1000 and is one of the two entries whose unlock count is
		// not 1; it passes 5.
		_careerRaces[29] = new Race ( 30, 3, 3, "State Championship Finals", 1000, RaceType.CHAMPIONSHIP, "Donovan Dones  ", 	1f, .8725f, 0.05f, 400, null, 
			5, true, "Cati748", 		 	new Color(0.294f, 0.294f, 0.294f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
			#endregion
		
			#region Heads Up Group 4
		// Group 4 covers ids 31 to 46.
		_careerRaces[30] = new Race ( 31, 4, 4, "Heads Up Race", 500, RaceType.SINGLE, "Felipe Fernandez  ", 		0.96f, .875f, 0.05f, 400, null, 
			1, true, "HBusa", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[31] = new Race ( 32, 4, 3, "Heads Up Race", 500, RaceType.SINGLE, "German Goodrow  ", 	0.96f, .8775f, 0.05f, 400, null, 
			1, true, "CBR1000", 			new Color(0f, 0.443f, 0.822f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[32] = new Race ( 33, 4, 2, "Heads Up Race", 500, RaceType.SINGLE, "Cristopher Carr  ", 	0.98f, .88f, 0.05f, 400, null, 
			1, true, "Cati748", 			new Color(0f, 0.443f, 0.822f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[33] = new Race ( 34, 4, 1, "Heads Up Race", 500, RaceType.SINGLE, "Leigh Lillard  ", 0.99f, .8825f, 0.05f, 400, null, 
			1, true, "CBRCustom", 			new Color(0.976f, 0.973f, 0.733f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[34] = new Race ( 35, 4, 8, "Heads Up Race", 500, RaceType.SINGLE, "Barney Brinson  ", 1f, 0.885f, 0.05f, 402, null, 
			1, true, "Augusta", 			 new Color(0.294f, 0.294f, 0.294f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );
			
		// Ids 36 to 38 are hired-gun races. Id 36 is the same id that Tutorial uses.
		_careerRaces[35] = new Race ( 36, 4, 7, "Hired Gun Race", 600, RaceType.HIREDGUN, "Carlos Crossan  ", 0.96f, .8875f, 0.05f, 405, null, 
			1, true, "Cati748", 		 	new Color(0.624f, 0.624f, 0.624f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[36] = new Race ( 37, 4, 9, "Hired Gun Race", 600, RaceType.HIREDGUN, "Gregorio Gathings  ", 0.97f, .89f, 0.05f, 405, null, 
			1, true, "Bandit", 		 	new Color(0.824f, 0f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[37] = new Race ( 38, 4, 4, "Hired Gun Race", 600, RaceType.HIREDGUN, "Prince Poage  ", 0.98f, .8925f, 0.05f, 406, null, 
			1, true, "CBRCustom",  new Color(0.824f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Ids 39 and 40 are sponsorship qualifiers with a bonus of 150 each from the constructor's
		// switch.
		_careerRaces[38] = new Race ( 39, 4, 1, "Sponsorship Qualifier", 800, RaceType.SPONSORSHIP, "Malcolm Marcin", 0.98f, .895f, 0.05f, 407, null, 
			1, true, "Cati748", 			new Color(0f, 0.443f, 0.822f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[39] = new Race ( 40, 4, 4, "Sponsorship Qualifier", 800, RaceType.SPONSORSHIP, "Whitney Widrick  ", 0.98f, .8975f, 0.05f, 408, null, 
			1, true, "CBR1000", 			new Color(0.384f, 0f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[40] = new Race ( 41, 4, 4, "Regional Championship Round 1", 500, RaceType.CHAMPIONSHIP, "Junior Journey  ", 0.98f, .9f, 0.05f, 409, null, 
			1, true, "Cati748", new Color(0.169f, 0.325f, 0.169f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[41] = new Race ( 42, 4, 4, "Regional Championship Round 2", 600, RaceType.CHAMPIONSHIP, "Sidney Stake  ", 0.99f, .9025f, 0.05f, 410, null, 
			1, true, "Bandit", 		 	new Color(0f, 0.443f, 0.822f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[42] = new Race ( 43, 4, 4, "Regional Championship Round 3", 700, RaceType.CHAMPIONSHIP, "Sergio Sklar  ", 0.99f, .905f, 0.05f, 411, null, 
			1, true, "CBR1000", 		 	new Color(0.804f, 0f, 0.816f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[43] = new Race ( 44, 4, 4, "Regional Championship Round 4", 900, RaceType.CHAMPIONSHIP, "Manual Mccue  ", 1f, .9075f, 0.05f, 412, null, 
			1, true, "Cati748", 		 	new Color(0.624f, 0.624f, 0.624f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[44] = new Race ( 45, 4, 4, "Regional Championship Semi-Finals", 1100, RaceType.CHAMPIONSHIP, "Jc Jaquez  ", 1f, .91f, 0.05f, 414, null, 
			1, true, "Augusta", 			new Color(1f, 1f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		// Id 46 ends group 4 with payout 1500 and an unlock count of 6.
		_careerRaces[45] = new Race ( 46, 4, 4, "Regional Championship Finals", 1500, RaceType.CHAMPIONSHIP, "Gordon Godinez  ", 1f, 0.9125f, 0.05f, 420, null, 
			6, true, "CBR1000", 		 	new Color(0.094f, 0.094f, 0.094f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
			#endregion
		
			#region Heads Up Group 5
		// Group 5 covers ids 47 to 68 and is the first group whose power base passes 0.9
		// throughout.
		_careerRaces[46] = new Race ( 47, 5, 5, "Heads Up Race", 600, RaceType.SINGLE, "Rowan Redfield", 0.97f, .915f, 0.05f, 420, null, 
			1, true, "CBRCustom", 			new Color(0.294f, 0.294f, 0.294f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[47] = new Race ( 48, 5, 9, "Heads Up Race", 600, RaceType.SINGLE, "Jeffrey Jeffreys  ", 0.975f, .9175f, 0.05f, 420, null, 
			1, true, "CBRCustom", 		 	new Color(0.094f, 0.094f, 0.094f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[48] = new Race ( 49, 5, 2, "Heads Up Race", 600, RaceType.SINGLE, "Russ Rames  ", 0.98f, .92f, 0.05f, 420, null, 
			1, true, "CBR1000", 			new Color(0.169f, 0.325f, 0.169f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[49] = new Race ( 50, 5, 1, "Heads Up Race", 600, RaceType.SINGLE, "Lacy Le  ", 0.985f, .9225f, 0.05f, 430, null, 
			1, true, "HBusa", 		 	new Color(0.169f, 0.325f, 0.169f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[50] = new Race ( 51, 5, 9, "Heads Up Race", 600, RaceType.SINGLE, "Andre Abbe  ", 0.99f, .925f, 0.05f, 425, null, 
			1, true, "Bandit", 		 	new Color(0.094f, 0.094f, 0.094f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[51] = new Race ( 52, 5, 5, "Heads Up Race", 600, RaceType.SINGLE, "Carrol Coale  ", 1f, .9275f, 0.05f, 430, null, 
			1, true, "CBRCustom", 			new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		// Ids 53 to 56 are hired-gun races matched in HiredGunVehicle.
		_careerRaces[52] = new Race ( 53, 5, 7, "Hired Gun Race", 700, RaceType.HIREDGUN, "Josiah Jenny  ", 0.97f, .93f, 0.05f, 432, null, 
			1, true, "Augusta", 			new Color(1f, 0.643f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[53] = new Race ( 54, 5, 2, "Hired Gun Race", 700, RaceType.HIREDGUN, "Andre Algarin  ", 0.97f, .9325f, 0.05f, 434, null, 
			1, true, "Cati748", 		 	new Color(1f, 0.643f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[54] = new Race ( 55, 5, 9, "Hired Gun Race", 700, RaceType.HIREDGUN, "Irving Ishee  ", 1f, .935f, 0.05f, 435, null, 
			1, true, "HBusa", 		 new Color(0.294f, 0.294f, 0.294f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[55] = new Race ( 56, 5, 8, "Hired Gun Race", 700, RaceType.HIREDGUN, "Alberto Alameda  ", 0.97f, .9375f, 0.05f, 436, null, 
			1, true, "CBRCustom", 		new Color(1f, 1f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		// Ids 57 to 59 are sponsorship qualifiers; the constructor's switch gives 100, 200 and
		// 200.
		_careerRaces[56] = new Race ( 57, 5, 5, "Sponsorship Qualifier", 800, RaceType.SPONSORSHIP, "Louis Lockard  ", 0.97f, .94f, 0.05f, 440, null, 
			1, true, "CBR1000", 			new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[57] = new Race ( 58, 5, 9, "Sponsorship Qualifier", 800, RaceType.SPONSORSHIP, "Marco Marten  ", 0.98f, .9425f, 0.05f, 444, null, 
			1, true, "HBusa", 		 	new Color(1f, 0.643f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[58] = new Race ( 59, 5, 5, "Sponsorship Qualifier", 800, RaceType.SPONSORSHIP, "Leandro Langhorne  ", 1f, .945f, 0.05f, 449, null, 
			1, true, "Cati748", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		// The championship in group 5 runs nine entries, ids 60 to 68, with payouts rising from
		// 500 to 3000.
		_careerRaces[59] = new Race ( 60, 5, 5, "National Championship Round 1", 500, RaceType.CHAMPIONSHIP, "Santo Schulte  ", 0.97f, .9475f, 0.05f, 450, null, 
			1, true, "Augusta", 	new Color(0f, 0.62f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[60] = new Race ( 61, 5, 5, "National Championship Round 2", 600, RaceType.CHAMPIONSHIP, "Tyson Teel  ", 0.97f, .98f, 0.05f, 455, null, 
			1, true, "CBR1000", 	new Color(0f, 0.62f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[61] = new Race ( 62, 5, 5, "National Championship Round 3", 700, RaceType.CHAMPIONSHIP, "Federico Fryar  ", 0.99f, .9525f, 0.05f, 460, null, 
			1, true, "CBRCustom", 	new Color(0f, 0.62f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[62] = new Race ( 63, 5, 5, "National Championship Round 4", 850, RaceType.CHAMPIONSHIP, "Adan Angel  ", 0.99f, .955f, 0.05f, 455, null, 
			1, true, "Bandit", 		 	new Color(0.094f, 0.094f, 0.094f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[63] = new Race ( 64, 5, 5, "National Championship Round 5", 1000, RaceType.CHAMPIONSHIP, "Jasper Jager  ", 0.995f, .9575f, 0.05f, 465, null, 
			1, true, "HBusa", 		 	new Color(0.976f, 0.973f, 0.733f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[64] = new Race ( 65, 5, 5, "National Championship Round 6", 1500, RaceType.CHAMPIONSHIP, "Nannie Neer  ", 0.995f, .96f, 0.05f, 470, null, 
			1, true, "CBR1000", 	new Color(0f, 0.62f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[65] = new Race ( 66, 5, 5, "National Championship Round 7", 2000, RaceType.CHAMPIONSHIP, "Jame Jess  ", 0.995f, .9625f, 0.05f, 471, null, 
			1, true, "CBRCustom", new Color(0.804f, 0f, 0.816f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[66] = new Race ( 67, 5, 5, "National Championship Semi-Finals", 2500, RaceType.CHAMPIONSHIP, "Nathan Nolin  ", 1f, .965f, 0.05f, 472, null, 
			1, true, "Augusta", 			new Color(0.169f, 0.325f, 0.169f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[67] = new Race ( 68, 5, 5, "National Championship Finals", 3000, RaceType.CHAMPIONSHIP, "Kendall Kleiner  ", 1f, .9675f, 0.05f, 475, null, 
			1, true, "HBusa", 			new Color(0.804f, 0f, 0.816f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
			#endregion
		
			#region Heads Up Group 6
		// Group 6 covers ids 69 to 92, and its power base values reach and pass 1.
		_careerRaces[68] = new Race ( 69, 6, 6, "Heads Up Race", 800, RaceType.SINGLE, "Wilburn Whitely  ", 0.975f, .97f, 0.05f, 475, null, 
			1, true, "CBRCustom", 		new Color(0.976f, 0.973f, 0.733f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[69] = new Race ( 70, 6, 1, "Heads Up Race", 800, RaceType.SINGLE, "Hipolito Havens  ", 0.975f, .9725f, 0.05f, 475, null, 
			1, true, "Augusta", 		 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[70] = new Race ( 71, 6, 3, "Heads Up Race", 800, RaceType.SINGLE, "Hunter Holzer  ", 0.975f, .975f, 0.05f, 475, null, 
			1, true, "HBusa", 		 	new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[71] = new Race ( 72, 6, 4, "Heads Up Race", 800, RaceType.SINGLE, "Judson Jackson  ", 0.965f, .9775f, 0.05f, 485, null, 
			1, true, "CBRCustom", 		new Color(0.169f, 0.325f, 0.169f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[72] = new Race ( 73, 6, 9, "Heads Up Race", 800, RaceType.SINGLE, "Julio Jennings  ", 0.985f, .98f, 0.05f, 490, null, 
			1, true, "Augusta", 			new Color(0.804f, 0f, 0.816f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[73] = new Race ( 74, 6, 8, "Heads Up Race", 800, RaceType.SINGLE, "Sam Shearin  ", 0.995f, .9825f, 0.05f, 495, null, 
			1, true, "Bandit", 		new Color(0.094f, 0.094f, 0.094f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[74] = new Race ( 75, 6, 6, "Heads Up Race", 800, RaceType.SINGLE, "Jamey Jeanbap  ", 0.995f, .985f, 0.05f, 500, null, 
			1, true, "HBusa", 		new Color(0.169f, 0.325f, 0.169f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[75] = new Race ( 76, 6, 7, "Heads Up Race", 800, RaceType.SINGLE, "Saul Short  ", 0.995f, .9875f, 0.05f, 505, null, 
			1, true, "CBRCustom", 			new Color(0.824f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		// Ids 77 to 82 are hired-gun races matched in HiredGunVehicle.
		_careerRaces[76] = new Race ( 77, 6, 9, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Jonathon Jumper  ", 0.96f, .99f, 0.05f, 510, null, 
			1, true, "Cati748", 	new Color(0.169f, 0.325f, 0.169f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[77] = new Race ( 78, 6, 7, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Herschel Hilgen  ", 0.96f, .9925f, 0.05f, 515, null, 
			1, true, "CBRCustom", 		new Color(0.976f, 0.973f, 0.733f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[78] = new Race ( 79, 6, 9, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Francis Fuentes  ", 0.92f, .995f, 0.05f, 515, null, 
			1, true, "Cati748", 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[79] = new Race ( 80, 6, 1, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Ian Inglis  ", 0.97f, .9975f, 0.05f, 515, null, 
			1, true, "CBRCustom", 			new Color(1f, 0.643f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[80] = new Race ( 81, 6, 1, "Hired Gun Race", 1250, RaceType.HIREDGUN, "Dominick Dube  ", 0.95f, 1f, 0.05f, 515, null, 
			1, true, "CBRCustom", 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[81] = new Race ( 82, 6, 6, "Hired Gun Race", 1500, RaceType.HIREDGUN, "Bernard Bolen  ", 0.98f, 1.0025f, 0.05f, 515, null, 
			1, true, "HBusa", 		 	new Color(0.624f, 0.624f, 0.624f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		// The world championship rounds run from id 83 to id 92, and all of them use the PRO tree.
		_careerRaces[82] = new Race ( 83, 6, 6, "World Championship Round 1", 800, RaceType.CHAMPIONSHIP, "Trenton Treadaway  ", 1f, 1.005f, 0.05f, 520, null, 
			1, true, "CBRCustom", new Color(1f, 1f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[83] = new Race ( 84, 6, 6, "World Championship Round 2", 950, RaceType.CHAMPIONSHIP, "Quincy Quarles", 1f, 1.0075f, 0.05f, 520, null, 
			1, true, "Bandit", 		 	new Color(0.824f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[84] = new Race ( 85, 6, 6, "World Championship Round 3", 1100, RaceType.CHAMPIONSHIP, "Tod Tippett  ", 1f, 1.01f, 0.05f, 520, null, 
			1, true, "CBRCustom", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[85] = new Race ( 86, 6, 6, "World Championship Round 4", 1300, RaceType.CHAMPIONSHIP, "Stefan Savell  ", 1f, 1.0125f, 0.05f, 525, null, 
			1, true, "CBR1000", 		 	new Color(0.824f, 0f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[86] = new Race ( 87, 6, 6, "World Championship Round 5", 1500, RaceType.CHAMPIONSHIP, "Marshall Mejias  ", 1f, 1.015f, 0.05f, 535, null, 
			1, true, "HBusa", new Color(0.294f, 0.294f, 0.294f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[87] = new Race ( 88, 6, 6, "World Championship Round 6", 1800, RaceType.CHAMPIONSHIP, "Chadwick Corney  ", 1f, 1.0175f, 0.05f, 535, null, 
			1, true, "CBRCustom", 				new Color(0.804f, 0f, 0.816f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[88] = new Race ( 89, 6, 6, "World Championship Round 7", 2100, RaceType.CHAMPIONSHIP, "Duncan Devino  ", 1f, 1.02f, 0.05f, 535, null, 
			1, true, "Augusta", 			 new Color(0f, 0.443f, 0.822f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[89] = new Race ( 90, 6, 6, "World Championship Round 8", 2500, RaceType.CHAMPIONSHIP, "Shane Shambaugh  ", 1f, 1.0225f, 0.05f, 540, null, 
			1, true, "Bandit", 	new Color(1f, 0.643f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[90] = new Race ( 91, 6, 6, "World Championship Semi-Finals", 5000, RaceType.CHAMPIONSHIP, "Isreal Iglesias  ", 1f, 1.025f, 0.05f, 545, null, 
			1, true, "CBRCustom", 		new Color(0f, 0.443f, 0.822f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		// Id 92 ends group 6 with a payout of 10000, the largest in the table apart from id 116.
		_careerRaces[91] = new Race ( 92, 6, 6, "World Championship Finals", 10000, RaceType.CHAMPIONSHIP, "Jeromy Jenning  ", 1f, 1.0275f, 0.05f, 550, null, 
			1, true, "HBusa", 		new Color(1f, 0.643f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );
			#endregion
		
			#region Heads Up Group 7
		// Group 7 covers ids 93 to 116. Its heads-up payouts vary from race to race instead of
		// using one value for the group.
		_careerRaces[92] = new Race ( 93, 7, 6, "Heads Up Race", 1200, RaceType.SINGLE, "Wade Winslow", 1f, .97f, 0.05f, 550, null, 
			1, true, "CBRCustom", 			new Color(0.976f, 0.973f, 0.733f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[93] = new Race ( 94, 7, 1, "Heads Up Race", 1000, RaceType.SINGLE, "Percy Pike", 1f, .9725f, 0.05f, 550, null, 
			1, true, "Bandit", 		 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[94] = new Race ( 95, 7, 3, "Heads Up Race", 950, RaceType.SINGLE, "Victor Vance", 1f, .975f, 0.05f, 550, null, 
			1, true, "HBusa", 		 	new Color(0.624f, 0.624f, 0.624f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[95] = new Race ( 96, 7, 4, "Heads Up Race", 1150, RaceType.SINGLE, "Buck Brantley", 1f, .9775f, 0.05f, 550, null, 
			1, true, "CBR1000", 			new Color(0.169f, 0.325f, 0.169f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[96] = new Race ( 97, 7, 2, "Heads Up Race", 1350, RaceType.SINGLE, "Nolan Nash", 1f, .98f, 0.05f, 550, null, 
			1, true, "Augusta", 		 	new Color(0.804f, 0f, 0.816f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[97] = new Race ( 98, 7, 8, "Heads Up Race", 1000, RaceType.SINGLE, "Rex Ruddock", 1f, .9825f, 0.05f, 551, null, 
			1, true, "CBRCustom", 			new Color(0.094f, 0.094f, 0.094f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[98] = new Race ( 99, 7, 6, "Heads Up Race", 1200, RaceType.SINGLE, "Gus Galloway", 1f, .985f, 0.05f, 552, null, 
			1, true, "Cati748", 		 	new Color(0.169f, 0.325f, 0.169f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[99] = new Race ( 100, 7, 7, "Heads Up Race", 1200, RaceType.SINGLE, "Otis Orchard", 1f, .9875f, 0.05f, 552, null, 
			1, true, "HBusa", 		 	new Color(0.824f, 0f, 0f), 2, TreeType.FULL, Vehicle.RandomRiderMaterial );

		// Ids 101 to 106 are hired-gun races matched in HiredGunVehicle.
		_careerRaces[100] = new Race ( 101, 7, 6, "Hired Gun Race", 1350, RaceType.HIREDGUN, "Clay Corbin", 1f, .99f, 0.05f, 553, null, 
			1, true, "CBR1000", 	new Color(0.169f, 0.325f, 0.169f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[101] = new Race ( 102, 7, 7, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Miles Mercer", 1f, .9925f, 0.05f, 560, null, 
			1, true, "CBRCustom", 		new Color(0.976f, 0.973f, 0.733f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );
		
		_careerRaces[102] = new Race ( 103, 7, 8, "Hired Gun Race", 1000, RaceType.HIREDGUN, "Eli Easton", 1f, .995f, 0.05f, 570, null, 
			1, true, "Augusta", 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[103] = new Race ( 104, 7, 1, "Hired Gun Race", 1350, RaceType.HIREDGUN, "Flint Farrow", 1f, .9975f, 0.05f, 575, null, 
			1, true, "CBRCustom", 			new Color(1f, 0.643f, 0f), 3, TreeType.FULL, Vehicle.RandomRiderMaterial );

		_careerRaces[104] = new Race ( 105, 7, 1, "Hired Gun Race", 1250, RaceType.HIREDGUN, "Hank Holloway", 1f, 1f, 0.05f, 585, null, 
			1, true, "CBRCustom", 	new Color(0f, 0.62f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
		
		_careerRaces[105] = new Race ( 106, 7, 6, "Hired Gun Race", 1500, RaceType.HIREDGUN, "'Tank' Whitfield", 1f, 1.0025f, 0.05f, 590, null, 
			1, true, "CBRCustom", 		new Color(0.624f, 0.624f, 0.624f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		// The bragging rights rounds, ids 107 to 116, use the CHAMPIONSHIP type.
		_careerRaces[106] = new Race ( 107, 7, 9, "Bragging Rights Round 1", 1200, RaceType.CHAMPIONSHIP, "Lyle Lockhart", 1f, 1.005f, 0.05f, 595, null, 
			1, true, "Cati748", 		 new Color(1f, 1f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial	);

		_careerRaces[107] = new Race ( 108, 7, 6, "Bragging Rights Round 2", 1350, RaceType.CHAMPIONSHIP, "Dale Dorsey", 1f, 1.0075f, 0.05f, 600, null, 
			1, true, "HBusa", 		 	new Color(0.824f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[108] = new Race ( 109, 7, 6, "Bragging Rights Round 3", 1400, RaceType.CHAMPIONSHIP, "Ross Ridley", 1f, 1.01f, 0.05f, 605, null, 
			1, true, "CBR1000", 		 	new Color(0.384f, 0f, 0f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[109] = new Race ( 110, 7, 6, "Bragging Rights Round 4", 1500, RaceType.CHAMPIONSHIP, "Kurt Keller", 1f, 1.0125f, 0.05f, 610, null, 
			1, true, "CBRCustom", 			new Color(0.824f, 0f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[110] = new Race ( 111, 7, 9, "Bragging Rights Round 5", 1600, RaceType.CHAMPIONSHIP, "J.T. Brooks", 1f, 1.015f, 0.05f, 615, null, 
			1, true, "Bandit", 		 	new Color(0.294f, 0.294f, 0.294f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[111] = new Race ( 112, 7, 6, "Bragging Rights Round 6", 1800, RaceType.CHAMPIONSHIP, "Mabel Moss", 1f, 1.0175f, 0.05f, 620, null, 
			1, true, "HBusa", 		 	new Color(0.804f, 0f, 0.816f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[112] = new Race ( 113, 7, 9, "Bragging Rights Round 7", 2100, RaceType.CHAMPIONSHIP, "Walt Weller", 1f, 1.02f, 0.05f, 625, null, 
			1, true, "CBRCustom", 			new Color(0f, 0.443f, 0.822f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[113] = new Race ( 114, 7, 6, "Bragging Rights Round 8", 2500, RaceType.CHAMPIONSHIP, "Nora Nettles", 1f, 1.0225f, 0.05f, 630, null, 
			1, true, "CBR1000", 		 	new Color(1f, 0.643f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );

		_careerRaces[114] = new Race ( 115, 7, 6, "Bragging Rights Semi-Finals", 5000, RaceType.CHAMPIONSHIP, "Opal Oakes", 1f, 1.025f, 0.05f, 635, null, 
			1, true, "Bandit", 		 	new Color(0f, 0.443f, 0.822f), 2, TreeType.PRO, Vehicle.RandomRiderMaterial );

		// Index 115 holds id 116 and fills the last of the 116 slots.
		_careerRaces[115] = new Race ( 116, 7, 6, "Bragging Rights Finals", 10000, RaceType.CHAMPIONSHIP, "Grant Gideon", 1f, 1.0275f, 0.05f, 640, null, 
			1, true, "CBRCustom", 			new Color(1f, 0.643f, 0f), 3, TreeType.PRO, Vehicle.RandomRiderMaterial );
			#endregion
		
			// Returns the cached array itself, so every caller shares it, and writing to a slot
			// changes what all later reads see.
			return _careerRaces;
			
		}
	}
}
