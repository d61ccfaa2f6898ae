/// <summary>
/// Event ids handled by GameLieng9. Each value is the event id InputHandler raises for that reply.
/// </summary>
public class NetworkConst
{
    public const int DO_BC_JOIN_TABLE = 7;
    public const int DO_BC_USER_OUT_TABLE = 8;
    public const int DO_BC_BLIND_CHANGE = 12;
    public const int DO_BC_START_TABLE = 13;
    public const int DO_BC_LIENG_END_GAME = 14;
    public const int DO_BC_LIENG_DATXEM = 15;
    public const int DO_BC_TO_TABLE = 25;
    public const int DO_BC_LIENG_UP_BO = 26;
    public const int DO_RECONNECT_OK = 33;
}
