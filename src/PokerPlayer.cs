using System.Collections.Generic;

/// <summary>
/// Adds the chips on the table, the current street bet and the cards to the shared player data.
/// </summary>
public class PokerPlayer : BasePlayer
{
	// poker, xito, catte

	public long pokerMoney;

	public long currentBlind;

	public int pokerStatus;

	public string desc;

	/// <summary>
	/// Catte: the card put on the stack, or -1.
	/// </summary>
	public int cardStack = -1;

	public List<int> arrCard = new List<int>();

	public PokerPlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel) :
		base(usn, screenName, serverPos, balance, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
}
