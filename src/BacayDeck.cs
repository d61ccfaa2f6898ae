using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ba cây table (also liêng): three cards per seat, face down until turned, and each seat's
/// stake in a pot ("BlindPot" prefab with a "Label") in front of it. The local player's cards are
/// the hand (CardDragDropScript), so its seat gets no cards here.
/// </summary>
public class BacayDeck : GambDeck
{
    /// <summary>clientPos → List&lt;GameObject&gt;</summary>
    protected Hashtable mapClientPosToCards = new Hashtable();
    /// <summary>clientPos → pot GameObject</summary>
    protected Hashtable mapClientPosToBlindPot = new Hashtable();
    /// <summary>clientPos → stake (long)</summary>
    protected Hashtable mapClientPosToBlind = new Hashtable();

    /// <summary>The local player's seat.</summary>
    protected virtual int MyClientPos
    {
        get { return BacayPanel.CLIENT_POS_6h; }
    }

    public void SetupBlindPot()
    {
        HideAllBindPot();
        mapClientPosToBlind.Clear();
    }

    public void ShowBlindPot(int clientPos)
    {
        PlayerSetBlind(clientPos, mapClientPosToBlind[clientPos] == null ? 0L : (long)mapClientPosToBlind[clientPos]);
    }

    public void HideBlindPot(int clientPos)
    {
        GetBlindPot(clientPos).SetActive(false);
    }

    public void HideAllBindPot()
    {
        HideAll(mapClientPosToBlindPot);
    }

    public void PlayerSetBlind(int clientPos, long blind)
    {
        mapClientPosToBlind[clientPos] = blind;
        SetKoinLabel(GetBlindPot(clientPos), blind);
    }

    /// <summary>
    /// A raise (liêng "tố") adds to the seat's stake.
    /// </summary>
    public void PlayerAddBlind(int clientPos, long blind)
    {
        PlayerSetBlind(clientPos, blind + (mapClientPosToBlind[clientPos] == null ? 0L : (long)mapClientPosToBlind[clientPos]));
    }

    private GameObject GetBlindPot(int clientPos)
    {
        return GetSeatObject(mapClientPosToBlindPot, clientPos, "BlindPot", GetAvatarScreenPointFromClientPos(clientPos) * 0.35f);
    }

    /// <summary>
    /// Three face-down cards dealt to the seat.
    /// </summary>
    public void PlayerInitCards(int clientPos)
    {
        if (clientPos == MyClientPos)
        {
            return;
        }
        List<GameObject> cards = GetCards(mapClientPosToCards, clientPos);
        DestroyCards(cards);
        for (int i = 0; i < 3; i++)
        {
            cards.Add(CreateCard(-1, Vector2.zero, SEAT_CARD_SCALE));
        }
        LayoutCards(cards, GetSeatCardPosition(clientPos), SEAT_CARD_SPACE, 0.1f);
    }

    public void PlayerFlipCards(int clientPos, List<int> lstCardId)
    {
        FlipCards(GetCards(mapClientPosToCards, clientPos), lstCardId);
    }

    public bool IsPlayerFlipAll3Cards(int clientPos)
    {
        List<GameObject> cards = GetCards(mapClientPosToCards, clientPos);
        return cards.Count > 0 && cards.TrueForAll(go => go.GetComponent<CardScript>().cardId >= 0);
    }

    public void ClearCard()
    {
        foreach (List<GameObject> cards in mapClientPosToCards.Values)
        {
            DestroyCards(cards);
        }
    }
}
