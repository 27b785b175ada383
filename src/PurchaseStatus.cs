/// <summary>
/// Outcome of a purchase: completed, not enough funds, or another failure.
/// </summary>
public enum PurchaseStatus
{
	COMPLETE,
	INSUFFICIENT_FUNDS,
	ERROR
}
