/// <summary>
/// Holds one upgrade part's price, four stat values, category, group and icon name, and builds the
/// fixed catalogue of those parts the first time it is needed. The Modifications getter fills a
/// static array once, giving each entry an id equal to its array slot. Every later access returns
/// that same cached array. GetByName scans this catalogue, so calling it also triggers the build.
/// Type and group are set independently of each other: the intakes are typed EXHAUST but grouped
/// INTAKE, and the swingarms are typed TIRES but grouped CHASSIS, so neither can be inferred from
/// the other.
/// </summary>
public class Modification
{
	/// <summary>
	/// GetByName matches this exactly, so it works as the lookup key; every catalogue name is
	/// distinct, so a match is never ambiguous.
	/// </summary>
	public string name;
	public float power;
	public float grip;
	public float weight;
	public float strength;
	/// <summary>
	/// Whole-number price; catalogue values run from 300 (Driver diet) up to 12000 (the top nitrous
	/// and turbo tiers).
	/// </summary>
	public int cost;
	/// <summary>
	/// Equals the entry's index in Modifications, so Modifications[id] returns this same object.
	/// </summary>
	public int id;
	/// <summary>
	/// Stays NONE unless the ten-argument constructor supplies a group; 19 catalogue entries use
	/// the shorter constructor and keep NONE.
	/// </summary>
	public ModificationGroup group;
	public ModificationType type;
	/// <summary>
	/// Several entries share one icon value (all four tires, both ECU parts), so it cannot identify
	/// a part on its own.
	/// </summary>
	public string icon;

	/// <summary>
	/// Argument order is id, name, cost, then power, grip, weight, strength, which differs from the
	/// field order above; swapping two floats compiles silently, so keep call sites in this order.
	/// </summary>
	public Modification(int id, string name, int cost, float power, float grip, float weight, float strength, ModificationType type, string icon)
	{
		this.id = id;
		this.name = name;
		this.power = power;
		this.grip = grip;
		this.weight = weight;
		this.type = type;
		this.icon = icon;
		this.cost = cost;
		this.strength = strength;
		group = ModificationGroup.NONE;
	}

	/// <summary>
	/// Same as the shorter constructor but stores the given group, which the catalogue uses to put
	/// related tiers, such as the three engine blocks, under one group value.
	/// </summary>
	public Modification(int id, string name, int cost, float power, float grip, float weight, float strength, ModificationType type, string icon, ModificationGroup group)
	{
		this.id = id;
		this.name = name;
		this.power = power;
		this.grip = grip;
		this.weight = weight;
		this.type = type;
		this.icon = icon;
		this.cost = cost;
		this.strength = strength;
		this.group = group;
	}

	/// <summary>
	/// Null until the Modifications getter first runs, then holds the one shared array; elements
	/// are references, so changing a field on any returned Modification changes it for every later
	/// caller.
	/// </summary>
	static Modification[] modifications = null;

	/// <summary>
	/// Walks the catalogue in id order and returns the first entry whose name equals the argument
	/// by case-sensitive ordinal comparison; a name differing only in case, or null, yields null.
	/// For example "Race Slick" returns the entry with id 39.
	/// </summary>
	public static Modification GetByName(string name)
	{
		foreach (Modification m in Modifications)
		{
			if (m.name == name)
			{
				return m;
			}
		}
		return null;
	}

