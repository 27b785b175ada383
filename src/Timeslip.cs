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
	
	public Timeslip ()
	{
	
	}
	
	/// <summary>
	/// Needs at least 14 values. With exactly 14, disqualified keeps its default false. The read
	/// order must match Serialize.
	/// </summary>
	public Timeslip(string serialized)
	{						
		string [] values = serialized.Split(',');			
		this.reactionTime = float.Parse(values[0]);
		this.sixtyFootTime = float.Parse(values[1]);				
		this.trap660Time = float.Parse(values[2]);
		this.sixSixtyFootTime = float.Parse(values[3]);		
		this.thousandFootTime = float.Parse(values[4]);	
		this.trap1Time = float.Parse(values[5]);	
		this.finishTime = float.Parse(values[6]);	
		this.dialTime = float.Parse(values[7]);	
		this.startTime = float.Parse(values[8]);	
		this.trap660MPH = float.Parse(values[9]);	
		this.trap1320MPH = float.Parse(values[10]);	
		this.overUnderTime = float.Parse(values[11]);	
		this.margin = float.Parse(values[12]);	
		// bool.Parse accepts the "True"/"False" text that bool.ToString writes.
		this.won = bool.Parse(values[13]);	
		if (values.Length > 14) 
		{
			//old versions don't have this		
			this.disqualified = bool.Parse(values[14]);	
		}
	}

	/// <summary>
	/// This order is the read order of the string constructor, so new fields go at the end to keep
	/// older strings parsing.
	/// </summary>
	public string Serialize()
	{
		string serialized = string.Empty;
		serialized = this.reactionTime.ToString () + "," + this.sixtyFootTime.ToString()
			+ "," + this.trap660Time.ToString() + "," + this.sixSixtyFootTime.ToString()
			+ "," + this.thousandFootTime.ToString() + "," + this.trap1Time.ToString()
			+ "," + this.finishTime.ToString() + "," + this.dialTime.ToString()
			+ "," + this.startTime.ToString() + "," + this.trap660MPH.ToString()
			+ "," + this.trap1320MPH.ToString() + "," + this.overUnderTime.ToString()
			+ "," + this.margin.ToString() + "," + this.won.ToString()
			+ "," + this.disqualified.ToString();
		return serialized;
	}

}
