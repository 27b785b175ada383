/*
 * Applies a chosen Style and the installed modifications of a Vehicle to a vehicle's visible
 * parts: body and fork tint, wheel prefabs, wheel, swingarm and rider materials, rear wheel
 * position and the nitrous bottle. SetAccessories is the main entry: it stores the style, rescans
 * hood and spoiler children, and rebuilds both wheels through SetupWheels, which then tints them
 * through SetCustomWheelStyle. It also updates fork colour and wheelie bars. Material slots are
 * changed by copying a renderer's materials array, editing one entry and assigning the whole array
 * back, because Unity's materials getter returns a copy.
 */
using UnityEngine;

/// <summary>
/// Makes the car apply it's 'style chosen' from the players info
/// </summary>
public class ApplyVehicleStyle : MonoBehaviour {
	/// <summary>
	/// The main material (for the body).
	/// </summary>
	public Material mainMaterial;

    /// <summary>
    /// The alternative material.
    /// </summary>
    public Material alternativeMaterial;

    /// <summary>
    /// When true and bodyRenderer is set, SetColor(Color) tints a new copy of mainMaterial and puts
    /// it into the body slot at fairingsMaterialIndex. When false it changes mainMaterial itself,
    /// and every renderer sharing that Material shows the change.
    /// </summary>
    public bool useAlternativeMaterial;

    /// <summary>
    /// forkRenderer must be assigned before SetAccessories or either SetColor runs, since
    /// SetForkColor uses it without a null check.
    /// </summary>
    public MeshRenderer bodyRenderer, forkRenderer;

    public int materialIndex;

	public bool showScoop;

	public bool showWheelieBars;

	public GameObject wheelieBars;

    /// <summary>
    /// Gets the color from the current material.
    /// </summary>
    /// <value>The color.</value>
	public Color Color { 
		get { return mainMaterial.color; }
		}

    /// <summary>
    /// Grab references to all the childObjects of significance.
    /// </summary>
    public void LoadStyleComponents() {
		// Both arrays are emptied first because SetAccessories calls this on every style change;
		// without the reset the same parts would be appended again. Only direct children of "Car"
		// are scanned, and names match by substring.
		hoods = new GameObject[0];
		spoilers = new GameObject[0];
		foreach( Transform part in transform.Find("Car")) {
			if (part.name.Contains("Hood")) 
				hoods = Utility.AddToGameObjectArray(part.gameObject, hoods);

			if (part.name.Contains("Spoiler"))
				spoilers = Utility.AddToGameObjectArray(part.gameObject, spoilers);
			}
	}

    public void ApplyStyle() {
		}

	public MeshRenderer bikeFrontWheel;
	public MeshRenderer bikeRearWheel;
	public MeshRenderer swingArm;
	public SkinnedMeshRenderer rider;

	public int frontWheelMaterialIndex;
	public int rearWheelMaterialIndex;

	/// <summary>
	/// Index of the body renderer's material slot that SetColor(Color) replaces when
	/// useAlternativeMaterial is set.
	/// </summary>
	public int fairingsMaterialIndex;

	public int swingArmMaterialIndex;

    public GameObject[] hoods, spoilers;
	/// <summary>
	/// Each holder is expected to hold the current wheel model as its first child; SetupWheels
	/// replaces that child and the wheel style methods read it.
	/// </summary>
	public GameObject frontWheelHolder, rearWheelHolder;
	/// <summary>
	/// Style last passed to SetAccessories; SetupWheels reads its Wheels name and SetColor() reads
	/// its Color.
	/// </summary>
	public Style style;

