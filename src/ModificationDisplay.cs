using UnityEngine;

/// <summary>
/// One upgrade card: cost, stat bars before and after, and buy, install or installed state for the
/// current vehicle.
/// </summary>
public class ModificationDisplay : MonoBehaviour, IListItem {
	
	public UILabel name;
	public UILabel cashCost;
	public UILabel goldCost;
	
	public UITexture texture;
	
	public UISlider power;
	public UISlider newPower;
	public UILabel powerAddition;
	
	public UISlider grip;
	public UISlider newGrip;
	public UILabel gripAddition;
	
	public UISlider weight;
	public UISlider newWeight;
	public UILabel weightRemoval;
	
	public UISlider strength;
	public UISlider newStrength;
	public UILabel strengthAddition;
	
	public GameObject installedLabel;
	
	public GameObject buyNowButton;
	
	public GameObject installNowButton;
	
	public GameObject goldCoins;
	
	public GameObject orLabel;

	public GameObject addGold;

	public GameObject membersOnly;
	public GameObject goldOnly;

	
	public Modification modification;
	
	public void Start()
	{
	}
	
	public void SetData(object dataObject)
	{
		if(dataObject is Modification)
		{
			SetModification((Modification)dataObject);
		}
	}
	
	public void IsActive()
	{
		
	}
	
