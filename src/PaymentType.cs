/// <summary>
/// Tells which of the two currencies, cash or gold, is paid.
/// </summary>
public enum PaymentType
{
	CASH,
	GOLD
}
