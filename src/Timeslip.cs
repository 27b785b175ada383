/*
 * Holds one drag race result: its split times, trap speeds, margin and outcome flags. It converts
 * the result to and from a single comma-separated line. Serialize writes the fields in a fixed
 * order using invariant culture, and the string constructor reads them back by the same indices,
 * so the two must change together.
 */
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class Timeslip
{
	public float reactionTime;
	
	public float sixtyFootTime;
	
	public float trap660Time;
	
	public float sixSixtyFootTime;
	
	public float thousandFootTime;
	
	public float trap1Time;
	
	public float finishTime;
	
	public float dialTime;
	
	public float startTime;
	
	public float trap660MPH;
	
	public float trap1320MPH;
	
	public float overUnderTime;
	
	public float margin;
	
	public bool won;
	
	public bool disqualified;
	
	public float realTimeFinish;
	
	/// <summary>
	/// Leaves every time at 0 and both flags false, for filling field by field.
	/// </summary>
	public Timeslip ()
	{
	
	}
	
	/// <summary>
	/// Needs at least 14 fields: fewer throws on the index, and a malformed number or boolean
	/// throws from Parse. A 14-field line leaves disqualified false.
	/// </summary>
	public Timeslip(string serialized)
	{						
		string [] values = serialized.Split(',');			
		this.reactionTime = float.Parse(values[0], CultureInfo.InvariantCulture);
		this.sixtyFootTime = float.Parse(values[1], CultureInfo.InvariantCulture);				
		this.trap660Time = float.Parse(values[2], CultureInfo.InvariantCulture);
		this.sixSixtyFootTime = float.Parse(values[3], CultureInfo.InvariantCulture);		
		this.thousandFootTime = float.Parse(values[4], CultureInfo.InvariantCulture);	
		this.trap1Time = float.Parse(values[5], CultureInfo.InvariantCulture);	
		this.finishTime = float.Parse(values[6], CultureInfo.InvariantCulture);	
		this.dialTime = float.Parse(values[7], CultureInfo.InvariantCulture);	
		this.startTime = float.Parse(values[8], CultureInfo.InvariantCulture);	
		this.trap660MPH = float.Parse(values[9], CultureInfo.InvariantCulture);	
		this.trap1320MPH = float.Parse(values[10], CultureInfo.InvariantCulture);	
		this.overUnderTime = float.Parse(values[11], CultureInfo.InvariantCulture);	
		this.margin = float.Parse(values[12], CultureInfo.InvariantCulture);	
		// bool.Parse accepts the True and False text that Serialize writes, case-insensitively.
		this.won = bool.Parse(values[13]);	
		if (values.Length > 14) 
		{
			//old versions don't have this		
			this.disqualified = bool.Parse(values[14]);	
		}
	}

	/// <summary>
	/// Always writes 15 fields with disqualified last; floats use round-trippable invariant text,
	/// so a line written here parses back through the string constructor.
	/// </summary>
	public string Serialize()
	{
		return this.reactionTime.ToString(CultureInfo.InvariantCulture) + "," + this.sixtyFootTime.ToString(CultureInfo.InvariantCulture)
			+ "," + this.trap660Time.ToString(CultureInfo.InvariantCulture) + "," + this.sixSixtyFootTime.ToString(CultureInfo.InvariantCulture)
			+ "," + this.thousandFootTime.ToString(CultureInfo.InvariantCulture) + "," + this.trap1Time.ToString(CultureInfo.InvariantCulture)
			+ "," + this.finishTime.ToString(CultureInfo.InvariantCulture) + "," + this.dialTime.ToString(CultureInfo.InvariantCulture)
			+ "," + this.startTime.ToString(CultureInfo.InvariantCulture) + "," + this.trap660MPH.ToString(CultureInfo.InvariantCulture)
			+ "," + this.trap1320MPH.ToString(CultureInfo.InvariantCulture) + "," + this.overUnderTime.ToString(CultureInfo.InvariantCulture)
			+ "," + this.margin.ToString(CultureInfo.InvariantCulture) + "," + this.won.ToString()
			+ "," + this.disqualified.ToString();
	}

}
