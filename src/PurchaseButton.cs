/*
 * Button handler that asks UnibillProxy to purchase the configured itemID.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {

	public string itemID;

	public void Purchase () 
	{
		UnibillProxy.Instance.PurchaseItem(itemID);
	}
	
}
