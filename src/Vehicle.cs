/*
 * Holds a vehicle's stock stats plus player state (ownership, modifications, color, tune, dial-in,
 * class, rider material) and stores that state in DataStore under keys prefixed by resourceName. A
 * static table of vehicles is built at type load, and each constructor and GetByResourceName
 * reload stored data over the in-memory values. Modifications live in two parallel arrays, ids and
 * statuses, which the stat getters walk, compounding each installed mod's percentage onto a
 * running total. Add, remove and install edit those arrays and then Save at once; Serialized
 * reloads from the store before building its string.
 */
using System.Globalization;
using UnityEngine;

public class Vehicle
{

	public float	dialIn			= 0;
	public	string displayName;
	public	string resourceName;
	public 	bool isOwned;
	public	Color color;
	public	int mainMaterialIndex;
	public int vehicleClass;  // 0 is street (or default when nothing defined), 1 is sportbike class, 2 is professional class
	public string riderMaterial;
	public bool hasBlower;
	public bool hasNitrous;
	public bool hasTurbo;
	public bool hasWheelieBar;
	public bool hidden;
	public string tires;

	/// <summary>
	/// Shared table that GetByResourceName scans in index order; filled once by the static
	/// constructor.
	/// </summary>
	private static Vehicle[] vehicles;

	/// <summary>
	/// Parallel to modificationStatus: slot i holds a modification id and modificationStatus[i] its
	/// state, so both arrays must keep the same length.
	/// </summary>
	public int[] modifications = new int[0];
	public int[] modificationStatus = new int[0];

	public int basePower = 300;			// stock horsepower without mods */
	public int baseWeight = 800;			// stock weight without mods */
	public int baseStrength = 50;		// vehicle strength or durability of components, adjusted for race class and dig-in
	public int cost = 20000;				// Vehicle Price	
	public float baseGrip = 1.5f;

	/// <summary>
	/// Replaced with a table built from the stored string on every LoadUserData call.
	/// </summary>
	public TuneTable tune = new TuneTable();


	/// <summary>
	/// Every constructor copies its arguments and then calls LoadUserData, so stored values win.
	/// vehicleClass falls back to the argument, but mainMaterialIndex falls back to 0, not to the
	/// argument.
	/// </summary>
	public Vehicle(string resourceName, string displayName, int basePower, int baseWeight, float baseGrip )
	{
		this.resourceName		= resourceName;
		this.displayName 		= displayName;
		this.basePower 			= basePower;
		this.baseWeight 		= baseWeight;
		this.baseGrip			= baseGrip;
		this.hidden				= false;
		this.mainMaterialIndex	= 0;
		this.vehicleClass		= 0;		// street by default

		LoadUserData( this );
	}

	public Vehicle(string resourceName, string displayName, int basePower, int baseWeight, float baseGrip, bool hidden )
	{
		this.resourceName		= resourceName;
		this.displayName		= displayName;
		this.basePower			= basePower;
		this.baseWeight			= baseWeight;
		this.baseGrip			= baseGrip;
		this.hidden				= hidden;
		this.mainMaterialIndex	= 0;
		this.vehicleClass		= 0;		// street by default

		LoadUserData( this );
	}

	public Vehicle(string resourceName, string displayName, int basePower, int baseWeight, float baseGrip, bool hidden, int mainMaterialIndex )
	{
		this.resourceName		= resourceName;
		this.displayName		= displayName;
		this.basePower			= basePower;
		this.baseWeight			= baseWeight;
		this.baseGrip			= baseGrip;
		this.hidden				= hidden;
		this.mainMaterialIndex	= mainMaterialIndex;
		this.vehicleClass		= 0;		// street by default

		LoadUserData( this );
	}

	public Vehicle(string resourceName, string displayName, int basePower, int baseWeight, float baseGrip, bool hidden, int mainMaterialIndex, int vehicleClass, int cost )
	{
		this.resourceName		= resourceName;
		this.displayName		= displayName;
		this.basePower			= basePower;
		this.baseWeight			= baseWeight;
		this.baseGrip			= baseGrip;
		this.hidden				= hidden;
		this.mainMaterialIndex	= mainMaterialIndex;
		this.vehicleClass		= vehicleClass;
		this.cost				= cost;

		LoadUserData( this );
	}

