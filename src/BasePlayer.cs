/// <summary>
/// A player seated at a card table, as the join reply lists them. serverPos is the seat the
/// server gives; clientPos is where the seat is drawn on this screen and is set by the game.
/// </summary>
public class BasePlayer
{
	public string username;

	public string screenName;

	public int serverPos;

	public int clientPos;

	public long balance;

	public bool isPlaying;

	public bool isHost;

	public bool isReady;

	public int gender;

	public string avatarName;

	public int vipLevel;

	public BasePlayer(string usn, string screenName, int serverPos, long balance, 
					bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel)
	{
		this.username = usn;
		this.screenName = screenName;
		this.serverPos = serverPos;
		this.clientPos = serverPos;
		this.balance = balance;
		this.isPlaying = isPlaying;
		this.isHost = isHost;
		this.gender = gender;
		this.avatarName = avatarName;
		this.vipLevel = vipLevel;
	}
}
