using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cát tê table: the cards played in the current trick on the board, the cards each seat has
/// taken or thrown in (thiệp) before it, and the last two cards of the showdown (chưng). These
/// seats are client seats (0 = the local player, -1 = the table); the local player's cards leave
/// the hand through Get6hCardPostion / DestroyListCard6h. The poker-style members are PokerDeck's.
/// </summary>
public class CatteDeck : PokerDeck
{
    public delegate Vector2 Get6hCardPostionDelegate(int cardId);
    public delegate void DestroyListCard6hDelegate(List<int> lstCardId);

    public Get6hCardPostionDelegate Get6hCardPostion;
    public DestroyListCard6hDelegate DestroyListCard6h;

    private const int POS_6H = 0;

    private List<GameObject> mLstBoardCard = new List<GameObject>();
    /// <summary>clientPos → List&lt;GameObject&gt;</summary>
    private Hashtable mapClientPosToCards = new Hashtable();
    /// <summary>clientPos → the two showdown cards</summary>
    private Hashtable mapClientPosToChungCards = new Hashtable();

    private Vector2 GetClientSeatPosition(int clientPos)
    {
        return clientPos < 0 ? Vector2.zero : GetAvatarPokerScreenPos(0, clientPos);
    }

    public void SetupPot()
    {
        ClearCard();
    }

    /// <summary>
    /// A card goes before the seat (-1: the table): from the board (a trick taken) or new; face
    /// down unless faceUp.
    /// </summary>
    public void PLayerOnCard(int clientPos, int cardId, bool fromBoard, bool faceUp)
    {
        GameObject go = fromBoard ? mLstBoardCard.Find(card => card.GetComponent<CardScript>().cardId == cardId) : null;
        if (go != null)
        {
            mLstBoardCard.Remove(go);
        }
        else
        {
            go = CreateCard(cardId, GetClientSeatPosition(clientPos), SEAT_CARD_SCALE);
            // A card the local player throws in (thiệp) leaves his hand.
            if (clientPos == POS_6H)
            {
                DestroyListCard6h(new List<int> { cardId });
            }
        }
        go.GetComponent<CardScript>().ShowBlackOverlay(!faceUp);
        List<GameObject> cards = GetCards(mapClientPosToCards, clientPos);
        cards.Add(go);
        LayoutCards(cards, GetClientSeatPosition(clientPos) * 0.55f, SEAT_CARD_SPACE);
    }

    /// <summary>
    /// A card played onto the board from the seat (the local hand at 0, the table at -1).
    /// </summary>
    public void PlayerDropCard(int clientPos, int cardId)
    {
        Vector2 from = GetClientSeatPosition(clientPos);
        if (clientPos == POS_6H)
        {
            from = Get6hCardPostion(cardId);
            DestroyListCard6h(new List<int> { cardId });
        }
        else if (clientPos < 0)
        {
            List<GameObject> table = GetCards(mapClientPosToCards, clientPos);
            GameObject stack = table.Find(card => card.GetComponent<CardScript>().cardId == cardId);
            if (stack != null)
            {
                table.Remove(stack);
                Destroy(stack);
            }
        }
        mLstBoardCard.Add(CreateCard(cardId, from, SEAT_CARD_SCALE));
        LayoutCards(mLstBoardCard, Vector2.zero, SEAT_CARD_SPACE * 2f);
    }

    public void ClearCardOnBoard(int cardId)
    {
        GameObject go = mLstBoardCard.Find(card => card.GetComponent<CardScript>().cardId == cardId);
        if (go != null)
        {
            mLstBoardCard.Remove(go);
            Destroy(go);
        }
    }

    /// <summary>
    /// One of the seat's two showdown cards (index 0 or 1); -1 face down.
    /// </summary>
    public void PlayerChungCard(int clientPos, int cardId, int index)
    {
        List<GameObject> cards = GetCards(mapClientPosToChungCards, clientPos);
        GameObject go = CreateCard(cardId, GetClientSeatPosition(clientPos), SEAT_CARD_SCALE);
        go.GetComponent<CardScript>().MoveTo(GetClientSeatPosition(clientPos) * 0.35f + new Vector2(index * SEAT_CARD_SPACE * 1.5f, 0f), MOVE_TIME);
        cards.Add(go);
    }

    /// <summary>
    /// The seat's face-down showdown card is turned at the end.
    /// </summary>
    public void PlayerFlipCard(int clientPos, int cardId)
    {
        List<GameObject> cards = new List<GameObject>(GetCards(mapClientPosToChungCards, clientPos));
        cards.AddRange(GetCards(mapClientPosToCards, clientPos));
        FlipCards(cards, new List<int> { cardId });
    }

    /// <summary>
    /// The cards of a player who leaves.
    /// </summary>
    public void ClearCard(int clientPos, int srvPos)
    {
        DestroyCards(GetCards(mapClientPosToCards, clientPos));
        DestroyCards(GetCards(mapClientPosToChungCards, clientPos));
        ClearCard(srvPos);
    }

    public override void ClearCard()
    {
        base.ClearCard();
        DestroyCards(mLstBoardCard);
        foreach (List<GameObject> cards in mapClientPosToCards.Values)
        {
            DestroyCards(cards);
        }
        foreach (List<GameObject> cards in mapClientPosToChungCards.Values)
        {
            DestroyCards(cards);
        }
    }
}
