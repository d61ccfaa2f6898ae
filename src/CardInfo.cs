using UnityEngine;

/// <summary>
/// Where a card of the local hand lay when it left the hand, so the table can move it on from
/// there.
/// </summary>
public class CardInfo
{
    public int cardId;
    public Vector2 position;
    public float scale;

    public CardInfo(int cardId, Vector2 position, float scale)
    {
        this.cardId = cardId;
        this.position = position;
        this.scale = scale;
    }
}
