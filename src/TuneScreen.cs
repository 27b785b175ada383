/*
 * Runs the tuning screen: it binds sliders and sprocket selectors to the current vehicle's
 * TuneTable and can save, load, reset or buy a tune. It also gates three adjustable parts behind
 * purchasable modifications. On enable it looks up those modifications by name, shows a block over
 * each one the vehicle has not installed, and prices the bought tune. Purchases go through
 * Purchase.Item: a completed one changes the vehicle and then hides the block or reloads the tune,
 * and a shortage opens the gold prompt.
 */
using UnityEngine;

public class TuneScreen : ScreenController
{
	public static TuneScreen Instance;
	public GameObject[] screens;
	public TuningSlider firstRatio;
	public TuningSlider secondRatio;
	public TuningSlider thirdRatio;
	public TuningSlider fourthRatio;
	public TuningSlider fifthRatio;
	public TuningSlider sixthRatio;
	public TuningSlider rearRatio;
	public TuningSlider launchRPM;
	public TuningSlider revLimiter;
	public TuningSlider wheelieBarHeight;
	public TuningSlider tirePSI;
	public SprocketSelector frontSprocket;
	public SprocketSelector rearSprocket;
	public TuningSlider rearRebound;
	public TuningSlider rearCompression;
	public TuningSlider rearTravel;
	public TuningSlider rearStiffness;
	public TuningSlider shiftLight;
	public UILabel clearTuneLabel;
	/// <summary>
	/// Set by the first ClearTune tap and cleared by the second, which makes resetting the tune a
	/// two-tap action.
	/// </summary>
	public bool reallyClearTune;
	public UILabel customeTuneCashCost;
	public UILabel customeTuneGoldCost;
	public GameObject transmissionBlock;
	public GameObject suspensionBlock;
	public GameObject launchBlock;
	public GameObject mechanicBlock;

	/// <summary>
	/// Looked up by name in OnEnable; ApplyMechanicBlock and the Buy methods read their ids, so
	/// OnEnable must run first.
	/// </summary>
	Modification transmissionModification;
	Modification suspensionModification;
	Modification launchModification;

	void OnEnable ()
	{
		Instance = this;
		ShowScreen ("Drivetrain");
				
		transmissionModification = Modification.GetByName ("Adjustable Transmission");
		suspensionModification = Modification.GetByName ("Adjustable Suspension");
		launchModification = Modification.GetByName ("Adjustable Computer");

		ApplyBlock (transmissionModification, transmissionBlock);
		ApplyBlock (suspensionModification, suspensionBlock);
		ApplyBlock (launchModification, launchBlock);

		// The bought tune costs 5000 after member discount, shown in cash and converted to gold;
		// BuyTune charges the same discounted amount.
		customeTuneCashCost.text = Utility.MemberDiscount (5000).ToString ("$0,0");
		customeTuneGoldCost.text = Utility.CashCostToGoldCost (Utility.MemberDiscount (5000)).ToString ();

	}

	public void ApplyMechanicBlock ()
	{
		// Uses HasModification, while ApplyBlock uses HasModificationInstalled; the mechanic block
		// is hidden only when the vehicle has all three modifications.
		if (GameState.CurrentVehicle.HasModification (transmissionModification.id) && GameState.CurrentVehicle.HasModification (suspensionModification.id) && GameState.CurrentVehicle.HasModification (launchModification.id)) {
			mechanicBlock.SetActive (false);
		} else {
			mechanicBlock.SetActive (true);
		}
	}

	void OnStart ()
	{

	}

	public void ApplyBlock (Modification modification, GameObject block)
	{
		// An installed modification unlocks its controls by hiding the block over them.
		if (GameState.CurrentVehicle.HasModificationInstalled (modification.id)) {
			block.SetActive (false);
		} else {
			block.SetActive (true);

		}
	}

	public void BuyModification (Modification modification, GameObject block)
	{
		
		// Statuses other than COMPLETE and INSUFFICIENT_FUNDS change nothing here.
		PurchaseStatus purchaseStatus = Purchase.Item (modification.cost);

		if (purchaseStatus == PurchaseStatus.COMPLETE) {
			if (GameState.CurrentVehicle != null) {
				// The modification is added only when a current vehicle exists; the block is
				// hidden either way.
				GameState.CurrentVehicle.AddModification (modification.id, true);
			}
			block.SetActive (false);
		
		} else if (purchaseStatus == PurchaseStatus.INSUFFICIENT_FUNDS)
			UIController.Instance.BuyGold ();
	}

	public void BuyTransmission ()
	{
		BuyModification (transmissionModification, transmissionBlock);
	}

	public void BuySuspension ()
	{
		BuyModification (suspensionModification, suspensionBlock);
	}


	public void BuyLaunch ()
	{
		BuyModification (launchModification, launchBlock);
	}

