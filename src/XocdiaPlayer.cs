/// <summary>
/// Adds per-player fields to BasePlayer and passes every constructor argument straight to the base.
/// datChanLe starts at -1, and the long fields start at 0, because the constructor does not set
/// them.
/// </summary>
public class XocdiaPlayer : BasePlayer
{
	// xocdia
	public long currentPos;

	public long moneyPos1;

	public long moneyPos2;

	public int datChanLe = -1;

	public XocdiaPlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel) :
		base(usn, screenName, serverPos, balance, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
}
