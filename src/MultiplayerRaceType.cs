/// <summary>
/// Online race kinds. Sent over the network as its number, so the order is fixed.
/// </summary>
public enum MultiplayerRaceType
{
	GRUDGE,
	BRACKET,
	HEADS_UP,
	INDEX990,
	INDEX690,
	SUPPORTER,
	NEWBIE
}