		/// <summary>
		/// Random.Range with int bounds excludes the upper bound, so the index is 0 to 4. This is
		/// the load default, so a vehicle with no stored rider material gets a new random one on
		/// each load until Save stores it.
		/// </summary>
		public static string RandomRiderMaterial
		{
			get
			{
				string[] colors = new string[5];
					colors[0] = "biker_blue";
					colors[1] = "biker_orange";
					colors[2] = "biker_pink";
					colors[3] = "biker_purple";
					colors[4] = "biker_red";
				return colors[Random.Range(0, colors.Length)];
			}
		}

	/// <summary>
	/// Runs once before Vehicle is first used; each entry loads its stored user data while it is
	/// built.
	/// </summary>
	static Vehicle() {
		vehicles = new Vehicle[6];
		vehicles[0]	= new Vehicle( "Bandit", 			"Bandit", 	350, 1300, 2.6f, false, 0, 0, 10000);
		vehicles[1]	= new Vehicle( "Cati748", 			"748R", 	350, 1300, 2.6f, false, 0, 0, 10000);
		vehicles[2]	= new Vehicle( "Augusta", 			"Gusta", 	350, 1300, 2.6f, false, 0, 0, 10000);
		vehicles[3]	= new Vehicle( "CBRCustom", 		"CBR", 		375, 1300, 2.6f, false, 0, 0, 15000);
		vehicles[4]	= new Vehicle( "HBusa", 			"Busa", 	375, 1300, 2.6f, false, 0, 0, 15000);
		vehicles[5]	= new Vehicle( "CBR1000", 			"1000R", 	375, 1300, 2.6f, false, 0, 0, 15000);
	}

	public static  Vehicle[] Vehicles
	{
		get { return vehicles; }
	}

	/// <summary>
	/// Maps strength onto 10000 to 12500 RPM. With baseStrength 50 and TotalStrength 75 the offset
	/// is 25, giving 10000 + 2500 * 0.5 = 11250. With no strength gain the offset is TotalStrength
	/// - 50, which is 0 here, giving 10000. The result is not clamped.
	/// </summary>
	public float MaxRevs() {
		float strengthOffset = (TotalStrength - baseStrength);
		if ( TotalStrength == baseStrength ) {
			strengthOffset = TotalStrength - 50;
		}
		float maxRPM = 12500;
		float minRPM = 10000;
		float rpmRange = maxRPM - minRPM;
		return minRPM + rpmRange * (strengthOffset / 50);
	}

	public void Save()
	{
		SaveUserData( this );
	}
	