    public void SetAccessories(Style style) {
        SetAccessories(style, true);
    }
    /// <summary>
    /// The style field is assigned first because SetupWheels and SetColor() read it rather than the
    /// argument. The fork is tinted from the style even when forceColor is false, while the body
    /// colour changes only when forceColor is true. A null wheelieBars is left alone; otherwise the
    /// bars are hidden when the style has none and follow showWheelieBars when it has one.
    /// </summary>
    public void SetAccessories(Style style, bool forceColor) {
		this.style = style;
		LoadStyleComponents();

		if (style.Wheels != null) {
			SetupWheels();
			} else {
				Debug.Log("Wheels was null");
			}
		SetForkColor(style.Color);

        if (wheelieBars != null && style.HasWheelieBar ) {
            wheelieBars.SetActive(showWheelieBars);
        } else if (!style.HasWheelieBar && wheelieBars != null) {
            wheelieBars.SetActive(false);
        }

        if(forceColor) {
            SetColor();
            SetForkColor(style.Color);
        }
	}

	void Start() {
		}

    /// <summary>
    /// Uses the chrome material when "Chrome Swingarm" is installed and the black one otherwise,
    /// replacing the swingarm renderer's whole material rather than one slot.
    /// </summary>
    public void SetCustomSwingarmStyle(Vehicle vehicle) {
        string resourceMaterial = "MaterialBlack";
        if (vehicle.HasModificationInstalled(Modification.GetByName("Chrome Swingarm").id)) {
            resourceMaterial = "sportbikechrome";
        } else {
            resourceMaterial = "MaterialBlack";
        }
        if (swingArm != null) {
            swingArm.material = Resources.Load(resourceMaterial, typeof(Material)) as Material;
        } else {
            Debug.Log("ApplyVehicleStyle.SetCustomSwingarmStyle.swingArm is null");
        }
    }

    /// <summary>
    /// Tints the wheels currently under each holder through their CustomWheel. Chrome wins over
    /// black when both modifications are installed, and with neither the gray material is used.
    /// Because Destroy is deferred to the end of the frame, right after SetupWheels child 0 is
    /// still the old wheel.
    /// </summary>
    public void SetCustomWheelStyle(Vehicle vehicle) {

        string resourceMaterial = "MaterialGray";

        if (vehicle.HasModificationInstalled(Modification.GetByName("Chrome Wheels").id)) {
            resourceMaterial = "sportbikechrome";
        } else if (vehicle.HasModificationInstalled(Modification.GetByName("Black Wheels").id)) {
            resourceMaterial = "MaterialBlack";
        } else {
            resourceMaterial = "MaterialGray";
        }

        CustomWheel frontWheel = frontWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>();
        CustomWheel rearWheel = rearWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>();

        frontWheel.ApplyMaterial(resourceMaterial);
        rearWheel.ApplyMaterial(resourceMaterial);
    }

    /// <summary>
    /// Same material choice as the holder-based overload, applied to one given wheel; SetupWheels
    /// uses this for the wheels it has just instantiated.
    /// </summary>
    public void SetCustomWheelStyle(Vehicle vehicle, CustomWheel wheel) {
        string resourceMaterial = "MaterialGray";

        if (vehicle.HasModificationInstalled(Modification.GetByName("Chrome Wheels").id)) {
            Debug.Log("Chrome Wheels");
            resourceMaterial = "sportbikechrome";
        } else if (vehicle.HasModificationInstalled(Modification.GetByName("Black Wheels").id)) {
            Debug.Log("Black Wheels");
            resourceMaterial = "MaterialBlack";
        } else {
            Debug.Log("Wheel");
            resourceMaterial = "MaterialGray";
        }

        wheel.ApplyMaterial(resourceMaterial);

    }

