// Stand-in for Unibill's Unibiller: a store that never takes money. It starts at once, answers every
// purchase as failed (unpaid) and restores nothing; only a test can complete a purchase.
using System;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseFailed;
	// This store never cancels a purchase, so this event is only subscribed to, never raised.
	static Action<PurchasableItem> cancelled;

	public static event Action<PurchasableItem> onPurchaseCancelled
	{
		add { cancelled += value; }
		remove { cancelled -= value; }
	}

	static readonly string[] errors = new string[0];

	static Unibiller()
	{
		// Each fresh engine starts with no subscribers.
		Engine.Resetting += ClearSubscribers;
	}

	static void ClearSubscribers()
	{
		onBillerReady = null;
		onPurchaseCompleteEvent = null;
		onPurchaseFailed = null;
		cancelled = null;
	}

	public static string[] Errors
	{
		get { return errors; }
	}

	public static void Initialise()
	{
		Debug.Log("Unibill: biller ready");
		if (onBillerReady != null)
		{
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	// No money is taken here, so every purchase is answered as failed.
	public static void initiatePurchase(string id)
	{
		Debug.Log("Unibill: purchase of " + id + " requested; unpaid, reported as failed");
		if (onPurchaseFailed != null)
		{
			onPurchaseFailed(new PurchasableItem(id));
		}
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore transactions requested; there is nothing to restore");
	}

	// Test only: only a test's own call may complete a purchase. No start, setting or command of the
	// host calls this method.
	public static void CompletePurchaseForTest(string id)
	{
		if (onPurchaseCompleteEvent != null)
		{
			onPurchaseCompleteEvent(new PurchaseEvent(new PurchasableItem(id)));
		}
	}
}