	public void LoadTune ()
	{
		GameState.CurrentVehicle.LoadUserData ();
		TuneTable tune = GameState.CurrentVehicle.tune;
				
		firstRatio.Value = tune.firstRatio;
		secondRatio.Value = tune.secondRatio;
		thirdRatio.Value = tune.thirdRatio;
		fourthRatio.Value = tune.fourthRatio;
		fifthRatio.Value = tune.fifthRatio;
		sixthRatio.Value = tune.sixthRatio;
		rearRatio.Value = tune.rearRatio;

		// Sprocket values go through SetValue, which skips the selectors' MinTeeth and MaxTeeth
		// bounds.
		frontSprocket.SetValue (tune.frontSprocket);
		rearSprocket.SetValue (tune.rearSprocket);

		launchRPM.Value = tune.launchRPM;
		revLimiter.Value = tune.maxRPM;
		tirePSI.Value = tune.tirePSI;
		rearRebound.Value = tune.rearRebound;
		rearCompression.Value = tune.rearCompression;
		rearTravel.Value = tune.rearTravel;
		rearStiffness.Value = tune.rearStiffness;
		shiftLight.Value = tune.shiftLight;
		wheelieBarHeight.Value = tune.wheelieBarHeight;
	}

	public override void ShowScreen (string screenName)
	{
		foreach (GameObject screen in screens) {
			// Help refreshes the mechanic block before screens switch; the check sits inside the
			// loop, so it repeats once per screen.
			if (screenName == "Help") {
				ApplyMechanicBlock ();
			}

			if (screen.name == screenName)
				screen.SetActive (true);
			else
				screen.SetActive (false);
			
		}
	}

	public void BuyTune ()
	{

		PurchaseStatus purchaseStatus = Purchase.Item (Utility.MemberDiscount (5000));

		if (purchaseStatus == PurchaseStatus.COMPLETE) {
			Debug.Log ("Getting tune for power level: " + GameState.CurrentVehicle.TotalPower);
			// A new tune is taken from TuneTable for the vehicle's total power, saved, then pushed
			// into the controls by LoadTune.
			GameState.CurrentVehicle.tune = TuneTable.GetTune (GameState.CurrentVehicle.TotalPower);
			GameState.CurrentVehicle.Save ();
			LoadTune ();
			UIController.Instance.PopMessage ("Tune has been applied. Good luck!");
		} else if (purchaseStatus == PurchaseStatus.INSUFFICIENT_FUNDS)
			UIController.Instance.BuyGold (true);
		else
			UIController.Instance.PopMessage ("There was an error :(");


	}

	public void ClearTune ()
	{
		if (reallyClearTune) {
			// Second tap: a default TuneTable replaces the tune, is saved and reloaded into the
			// controls, and the confirmation flag resets.
			TuneTable tunetable = new TuneTable ();
			tunetable.LoadDefaults ();
			GameState.CurrentVehicle.tune = tunetable;
			GameState.CurrentVehicle.Save ();
			LoadTune ();
			reallyClearTune = false;
			clearTuneLabel.text = "Stock Tune";
			UIController.Instance.PopMessage ("Tune reverted to stock!");
		} else {
			UIController.Instance.PopMessage ("Doing this will revert the tune back to stock! After tapping \"OK\" you must tap the clear button again to confirm this is really what you want to do!");
			clearTuneLabel.text = "Tap again to confirm.";
			reallyClearTune = true;
		}
	}
		
	public void SaveTune ()
	{
		TuneTable tune = new TuneTable ();
		tune.firstRatio = firstRatio.Value;
		tune.secondRatio = secondRatio.Value;
		tune.thirdRatio = thirdRatio.Value;
		tune.fourthRatio = fourthRatio.Value;
		tune.fifthRatio = fifthRatio.Value;
		tune.sixthRatio = sixthRatio.Value;

		// The rear ratio comes from the sprockets rather than the slider: rear teeth over front
		// teeth times 2.5, so 40 over 16 gives 6.25. It is written through the slider and read
		// back, so the saved value is clamped to the slider's range.
		rearRatio.Value = ((float)rearSprocket.currentValue / (float)frontSprocket.currentValue) * 2.5f;

		tune.rearRatio = rearRatio.Value;

		tune.frontSprocket = frontSprocket.currentValue;
		tune.rearSprocket = rearSprocket.currentValue;

		Debug.Log ("FrontSprocket: " + frontSprocket.currentValue);
		Debug.Log ("RearSprocket: " + rearSprocket.currentValue);
		Debug.Log ("RearRatio: " + rearRatio.Value);
		// This log divides integers, so 40 over 16 logs 2, unlike the float ratio above.
		Debug.Log ("SprocCalcRatio: " + rearSprocket.currentValue / frontSprocket.currentValue);

		// Launch RPM and shift light are stored as rounded integers; the other values keep the
		// slider floats.
		tune.launchRPM = Mathf.RoundToInt (launchRPM.Value);
		tune.maxRPM = revLimiter.Value;
		tune.tirePSI = tirePSI.Value;
		tune.rearRebound = rearRebound.Value;
		tune.rearCompression = rearCompression.Value;
		tune.rearTravel = rearTravel.Value;
		tune.rearStiffness = rearStiffness.Value;
		tune.shiftLight = Mathf.RoundToInt (shiftLight.Value);
		tune.wheelieBarHeight = wheelieBarHeight.Value;
		GameState.CurrentVehicle.tune = tune;
		GameState.CurrentVehicle.Save ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
