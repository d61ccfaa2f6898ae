/// <summary>
/// Bet slots of xóc đĩa, as the server numbers them in bet updates (0 chẵn, 1 lẻ, 2 bốn trắng,
/// 3 bốn đỏ, 4 ba trắng một đỏ, 5 ba đỏ một trắng).
/// </summary>
public class XocdiaDeposit
{
	public const int CHAN = 0;
	public const int LE = 1;
	public const int BON_CHAN = 2;
	public const int BON_LE = 3;
	public const int MOT_LE_BA_CHAN = 4;
	public const int BA_LE_MOT_CHAN = 5;
}
