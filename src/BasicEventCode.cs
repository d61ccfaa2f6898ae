/// <summary>
/// Event ids handled by GameBacay. Each value is the event id InputHandler raises for that reply.
/// </summary>
public class BasicEventCode
{
    public const int EVENT_NOTIFY_JOIN_TABLE = 7;
    public const int EVENT_NOTIFY_KICK_PLAYER_RESULT = 8;
    public const int EVENT_BACAY_NOTIFY_SET_BLIND = 12;
    public const int EVENT_BACAY_NOTIFY_START_GAME = 13;
    public const int EVENT_BACAY_BIG_WINNER = 14;
    public const int EVENT_BACAY_GET_FLIP_CARD_RESULT = 15;
    public const int EVENT_BACAY_GET_START_GAME_DATA = 33;
}
