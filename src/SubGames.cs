/// <summary>
/// Event ids handled by TransferKoinScene. Each value is the event id InputHandler raises for that
/// reply.
/// </summary>
public class SubGames
{
    public const int EVENT_GET_STATUS_TRANSFER_KOIN = 37;
    public const int EVENT_RECEIVE_TRANSFER_KOIN_GS = 371;
}
