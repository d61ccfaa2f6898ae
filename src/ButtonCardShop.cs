/*
 * Drives one payment-method button in the shop. SetUp shows the method's display name, stores its
 * issuer code and enables or greys out the button against the remote card list. When the button is
 * pressed, the stored code picks the action. Card codes open the card top-up panel for the
 * matching CardType. GGPLAY queries store products and then buys the product id held by the card
 * panel.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonCardShop : MonoBehaviour {

    string type;
    public UISprite sprite;
    public BoxCollider boxCollider;
    public UILabel Name;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// The issuer stored here is the key that both ResetUI and OnCallBack read, so SetUp must run
    /// before the button is pressed.
    /// </summary>
    public  void SetUp(CARDTYPESHOP data)
    {
        Name.text = data.displayName;
        type = data.issuer;
        ResetUI();
    }

    void ResetUI()
    {
        CARDTYPESHOP[] listCard = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListCardShop();
        // Enabled buttons get a white tint and a live collider; disabled ones are grey and cannot
        // be clicked.
        if (check(listCard, type)) {
            boxCollider.enabled = true;
            sprite.color = Color.white;
        }else
        {
            sprite.color = Color.gray;
            boxCollider.enabled = false;
        }
        
    }


    static DG.Tweening.TweenCallback ss;
    public void OnCallBack()
    {
        // An issuer code that matches none of these cases makes the press do nothing.
        switch (type)
        {
            case "BIT":
                SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(CardType.BIT);
                break;
            case "ACE":
                 SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(CardType.ACE);
                break;
            case "VTT":
                SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(CardType.VTT);
                break;
            case "VINA":
                SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(CardType.VINA);
                break;
            case "MOBI":
                SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(CardType.MOBI);
                break;
            case "GGPLAY":
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();
                // The purchase waits 2 seconds after QueryProduct, giving the product query time
                // to finish before buying.
                DOVirtual.DelayedCall(2f, delegate(){
                    SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.producID);
                });
                break;
        }
    }

    bool check(CARDTYPESHOP[] lst,string type)
    {
        for(int i =0; i<lst.Length;i++)
        {
            // Because && binds tighter than ||, a GGPLAY button returns true at the first list
            // entry whatever its issuer or status. Any other type needs an entry with the same
            // issuer and status 1. An empty list returns false for every type, GGPLAY included.
            if (lst[i].issuer.ToString() == type.ToString() && lst[i].status == 1 || type == CardType.GGPLAY.ToString()) {
                Debug.Log(lst[i].issuer.ToString() + "_____" + type.ToString());
                return true;
            }  
        }

        return false;
    }
}
