/// <summary>
/// What the xóc đĩa host does with the bets, as the settlement event reports it (1 cân hết,
/// 2 bán chẵn, 3 bán lẻ).
/// </summary>
public class CaiHo
{
	public const int CAN_HET = 1;
	public const int BAN_CHAN = 2;
	public const int BAN_LE = 3;
}
