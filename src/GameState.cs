/*
 * Keeps game-wide state in static members, most of it persisted through DataStore keys rather than
 * fields. The static constructor runs once before first use: on a first launch it wipes
 * preferences and seeds starting cash, then it counts loads and clamps negative balances. Cash,
 * gold and rep are stored alongside an MD5 digest written by the private setters, and the getters
 * return 0 when the digest check fails. Engine and tire wear are kept per vehicle and drive
 * RepairCosts.
 */
using UnityEngine;

/// <summary>
/// This is not loaded in a MonoBehavior since it is so important and needs to be available for all game states.
/// </summary>
public class GameState
{
    public const int MAX_POWER = 565;
    public const int MAX_GRIP = 5;
    public const int MAX_WEIGHT = 1300;
    public const int MAX_STRENGTH = 80;

    public const int TUNE_PAYOUT = 100;

    public const int MIN_WEIGHT = 1000;
    public const int MIN_POWER = 300;
    public const int MIN_STRENGTH = 40;
    public const int MIN_GRIP = 2;

    public const int COST_EXPRESS_SERVICE = 200;
    /// <summary>
    /// Lives only in memory and restarts at 0 each launch, unlike RaceCount, which is persisted.
    /// </summary>
    public static int sessionRaceCount=0;

    public static int playerLaneIndex;

    public GameState()
    {
    }

    static GameState()
    {
        // FirstLoad defaults to 1 when absent, so only a launch with no saved FirstLoad takes this
        // branch. Clear runs before FirstLoad is written back as 0; in the other order it would
        // erase that flag too.
        if (DataStore.GetInt( "FirstLoad",1 ) == 1) {

            Debug.Log("First load of game. Clearing prefs.");
            DataStore.Clear();

			DataStore.SetInt( "FirstLoad",0);

			//start player off with some cash
            SetCashBalance(11000);
            SetGoldBalance(0);
        }
		
        // Counts static constructor runs, once per run of the game, in the persisted TotalLoads
        // key.
        int totalLoads = DataStore.GetInt( "TotalLoads",0);
        totalLoads ++;
        DataStore.SetInt( "TotalLoads", totalLoads );
		
        // Protect against data manipulation to beat the code checks
        if (Gold < 0) SetGoldBalance(0);
        if (Cash < 0) SetCashBalance(0);
		
        // Update UI balance when it's time to do so
        if (UIController.Instance != null)
            UIController.Instance.RefreshBalances();
    }

    public static Race currentRace;

    static Vehicle currentVehicle;
    public static Vehicle CurrentHiredGunVehicle;

    public static bool isIOS { get { return false;}}
    public static bool isAmazon { get { return UIController.Instance.isAmazon;}}

    static string _racerName = "Guest";
	
	public static bool EnableGooglePlay {
		// Booleans are stored as 1 or 0; any other stored number reads as false.
		get { return DataStore.GetInt("EnableGooglePlay", 1) == 1 ? true : false; }
		set { DataStore.SetInt("EnableGooglePlay", value == true ? 1 : 0); }
	}

	public static bool EnableSound {
		get { return DataStore.GetInt("EnableSound", 1) == 1 ? true : false; }
		set { DataStore.SetInt("EnableSound", value == true ? 1 : 0); }
	}

    public static bool EnableErrorLogging {
        get { return DataStore.GetInt("EnableErrorLogging", 0) == 1 ? true : false; }
        set { DataStore.SetInt("EnableErrorLogging", value == true ? 1 : 0); }
    }

    public static bool EnableAds {
        get { return DataStore.GetInt("EnableAds", 1) == 1 ? true : false; }
        set { DataStore.SetInt("EnableAds", value == true ? 1 : 0); }
    }

	static MultiplayerRace[] _multiplayerRaces;
	public static MultiplayerRace[] MultiplayerRaces {
		get { return _multiplayerRaces; }
		set { _multiplayerRaces = value; }
		}



	public static int RaceCount { 
		get { 
			return DataStore.GetInt( "RaceCount",0);
		}
		set { 
			DataStore.SetInt("RaceCount", value);
			}
	}

