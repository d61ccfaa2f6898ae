/// <summary>
/// Adds a remaining-card count to BasePlayer, passing every constructor argument straight to the
/// base. numCardLeft starts at 0 because the constructor does not set it.
/// </summary>
public class TienlenPlayer : BasePlayer
{
	// tienlen

	public int numCardLeft;

	public TienlenPlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel) :
		base(usn, screenName, serverPos, balance, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
}