    /// <summary>
    /// Picks the material like SetCustomWheelStyle but writes it straight into each wheel's
    /// MeshRenderer at the slot named by that wheel's CustomWheel.WheelMaterialIndex. Both
    /// renderers get the same loaded Material instance.
    /// </summary>
    public void SetCustomWheelStyle_bak(Vehicle vehicle) {
       
       string resourceMaterial = "MaterialGray";

       if(vehicle.HasModificationInstalled( Modification.GetByName("Chrome Wheels").id) ){
                Debug.Log("Chrome Wheels");
                resourceMaterial = "sportbikechrome";
       } else if( vehicle.HasModificationInstalled( Modification.GetByName("Black Wheels").id ) ){
                Debug.Log("Black Wheels");
                resourceMaterial = "MaterialBlack";
       }else{
             Debug.Log("Wheel");
            resourceMaterial = "MaterialGray";
       }

       MeshRenderer frontWheelRenderer = frontWheelHolder.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
       MeshRenderer rearWheelRenderer = rearWheelHolder.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();

       Debug.Log("frontwheelmaterialindex: " + frontWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>().WheelMaterialIndex);
       Debug.Log("rearWheelMaterialIndex: " + rearWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>().WheelMaterialIndex);

        if (frontWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>() != null && rearWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>() != null) {
                   int frontMatIndex, rearMatIndex;
                   frontMatIndex = frontWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>().WheelMaterialIndex;
                   rearMatIndex = rearWheelHolder.transform.GetChild(0).gameObject.GetComponent<CustomWheel>().WheelMaterialIndex;
                   if (frontWheelRenderer != null && rearWheelRenderer != null) {
                        Material mat = Resources.Load(resourceMaterial, typeof(Material)) as Material;

                        Material[] tempMaterials = new Material[frontWheelRenderer.materials.Length];
                        frontWheelRenderer.materials.CopyTo(tempMaterials, 0);
                        tempMaterials[frontMatIndex] = mat;
                        frontWheelRenderer.materials = tempMaterials;

                        Material[] tempMaterials2 = new Material[rearWheelRenderer.materials.Length];
                        rearWheelRenderer.materials.CopyTo(tempMaterials2, 0);
                        tempMaterials2[rearMatIndex] = mat;
                        rearWheelRenderer.materials = tempMaterials2;


                   } else {
                        Debug.Log("ApplyVehicleStyle.SetCustomWheelStyle.bikeFrontWheel or bikeRearWheel is null");
                   }
        }
    }

    /// <summary>
    /// Swaps both wheel models for the prefab pair named by style.Wheels, keeping the old wheels'
    /// local placement. A one-character name is zero-padded, so "7" loads "07Whl Drag Front" and
    /// "07Whl Drag Rear" from Resources. An empty name returns before anything is destroyed.
    /// </summary>
    void SetupWheels() {

      string wheelSetName = style.Wheels;

      wheelSetName = wheelSetName.Length == 1 ? "0" + wheelSetName : wheelSetName;

      if(wheelSetName == string.Empty) return;

      Vector3 localScale = frontWheelHolder.transform.GetChild(0).localScale;
      Vector3 localPosition = frontWheelHolder.transform.GetChild(0).localPosition;
      Quaternion localRotation = frontWheelHolder.transform.GetChild(0).localRotation;

      Vector3 localScale2 = rearWheelHolder.transform.GetChild(0).localScale;
      Vector3 localPosition2 = rearWheelHolder.transform.GetChild(0).localPosition;
      Quaternion localRotation2 = rearWheelHolder.transform.GetChild(0).localRotation;

      // Destroy is deferred until the end of the frame, so the old wheels stay child 0 until then;
      // the new wheels are therefore styled through the references held below, not through
      // GetChild(0).
      Destroy(frontWheelHolder.transform.GetChild(0).gameObject);
      Destroy(rearWheelHolder.transform.GetChild(0).gameObject);

      Debug.Log("Instantiate wheelset: " + wheelSetName  + "Whl Drag Front");
      GameObject frontWheel = (GameObject)Instantiate(Resources.Load(wheelSetName + "Whl Drag Front"));
      GameObject rearWheel = (GameObject)Instantiate(Resources.Load(wheelSetName + "Whl Drag Rear"));

      // Setting transform.parent keeps the world pose, so the captured local values are reapplied
      // afterwards to match the old wheels.
      frontWheel.transform.parent = frontWheelHolder.transform;
      rearWheel.transform.parent = rearWheelHolder.transform;

      frontWheel.transform.localScale = localScale;
      rearWheel.transform.localScale = localScale2;

      frontWheel.transform.localPosition = localPosition;
      rearWheel.transform.localPosition = localPosition2;

      frontWheel.transform.localRotation = localRotation;
      rearWheel.transform.localRotation = localRotation2;

      frontWheel.layer = frontWheelHolder.layer;
      rearWheel.layer = rearWheelHolder.layer;

     CustomWheel customFrontWheel = frontWheel.GetComponent<CustomWheel>();
     CustomWheel customRearWheel = rearWheel.GetComponent<CustomWheel>();

     // Wheel materials follow GameState.CurrentVehicle's modifications, not a vehicle passed in.
     SetCustomWheelStyle(GameState.CurrentVehicle, customFrontWheel);
     SetCustomWheelStyle(GameState.CurrentVehicle, customRearWheel);

    }
	
