/// <summary>
/// Event ids handled by FreeKoinScene. Each value is the event id InputHandler raises for that
/// reply.
/// </summary>
public class MessageId
{
    public const int EVENT_MISSION_NEW_STYLE = 349;
    public const int PRESENT_CHECK_KEY_RESULT = 3504;
    public const int SERVICE_MISSION_ONLINE_5M = 58005;
}
