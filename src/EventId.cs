/// <summary>
/// Event ids handled by GambPokerBase (poker). Each value is the event id InputHandler raises for
/// that reply.
/// </summary>
public class EventId
{
    public const int SERVICE_JOIN_TABLE = 7;
    public const int SERVICE_LEAVE_TABLE = 8;
    public const int OBJECT_CHAT = 16;
    public const int EVENT_POKER_STAND_UP = 267;
    public const int RESULT_POKER_BUY_IN = 268;
    public const int OBJECT_DEAL_HOLD_CARDS = 269;
    public const int OBJECT_POKER_ON_TURN = 270;
    public const int OBJECT_COMMUNITY_CARDS = 271;
    public const int OBJECT_POKER_MATCH_END = 273;
    public const int SERVICE_RE_BUYIN = 274;
    public const int CLIENT_GET_HELP = 345;
}
