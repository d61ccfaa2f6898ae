/// <summary>
/// One line of the Q&amp;A chat: text, time and type (2 = admin, otherwise the player).
/// </summary>
public class HoidapAdmin
{
    public string mContent;
    public string mTime;
    public int mType;

    public HoidapAdmin(string content, string time, int type)
    {
        mContent = content;
        mTime = time;
        mType = type;
    }
}