    public static string RacerName {
        get {
            // Resets the default to "Guest" before each read, so an unsaved name reads as "Guest".
            _racerName = "Guest";
            return DataStore.GetString("RacerName", _racerName);
        }
        set {
            Debug.Log(value);
            DataStore.SetString("RacerName", value);
        }
    }

    public static bool googlePlayReady=false;
    public static bool googlePlayLoggedIn=false;

    /// <summary>
    /// Needs currentRace to be set.
    /// </summary>
    public static bool IsMultiplayer { get { return currentRace.type == RaceType.MULTIPLAYER; } }

    public static bool IsMember {
        get {
            return DataStore.GetInt("IsMember", 0) == 1 ? true : false;
        }
        set {
            DataStore.SetInt("IsMember", value == true ? 1 : 0);
        }
    }

    public static int CareerProgress {
        get {
            return DataStore.GetInt("CareerProgress", 1);
        }
        set {
            DataStore.SetInt("CareerProgress", value);
        }
    }

	public static int EngineState {
		get { 
            if( CurrentVehicle == null ) {
                return 0;
            }

            // Wear is keyed by the vehicle's resource name, so each vehicle keeps its own value.
            // An unsaved vehicle starts at 20, and stored values are clamped to 0–20.
            int engineState = DataStore.GetInt(CurrentVehicle.resourceName + "_EngineState", 20);
            return Mathf.Clamp(engineState, 0, 20);
		}
		set { DataStore.SetInt(CurrentVehicle.resourceName + "_EngineState", Mathf.Clamp(value, 0, 20)); }
	}

	public static int TireState {
		get { 
            if( CurrentVehicle == null ) {
                return 0;
            }

            int tireState = DataStore.GetInt(CurrentVehicle.resourceName + "_TireState", 20);
			
            return Mathf.Clamp(tireState, 0, 20);
		}
		set { DataStore.SetInt(CurrentVehicle.resourceName + "_TireState", Mathf.Clamp(value, 0, 20)); }
	}

	public static float TireStatePercentage {
		// Maps TireState 0–20 onto 0.80–1.00; for example, 15 gives 0.95.
		get { return (80 + TireState) / 100f; }
		}
	
	public static float EngineStatePercentage {
		get { return (80 + EngineState) / 100f; }
		}

	public static int RepairCosts {
		get {
			if( CurrentVehicle == null ) {
				return 0;
			}

			// totalHealth runs from 160 to 200; for tire 12 and engine 12 it is 92 + 92 = 184.
			var totalHealth = (TireStatePercentage + EngineStatePercentage) * 100;
			// Power is rounded to the nearest multiple of 300 and scaled by 4, then remapped: 4
			// becomes 1, 8 becomes 4, 12 becomes 8 and 16 becomes 14. TotalPower 565 gives about
			// 1.88, which rounds to 2, giving 8 and then 4.
			int multiplier = Mathf.RoundToInt( CurrentVehicle.TotalPower / 300f ) * 4;
			if( multiplier == 4 ) multiplier = 1;
			if( multiplier == 8 ) multiplier = 4;
			if( multiplier == 12 ) multiplier = 8;
			if( multiplier == 16 ) multiplier = 14;
            if (totalHealth == 200) return 0;
			// Each 5-point drop below 200 moves to a higher band, capped by the second Min
			// argument. With multiplier 4 and totalHealth 184 the first three tests fail, and the
			// fourth gives Min(640, 300) = 300.
			var health = 200;
			if (totalHealth > health - 5) return Mathf.Min(100 * multiplier, 100);
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(120 * multiplier, 120); 
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(150 * multiplier, 200);
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(160 * multiplier, 300);
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(COST_EXPRESS_SERVICE * multiplier, 400);
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(COST_EXPRESS_SERVICE * multiplier, 600);
			health = health - 5;
			if (totalHealth > health - 5) return Mathf.Min(COST_EXPRESS_SERVICE * multiplier, 800);
			
			return Mathf.Min(COST_EXPRESS_SERVICE * multiplier, 1000);
			}
		}


	public static Vehicle CurrentVehicle {
		get {
			// The cached vehicle is reloaded when missing or when the saved name differs, so the
			// setter, which only saves the name, takes effect on the next read.
			if (currentVehicle == null || DataStore.GetString("CurrentVehicle") != currentVehicle.resourceName) {
				currentVehicle = Vehicle.GetByResourceName( DataStore.GetString( "CurrentVehicle", null ) );
			}
		        return currentVehicle;
		}
		set { DataStore.SetString("CurrentVehicle", value.resourceName); }
	}

