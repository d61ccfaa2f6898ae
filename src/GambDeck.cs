using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the table decks: the cards and pots drawn on the table. Cards come from the "Card"
/// prefab and move with iTween; a seat's things lie between its avatar and the table centre.
/// Decks only show what the server's events tell; they hold no rules.
/// </summary>
public class GambDeck : MonoBehaviour
{
    public delegate Vector2 GetAvatarScreenPositionDelegate(int clientPos);

    public GetAvatarScreenPositionDelegate GetAvatarScreenPointFromClientPos;

    protected const float MOVE_TIME = 0.3f;
    protected const float SEAT_CARD_SCALE = 0.6f;
    protected const float SEAT_CARD_SPACE = 25f;

    /// <summary>Each new card is drawn over the ones before it.</summary>
    private int mDepth = 10;

    /// <summary>
    /// A card under this deck at pos; newer cards draw over older ones.
    /// </summary>
    protected GameObject CreateCard(int cardId, Vector2 pos, float scale)
    {
        GameObject prefab = Resources.Load("Card", typeof(GameObject)) as GameObject;
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        go.transform.localPosition = pos;
        CardScript script = go.GetComponent<CardScript>();
        script.SetCardId(cardId);
        script.SetScale(scale);
        script.SetDepth(mDepth);
        mDepth += 4;
        return go;
    }

    /// <summary>
    /// Moves the cards into a row centred on center, space apart; with dealDelay one after another.
    /// </summary>
    protected void LayoutCards(List<GameObject> cards, Vector2 center, float space, float dealDelay = 0f)
    {
        float x = center.x - space * (cards.Count - 1) / 2f;
        for (int i = 0; i < cards.Count; i++)
        {
            CardScript script = cards[i].GetComponent<CardScript>();
            script.StartCoroutine(script.MoveToAfterDelay2(new Vector2(x + i * space, center.y), i * dealDelay, MOVE_TIME));
        }
    }

    /// <summary>
    /// Turns the face-down cards of the list to the given ids, in order; ids already shown are
    /// skipped.
    /// </summary>
    protected void FlipCards(List<GameObject> cards, List<int> lstCardId)
    {
        foreach (int cardId in lstCardId)
        {
            if (cards.Exists(go => go.GetComponent<CardScript>().cardId == cardId))
            {
                continue;
            }
            GameObject goBack = cards.Find(go => go.GetComponent<CardScript>().cardId < 0);
            if (goBack != null)
            {
                goBack.GetComponent<CardScript>().FlipToCardId(cardId);
            }
        }
    }

    protected void DestroyCards(List<GameObject> cards)
    {
        foreach (GameObject go in cards)
        {
            Destroy(go);
        }
        cards.Clear();
    }

    /// <summary>
    /// The seat's list of cards in table (key → List&lt;GameObject&gt;), made when missing.
    /// </summary>
    protected List<GameObject> GetCards(Hashtable table, int key)
    {
        List<GameObject> cards = (List<GameObject>)table[key];
        if (cards == null)
        {
            cards = new List<GameObject>();
            table[key] = cards;
        }
        return cards;
    }

    /// <summary>
    /// Where a seat's cards lie: between its avatar and the table centre.
    /// </summary>
    protected Vector2 GetSeatCardPosition(int clientPos)
    {
        return GetAvatarScreenPointFromClientPos(clientPos) * 0.6f;
    }

    /// <summary>
    /// The object of prefabName kept in table under key, made at pos when missing, named
    /// prefabName + key.
    /// </summary>
    protected GameObject GetSeatObject(Hashtable table, int key, string prefabName, Vector2 pos)
    {
        GameObject go = (GameObject)table[key];
        if (go == null)
        {
            go = NGUITools.AddChild(gameObject, Resources.Load(prefabName, typeof(GameObject)) as GameObject);
            go.name = prefabName + key;
            go.transform.localPosition = pos;
            table[key] = go;
        }
        return go;
    }

    /// <summary>
    /// Shows a koin amount on the object's "Label".
    /// </summary>
    protected void SetKoinLabel(GameObject go, long koin)
    {
        go.SetActive(true);
        go.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(koin);
    }

    protected void HideAll(Hashtable table)
    {
        foreach (GameObject go in table.Values)
        {
            go.SetActive(false);
        }
    }
}