	/* Save for only user driven things */
	public static void SaveUserData( Vehicle vehicle )
	{
		// Builds "id,status" pairs joined by '|': ids {3,7} with statuses {1,0} give "3,1|7,0"; an
		// empty list gives "".
		string modlist = string.Empty;
		for (int i=0; i<vehicle.modifications.Length; i++)
		{
			modlist += vehicle.modifications[i].ToString();
			modlist += "," + vehicle.modificationStatus[i].ToString();
			modlist += (i<vehicle.modifications.Length-1) ? "|" : string.Empty;
		}
		// The bare resourceName key holds ownership as 1 or 0.
		DataStore.SetInt( vehicle.resourceName, vehicle.isOwned ? 1 : 0 );
		DataStore.SetString( vehicle.resourceName+"Modifications", modlist );
		DataStore.SetInt( vehicle.resourceName+"MaterialIndex", vehicle.mainMaterialIndex );
		// Color parts use the default float ToString, so the text follows the current culture, as
		// the float.Parse calls in LoadUserData do.
		DataStore.SetString( vehicle.resourceName+"Color", vehicle.color.r + "|" + vehicle.color.g + "|" + vehicle.color.b );
		DataStore.SetString( vehicle.resourceName+"Tune", vehicle.tune.Serialized );
		DataStore.SetString( vehicle.resourceName+"Dial", vehicle.dialIn.ToString() );
		DataStore.SetInt( vehicle.resourceName+"VehicleClass", vehicle.vehicleClass ); 
		DataStore.SetString( vehicle.resourceName+"RiderMaterial", vehicle.riderMaterial);
		//and wheelsets
		if (vehicle.HasModificationInstalled("Wheel 1"))
		{
			// The checks run from Wheel 1 to Wheel 7; the first installed one sets WheelsetID to
			// its number plus one (Wheel 3 gives "4"), and none gives an empty string. WheelsetID
			// is set on the object as well as stored.
			vehicle.WheelsetID = "2";
		}
		else if (vehicle.HasModificationInstalled("Wheel 2"))
		{
			vehicle.WheelsetID = "3";			
		}
		else if (vehicle.HasModificationInstalled("Wheel 3"))
		{
			vehicle.WheelsetID = "4";			
		}
		else if (vehicle.HasModificationInstalled("Wheel 4"))
		{
			vehicle.WheelsetID = "5";			
		}
		else if (vehicle.HasModificationInstalled("Wheel 5"))
		{
			vehicle.WheelsetID = "6";			
		}
		else if (vehicle.HasModificationInstalled("Wheel 6"))
		{
			vehicle.WheelsetID = "7";			
		}
		else if (vehicle.HasModificationInstalled("Wheel 7"))
		{
			vehicle.WheelsetID = "8";
		}
		else
		{
			vehicle.WheelsetID = string.Empty;
		}
		DataStore.SetString( vehicle.resourceName + "Wheelset", vehicle.WheelsetID );
	}

	public void LoadUserData()
	{
		LoadUserData( this );
	}
	
	/// <summary>
	/// Reads every stored value first, then resets the derived flags and tires and rebuilds them
	/// from the installed modifications only.
	/// </summary>
	public static void LoadUserData( Vehicle vehicle )
	{		
		int isOwnedState = DataStore.GetInt( vehicle.resourceName, 0 ); // 0 to 1
		string mods = DataStore.GetString( vehicle.resourceName+"Modifications", string.Empty );		// "id,status" pairs separated by '|'
		string serializedColor = DataStore.GetString( vehicle.resourceName+"Color", "0|0|0" );
		// Parsed with the current culture, matching how Save wrote dialIn.
		float dial = float.Parse( DataStore.GetString( vehicle.resourceName+"Dial", "0" ));
		vehicle.WheelsetID = DataStore.GetString( vehicle.resourceName + "Wheelset", string.Empty );

		vehicle.mainMaterialIndex = DataStore.GetInt( vehicle.resourceName+"MaterialIndex", 0 );
		vehicle.vehicleClass = DataStore.GetInt( vehicle.resourceName+"VehicleClass",vehicle.vehicleClass);
		vehicle.riderMaterial = DataStore.GetString( vehicle.resourceName+"RiderMaterial",RandomRiderMaterial);

		// Defaults that installed tire modifications below may replace.
		vehicle.tires = "Street Tires";

		vehicle.hasBlower = false;
		vehicle.hasNitrous = false;
		vehicle.hasTurbo = false;
		vehicle.hasWheelieBar = false;

		vehicle.isOwned = isOwnedState == 1;
		vehicle.tune.LoadDefaults();
		vehicle.tune = new TuneTable( DataStore.GetString( vehicle.resourceName+"Tune", string.Empty ) );
		vehicle.dialIn = dial;

		string[] rgb = serializedColor.Split( new char[] { '|' } );
		// A color string without exactly three parts leaves the previous color in place.
		if ( rgb.Length == 3 ) {
			// float.Parse uses the current culture, and the default "0|0|0" gives black in any culture.
			vehicle.color = new Color(float.Parse( rgb[0] ), float.Parse( rgb[1] ), float.Parse( rgb[2] ));
		}
		// An empty string leaves both modification arrays as they were.
		if ( mods != string.Empty )
		{
			string[] tokens = mods.Split( new char[] { '|' } );
			// Both arrays are reallocated to the token count, dropping earlier entries.
			vehicle.modifications = new int[tokens.Length];
			vehicle.modificationStatus = new int[tokens.Length];
			for (int i=0; i<tokens.Length; i++)
			{
				// Tokens of two or fewer characters are skipped, and their slots keep id 0 and
				// status 0; "5,1" has three characters and passes.
				if ( tokens[i].Length > 2 ) {
					string[] idAndStatus = tokens[i].Split( new char[] { ',' } );
					int modid = int.Parse( idAndStatus[0] );
					vehicle.modifications[i] = modid;
					// Only the exact text "1" counts as installed, and that slot is then given
					// ModificationStatus.INSTALLED; any other status becomes 0.
					if (idAndStatus[1] != "1")
					{
						vehicle.modificationStatus[i] = 0;
					}
					else
					{
						// Names are matched as upper-case substrings, so one modification can set
						// several flags.
						string modname = Modification.Modifications[modid].name;
						string caps = modname.ToUpper();
						if (caps.Contains("BLOWER"))
						{
							vehicle.hasBlower = true;
						}
						if (caps.Contains("NITROUS"))
						{
							vehicle.hasNitrous = true;
						}
						if (caps.Contains("TURBO"))
						{
							vehicle.hasTurbo = true;
						}
						if (caps.Contains("WHEELIE"))
						{
							vehicle.hasWheelieBar = true;
						}
						// Tire checks run in sequence and later matches overwrite earlier ones: a
						// name with both "ULTRA" and "SLICK" gives "Race Slick".
						if (caps.Contains("SUPERSPORT"))
						{
							vehicle.tires = "Supersport";
						}
						if (caps.Contains("ULTRA"))
						{
							vehicle.tires = "Ultra";
						}
						if (caps.Contains("RADIAL"))
						{
							vehicle.tires = "Drag Radial";
						}
						if (caps.Contains("SLICK"))
						{
							vehicle.tires = "Race Slick";
						}
						vehicle.modificationStatus[i] = (int)ModificationStatus.INSTALLED;
					}
				}
			}
		}
	}

