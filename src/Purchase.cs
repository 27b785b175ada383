/*
 * Maps store product ids to int triples and charges in-game prices in cash or gold. Item(cashCost,
 * membersOnly) chooses the currency: cash when the player has enough and the item is open to them,
 * otherwise gold converted through Utility.CashCostToGoldCost. The PaymentType overload then
 * checks that balance again and spends it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Purchase
{
	public static Hashtable PurchasableItems;

	static Purchase () {
		PurchasableItems = new Hashtable();

		// The first value is the gold amount of the pack; the tip entry holds only zeros.
		PurchasableItems["com.rendavo.twisted.100gold"] = new int[] {100, 0, 0};
		PurchasableItems["com.rendavo.twisted.250gold"] = new int[] {250, 0, 0};
		PurchasableItems["com.rendavo.twisted.500gold"] = new int[] {500, 0, 0};
		PurchasableItems["com.rendavo.twisted.750gold"] = new int[] {750, 0, 0};

		PurchasableItems["com.rendavo.twisted.tip"] = new int[] {0, 0, 0};
	}

	public static PurchaseStatus IAP(String id)	{ // Handles an in-app purchase of an item with id
		Debug.Log("IAP Purchase: " + id);

		return PurchaseStatus.COMPLETE;
	}

	public static PurchaseStatus Item(int cashCost, bool membersOnly)
	{
		int goldCost = Utility.CashCostToGoldCost(cashCost);

		if (GameState.Cash >= cashCost)
		{
			if ((!membersOnly) || (membersOnly && GameState.IsMember))
			{
				return Item(cashCost, PaymentType.CASH);
			}
		}

		// This gold fallback has no membership test, so a members-only item still sells for gold
		// when cash is short or the player is not a member.
		if (GameState.Gold >= goldCost)
		{
			return Item(cashCost, PaymentType.GOLD);
		}

		Debug.Log("Couldn't purchase, insufficient funds!");
		return PurchaseStatus.INSUFFICIENT_FUNDS;
	}

	public static PurchaseStatus Item(int cashCost)
	{
		return Item(cashCost, false);
	}

	public static PurchaseStatus Item(int cashCost, PaymentType paymentType)
	{
		int goldCost = Utility.CashCostToGoldCost(cashCost);

		if (paymentType == PaymentType.CASH)
		{
			if (cashCost > GameState.Cash)
			{
				return PurchaseStatus.INSUFFICIENT_FUNDS;
			}
			else
			{
				GameState.SpendCash(cashCost);
				return PurchaseStatus.COMPLETE;
			}
		}
		else if (paymentType == PaymentType.GOLD)
		{
			if (goldCost > GameState.Gold)
			{
				return PurchaseStatus.INSUFFICIENT_FUNDS;
			}
			else
			{
				GameState.SpendGold(goldCost);
				return PurchaseStatus.COMPLETE;
			}
		}

		// Any PaymentType other than CASH or GOLD returns ERROR without spending anything.
		return PurchaseStatus.ERROR;
	}
}