	public static Modification[] Modifications
	{
		get
		{
			// The early return keeps the catalogue built exactly once, so ids and object
			// identities stay stable across calls.
			if (modifications != null) return modifications;
			// x is both the next free slot and the next id: C# evaluates the index
			// modifications[x] before the argument x++, so each entry's id equals its slot, and x
			// then moves on.
			int x = 0;

			// The length must equal the entry count: a 65th entry would throw
			// IndexOutOfRangeException on first access, and fewer entries would leave null slots
			// that GetByName reads.
			modifications = new Modification[64];
			modifications[x] = new Modification(x++, "Stroked Stock Block", 1500, 2, 0, 0, 5, ModificationType.ENGINE, "BilletBlock", ModificationGroup.BLOCK);
			modifications[x] = new Modification(x++, "Aluminum Race Block", 3000, 3, 0, 0, 10, ModificationType.ENGINE, "BilletBlock", ModificationGroup.BLOCK);
			// Worked example: the third entry lands in slot 2 with id 2, cost 6000, power 5 and
			// strength 20, in group BLOCK.
			modifications[x] = new Modification(x++, "Billet Race Block", 6000, 5, 0, 0, 20, ModificationType.ENGINE, "BilletBlock", ModificationGroup.BLOCK);
			modifications[x] = new Modification(x++, "Ported Intake", 500, 1, 0, 0, 0, ModificationType.EXHAUST, "hiflowintake", ModificationGroup.INTAKE);
			modifications[x] = new Modification(x++, "Performance Intake", 1000, 2, 0, 0, 0, ModificationType.EXHAUST, "hiflowintake", ModificationGroup.INTAKE);
			modifications[x] = new Modification(x++, "Race Tuned Intake", 3000, 3, 0, 0, 0, ModificationType.EXHAUST, "intake", ModificationGroup.INTAKE);
			modifications[x] = new Modification(x++, "Street Ported Heads", 1200, 1, 0, 0, 5, ModificationType.ENGINE, "Head", ModificationGroup.HEAD);
			modifications[x] = new Modification(x++, "Race Ported Heads", 3000, 2, 0, 0, 10, ModificationType.ENGINE, "Head", ModificationGroup.HEAD);
			modifications[x] = new Modification(x++, "Billet Heads", 6000, 2.5f, 0, 0, 15, ModificationType.ENGINE, "Head", ModificationGroup.HEAD);
			modifications[x] = new Modification(x++, "Custom Race Heads", 8000, 3, 0, 0, 20, ModificationType.ENGINE, "Head", ModificationGroup.HEAD);
			modifications[x] = new Modification(x++, "Tuned Valvetrain", 1000, 1, 0, 0, 5, ModificationType.ENGINE, "ValveTrainGreen", ModificationGroup.VALVETRAIN);
			modifications[x] = new Modification(x++, "Lightweight Valvetrain", 1500, 1.5f, 0, 1, 10, ModificationType.ENGINE, "ValveTrainBlue", ModificationGroup.VALVETRAIN);
			modifications[x] = new Modification(x++, "Race Valvetrain", 2000, 2, 0, 2, 15, ModificationType.ENGINE, "ValveTrainCopper", ModificationGroup.VALVETRAIN);
			modifications[x] = new Modification(x++, "Street Grind Cam", 1000, 1, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);
			modifications[x] = new Modification(x++, "Race Grind Cam", 1500, 2, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);
			modifications[x] = new Modification(x++, "Custom Grind Cam", 2000, 3, 0, 0, 0, ModificationType.ENGINE, "Cam", ModificationGroup.CAM);
			// Built with the nine-argument constructor, so its group is NONE.
			modifications[x] = new Modification(x++, "Electric Water Pump", 500, 1, 0, 0, 0, ModificationType.ENGINE, "WaterPump");
			modifications[x] = new Modification(x++, "Shorty Headers", 600, 0.5f, 0, 0, 0, ModificationType.EXHAUST, "ShortyBikeHeader", ModificationGroup.HEADERS);
			modifications[x] = new Modification(x++, "Equal Length Headers", 950, 1, 0, 0, 0, ModificationType.EXHAUST, "EqualLengthBike", ModificationGroup.HEADERS);
			modifications[x] = new Modification(x++, "Long Tube Headers", 1500, 1.75f, 0, 0, 0, ModificationType.EXHAUST, "bikeheader", ModificationGroup.HEADERS);
			modifications[x] = new Modification(x++, "Custom Tuned Headers", 2500, 2, 0, 0, 0, ModificationType.EXHAUST, "bikeheader", ModificationGroup.HEADERS);
			modifications[x] = new Modification(x++, "Tuned mid-pipe", 1500, 3, 0, 0, 0, ModificationType.EXHAUST, "MidPipe");
			modifications[x] = new Modification(x++, "100 Shot Nitrous", 3500, 8, 0, 0, 0, ModificationType.FORCEDINDUCTION, "NosBottle", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "150 Shot Nitrous", 5000, 11, 0, 0, 0, ModificationType.FORCEDINDUCTION, "NosBottle", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Two Stage Nitrous", 7500, 16, 0, 0, 0, ModificationType.FORCEDINDUCTION, "NosBottle", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Three Stage Nitrous", 12000, 20, 0, 0, 0, ModificationType.FORCEDINDUCTION, "NosBottle", ModificationGroup.POWERADDER);
			// The turbo stages match the nitrous tiers one for one in cost and power (3500/8,
			// 5000/11, 7500/16, 12000/20).
			modifications[x] = new Modification(x++, "Stage 1 Turbo", 3500, 8, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Stage 2 Turbo", 5000, 11, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Stage 3 Turbo", 7500, 16, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Stage 4 Turbo", 12000, 20, 0, 0, 0, ModificationType.FORCEDINDUCTION, "Turbo", ModificationGroup.POWERADDER);
			modifications[x] = new Modification(x++, "Composite Brakes", 350, 0, 0, 1, 0, ModificationType.CHASSIS, "BrakeRotor");
			modifications[x] = new Modification(x++, "Ceramic Bearings", 350, 0, 0, 1, 0, ModificationType.CHASSIS, "Bearing");
			modifications[x] = new Modification(x++, "Titanium Bolts", 700, 0, 0, 1, 0, ModificationType.CHASSIS, "bolt");
			modifications[x] = new Modification(x++, "Lightweight Wheels", 1500, 0, 0, 1, 0, ModificationType.CHASSIS, "WeightReduction");
			modifications[x] = new Modification(x++, "Lightweight Battery", 350, 0, 0, 1, 0, ModificationType.CHASSIS, "Battery");
			modifications[x] = new Modification(x++, "Driver diet", 300, 0, 0, 1, 0, ModificationType.CHASSIS, "Diet");
			modifications[x] = new Modification(x++, "Supersport", 1000, 0, 20, 0, 0, ModificationType.TIRES, "Slick", ModificationGroup.TIRES);
			modifications[x] = new Modification(x++, "Ultra", 1500, 0, 30, 0, 0, ModificationType.TIRES, "Slick", ModificationGroup.TIRES);
			modifications[x] = new Modification(x++, "Drag Radial", 2000, 0, 40, 0, 0, ModificationType.TIRES, "Slick", ModificationGroup.TIRES);
			modifications[x] = new Modification(x++, "Race Slick", 5000, 0, 50, 0, 0, ModificationType.TIRES, "Slick", ModificationGroup.TIRES);
			modifications[x] = new Modification(x++, "Lowering Links", 800, 0, 5, 0, 0, ModificationType.TIRES, "LoweringLinks");
			modifications[x] = new Modification(x++, "Fork Lockouts", 800, 0, 5, 0, 0, ModificationType.TIRES, "Forks");
			modifications[x] = new Modification(x++, "Heavy Front Axle", 500, 0, 2, 0, 0, ModificationType.TIRES, "FrontWheel");
			modifications[x] = new Modification(x++, "8in Ext. Swingarm", 1500, 0, 10, 0, 0, ModificationType.TIRES, "Swingarm", ModificationGroup.CHASSIS);
			modifications[x] = new Modification(x++, "12in Ext. Swingarm", 2500, 0, 40, 0, 0, ModificationType.TIRES, "Swingarm", ModificationGroup.CHASSIS);
			modifications[x] = new Modification(x++, "18in Ext. Swingarm", 4500, 0, 20, 0, 0, ModificationType.TIRES, "Swingarm", ModificationGroup.CHASSIS);
			modifications[x] = new Modification(x++, "Wheelie Bar", 2000, 0, 0, 0, 0, ModificationType.TIRES, "WheelieBar");
			modifications[x] = new Modification(x++, "High Performance Ignition", 1000, 1, 0, 0, 0, ModificationType.DRIVELINE, "ECU");
			modifications[x] = new Modification(x++, "Adjustable Suspension", 1500, 0, 0, 0, 0, ModificationType.DRIVELINE, "CoilOver");
			modifications[x] = new Modification(x++, "Adjustable Computer", 2000, 0, 0, 0, 0, ModificationType.DRIVELINE, "ECU");
			modifications[x] = new Modification(x++, "Adjustable Transmission", 5000, 0, 0, 0, 0, ModificationType.DRIVELINE, "Gears");
			// The only entry that sets both grip and weight.
			modifications[x] = new Modification(x++, "Chromoly Lightweight Frame", 8000, 0, 20, 10, 0, ModificationType.CHASSIS, "WeightReduction");
			// Appearance entries carry zero in all four stats and differ only in cost, group and
			// icon.
			modifications[x] = new Modification(x++, "Black Wheels", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "blackwheel_trans", ModificationGroup.WHEELSTYLE);
			modifications[x] = new Modification(x++, "Chrome Wheels", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "chromewheel_tran", ModificationGroup.WHEELSTYLE);
			modifications[x] = new Modification(x++, "Chrome Swingarm", 4000, 0, 0, 0, 0, ModificationType.APPEARANCE, "Swingarm", ModificationGroup.SWINGARMSTYLE);
			modifications[x] = new Modification(x++, "Custom Paint Selector", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "PaintShop");
			modifications[x] = new Modification(x++, "Rider Color Options", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "PaintShop");
			modifications[x] = new Modification(x++, "Wheel 1", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "02WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 2", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "03WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 3", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "04WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 4", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "05WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 5", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "06WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 6", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "07WheelPicpng", ModificationGroup.WHEELS);
			modifications[x] = new Modification(x++, "Wheel 7", 3000, 0, 0, 0, 0, ModificationType.APPEARANCE, "08WheelPicpng", ModificationGroup.WHEELS);

			// Logs x, which is 64 once every slot is filled, matching the array length.
			UnityEngine.Debug.Log("Mod Count: " + x);

			return modifications;
		}
	}
}
