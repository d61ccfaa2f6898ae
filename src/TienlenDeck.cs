using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tiến lên table: the cards played in the current round in the middle, the last play on
/// top and the earlier ones greyed below it, and the hands shown at the end.
/// </summary>
public class TienlenDeck : GambDeck
{
    private const float TABLE_CARD_SCALE = 0.8f;
    private const float TABLE_CARD_SPACE = 40f;

    private List<GameObject> mLstDropCard = new List<GameObject>();
    private List<GameObject> mLstLastDrop = new List<GameObject>();
    private List<GameObject> mLstShowCard = new List<GameObject>();

    /// <summary>
    /// The cards on the table when a game is resumed.
    /// </summary>
    public void SetCardOnTable(List<int> lstCardId)
    {
        PlayerDropCard(-1, lstCardId, null);
    }

    /// <summary>
    /// A play: the cards fly to the middle from the local hand (lstFromHand) or from the player's
    /// seat; clientPos -1 lays them there at once.
    /// </summary>
    public void PlayerDropCard(int clientPos, List<int> lstCardId, List<CardInfo> lstFromHand)
    {
        foreach (GameObject go in mLstLastDrop)
        {
            go.GetComponent<CardScript>().ShowBlackOverlay(true);
        }
        mLstLastDrop.Clear();
        for (int i = 0; i < lstCardId.Count; i++)
        {
            Vector2 from = Vector2.zero;
            if (lstFromHand != null && i < lstFromHand.Count)
            {
                from = lstFromHand[i].position;
            }
            else if (clientPos >= 0)
            {
                from = GetAvatarScreenPointFromClientPos(clientPos);
            }
            mLstLastDrop.Add(CreateCard(lstCardId[i], from, TABLE_CARD_SCALE));
        }
        mLstDropCard.AddRange(mLstLastDrop);
        // Each play lies a little lower and to the right of the one before.
        float offset = (mLstDropCard.Count - mLstLastDrop.Count) % 5 * 8f;
        LayoutCards(mLstLastDrop, new Vector2(offset, 20f - offset), TABLE_CARD_SPACE);
    }

    /// <summary>
    /// The round is over: the played cards leave the table.
    /// </summary>
    public void ClearDropCard()
    {
        DestroyCards(mLstDropCard);
        mLstLastDrop.Clear();
    }

    public void ClearCardOnTable()
    {
        ClearDropCard();
        DestroyCards(mLstShowCard);
    }

    /// <summary>
    /// A player's remaining cards at the end of the game, face up by the seat.
    /// </summary>
    public void PlayerShowCard(int clientPos, List<int> lstCardId)
    {
        List<GameObject> cards = new List<GameObject>();
        foreach (int cardId in lstCardId)
        {
            cards.Add(CreateCard(cardId, GetAvatarScreenPointFromClientPos(clientPos), SEAT_CARD_SCALE));
        }
        mLstShowCard.AddRange(cards);
        LayoutCards(cards, GetSeatCardPosition(clientPos), SEAT_CARD_SPACE);
    }
}
