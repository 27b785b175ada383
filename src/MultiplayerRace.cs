/// <summary>
/// Describes a race against another player, adding a race mode, password, host lane, tire text and
/// host-membership flag to the base Race, and supplies a fixed sample list. The constructor copies
/// its arguments onto the inherited fields and seeds calculatedPayout with the wager. TempRaces
/// returns 19 such races that MultiplayerRaceLine.Populate can show, where a payout of 0 is
/// displayed as Friendly.
/// </summary>
public class MultiplayerRace : Race
{
	public MultiplayerRaceType multiplayerRaceType;
	public string password;
	public int hostLane;
	/// <summary>
	/// Free-text tire description; MultiplayerRaceLine shows this instead of the base OpponentTires
	/// for multiplayer races.
	/// </summary>
	public string tires;
	/// <summary>
	/// The constructor never sets this, so it is false unless assigned later; MultiplayerRaceLine
	/// uses it to show or hide the membership icon.
	/// </summary>
	public bool hostedByMember;

	public MultiplayerRace(string opponentName, float opponentDialIn, int payout, string powerAdder, string tires, MultiplayerRaceType multiplayerRaceType, string password, TreeType treeType, int hostLane)
		: base(RaceType.MULTIPLAYER)
	{
		this.opponentName = opponentName;
		this.opponentDialIn = opponentDialIn;
		this.payout = payout;
		// calculatedPayout starts equal to the wager; the constructor does not adjust it.
		this.calculatedPayout = payout;
		this.type = RaceType.MULTIPLAYER;
		this.multiplayerRaceType = multiplayerRaceType;
		this.password = password;
		// The power adder arrives as display text and goes into the inherited opponentPoweradder,
		// which Populate prints before " on " and the tire text.
		this.opponentPoweradder = powerAdder;
		this.treeType = treeType;
		this.hostLane = hostLane;
		this.tires = tires;
	}

	/// <summary>
	/// Builds a new array on every call, unlike the cached Modification catalogue, so changes to
	/// one call's races do not reach the next.
	/// </summary>
	public static MultiplayerRace[] TempRaces()
	{
		// Exactly 19 entries fill the 19 slots: 8 GRUDGE, 8 BRACKET and 3 HEADS_UP, all with a
		// 14.4 dial-in, full tree, empty password and lane 1.
		MultiplayerRace[] races = new MultiplayerRace[19];
		int x = 0;
		races[x++] = new MultiplayerRace("Sam Carter", 14.4f, 1000, "Naturally Aspirated", "ET Streets", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Lee Jordan", 14.4f, 0, "Blown", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Max Porter", 14.4f, 1000, "Turbo", "10.5 Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Dan Keller", 14.4f, 500, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 0, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 0, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.BRACKET, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 0, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.HEADS_UP, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 0, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		races[x++] = new MultiplayerRace("Testing Race", 14.4f, 1000, "Naturally Aspirated", "Full Slicks", MultiplayerRaceType.GRUDGE, string.Empty, TreeType.FULL, 1);
		return races;
	}
}
