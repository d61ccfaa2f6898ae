/*
 * Enables a card-type button at start only when the remote config card list has an active entry
 * for its type. Otherwise the button is drawn gray and its collider is turned off, so it takes no
 * clicks.
 */
using UnityEngine;

public class ButtonCard : MonoBehaviour
{
    public CardType cardType;
    UISprite sprite;
    BoxCollider boxCollider;
    void Start()
    {
        sprite = GetComponent<UISprite>();
        boxCollider = GetComponent<BoxCollider>();
        ResetUI();
    }

    void ResetUI()
    {
        CARDTYPE[] lst = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListCard();
        if (check(lst,this.cardType))
        {
            boxCollider.enabled = true;
            sprite.color = Color.white;
        }
        else
        {
            sprite.color = Color.gray;
            boxCollider.enabled = false;
        }
    }


    bool check(CARDTYPE[] lst, CardType type)
    {
        for (int i = 0; i < lst.Length; i++)
        {
            // An entry matches when its issuer equals the string form of the type and its status
            // is 1; the first match ends the search.
            if (lst[i].issuer == type + "" && lst[i].status == 1)
            {
                return true;
            }
        }
        return false;
    }
}