	public void SetModification(Modification modification)
	{
		bool blocking = false;
		
		// Installed status is queried only for owned modifications; unowned ones count as not
		// installed.
		bool hasModificationAlready = GameState.CurrentVehicle.HasModification(modification.id);
		
		
		bool hasModificationInstalled = (hasModificationAlready) ? 
			GameState.CurrentVehicle.HasModificationInstalled(modification.id) : false;
		
		name.text = modification.name;
		
		//Get cost with discount
		int cost = Utility.MemberDiscount(modification.cost);
		cashCost.text = cost.ToString("$0,0");
		
		goldCost.text = Utility.CashCostToGoldCost(cost).ToString();
		
		//Hide cash only labels
		membersOnly.SetActive(false);
		goldOnly.SetActive(false);
		
		/*
		 * If a modification is in the same group is already installed, 
		 * we need to get those modifications numbers.
		 */ 
		 Modification existingModification = null;
		 // Finds an installed modification in the same group; the NONE group never matches. If
		 // several match, the last one is used.
		 for(int i = 0; i < GameState.CurrentVehicle.modifications.Length; i++)
		 {
		 	if(GameState.CurrentVehicle.modificationStatus[i] == (int)ModificationStatus.INSTALLED &&
		 		Modification.Modifications[GameState.CurrentVehicle.modifications[i]].group == 
		 		modification.group && modification.group != ModificationGroup.NONE)
		 	{
		 		existingModification = Modification.Modifications[GameState.CurrentVehicle.modifications[i]];
		 	}
		 }
		
		//If we can't install because there is a better version 
		if(existingModification != null && existingModification.id > modification.id)
		{
			blocking = true;
		}
		
		//Setup images
		texture.mainTexture = (Texture)Resources.Load(modification.icon);
		
		//Setup current vehicle totals
		float totalPower = GameState.CurrentVehicle.TotalPower;
		float totalGrip = GameState.CurrentVehicle.TotalGrip;
		float totalWeight = GameState.CurrentVehicle.TotalWeight;
		float totalStrength = GameState.CurrentVehicle.TotalStrength;
		
		// Bars are normalised to fixed ranges: power 300–565, grip 2–5, weight 1000–1300, strength
		// 40–80. For example, power 432.5 gives 0.5.
		power.value = (totalPower - GameState.MIN_POWER) / (GameState.MAX_POWER - GameState.MIN_POWER);
		grip.value = (totalGrip - GameState.MIN_GRIP) / (GameState.MAX_GRIP - GameState.MIN_GRIP);
		weight.value = (totalWeight - GameState.MIN_WEIGHT) / (GameState.MAX_WEIGHT - GameState.MIN_WEIGHT);
		strength.value = (totalStrength - GameState.MIN_STRENGTH) / (GameState.MAX_STRENGTH - GameState.MIN_STRENGTH); 
		
		/*
		 * If the purchased modification is already installed,
		 * we don't actually need to do anything.  If this modification
		 * is not installed but has a better modification already installed
		 * it is blocked and shows no gain.
		 */ 
		if(hasModificationInstalled || blocking)
		{
			newPower.value = 0;
			newGrip.value = 0;
			newWeight.value = weight.value; 
			newStrength.value = 0;
			
			powerAddition.text = "+0%";
			gripAddition.text = "+0%";
			weightRemoval.text = "-0%";
			strengthAddition.text = "+0%";
		}
		else
		{
			//Look for modifications that might be replacable 
			if(existingModification != null)
			{
				Debug.Log ("Current grip: " + totalGrip);
				
				// Totals are recomputed without the part being replaced, so the preview shows a
				// swap rather than a stacked gain.
				totalPower = GameState.CurrentVehicle.TotalPowerExcluded(existingModification.id);
				totalGrip = GameState.CurrentVehicle.TotalGripExcluded(existingModification.id);
				totalWeight = GameState.CurrentVehicle.TotalWeightExcluded(existingModification.id);
				totalStrength = GameState.CurrentVehicle.TotalStrengthExcluded(existingModification.id);
				
				Debug.Log ("Current grip: " + totalGrip);
			}
						
			//Setup primary bar 
			float newVal = ((totalPower + (totalPower * (modification.power / 100f)) - GameState.MIN_POWER) / (GameState.MAX_POWER - GameState.MIN_POWER));
			newPower.value = newVal;
			powerAddition.text = "+" + Mathf.RoundToInt(modification.power).ToString() + "%";
			
			newVal = ((totalGrip + (totalGrip * (modification.grip / 100f)) - GameState.MIN_GRIP) / (GameState.MAX_GRIP - GameState.MIN_GRIP));
			newGrip.value = newVal;
			gripAddition.text = "+" + Mathf.RoundToInt(modification.grip).ToString() + "%";
			
			// Weight is the one stat where the modification percentage is subtracted; a 10% cut on
			// 1200 gives 1080, or 0.267 on the bar.
			newVal = ((totalWeight - (totalWeight * (modification.weight / 100f)) - GameState.MIN_WEIGHT) / (GameState.MAX_WEIGHT - GameState.MIN_WEIGHT));
			newWeight.value = newVal;
			weightRemoval.text = "-" + Mathf.RoundToInt(modification.weight).ToString() + "%";
				
			newVal = ((totalStrength + (totalStrength * (modification.strength / 100f)) - GameState.MIN_STRENGTH) / (GameState.MAX_STRENGTH - GameState.MIN_STRENGTH));
			newStrength.value = newVal;
			strengthAddition.text = "+" + Mathf.RoundToInt(modification.strength).ToString() + "%";
		}
		
		//If we already have the modification along with its information
		if(GameState.CurrentVehicle != null && hasModificationAlready)
		{
			//Hide the cost information
			cashCost.gameObject.SetActive(false);
			goldCost.gameObject.SetActive(false);
			goldCoins.SetActive(false);
			orLabel.SetActive(false);
			addGold.SetActive(false);
			
			//Hide the members only /gold only labels
			membersOnly.SetActive(false);
			goldOnly.SetActive(false);
			
			if(hasModificationInstalled)
			{
				buyNowButton.SetActive(false);
				installNowButton.SetActive(false);
				installedLabel.SetActive(true);
			}
			else
			{
				buyNowButton.SetActive(false);
				installNowButton.SetActive(true);
				installedLabel.SetActive(false);
			}
		}
		else
		{
			cashCost.gameObject.SetActive(true);
			goldCost.gameObject.SetActive(true);
			goldCoins.SetActive(true);
			orLabel.SetActive(true);
			addGold.SetActive(true);
			buyNowButton.SetActive(true);
			installNowButton.SetActive(false);
			installedLabel.SetActive(false);		
			
			//Appearance items should always be gold-only
			if(modification.type == ModificationType.APPEARANCE)
			{
				cashCost.gameObject.SetActive(false);
				
				orLabel.SetActive(false);
				
				membersOnly.SetActive(false);
				
				goldOnly.SetActive(true);
				
				if(GameState.isIOS)
				{
					cashCost.text = string.Empty;
					
					membersOnly.SetActive(false);
					orLabel.SetActive(false);
					
					goldOnly.GetComponent<UILabel>().text = "This is a premium item - you must use gold to purchase!";
					
					goldOnly.SetActive(true);
					
				}
			}
		}
		
		//Store and update
		this.modification = modification;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnBuyNow()
	{
		//Get purchase status
		PurchaseStatus status = Purchase.Item(Utility.MemberDiscount(modification.cost), (modification.type == ModificationType.APPEARANCE));
		
		//Install the item if purchase was successful
		if(status == PurchaseStatus.COMPLETE)
		{
			/*
			 * Should be safe to uninstall the group so 
			 * a new item will be installed rather than 
			 * having an old installed.
			 */ 
			if(modification.group != ModificationGroup.NONE)
			{
				// Clears other installed parts in the group first, so only the new one ends up
				// installed.
				GameState.CurrentVehicle.UninstallGroup(modification.group);
			}
			
			//Add and install
			if(GameState.CurrentVehicle != null)
			{
				GameState.CurrentVehicle.AddModification(modification.id, true);
			}
			
			//Recalculate the total
			SetModification(modification);
			
			//Update the list
			UpgradeListHandler.Instance.ApplyFilter(modification.type, true);
		}
		else if (status == PurchaseStatus.INSUFFICIENT_FUNDS)
		{
			// On a failed purchase, opens the gold store flagged for a gold-only item where that
			// applies.
			UIController.Instance.BuyGold(true, (modification.type == ModificationType.APPEARANCE));
		}
	}
	
	public void OnBuyGold()
	{
		UIController.Instance.BuyGold();
	}
	
	public void OnInstallNow()
	{
		/*
		 * Should be safe to uninstall the group so 
		 * a new item will be installed rather than 
		 * having an old installed.
		 */ 
		if(modification.group != ModificationGroup.NONE)
		{
			GameState.CurrentVehicle.UninstallGroup(modification.group);
		}
		
		//Add and install
		if(GameState.CurrentVehicle != null)
		{
			GameState.CurrentVehicle.InstallModification(modification.id);
		}
		
		//Update the list
		UpgradeListHandler.Instance.ApplyFilter(modification.type, true);
		
		//Recalculate the total
		SetModification(modification);
	}
	
	public void OnUninstallNow()
	{

		//Remove and Uninstall
		if(GameState.CurrentVehicle != null)
		{
			GameState.CurrentVehicle.RemoveModification(modification.id);
		}
		
		//Recalculate the total
		SetModification(modification);
	}
}
