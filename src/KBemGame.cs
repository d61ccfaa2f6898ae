/// <summary>
/// Holds GameEvent, the event ids handled by the top-list scenes.
/// </summary>
public class KBemGame
{
    public class GameEvent
    {
        public const int JOIN_TABLE_R = 7;
        public const int LIST_FRIEND_R = 1311;
        public const int GAME_GET_TOP_USER_R = 1321;
    }
}
