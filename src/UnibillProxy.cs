/*
 * Bridges the Unibill billing library to the game: subscribes to its events, starts purchases and
 * restores, and turns completed purchases into gold, cash, membership and ad removal while
 * reporting each outcome to the UI controller.
 */
using UnityEngine;
public class UnibillProxy : MonoBehaviour {

	public static UnibillProxy Instance;

	public UnibillProxy ()
	{
		// Set in the constructor, so the most recently created instance wins.
		Instance = this;
	}

	void Start () {
		Unibiller.onBillerReady += HandleonBillerReady;
		Unibiller.onPurchaseCompleteEvent += HandleonPurchaseCompleteEvent;
		Unibiller.onPurchaseFailed += HandleonPurchaseFailed;
		Unibiller.onPurchaseCancelled += HandleonPurchaseCancelled;
		Unibiller.Initialise();
	}

	void HandleonPurchaseCancelled (PurchasableItem obj)
	{
		UIController.Instance.PurchaseCancelled ();
	}

	void HandleonPurchaseFailed (PurchasableItem obj)
	{
		UIController.Instance.PurchaseFailed ();
	}

	public void PurchaseItem (string itemID)
	{
		Debug.Log("Purchasing: " + itemID);
		UIController.Instance.PurchaseStart ();
		Unibiller.initiatePurchase (itemID);
	}

	public void RestorePurchases ()
	{
		Unibiller.restoreTransactions();
	}

	void HandleonPurchaseCompleteEvent (PurchaseEvent obj)
	{
		if (Purchase.PurchasableItems.Contains(obj.PurchasedItem.Id)) {
			// The stored int array holds gold, cash and a membership flag, in that order; any
			// recognised item also turns ads off, and an unknown ID produces no UI callback.
			int[] gain = (int[]) Purchase.PurchasableItems[obj.PurchasedItem.Id];
			GameState.AddGold(gain[0]);
			GameState.AddCash(gain[1]);
			if (gain[2] == 1) GameState.IsMember = true;
			GameState.EnableAds = false;
			UIController.Instance.PurchaseSucceeded ();
		}
	}
	
	void HandleonBillerReady (UnibillState obj)
	{	
		if (obj == UnibillState.CRITICAL_ERROR) Debug.Log("Unibill error: " + Unibiller.Errors);
		else Debug.Log("Unibill is ready!");
	}
}
