/// <summary>
/// Holds one avatar-click delegate that receives the clicked seat's game position.
/// </summary>
public class AvatarCallback
{
	public delegate void AvatarClickDelegate(int gamePos);
	public AvatarClickDelegate callbackClick;

	public AvatarCallback(AvatarClickDelegate callback)
	{
		callbackClick = callback;
	}
}
