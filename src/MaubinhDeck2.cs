using System.Collections.Generic;

/// <summary>
/// The mậu binh chi át table (script of the "PanelMb2Deck" prefab): MaubinhDeck, with a seat
/// cleared when its player stands up. A watcher sees every seat, so the game itself leaves out
/// the local player.
/// </summary>
public class MaubinhDeck2 : MaubinhDeck
{
    protected override int MyClientPos
    {
        get { return -1; }
    }

    public void ClearCard(int clientPos)
    {
        DestroyCards(GetCards(mapClientPosToCards, clientPos));
    }

    public void ShowAllCard(int clientPos, List<int> lstCardId)
    {
        ShowCard(lstCardId, clientPos);
    }

    public void FlipChiCard(int clientPos, int chi, List<int> lstCardId)
    {
        ShowCard(lstCardId, chi, clientPos);
    }

    public void ClearBlackLayoutCards()
    {
        ClearBlackLayoutForCards();
    }
}
