using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The poker table (also the base of the xì tố and cát tê tables): each seat's cards
/// (htbListCard, by server seat), the five common cards, each seat's bet of the current round in
/// a pot before it ("BlindPot"), the common pots ("CommonPot", amounts in htbCommonBlindPot by pot
/// index), the dealer's mark ("IconDealer") and the chips ("Koin") flying between them. Seats are
/// placed by GetAvatarPokerScreenPos(srv6hPos, srvPos).
/// </summary>
public class PokerDeck : GambDeck
{
    public delegate Vector2 GetAvatarPokerScreenPositionDelegate(int srv6hPos, int srvPos);

    public GetAvatarPokerScreenPositionDelegate GetAvatarPokerScreenPos;

    /// <summary>srvPos → List&lt;GameObject&gt;</summary>
    public Hashtable htbListCard = new Hashtable();
    /// <summary>pot index → amount</summary>
    public Hashtable htbCommonBlindPot = new Hashtable();
    public List<GameObject> lstCommonCard = new List<GameObject>();

    private const int MAX_POT = 10;
    private const float MY_CARD_SCALE = 0.8f;
    private const float COMMON_CARD_SPACE = 65f;
    private static readonly Vector2 COMMON_CARD_POS = new Vector2(0f, 20f);

    private Hashtable htbBlindPot = new Hashtable();
    private Hashtable htbCommonPot = new Hashtable();
    private GameObject mGoDealer;
    private int mDealerPos = -1;
    /// <summary>The local player's seat of the last call that gave it.</summary>
    protected int mSrv6hPos;

    protected Vector2 GetSeatPosition(int srv6hPos, int srvPos)
    {
        mSrv6hPos = srv6hPos;
        return GetAvatarPokerScreenPos(srv6hPos, srvPos);
    }

    #region Cards

    public void PlayerInitCards(int srv6hPos, int srvPos, bool isMe)
    {
        InitTwoCards(srv6hPos, srvPos, isMe, true);
    }

    public void PlayerInitCardsWithoutMove(int srv6hPos, int srvPos, bool isMe)
    {
        InitTwoCards(srv6hPos, srvPos, isMe, false);
    }

    /// <summary>
    /// Two face-down hole cards dealt to the seat (laid there at once without move).
    /// </summary>
    private void InitTwoCards(int srv6hPos, int srvPos, bool isMe, bool move)
    {
        Vector2 seat = GetSeatPosition(srv6hPos, srvPos);
        List<GameObject> cards = GetCards(htbListCard, srvPos);
        DestroyCards(cards);
        for (int i = 0; i < 2; i++)
        {
            cards.Add(CreateCard(-1, move ? Vector2.zero : seat * 0.7f, isMe ? MY_CARD_SCALE : SEAT_CARD_SCALE));
        }
        LayoutCards(cards, seat * 0.7f, isMe ? COMMON_CARD_SPACE : SEAT_CARD_SPACE, 0.1f);
    }

    /// <summary>
    /// One more card for the seat (xì tố, cát tê): -1 face down; hidden marks the local
    /// player's own face-down card, shown to them only.
    /// </summary>
    public void PlayerInitCards(int srv6hPos, int srvPos, bool hidden, int cardId)
    {
        Vector2 seat = GetSeatPosition(srv6hPos, srvPos);
        List<GameObject> cards = GetCards(htbListCard, srvPos);
        GameObject go = CreateCard(cardId, Vector2.zero, srvPos == srv6hPos ? MY_CARD_SCALE : SEAT_CARD_SCALE);
        go.GetComponent<CardScript>().ShowBlackOverlay(hidden);
        cards.Add(go);
        LayoutCards(cards, seat * 0.7f, srvPos == srv6hPos ? COMMON_CARD_SPACE * 0.7f : SEAT_CARD_SPACE);
    }

    public void PlayerFlipCards(int srvPos, List<int> lstCardId)
    {
        FlipCards(GetCards(htbListCard, srvPos), lstCardId);
    }

    public void PlayerFold(int srv6hPos, int srvPos)
    {
        foreach (GameObject go in GetCards(htbListCard, srvPos))
        {
            go.GetComponent<CardScript>().ShowBlackOverlay(true);
        }
    }