    /// <summary>
    /// Every call makes alternativeMaterial a fresh copy of mainMaterial. In the alternative branch
    /// mainMaterial is then pointed at that copy, so the next call copies the already tinted copy,
    /// and the fork gets the same instance. In the other branch the existing mainMaterial is tinted
    /// in place.
    /// </summary>
    public void SetColor(Color color) {
        alternativeMaterial = new Material(mainMaterial);
        if (useAlternativeMaterial && bodyRenderer!=null) {
            Material[] tempMaterials = new Material[bodyRenderer.materials.Length];
            bodyRenderer.materials.CopyTo(tempMaterials, 0);
            Debug.Log("Setting alt material color");
            Debug.Log("Fairings Material Index: " + fairingsMaterialIndex);
            alternativeMaterial.color = color;
            tempMaterials[fairingsMaterialIndex] = alternativeMaterial;

            mainMaterial = alternativeMaterial;

            bodyRenderer.materials = tempMaterials;
            forkRenderer.material = alternativeMaterial;

            SetForkColor(color);
        } else {
            mainMaterial.color = color;
            SetForkColor(color);
        }
    }

    void SetForkColor(Color color) {
        forkRenderer.material.color = color;
    }

    /// <summary>
    /// Sets the color of the current car's material from the style.
    /// </summary>
    void SetColor() {

        // A fresh copy is stored in alternativeMaterial, but the tint below goes onto mainMaterial
        // itself.
        alternativeMaterial = new Material(mainMaterial);

		if (useAlternativeMaterial) {
		    Transform body = transform.Find("body");
		    if (body != null) {
		    }
		  
		}

        Debug.Log("Material Color: " + style.Color);

        mainMaterial.color = style.Color;
        SetForkColor(style.Color);
	
    }

	public Transform swingArmSet;
    public GameObject unityCarLeftRearWheelHolder;
    public GameObject unityCarRightRearWheelHolder;

    /// <summary>
    /// Local coordinates written to the left rear wheel holder along the swingarmDirection axis,
    /// for stock and for each extension level.
    /// </summary>
    public float swingarmStockPos;
    public float swingarmLevel1Pos;
    public float swingarmLevel2Pos;
    public float swingarmLevel3Pos;

	/// <summary>
	/// Compared case-insensitively against "Z" and "Y"; any other value leaves the left holder's
	/// coordinates as they were.
	/// </summary>
	public string swingarmDirection="Z";


