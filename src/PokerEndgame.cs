/// <summary>
/// One player's end of a poker hand: seat, stack, balance, whether they won, and the amount won.
/// </summary>
public class PokerEndgame
{
    public long index;
    public long pokermoney;
    public long balance;
    public bool isWin;
    public long winmoney;

    public PokerEndgame(long index, long pokermoney, long balance, bool isWin, long winmoney)
    {
        this.index = index;
        this.pokermoney = pokermoney;
        this.balance = balance;
        this.isWin = isWin;
        this.winmoney = winmoney;
    }
}
