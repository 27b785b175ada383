/// <summary>
/// Names the three ad networks an ad can come from.
/// </summary>
public enum AdProvider
{
	Admob,
	Amazon,
	Unity
}
