using System.Collections;
using UnityEngine;

/// <summary>
/// One playing card, the script of the "Card" prefab: the face of cardId (-1 = the back), a
/// highlight for a selected card and a dark cover. Card size 89 x 116 at scale 1.
/// </summary>
public class CardScript : MonoBehaviour
{
    public const float WIDTH = 89f;
    public const float HEIGHT = 116f;

    public int cardId = -1;

    public UISprite mSprite;
    public UISprite mSpriteSelected;
    public UISprite mSpriteBlackOverlay;

    void Awake()
    {
        ShowSelected(false);
        ShowBlackOverlay(false);
    }

    public void SetCardId(int id)
    {
        cardId = id;
        mSprite.spriteName = id < 0 ? "card_back" : "card_" + id;
    }

    public void FlipToCardId(int id)
    {
        SetCardId(id);
        iTweenHelper.MakeScale(gameObject, 0.8f * transform.localScale.x, transform.localScale.x, 0.2f, iTween.EaseType.easeOutSine);
    }

    public void ShowSelected(bool selected)
    {
        mSpriteSelected.gameObject.SetActive(selected);
    }

    public void ShowBlackOverlay(bool show)
    {
        mSpriteBlackOverlay.gameObject.SetActive(show);
    }

    public void SetDepth(int depth)
    {
        mSprite.depth = depth;
        mSpriteBlackOverlay.depth = depth + 1;
        mSpriteSelected.depth = depth + 2;
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1f);
    }

    public void MoveTo(Vector2 pos, float duration)
    {
        iTweenHelper.MoveGameObject(gameObject, pos, duration, iTween.EaseType.easeOutSine);
    }

    /// <summary>
    /// Run it on the card (card.StartCoroutine) so that it ends with the card.
    /// </summary>
    public IEnumerator MoveToAfterDelay2(Vector2 pos, float delay, float duration)
    {
        yield return new WaitForSeconds(delay);
        MoveTo(pos, duration);
    }

    /// <summary>The card's area in its parent's space.</summary>
    public Rect GetCardRect()
    {
        Vector3 pos = transform.localPosition;
        float width = WIDTH * transform.localScale.x;
        float height = HEIGHT * transform.localScale.y;
        return new Rect(pos.x - width / 2f, pos.y - height / 2f, width, height);
    }
}
