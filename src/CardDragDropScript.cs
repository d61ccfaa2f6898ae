using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The local player's hand at the bottom of the table (seat 6). In tiến lên and cát tê a tap
/// raises or lowers a card and a drag moves it to another place in the hand; in ba cây and liêng a
/// tap on a face-down card turns the next card the game hands out (GetCardToFlipCallback). The
/// card objects are named Card0, Card1 … in hand order.
/// </summary>
public class CardDragDropScript : MonoBehaviour
{
    public delegate int GetCardToFlipDelegate();

    public GetCardToFlipDelegate GetCardToFlipCallback;

    private const float HAND_Y = -220f;
    private const float RAISE_Y = 25f;
    private const float MOVE_TIME = 0.2f;
    private const int DEPTH_START = 10;
    private const int DEPTH_STEP = 4;

    private bool mFlipMode;
    private float mSpace = 40f;
    private List<GameObject> mLstCard = new List<GameObject>();
    private List<GameObject> mLstSelected = new List<GameObject>();
    private bool mDragged;

    public void SetModeTienlen()
    {
        mFlipMode = false;
        mSpace = 40f;
    }

    public void SetModeCatte()
    {
        mFlipMode = false;
        mSpace = 60f;
    }

    public void SetModeBacay()
    {
        mFlipMode = true;
        mSpace = 95f;
    }

    public void SetModeLieng()
    {
        SetModeBacay();
    }

    public void SetModeLieng9p()
    {
        SetModeBacay();
    }

    public void InitCard(List<int> lstCardId)
    {
        InitCard(lstCardId, true);
    }

    /// <summary>
    /// A new hand; -1 is a face-down card. With animate the cards are dealt one by one from the
    /// table centre.
    /// </summary>
    public void InitCard(List<int> lstCardId, bool animate)
    {
        DestroyAllCard();
        GameObject prefab = Resources.Load("Card", typeof(GameObject)) as GameObject;
        foreach (int cardId in lstCardId)
        {
            GameObject go = NGUITools.AddChild(gameObject, prefab);
            go.GetComponent<CardScript>().SetCardId(cardId);
            UIEventListener.Get(go).onClick = OnCardClick;
            UIEventListener.Get(go).onDrag = OnCardDrag;
            UIEventListener.Get(go).onPress = OnCardPress;
            mLstCard.Add(go);
        }
        LayoutCards(animate);
    }

    private void LayoutCards(bool animate = false)
    {
        float x = -mSpace * (mLstCard.Count - 1) / 2f;
        for (int i = 0; i < mLstCard.Count; i++)
        {
            GameObject go = mLstCard[i];
            go.name = "Card" + i;
            CardScript script = go.GetComponent<CardScript>();
            script.SetDepth(DEPTH_START + i * DEPTH_STEP);
            Vector2 pos = new Vector2(x + i * mSpace, HAND_Y + (mLstSelected.Contains(go) ? RAISE_Y : 0f));
            if (animate)
            {
                script.StartCoroutine(script.MoveToAfterDelay2(pos, i * 0.1f, MOVE_TIME));
            }
            else
            {
                script.MoveTo(pos, MOVE_TIME);
            }
        }
    }

    /// <summary>
    /// A tap: turns a face-down card (ba cây, liêng) or raises / lowers the card.
    /// </summary>
    public void OnCardClick(GameObject go)
    {
        if (mFlipMode)
        {
            CardScript script = go.GetComponent<CardScript>();
            if (script.cardId < 0 && GetCardToFlipCallback != null)
            {
                int cardId = GetCardToFlipCallback();
                if (cardId >= 0)
                {
                    script.FlipToCardId(cardId);
                }
            }
            return;
        }
        if (!mLstSelected.Remove(go))
        {
            mLstSelected.Add(go);
        }
        LayoutCards();
    }

    private void OnCardDrag(GameObject go, Vector2 delta)
    {
        if (mFlipMode)
        {
            return;
        }
        Vector3 pos = go.transform.localPosition;
        go.transform.localPosition = new Vector3(pos.x + delta.x * 640f / Screen.height, pos.y, pos.z);
        mDragged = true;
    }

    /// <summary>
    /// On release after a drag the cards are put back in order of where they lie, so the dragged
    /// card takes the place it was dropped on.
    /// </summary>
    private void OnCardPress(GameObject go, bool pressed)
    {
        if (pressed || !mDragged)
        {
            return;
        }
        mDragged = false;
        mLstCard.Sort((a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
        LayoutCards();
    }

    public void FlipCards(List<int> lstCardId)
    {
        foreach (int cardId in lstCardId)
        {
            if (mLstCard.Exists(go => go.GetComponent<CardScript>().cardId == cardId))
            {
                continue;
            }
            GameObject goBack = mLstCard.Find(go => go.GetComponent<CardScript>().cardId < 0);
            if (goBack != null)
            {
                goBack.GetComponent<CardScript>().FlipToCardId(cardId);
            }
        }
    }

    public bool IsPlayerFlipAll3Cards()
    {
        return mLstCard.Count > 0 && mLstCard.TrueForAll(go => go.GetComponent<CardScript>().cardId >= 0);
    }

    /// <summary>
    /// The raised cards in hand order; with clearSelection they are lowered again.
    /// </summary>
    public List<int> GetSelectedCard(bool clearSelection)
    {
        List<int> lstCardId = new List<int>();
        foreach (GameObject go in mLstCard)
        {
            if (mLstSelected.Contains(go))
            {
                lstCardId.Add(go.GetComponent<CardScript>().cardId);
            }
        }
        if (clearSelection)
        {
            mLstSelected.Clear();
            LayoutCards();
        }
        return lstCardId;
    }

    /// <summary>
    /// Where the given cards lie in the hand; with remove they leave the hand.
    /// </summary>
    public List<CardInfo> GetCardsInfo(List<int> lstCardId, bool remove)
    {
        List<CardInfo> lstInfo = new List<CardInfo>();
        foreach (int cardId in lstCardId)
        {
            lstInfo.Add(new CardInfo(cardId, GetCardPostion(cardId), 1f));
        }
        if (remove)
        {
            DestroyListCard(lstCardId);
        }
        return lstInfo;
    }

    /// <summary>
    /// Where a card of the hand lies (the middle of the hand if it is not there).
    /// </summary>
    public Vector2 GetCardPostion(int cardId)
    {
        GameObject go = mLstCard.Find(card => card.GetComponent<CardScript>().cardId == cardId);
        return go != null ? (Vector2)go.transform.localPosition : new Vector2(0f, HAND_Y);
    }

    public void DestroyListCard(List<int> lstCardId)
    {
        foreach (GameObject go in mLstCard.FindAll(card => lstCardId.Contains(card.GetComponent<CardScript>().cardId)))
        {
            mLstCard.Remove(go);
            mLstSelected.Remove(go);
            Destroy(go);
        }
        LayoutCards();
    }

    public List<GameObject> GetListCard()
    {
        return new List<GameObject>(mLstCard);
    }

    public void DestroyAllCard()
    {
        foreach (GameObject go in mLstCard)
        {
            Destroy(go);
        }
        mLstCard.Clear();
        mLstSelected.Clear();
    }

    public void ClearCard()
    {
        DestroyAllCard();
    }
}
