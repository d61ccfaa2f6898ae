/// <summary>
/// Event ids handled by GameXito. Each value is the event id InputHandler raises for that reply.
/// </summary>
public class EventCode
{
    public const int LEAVE_TABLE_DONE = 7;
    public const int LEAVE_TABLE_DONE1 = 8;
    public const int FORCE_END_GAME = 14;
    public const int GAME_CHAT = 16;
    public const int CMD_FORCE_DISPLAY_CARD = 19;
    public const int LIST_INVITED_PLAYER_RECEIVED = 141;
    public const int POKER_STAND_UP = 267;
    public const int POKER_JOIN_TABLE = 268;
    public const int POKER_DEAL = 269;
    public const int POKER_TURN = 270;
    public const int POKER_DEALCOMMONCARDS = 271;
    public const int POKER_END_GAME = 273;
    public const int POKER_ASK_RE_BUYIN = 274;
    public const int POKER_CALL = 275;
    // The fold reply (service 510): the handler shows "Úp bài".
    public const int LIENG_ON_FORCE_RESULT = 276;
    // The check reply (service 506): the handler shows "Bỏ tố".
    public const int POKER_FOLD = 277;
    public const int POKER_BET = 278;
    public const int HELP_GAME_ID = 345;
    public const int LIENG_ON_RESULT = 353;
    public const int EVENT_XITO_UPDATE_STATE = 358;
}
