/// <summary>
/// Adds the amount raised ("tố") in the current round to the shared player data.
/// </summary>
public class LiengPlayer : BasePlayer
{
	// lieng, lieng9p

	public long mTo;

	public LiengPlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel) :
		base(usn, screenName, serverPos, balance, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
}
