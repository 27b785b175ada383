/*
 * Holds a vehicle tune (gear ratios, suspension, RPM settings, sprockets) that can be saved to and
 * read back from a pipe-separated string, plus a static table of reference tunes ordered by power
 * level. GetTune copies the highest reference entry not above a given power, and CalculateDialIn
 * interpolates an expected dial-in time between neighbouring entries. The private constructor and
 * strings without 23 fields start from LoadDefaults.
 */
using UnityEngine;

/// <summary>
/// Contains a gearset, a dial-in, and rpm's/redlines for each engine tier
/// </summary>
public class TuneTable {
	
	private static TuneTable[] tables;
	
	public float powerLevel;
	public int launchRPM, shiftRPM;
	public float maxRPM, grip, reaction, weight;
	public float firstRatio, secondRatio, thirdRatio, fourthRatio, fifthRatio, sixthRatio, rearRatio;
	public float dialIn;
			      
	public float rearRebound, rearCompression, rearTravel, rearStiffness;
	public float frontRebound, frontCompression, frontTravel, frontStiffness;
	public float antiRoll;
	public float tirePSI;
	public bool isUserTune;
	public int frontSprocket = 17, rearSprocket = 40;
	public float wheelieBarHeight = 2.5f;

	public int shiftLight;
	
	
	public TuneTable()
	{
		
	}
	
	
	/// <summary>
	/// Needs exactly 23 fields in the order Serialized writes them; any other count falls back to
	/// defaults and marks the tune as not user-made, while a malformed number throws from Parse.
	/// Front suspension, anti-roll and tire pressure are not set by LoadDefaults and stay zero on
	/// that path.
	/// </summary>
	public TuneTable(string data)
	{
		string[] bits = data.Split ("|"[0]);
		if (bits.Length == 23) {
			firstRatio = float.Parse (bits [0]);
			secondRatio = float.Parse (bits [1]);
			thirdRatio = float.Parse (bits [2]);
			fourthRatio = float.Parse (bits [3]);
			fifthRatio = float.Parse (bits [4]);
			sixthRatio = float.Parse (bits [5]);
			
			rearRatio = float.Parse (bits [6]);
			//BP
			rearRebound = float.Parse (bits [7]);
			rearCompression = float.Parse (bits [8]);
			rearTravel = float.Parse (bits [9]);
			rearStiffness = float.Parse (bits [10]);
			
			//FP
			frontRebound = float.Parse (bits [11]);
			frontCompression = float.Parse (bits [12]);
			frontTravel = float.Parse (bits [13]);
			frontStiffness = float.Parse (bits [14]);
			
			//AR
			antiRoll = float.Parse (bits [15]);
			//AP
			tirePSI = float.Parse (bits [16]);
			
			launchRPM = int.Parse (bits [17]);
			maxRPM = float.Parse (bits [18]);
			shiftLight = int.Parse (bits [19]);

			wheelieBarHeight = float.Parse(bits[20]);

			frontSprocket = int.Parse(bits[21]);
			rearSprocket = int.Parse(bits[22]);
			isUserTune = true;
		} else {
			LoadDefaults();
			isUserTune = false;
		}
	}
	
	
	
	/// <summary>
	/// Writes the 23 tuning values in the order the string constructor reads them; power level,
	/// grip, reaction, weight, dial-in and shift RPM are left out. Both sides use the current
	/// culture for numbers.
	/// </summary>
	public string Serialized {
		get {
			return
                firstRatio.ToString() + "|" + 
				secondRatio.ToString() + "|" + 
				thirdRatio.ToString() + "|" +
				fourthRatio.ToString() + "|" +
				fifthRatio.ToString() + "|" +
				sixthRatio.ToString() + "|" + 
				rearRatio.ToString() + "|" + 
				//BP
				rearRebound.ToString() + "|" + 
				rearCompression.ToString() + "|" +
				rearTravel.ToString() + "|" +
				rearStiffness.ToString() + "|" + 
				//FP
				frontRebound.ToString() + "|" + 
				frontCompression.ToString() + "|" +
				frontTravel.ToString() + "|" +
				frontStiffness.ToString() + "|" + 
                //AR
				antiRoll.ToString() + "|" +
                //AP
				tirePSI.ToString() + "|" + 

				launchRPM.ToString() + "|" +
				maxRPM.ToString() + "|" +
                shiftLight.ToString() + "|" + 

                wheelieBarHeight.ToString() + "|" +

				//SPROCKETS
			 	frontSprocket.ToString() + "|" +
			 	rearSprocket.ToString() 
                ;
		}
	}
	
	
	/// <summary>
	/// Defaults load first, so reference entries keep the default gear ratios, 17/41 sprockets and
	/// 9100 shift light, and only the given values are overridden.
	/// </summary>
	private TuneTable(float powerLevel, int launchRPM, int shiftRPM, float maxRPM, float grip, float reaction, float weight, float dialIn)
	{
		this.LoadDefaults();
		this.powerLevel = powerLevel;
		this.launchRPM = launchRPM;
		this.shiftRPM = shiftRPM;
		this.maxRPM = maxRPM;
		this.grip = grip;
		this.reaction = reaction;
		this.weight = weight;
		this.dialIn = dialIn;

	}
	
