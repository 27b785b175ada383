/** 
 * This class handles the vehicle styles for MUDBOG racing,
 * more specifically it contains the combination of colors and
 * materials that give the visible textures to the bikes.
**/
using UnityEngine;

/// <summary>
/// One paint choice: a material tied to a single model and the color it shows as.
/// </summary>
public class VehicleStyleOption
{
	/* the material name (only needed to create the material reference) */
	public string materialName;
	/* the material will be compatible with just this model */
	public string compatibleModel;
	/* which color combination for this material this one is going to be */
	public Color relatedColor;

	public VehicleStyleOption() {
	}

	public VehicleStyleOption( string materialName, string compatibleModel, Color relatedColor ){
		this.materialName = materialName;
		this.compatibleModel = compatibleModel;
		this.relatedColor = relatedColor;
	}
	/// <summary>
	/// Builds a new array on every call. Two entries share one material and differ only in color.
	/// </summary>
	public static VehicleStyleOption[] GetStyleOptions() {
		VehicleStyleOption[] styles = new VehicleStyleOption[3];
		styles[0] = new VehicleStyleOption("crb97-t1", "Sportbike600", Color.red );
		styles[1] = new VehicleStyleOption("crb97-t2", "Sportbike600", Color.yellow );
		styles[2] = new VehicleStyleOption("crb97-t2", "Sportbike600", Color.black );
		return styles;
	}
}
