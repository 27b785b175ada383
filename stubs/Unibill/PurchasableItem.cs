// Stand-in for Unibill's PurchasableItem: a store product, known here only by its id.
public class PurchasableItem
{
	readonly string id;

	public PurchasableItem(string id)
	{
		this.id = id;
	}

	public string Id
	{
		get { return id; }
	}
}