	/// <summary>
	/// Only data here is for dial-in testing purposes
	/// </summary>
	static TuneTable()
	{
		// Entries must stay in ascending powerLevel order (300 to 550 in steps of 25): GetTune
		// stops at the first higher entry and CalculateDialIn keeps the last lower one.
		tables = new TuneTable[11];
		tables[0] = new TuneTable(300, 7500, 9700, 10100, 3f, 0.25f, 1300f, 13f);
		tables[1] = new TuneTable(325, 7500, 9700, 10200, 3.1f, 0.05f, 1275f, 13f);
		tables[2] = new TuneTable(350, 7500, 9800, 10400, 3.2f, 0.05f, 1250f, 13f);
		tables[3] = new TuneTable(375, 7500, 10000, 10600, 3.4f, 0.05f, 1225f, 13f);
		tables[4] = new TuneTable(400, 7500, 10800, 11000, 4f, 0f, 1200f, 12.55f);
		tables[5] = new TuneTable(425, 7500, 11000, 11300, 4.2f, 0f, 1175f, 12.1f);
		tables[6] = new TuneTable(450, 7600, 11500, 11600, 4.5f, 0f, 1150f, 12.1f);
		tables[7] = new TuneTable(475, 7700, 11700, 11800, 4.7f, 0f, 1125f, 12.1f);
		tables[8] = new TuneTable(500, 7800, 11900, 12000, 4.8f, 0f, 1100f, 11.7f);
		tables[9] = new TuneTable(525, 8000, 12000, 12500, 4.9f, -0.02f, 1050f, 10.7f);
		tables[10] = new TuneTable(550, 8000, 12000, 12500, 5f, -0.02f, 1025f, 10.7f);
	}

	public float FinalRatioViaSprockets ()
	{
		// With the default 17 and 41 teeth this gives 41 / 17 × 2.5 ≈ 6.03.
		return ((float)this.rearSprocket / (float)this.frontSprocket) * 2.5f;
	}

	public float FinalRatio() 
	{
		float max = 5.2f;
		float min = 2.9f;
		
		float powerFrom = 350;
		float powerTo = 560;

		float ratio = FinalRatioViaSprockets();
		if (ratio > max) ratio = max;
		else if (ratio < min) ratio = min;
		UnityEngine.Debug.Log("FinalRatio: " + max + "," + max + "," + min + "," + powerLevel + "," + powerFrom + "," + powerTo + "," + powerFrom);
		return 6f;
		
	}


	

	/// <summary>
	/// Finds the last entry at or below the power and the first at or above it, then interpolates
	/// linearly from the lower dial-in toward the upper. Example: 412.5 lies halfway between 400
	/// (12.55) and 425 (12.1), giving 12.325; 460 falls between two 12.1 entries and returns 12.1.
	/// </summary>
	public static float CalculateDialIn(float power)
	{
		
		float lowDial = 13.5f;
		float lowPL = 350;
		
		float topDial = 5.6f;
		float topPL = 1800;
		
		foreach (TuneTable tune in TuneTable.tables)
		{
			if (tune.powerLevel <= power) { lowDial = tune.dialIn; lowPL = tune.powerLevel; }
			// 5.6 marks that no upper entry has been found yet; above 550 it stays, so power 600
			// interpolates between 550 (10.7) and the 1800/5.6 end point, giving about 10.50.
			if (tune.powerLevel >= power && topDial == 5.6f) { topDial = tune.dialIn; topPL = tune.powerLevel; }
		}
		
		if (lowDial == topDial) return lowDial;
		
		return topDial + (lowDial - topDial - (lowDial - topDial) * ((power - lowPL) / (topPL - lowPL)));
	}
	
	public void LoadDefaults()
	{
		maxRPM = 10000f;
		launchRPM = 3500;
		firstRatio = 3.664f;		
    	secondRatio = 2.514f;
    	thirdRatio = 1.79f;
    	fourthRatio = 1.47f;
    	fifthRatio = 1.16f;
    	sixthRatio = 0.868f;
		rearRatio = 6.09f;
		frontSprocket = 17;
		rearSprocket = 41;
		rearRebound = 1f;
		rearCompression = 1.1f;
		rearStiffness = 17.8f;
		rearTravel = 0.23f;
		wheelieBarHeight = 2f;
		shiftLight = 9100;
	}
	
	public static TuneTable GetTune(float power)
	{
		// Power below the first entry still yields tables[0]; 410 yields the 400 entry, since the
		// loop stops at 425.
		TuneTable lowest = tables[0];
		foreach (TuneTable tune in tables)
		{
			if (tune.powerLevel > power) break;
			lowest = tune;
		}
		// A copy is handed out, so the shared table keeps its entries as built.
		lowest = (TuneTable)lowest.MemberwiseClone();
		// The clone takes the requested power rather than the entry's, and its shift light moves
		// to the entry's shift RPM.
		lowest.shiftLight = lowest.shiftRPM;
		lowest.powerLevel = power;
		lowest.rearRatio = lowest.FinalRatio();
		return lowest;
	}
}
