/// <summary>
/// Holds one poker avatar-click delegate that receives a sit-down flag and the seat's game
/// position.
/// </summary>
public class AvatarPokerCallback
{
    public delegate void AvatarPokerClickDelegate(bool sitdown,int gamePos);
    public AvatarPokerClickDelegate callbackPokerClick;

    public AvatarPokerCallback(AvatarPokerClickDelegate callPokerback)
    {
        callbackPokerClick = callPokerback;
    }
}