    /// <summary>
    /// swingArmSet only gates this method; the objects moved are the two rear wheel holders. With
    /// several extensions installed the 8in one wins, then 12in, then 18in. A null vehicle gets the
    /// stock position.
    /// </summary>
    public void SetupSwingarmPosition(Vehicle vehicle) {
        if (swingArmSet != null) {
            Vector3 tempLeftArm = unityCarLeftRearWheelHolder.transform.localPosition;

            if (swingarmDirection.ToUpper() == "Z") {

                if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("8in Ext. Swingarm").id)) {
                    tempLeftArm.z = swingarmLevel1Pos;
                } else if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("12in Ext. Swingarm").id)) {
                    tempLeftArm.z = swingarmLevel2Pos;
                } else if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("18in Ext. Swingarm").id)) {
                    tempLeftArm.z = swingarmLevel3Pos;
                } else {
                    tempLeftArm.z = swingarmStockPos;
                }

            } else if (swingarmDirection.ToUpper() == "Y") {

                if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("8in Ext. Swingarm").id)) {
                    tempLeftArm.y = swingarmLevel1Pos;
                } else if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("12in Ext. Swingarm").id)) {
                    tempLeftArm.y = swingarmLevel2Pos;
                } else if (vehicle != null && vehicle.HasModificationInstalled(Modification.GetByName("18in Ext. Swingarm").id)) {
                    tempLeftArm.y = swingarmLevel3Pos;
                } else {
                    tempLeftArm.y = swingarmStockPos;
                }
            }

            unityCarLeftRearWheelHolder.transform.localPosition = tempLeftArm;

            // The right holder copies the left holder's new y and z but keeps its own x, so both
            // sides end at the same y and z.
            Vector3 tempRightArm;
            tempRightArm = new Vector3();

            tempRightArm.y = tempLeftArm.y;

            tempRightArm.z = tempLeftArm.z;

            tempRightArm.x = unityCarRightRearWheelHolder.transform.localPosition.x;
            unityCarRightRearWheelHolder.transform.localPosition = tempRightArm;

        } else {
            Debug.Log("SWINGARMSET IS NULL");
        }
    }

    public GameObject NOSBottle;

    /// <summary>
    /// Shows the bottle when any of the four nitrous modifications is installed and hides it
    /// otherwise, including for a null vehicle.
    /// </summary>
    public void SetupNOS(Vehicle vehicle) {
        if (NOSBottle != null) {
            if (vehicle != null && (vehicle.HasModificationInstalled(Modification.GetByName("100 Shot Nitrous").id) ||
                                    vehicle.HasModificationInstalled(Modification.GetByName("150 Shot Nitrous").id) ||
                                     vehicle.HasModificationInstalled(Modification.GetByName("Two Stage Nitrous").id) ||
                                     vehicle.HasModificationInstalled(Modification.GetByName("Three Stage Nitrous").id)
                                     )) {
                                     NOSBottle.SetActive(true);
            } else {
                NOSBottle.SetActive(false);
            }
        } else {
            Debug.Log("NOSBottle is null");
        }


    }

    /// <summary>
    /// Toggles the bottle without checking modifications; unlike SetupNOS it requires NOSBottle to
    /// be assigned.
    /// </summary>
    public void ShowNOS(bool show) {
        NOSBottle.SetActive(show);
    }

    // riders material differs based on vehicle
    public void ChangeRiderMaterial(Vehicle vehicle) {

        SkinnedMeshRenderer riderRenderer = rider;

        Material newRiderMaterial = Resources.Load(vehicle.riderMaterial, typeof(Material)) as Material;

        Debug.Log("ChangeRiderMaterial to " + newRiderMaterial.name);
        Material[] tempMaterials = new Material[riderRenderer.materials.Length];
        riderRenderer.materials.CopyTo(tempMaterials, 0);
        tempMaterials[0] = newRiderMaterial;

        riderRenderer.materials = tempMaterials;

    }

    public void ChangeRiderMaterial(string materialName) {

        SkinnedMeshRenderer riderRenderer = rider;
        Debug.Log("Changing rider material to: " + materialName);
        Material newRiderMaterial = Resources.Load(materialName, typeof(Material)) as Material;

        Debug.Log("ChangeRiderMaterial to " + newRiderMaterial.name);
        Material[] tempMaterials = new Material[riderRenderer.materials.Length];
        riderRenderer.materials.CopyTo(tempMaterials, 0);
        tempMaterials[0] = newRiderMaterial;

        riderRenderer.materials = tempMaterials;

    }

    /// <summary>
    /// Static form that works on any SkinnedMeshRenderer, so callers need no ApplyVehicleStyle
    /// instance; it replaces slot 0 the same way.
    /// </summary>
    public static void ChangeRiderMaterial(SkinnedMeshRenderer riderMesh, string materialName) {

        Material newRiderMaterial = Resources.Load(materialName, typeof(Material)) as Material;

        Debug.Log("static void ChangeRiderMaterial to " + newRiderMaterial.name);
        Material[] tempMaterials = new Material[riderMesh.materials.Length];
        riderMesh.materials.CopyTo(tempMaterials, 0);
        tempMaterials[0] = newRiderMaterial;

        riderMesh.materials = tempMaterials;
    }
}
