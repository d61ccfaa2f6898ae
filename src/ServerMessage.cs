/// <summary>
/// Holds a title and content for a server message. The two-argument constructor leaves isShowForum
/// false.
/// </summary>
public class ServerMessage
{
	public string title;
	public string content;
    public bool isShowForum;

	public ServerMessage(string title, string content)
	{
		this.title = title;
		this.content = content;
	}
    public ServerMessage(string title, string content, bool isForum)
    {
        this.title = title;
        this.content = content;
        isShowForum = isForum;
    }
}
