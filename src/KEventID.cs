/// <summary>
/// Event ids handled by FriendScene, GameBaucua and (as KeventId) PlayerInfoScene. Each value is
/// the event id InputHandler raises for that reply.
/// </summary>
public class KEventID
{
    // The login reply after the reconnect to a friend's server: the join goes on.
    public const int JOIN_TABLE_WITH_PASS = 2;
    public const int JOIN_TABLE_RESPONSE = 7;
    public const int BAU_PLAYER_LEAVE_TABLE = 8;
    public const int BAU_RESULT = 14;
    public const int COMMON_STRING = 28;
    public const int REQUEST_FRIEND = 49;
    public const int ACTION_RESPONSE_SHOW_USER_INFO = 133;
    public const int DELETE_FRIEND = 143;
    public const int BAU_DOUBLE_BET_INFO = 197;
    public const int BAU_RETRY_BET_INFO = 198;
    public const int BAU_CANCEL_BET_INFO = 199;
    public const int BAU_START = 201;
    public const int BAU_BET_INFO = 202;
    public const int BAU_MOVE_DICE = 209;
    public const int COMMON_INT = 348;
    public const int LIST_ONLINE = 352;
    public const int BAU_COUNTDOWN = 356;
    public const int LIST_USER = 1311;
    public const int LIST_MESSAGE = 1322;
    public const int ACTION_RESPONSE_SET_AVATAR = 1331;
    // No reply raises it: the upload itself is service 3003.
    public const int ACTION_RESPONSE_USER_IMAGE_UPLOAD = 3003;
    public const int ACTION_RESPONSE_REGET_SAFEBOX_INFO = 35110;
    public const int ACTION_RESPONSE_SAFEBOX_INFO = 35120;
    public const int ACTION_RESPONSE_CHECK_USER_SAVEBOX = 35130;
}
