/// <summary>
/// A mission as the server lists it: three ints and three strings per mission.
/// </summary>
public class Mission
{
    public int id;
    public int status;
    public string action;
    public string msg;

    public Mission(int id, int status, int value, string action, string msg, string title)
    {
        this.id = id;
        this.status = status;
        this.action = action;
        this.msg = msg;
    }
}
