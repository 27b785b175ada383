// Stand-in for Unibill's PurchaseEvent: the news that a product was bought.
public class PurchaseEvent
{
	readonly PurchasableItem purchasedItem;

	public PurchaseEvent(PurchasableItem item)
	{
		purchasedItem = item;
	}

	public PurchasableItem PurchasedItem
	{
		get { return purchasedItem; }
	}
}
