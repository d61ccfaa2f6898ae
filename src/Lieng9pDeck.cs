/// <summary>
/// The 9-seat liêng table: BacayDeck with the local player at client seat 0, and one seat's
/// cards cleared when its player leaves.
/// </summary>
public class Lieng9pDeck : BacayDeck
{
    protected override int MyClientPos
    {
        get { return 0; }
    }

    public void ClearCard(int clientPos)
    {
        DestroyCards(GetCards(mapClientPosToCards, clientPos));
    }
}
