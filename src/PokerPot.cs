/// <summary>
/// One player's chips going into one pot at the end of a betting round: (seat, pot, amount).
/// </summary>
public class PokerPot
{
    public long position;
    public long potIndex;
    public long money;

    public PokerPot(long position, long potIndex, long money)
    {
        this.position = position;
        this.potIndex = potIndex;
        this.money = money;
    }
}