	#region Balances

	public static int Rep { 
		get { 
            // A zero balance with no RepCheck is treated as a fresh start, writing 0 with its
            // digest so the check below can pass.
            if (DataStore.GetInt("Rep", 0) == 0 && DataStore.GetString("RepCheck", string.Empty) == string.Empty) SetRepBalance(0);	
			if (Utility.HashMatch( DataStore.GetInt("Rep").ToString( ), DataStore.GetString("RepCheck")))
				return DataStore.GetInt("Rep");
			else {
				Debug.Log("REP CHECK DID NOT MATCH");
				return 0;
			}
		}
	}

	public static int Gold { 
		get { 
            if (DataStore.GetInt("Gold", 0) == 0 && DataStore.GetString("GoldCheck", string.Empty) == string.Empty) SetGoldBalance(0);	
			
			if (Utility.HashMatch( DataStore.GetInt("Gold").ToString( ), DataStore.GetString("GoldCheck")))
				return DataStore.GetInt("Gold");
			else {
				Debug.Log("GOLD CHECK DID NOT MATCH");
				return 0;
			}
		}
	}

	public static long Cash { 
		get {

			// When no CashString exists, it is seeded from the integer "Cash" key, or "0" when
			// that is absent too.
			if (DataStore.GetString("CashString", string.Empty) == string.Empty) {
				    string tagKey = "CashString";
					int cashValue = DataStore.GetInt( "Cash",0);
					DataStore.SetString( tagKey, cashValue.ToString());
				}
			// long.Parse throws on text that isn't a number; the catch turns that, or any other
			// failure, into 0.
			try {
				if (Utility.HashMatch(DataStore.GetString("CashString"), DataStore.GetString("CashCheck"))) {
					return long.Parse(DataStore.GetString("CashString"));
				} else {
					Debug.Log("CASH CHECK DID NOT MATCH");
					return 0;
				} } catch { return 0; }
		}
	}

	#endregion

	#region Balance calcs

	/// <summary>
	/// Changes read the balance through its checked getter, so a balance whose digest fails counts
	/// as 0 and is rewritten from 0 with a new digest.
	/// </summary>
	public static void AddCash(long amount) { SetCashBalance(Cash + amount); }
	public static void AddRep() { SetRepBalance(Rep + 1); }
	public static void AddGold(int amount) { SetGoldBalance(Gold + amount); }

	public static void SpendCash(long amount) { SetCashBalance(Cash - amount); }
	public static void SpendGold(int amount) { SetGoldBalance(Gold - amount); }

	/// <summary>
	/// Cash is used when it covers the amount, otherwise gold at the converted cost. When neither
	/// suffices, nothing is spent and the caller isn't told.
	/// </summary>
	public static void Spend(int amount) {
		if (Cash >= amount) SpendCash(amount);
		else if (Gold >= Utility.CashCostToGoldCost(amount)) SpendGold(Utility.CashCostToGoldCost(amount));
	}

	#endregion

	#region Secure Balance calculations

    /// <summary>
    /// Cash is saved as text, since PlayerPrefs has no long setter, with the MD5 digest of that
    /// same text under CashCheck for the Cash getter to compare.
    /// </summary>
    private static void SetCashBalance(long balance) {
        DataStore.SetString("CashString", balance.ToString());
        DataStore.SetString("CashCheck", Utility.MD5(balance.ToString()));
						
        // Update UI balance when it's time to do so
        UIController.Instance.RefreshBalances();
    }

    private static void SetGoldBalance(int balance) {
        DataStore.SetInt("Gold", balance);
        DataStore.SetString("GoldCheck", Utility.MD5(balance.ToString()));

        // Update UI balance when it's time to do so
        UIController.Instance.RefreshBalances();
    }

    private static void SetRepBalance(int balance) {
        DataStore.SetInt("Rep", balance);
        DataStore.SetString("RepCheck", Utility.MD5(balance.ToString()));
						
        // Update UI balance when it's time to do so
        UIController.Instance.RefreshBalances();
    }

	#endregion
}
