/// <summary>
/// Seats of the ba cây table; the local player sits at 6 o'clock.
/// </summary>
public class BacayPanel
{
	public const int CLIENT_POS_6h = BemConstants.GAME_POS_6H;
}
