using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mậu binh table (script of the "PanelMbDeck" prefab): the other players' 13 cards by their
/// seats in three rows, as the local hand: cards 0-2 the three-card chi (chi 3), 3-7 chi 2 and
/// 8-12 chi 1. The cards stay dark while their player arranges them; the chi are turned as the
/// server compares them.
/// </summary>
public class MaubinhDeck : GambDeck
{
    private const float ROW_SPACE = 28f;

    public GameObject mGoDimBackground;

    /// <summary>clientPos → List&lt;GameObject&gt; of 13 cards.</summary>
    protected Hashtable mapClientPosToCards = new Hashtable();

    /// <summary>The local player's seat, whose hand is CardMaubinh6h and gets no view here.</summary>
    protected virtual int MyClientPos
    {
        get { return Gamb4Scene.MY_DECK_POS; }
    }

    public void ShowDimBackground(bool show)
    {
        mGoDimBackground.SetActive(show);
    }

    /// <summary>
    /// 13 face-down cards dealt to the seat, dark until the player has arranged them.
    /// </summary>
    public void InitCardView(int clientPos)
    {
        if (clientPos == MyClientPos)
        {
            return;
        }
        List<GameObject> cards = GetCards(mapClientPosToCards, clientPos);
        DestroyCards(cards);
        Vector2 center = GetSeatCardPosition(clientPos);
        for (int i = 0; i < 13; i++)
        {
            int row = i < 3 ? 0 : (i < 8 ? 1 : 2);
            int col = i < 3 ? i + 1 : (i < 8 ? i - 3 : i - 8);
            CardScript script = CreateCard(-1, Vector2.zero, SEAT_CARD_SCALE).GetComponent<CardScript>();
            script.ShowBlackOverlay(true);
            Vector2 pos = new Vector2(center.x + (col - 2) * SEAT_CARD_SPACE, center.y + (1 - row) * ROW_SPACE);
            script.StartCoroutine(script.MoveToAfterDelay2(pos, i * 0.05f, MOVE_TIME));
            cards.Add(script.gameObject);
        }
    }

    public void SetArrangeDone(int clientPos, bool done)
    {
        foreach (GameObject go in GetCards(mapClientPosToCards, clientPos))
        {
            go.GetComponent<CardScript>().ShowBlackOverlay(!done);
        }
    }

    /// <summary>
    /// Turns one chi of the seat (1: cards 8-12, 2: cards 3-7, 3: cards 0-2) and greys the rest.
    /// </summary>
    public void ShowCard(List<int> lstCardId, int chi, int clientPos)
    {
        int start = chi == 1 ? 8 : (chi == 2 ? 3 : 0);
        ShowCards(clientPos, lstCardId, start);
    }

    /// <summary>
    /// Turns all 13 cards of the seat (a whole-hand win), in layout order.
    /// </summary>
    public void ShowCard(List<int> lstCardId, int clientPos)
    {
        ShowCards(clientPos, lstCardId, 0);
    }

    private void ShowCards(int clientPos, List<int> lstCardId, int start)
    {
        List<GameObject> cards = GetCards(mapClientPosToCards, clientPos);
        for (int i = 0; i < cards.Count; i++)
        {
            CardScript script = cards[i].GetComponent<CardScript>();
            bool shown = i >= start && i - start < lstCardId.Count;
            if (shown)
            {
                script.FlipToCardId(lstCardId[i - start]);
            }
            script.ShowBlackOverlay(!shown && script.cardId >= 0);
        }
    }

    public void ClearBlackLayoutForCards()
    {
        foreach (List<GameObject> cards in mapClientPosToCards.Values)
        {
            foreach (GameObject go in cards)
            {
                go.GetComponent<CardScript>().ShowBlackOverlay(false);
            }
        }
    }

    public void Reset()
    {
        foreach (List<GameObject> cards in mapClientPosToCards.Values)
        {
            DestroyCards(cards);
        }
    }
}
