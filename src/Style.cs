/*
 * Collects a vehicle's visual choices; Translate starts from the vehicle's parts when one is given
 * and always takes the wheelie-bar flag from the older ApplyVehicleStyle object.
 */
using UnityEngine;

public class Style {

    public Color Color { get; set; }
    public string Spoiler { get; set; }
    public string Hood { get; set; }
    public string Wheels { get; set; }
    public bool HasWheelieBar { get; set; }
    public bool HasSupercharger { get; set; }
    public string RiderMaterial { get; set; }


    /// <summary>
    /// Either create a new style from old garbage or based on the new system with empty old garbage.
    /// </summary>
    public static Style Translate(ApplyVehicleStyle oldStyle, Vehicle vehicle)
    {
        // A null vehicle gives an empty Style; oldStyle must not be null, since its flag is read
        // either way.
        Style newStyle = vehicle == null ? new Style() : FromVehicle(vehicle);
        
		newStyle.HasWheelieBar = oldStyle.showWheelieBars;
        return newStyle;
    }

    public static Style FromVehicle(Vehicle vehicle)
    {
        // HasWheelieBar and RiderMaterial are not copied here and keep their defaults.
        return new Style
                   {
                       Hood = vehicle.HoodName,
                       Spoiler = vehicle.SpoilerName,
                       Wheels = vehicle.WheelsetID,
                       Color = vehicle.color,
                       HasSupercharger = vehicle.hasBlower
                   };
    }
}