	public string Serialized()
	{
		// Reloading first replaces unsaved in-memory changes with the stored values.
		LoadUserData();
		// Color uses the invariant culture and commas, so it stays apart from the '|' field
		// separator; bools append as "True" or "False".
		string serialized = color.r.ToString(CultureInfo.InvariantCulture) + "," + color.g.ToString(CultureInfo.InvariantCulture) + "," + color.b.ToString(CultureInfo.InvariantCulture);
		serialized += "|";
		serialized += mainMaterialIndex;
		serialized += "|";
		serialized += hasBlower;
		serialized += "|";
		serialized += hasNitrous;
		serialized += "|";
		serialized += hasTurbo;
		serialized += "|";
		serialized += hasWheelieBar;
		serialized += "|";
		serialized += tires;
		serialized += "|";
		serialized += PowerAdder;
		serialized += "|";
		serialized += HoodName;
		serialized += "|";
		serialized += WheelsetID;
		serialized += "|";
		serialized += SpoilerName;
		serialized += "|";
		serialized += vehicleClass;
		serialized += "|";
		serialized += riderMaterial;
		return serialized;
	}


	public string HoodName
	{
		get;
		set;
	}
	public string WheelsetID
	{
		get;
		set;
	}
	public string SpoilerName
	{
		get;
		set;
	}

	/// <summary>
	/// When more than one adder is present, Turbo beats Nitrous, which beats Blown.
	/// </summary>
	public string PowerAdder
	{
		get
		{
			string pwrAdder = "Naturally Aspirated";
			if ( hasBlower )
			{
				pwrAdder = "Blown";
			}
			if ( hasNitrous )
			{
				pwrAdder = "Nitrous";
			}
			if ( hasTurbo )
			{
				pwrAdder = "Turbo";
			}
			return pwrAdder;
		}
	}

