using System.Collections.Generic;

/// <summary>
/// Adds the stake, the cards already shown and the private bet with the banker to the shared
/// player data.
/// </summary>
public class BacayPlayer : BasePlayer
{
	// bacay, bacaychuong

	public long blind;

	public List<int> lstShowCardId = new List<int>();

	/// <summary>
	/// Private bet with the banker: -1 none, 0 asked, 1 agreed.
	/// </summary>
	public int pbStatus = -1;

	public long pbBlind;

	public BacayPlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel) :
		base(usn, screenName, serverPos, balance, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
}