    /// <summary>
    /// The seat shows its cards (cardNormal); the cards of cardIn, its own or common, are marked.
    /// </summary>
    public void PlayerDoShowDown(int srv6hPos, int srvPos, List<int> cardNormal, List<int> cardIn, int type)
    {
        List<GameObject> cards = GetCards(htbListCard, srvPos);
        for (int i = 0; i < cards.Count && i < cardNormal.Count; i++)
        {
            CardScript script = cards[i].GetComponent<CardScript>();
            if (script.cardId != cardNormal[i])
            {
                script.FlipToCardId(cardNormal[i]);
            }
        }
        List<GameObject> shown = new List<GameObject>(cards);
        shown.AddRange(lstCommonCard);
        foreach (GameObject go in shown)
        {
            CardScript script = go.GetComponent<CardScript>();
            script.ShowSelected(cardIn.Contains(script.cardId));
        }
    }

    public IEnumerator MatchInitCommonCards()
    {
        DestroyCards(lstCommonCard);
        for (int i = 0; i < 5; i++)
        {
            GameObject go = CreateCard(-1, Vector2.zero, SEAT_CARD_SCALE);
            lstCommonCard.Add(go);
            go.GetComponent<CardScript>().MoveTo(COMMON_CARD_POS + new Vector2((i - 2) * COMMON_CARD_SPACE, 0f), MOVE_TIME);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Turns the next face-down common cards to the ids (the flop, turn and river).
    /// </summary>
    public void MatchDealCommonCards(List<int> lstCardId)
    {
        foreach (int cardId in lstCardId)
        {
            GameObject go = lstCommonCard.Find(card => card.GetComponent<CardScript>().cardId < 0);
            if (go == null)
            {
                go = CreateCard(-1, Vector2.zero, SEAT_CARD_SCALE);
                lstCommonCard.Add(go);
            }
            go.GetComponent<CardScript>().FlipToCardId(cardId);
        }
        LayoutCards(lstCommonCard, COMMON_CARD_POS, COMMON_CARD_SPACE);
    }

    /// <summary>
    /// The local player's known cards: own cards, then the common ones.
    /// </summary>
    public List<int> GetLstMyCard(int srv6hPos)
    {
        return GetMyCards(srv6hPos).ConvertAll(go => go.GetComponent<CardScript>().cardId);
    }

    /// <summary>
    /// Marks the cards at the positions (in GetLstMyCard's order), e.g. the best hand.
    /// </summary>
    public void SetMyCardSelected(int srv6hPos, List<int> lstPosition)
    {
        List<GameObject> cards = GetMyCards(srv6hPos);
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetComponent<CardScript>().ShowSelected(lstPosition.Contains(i));
        }
    }

    private List<GameObject> GetMyCards(int srv6hPos)
    {
        List<GameObject> cards = new List<GameObject>(GetCards(htbListCard, srv6hPos));
        cards.AddRange(lstCommonCard);
        return cards.FindAll(go => go.GetComponent<CardScript>().cardId >= 0);
    }

    public void ClearCard(int srvPos)
    {
        DestroyCards(GetCards(htbListCard, srvPos));
    }

    public virtual void ClearCard()
    {
        foreach (List<GameObject> cards in htbListCard.Values)
        {
            DestroyCards(cards);
        }
        DestroyCards(lstCommonCard);
    }

    public void ResetGame()
    {
        ClearCard();
        HideAllBindPot();
        MatchInitCommonPot();
    }

    /// <summary>
    /// The seats turn round the table: the seat's cards, pot and dealer mark follow its avatar to
    /// pos.
    /// </summary>
    public void xoayUser(int srvPos, int sitPos, Vector2 pos, bool animate)
    {
        LayoutCards(GetCards(htbListCard, srvPos), pos * 0.7f, SEAT_CARD_SPACE);
        GameObject pot = (GameObject)htbBlindPot[srvPos];
        if (pot != null)
        {
            pot.transform.localPosition = pos * 0.45f;
        }
        if (mGoDealer != null && mDealerPos == srvPos)
        {
            mGoDealer.transform.localPosition = pos * 0.8f + new Vector2(40f, 0f);
        }
    }

    #endregion

    #region Dealer

    public void SetPokerDealer(int srv6hPos, int dealerPos)
    {
        if (mGoDealer == null)
        {
            mGoDealer = NGUITools.AddChild(gameObject, Resources.Load("IconDealer") as GameObject);
        }
        mDealerPos = dealerPos;
        mGoDealer.SetActive(dealerPos >= 0);
        if (dealerPos >= 0)
        {
            mGoDealer.transform.localPosition = GetSeatPosition(srv6hPos, dealerPos) * 0.8f + new Vector2(40f, 0f);
        }
    }

    public void RemoveDealerWhenPlayerLeave(int srvPos)
    {
        if (mGoDealer != null && mDealerPos == srvPos)
        {
            mGoDealer.SetActive(false);
        }
    }

    #endregion

    #region Pots and chips

    public void SetupBlindPot()
    {
        HideAllBindPot();
    }

    public void PlayerInitPot(int srv6hPos, int srvPos)
    {
        GetBlindPot(srvPos, GetSeatPosition(srv6hPos, srvPos)).SetActive(false);
    }

    private GameObject GetBlindPot(int srvPos, Vector2 seat)
    {
        return GetSeatObject(htbBlindPot, srvPos, "BlindPot", seat * 0.45f);
    }

    private GameObject GetBlindPot(int srvPos)
    {
        return GetBlindPot(srvPos, GetAvatarPokerScreenPos(mSrv6hPos, srvPos));
    }

    public void ShowBlindPot(int srvPos)
    {
        GetBlindPot(srvPos).SetActive(true);
    }

    public void HideBlindPot(int srvPos)
    {
        GetBlindPot(srvPos).SetActive(false);
    }

    public void HideAllBindPot()
    {
        HideAll(htbBlindPot);
    }

    public void ShowBlindPotForTest(int srvPos, long money)
    {
        SetKoinLabel(GetBlindPot(srvPos), money);
    }

    /// <summary>
    /// The common pots start empty and hidden.
    /// </summary>
    public void MatchInitCommonPot()
    {
        for (int i = 0; i < MAX_POT; i++)
        {
            htbCommonBlindPot[i] = 0L;
        }
        HideAll(htbCommonPot);
    }

    private GameObject GetCommonPot(int potIndex)
    {
        return GetSeatObject(htbCommonPot, potIndex, "CommonPot", new Vector2((potIndex % 5 - 2) * 90f, 100f + potIndex / 5 * 40f));
    }

    public void ShowCommonPot(int potIndex, long money)
    {
        SetKoinLabel(GetCommonPot(potIndex), money);
    }

    public void HideCommonPot(int potIndex)
    {
        GetCommonPot(potIndex).SetActive(false);
    }

    /// <summary>
    /// A chip from one place to another, gone when it lands.
    /// </summary>
    protected void FlyChip(Vector2 from, Vector2 to)
    {
        GameObject chip = NGUITools.AddChild(gameObject, Resources.Load("Koin") as GameObject);
        chip.transform.localPosition = from;
        iTweenHelper.MoveGameObject(chip, to, MOVE_TIME, iTween.EaseType.easeOutSine);
        Destroy(chip, MOVE_TIME);
    }

    public IEnumerator PlayerFlyChipToIndividualPot(int srv6hPos, int srvPos, long money)
    {
        return PlayerFlyChipToIndividualPot(srv6hPos, srvPos, 0f, money);
    }

    /// <summary>
    /// The seat's bet of this round goes before it; money is the seat's total in the round.
    /// </summary>
    public IEnumerator PlayerFlyChipToIndividualPot(int srv6hPos, int srvPos, float delay, long money)
    {
        yield return new WaitForSeconds(delay);
        Vector2 seat = GetSeatPosition(srv6hPos, srvPos);
        FlyChip(seat, seat * 0.45f);
        SetKoinLabel(GetBlindPot(srvPos, seat), money);
    }

    /// <summary>
    /// At the end of a round the seat's bet goes into a common pot.
    /// </summary>
    public IEnumerator PlayerFlyChipToCommonPot(PokerPot pot, int srv6hPos, float delay)
    {
        yield return new WaitForSeconds(delay);
        int srvPos = (int)pot.position;
        int potIndex = (int)pot.potIndex;
        GameObject goBlindPot = GetBlindPot(srvPos, GetSeatPosition(srv6hPos, srvPos));
        goBlindPot.SetActive(false);
        GameObject goCommonPot = GetCommonPot(potIndex);
        FlyChip(goBlindPot.transform.localPosition, goCommonPot.transform.localPosition);
        long money = Convert.ToInt64(htbCommonBlindPot[potIndex] ?? 0L) + pot.money;
        htbCommonBlindPot[potIndex] = money;
        ShowCommonPot(potIndex, money);
    }

    /// <summary>
    /// A common pot goes to a winner; after the last winner it is gone.
    /// </summary>
    public IEnumerator PlayerFlyingCommonPotToAvatar(int srv6hPos, int srvPos, int potIndex, bool isLast, float delay)
    {
        yield return new WaitForSeconds(delay);
        FlyChip(GetCommonPot(potIndex).transform.localPosition, GetSeatPosition(srv6hPos, srvPos));
        if (isLast)
        {
            HideCommonPot(potIndex);
            htbCommonBlindPot[potIndex] = 0L;
        }
    }

    #endregion
}
