using UnityEngine;

/// <summary>
/// Based on a string of modifications required or disallowed in an opponent vehicle,
/// filter a vehicle with VehicleMatches()
/// </summary>
public class RaceFilter
{
	public int[] mustHaves;
	public int[] cannotHaves;

	/// <summary>
	/// Both arrays start empty rather than null, so a filter with nothing set matches every
	/// vehicle.
	/// </summary>
	public RaceFilter ()
	{
		mustHaves = new int[0];
		cannotHaves = new int[0];
	}

	/// <summary>
	/// Sets the must haves based on a string of ids separated with ","
	/// </summary>
	public void SetMustHaves (string data) 
	{
		SetArray (data, ref mustHaves);
	}

	/// <summary>
	/// Sets the cannot haves based on a string of ids separated with ","
	/// </summary>
	public void SetCannotHaves (string data) 
	{
		SetArray (data, ref cannotHaves);
	}

	/// <summary>
	/// Determines whether a vehicle fits this filter
	/// </summary>
	public bool VehicleMatches (Vehicle vehicle)
	{
		int[] failsIncludesTests = new int[0];
		int[] failsExcludesTests = new int[0];

		// A vehicle matches only when every must-have id is installed and no cannot-have id is.
		foreach (int id in mustHaves) {
			if (!vehicle.HasModificationInstalled(id)) failsIncludesTests = Utility.AddToIntArray (id, failsIncludesTests);
		}
		foreach (int id in cannotHaves) {
			if (vehicle.HasModificationInstalled(id)) failsExcludesTests = Utility.AddToIntArray (id, failsExcludesTests);
		}

		return !(failsIncludesTests.Length > 0 || failsExcludesTests.Length > 0);
	}

	//Grabs a string of ids separated by "," and stores them as part of this filter
	private void SetArray (string data, ref int[] array)
	{
		// Splits on ',' only; empty or whitespace pieces are skipped, but any other piece that is
		// not an integer makes int.Parse throw.
		string[] bits = data.Split(","[0]);
		// Replaces the previous contents instead of appending, so calling a setter twice keeps
		// only the last list.
		array = new int[0];
		foreach (string bit in bits) {
			if (bit != null && bit.Trim().Length > 0)
				array = Utility.AddToIntArray(int.Parse(bit), array);
		}
	}
	

}
