using UnityEngine;

public class VehicleClass
{
	public enum Classification
	{
		STREET	= 0,
		SPORT	= 1,
		RACE	= 2
	}

	private static VehicleClass[] classes;
	
	// The code for setting what classes are active is embedded in the classes themselves.
	// Unfortunately this means that when the classes change requiring tweaking of code,
	// the classes need to be tweaked individually instead of a class generalization.
	
	// Start by setting the default classes.

	private int vehicleClassID = 0;
	private int minimumCareerLevel = 0;

	private bool isActive = false;

	/**
	 * Per vehicle class it is noted what the minimum career level must be before 
	 * the vehicles are unlocked.
	 */
	public VehicleClass() { }

	public VehicleClass( int vehicleClassID, int minimumCareerLevel )
	{
		this.vehicleClassID = vehicleClassID;
		this.minimumCareerLevel = minimumCareerLevel;	
	}

	// List of vehicle classes
	static VehicleClass() {
		// The array index must equal the class id.
		classes = new VehicleClass[3];

		classes[(int) VehicleClass.Classification.STREET]	= new VehicleClass(	(int) VehicleClass.Classification.STREET, 0 );
		// Sport unlocks at career level 2 and race at level 4.
		classes[(int) VehicleClass.Classification.SPORT]	= new VehicleClass(	(int) VehicleClass.Classification.SPORT, 2);
		classes[(int) VehicleClass.Classification.RACE]		= new VehicleClass(	(int) VehicleClass.Classification.RACE, 4 );
	}

/**
 * Returns whether a class is active or not, whether it is locked or unlocked, 
 * whether a player is able to select a class for his vehicle or not.
 */
	public static bool IsActive( int vehicleClassID, int careerLevel )
	{
		bool isActive = false;
		foreach (VehicleClass vclass in classes) {
			if ( vclass.vehicleClassID == vehicleClassID && careerLevel >= vclass.minimumCareerLevel ) {
				isActive = true;
			}
			if ( isActive ) {
				break;
			}
		}
		return isActive;
	}



}