	/// <summary>
	/// Compounds power from every installed modification outside the given one's group, without
	/// TotalPower's 1450 cap. A modification in group NONE returns TotalPower instead.
	/// </summary>
	public float TotalPowerExcluded( int modificationID )
	{
		if ( Modification.Modifications[modificationID].group == ModificationGroup.NONE )
		{
			return TotalPower;
		}
		float pwr = basePower;
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED && Modification.Modifications[modifications[i]].group != Modification.Modifications[modificationID].group )
			{
				pwr += ( pwr * ( Modification.Modifications[modifications[i]].power / 100f) );
			}
		}
		return pwr;
	}

	/// <summary>
	/// Each installed percentage applies to the running total: 300 with +10% then +20% gives 330,
	/// then 396. The result is capped at 1450.
	/// </summary>
	public float TotalPower
	{
		get
		{
			float pwr = basePower;
			for (int i=0; i<modifications.Length; i++)
			{
				if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED )
				{
					pwr += ( pwr * ( Modification.Modifications[modifications[i]].power / 100f) );
				}
			}
			return Mathf.Min( 1450, pwr );
		}
	}

	/// <summary>
	/// Same walk as TotalPowerExcluded but over strength, with no MAX_STRENGTH cap.
	/// </summary>
	public float TotalStrengthExcluded( int modificationID )
	{
		if ( Modification.Modifications[modificationID].group == ModificationGroup.NONE )
		{
			return TotalStrength;
		}
		
		float str = baseStrength;
		for (int i=0; i<modifications.Length; i++)
		{			if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED && Modification.Modifications[modifications[i]].group != Modification.Modifications[modificationID].group )
			{				str += ( str * ( Modification.Modifications[modifications[i]].strength / 100f) );			}
		}
		return str;
	}

	public float TotalStrength
	{
		get
		{
			float str = baseStrength;
			for (int i=0; i<modifications.Length; i++)
			{
				if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED )
				{
					str += ( str * ( Modification.Modifications[modifications[i]].strength / 100f) );
				}
			}
			return Mathf.Min( GameState.MAX_STRENGTH, str );
		}
	}

	/// <summary>
	/// Each installed percentage is taken off the running weight. 1300 with a 10% mod gives 1170,
	/// and a negative percentage adds weight. There is no MIN_WEIGHT floor here.
	/// </summary>
	public float TotalWeightExcluded( int modificationID )
	{
		if ( Modification.Modifications[modificationID].group == ModificationGroup.NONE )
		{
			return TotalWeight;
		}
		float wgt = baseWeight;
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED && Modification.Modifications[modifications[i]].group != Modification.Modifications[modificationID].group )
			{
				wgt -= ( wgt * ( Modification.Modifications[modifications[i]].weight / 100f ) );
			}
		}
		return wgt;
	}

	public float TotalWeight
	{
		get
		{
			// Floored at GameState.MAX_... no: floored at GameState.MIN_WEIGHT after compounding.
			float wgt = baseWeight;
			for (int i=0; i<modifications.Length; i++)
			{
				if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED )
				{
					wgt -= ( wgt * ( Modification.Modifications[modifications[i]].weight / 100f ) );
				}
			}
			return Mathf.Max( wgt, GameState.MIN_WEIGHT );
		}
	}

	/// <summary>
	/// Unlike TotalGrip, this result is clamped below at 0 as well as above at MAX_GRIP.
	/// </summary>
	public float TotalGripExcluded( int modificationID )
	{
		if ( Modification.Modifications[modificationID].group == ModificationGroup.NONE )
		{
			return TotalGrip;
		}
		float grip = baseGrip;
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED && Modification.Modifications[modifications[i]].group != Modification.Modifications[modificationID].group  )
			{
				grip += ( grip * ( Modification.Modifications[modifications[i]].grip / 100f ) );
			}
		}
		return Mathf.Clamp( grip, 0f, GameState.MAX_GRIP );
	}

	public float TotalGrip
	{
		get
		{
			float grip = baseGrip;
			for (int i=0; i<modifications.Length; i++)
			{
				if ( modificationStatus[i] == (int)ModificationStatus.INSTALLED )
				{
					grip += ( grip * ( Modification.Modifications[modifications[i]].grip / 100f ) );
				}
			}
			return Mathf.Min( grip, GameState.MAX_GRIP );
		}
	}

	/// <summary>
	/// Grows both arrays by one and appends the id, with status 0 when not installed. Duplicate ids
	/// are not checked. Saves at once.
	/// </summary>
	public void AddModification( int id, bool installed )
	{
		int[] tmp = new int[modifications.Length+1];
		int[] tmpStatus = new int[modificationStatus.Length+1];
		modifications.CopyTo( tmp, 0 );
		modificationStatus.CopyTo( tmpStatus, 0 );
		tmp[tmp.Length-1] = id;
		tmpStatus[tmp.Length-1] = ( ( installed == true ) ? (int)ModificationStatus.INSTALLED : 0 );
		modifications = tmp;
		modificationStatus = tmpStatus;
		Save();
	}

	/// <summary>
	/// Keeps the entry but sets status 0 on every slot with this id, so HasModification still
	/// returns true. Saves even when the id is absent.
	/// </summary>
	public void RemoveModification( int id )
	{
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modifications[i] == id )
			{
				modificationStatus[i] = 0;
			}
		}
		Save();
	}

	/// <summary>
	/// For each id in array order it clears the id's group, adds the id if missing, then installs
	/// it, so a later id in the same group replaces an earlier one from this call. Each step saves
	/// on its own.
	/// </summary>
	public void InstallModifications( int[] modificationIDs )
	{		
		foreach (int id in modificationIDs )
		{
			Modification mod = Modification.Modifications[id];
			if ( mod.group != ModificationGroup.NONE )
			{
				UninstallGroup( mod.group );
			}

			if ( !HasModification( id ) )
			{
				AddModification( id, false );
			}

			if ( !HasModificationInstalled( id ) )
			{
				InstallModification( id );
			}
		}
	}

	/// <summary>
	/// Ids past the end of the modification table are skipped.
	/// </summary>
	public void UninstallGroup( ModificationGroup group )
	{
		if ( modifications != null )
		{
			for (int i=0; i<modifications.Length; i++)
			{
				if ( modifications[i] < Modification.Modifications.Length )
				{
					Modification mod = Modification.Modifications[modifications[i]];
					if ( mod.group == group )
					{
						// Removal is by id, so every slot holding that id is cleared, and each
						// call saves.
						RemoveModification( mod.id );
					}
				}			
			}
		}
	}

	/// <summary>
	/// Marks every slot with this id as installed. An id not in the list changes nothing but still
	/// saves, which is why InstallModifications adds it first.
	/// </summary>
	public void InstallModification( int id )
	{
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modifications[i] == id )
			{
				modificationStatus[i] = (int)ModificationStatus.INSTALLED;
			}
		}
		Save();
	}
	
	/// <summary>
	/// True for any listed id, whatever its status.
	/// </summary>
	public bool HasModification( int id )
	{
		foreach ( int modificationID in modifications )
		if ( modificationID == id )
			return true;
		return false;
	}
	public bool HasModificationInstalled( int id )
	{
		for (int i=0; i<modifications.Length; i++)
		{
			if ( modifications[i] == id && modificationStatus[i] == (int)ModificationStatus.INSTALLED )
			{
				return true;
			}
		}
		return false;
	}
	public bool HasModificationInstalled( string name )
	{
		// Looks the id up by name through Modification.GetByName.
		return HasModificationInstalled( Modification.GetByName( name ).id );
	}

	/// <summary>
	/// Matches case-insensitively through ToLower and returns the shared instance after reloading
	/// its stored data, which overwrites in-memory changes. Returns null when nothing matches.
	/// </summary>
	public static Vehicle GetByResourceName( string resourceName )
	{
		foreach (Vehicle v in vehicles)
		{
			if ( v.resourceName.ToLower() == resourceName.ToLower() )
			{
				LoadUserData(v);
				return v;
			}
		}
		return null;
	}
}
