using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The xì tố table: PokerDeck with the cards dealt one at a time per street, and all the bets in
/// one pot on the board (xitoPot, a "Label" for the amount).
/// </summary>
public class XitoDeck : PokerDeck
{
    public GameObject xitoPot;

    /// <summary>
    /// The seats' pots start hidden; the board pot (xitoPot, under goParent) is the scene's.
    /// </summary>
    public void SetupBlindPot(GameObject goParent)
    {
        SetupBlindPot();
    }

    public void setBoardKoin(long koin)
    {
        SetKoinLabel(xitoPot, koin);
    }

    /// <summary>
    /// The seat's final five cards, face up.
    /// </summary>
    public void cardForSvpos(int srv6hPos, int srvPos, List<int> lstCardId)
    {
        List<GameObject> cards = GetCards(htbListCard, srvPos);
        for (int i = 0; i < lstCardId.Count; i++)
        {
            if (i < cards.Count)
            {
                CardScript script = cards[i].GetComponent<CardScript>();
                script.FlipToCardId(lstCardId[i]);
                script.ShowBlackOverlay(false);
            }
            else
            {
                PlayerInitCards(srv6hPos, srvPos, false, lstCardId[i]);
            }
        }
    }

    /// <summary>
    /// Winnings go from the board pot to the seat.
    /// </summary>
    public IEnumerator PlayerFlyChipFromCommonPot(int srv6hPos, int srvPos, float delay, long money)
    {
        yield return new WaitForSeconds(delay);
        FlyChip(xitoPot.transform.localPosition, GetSeatPosition(srv6hPos, srvPos));
    }
}
