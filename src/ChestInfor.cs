/*
 * Shows one daily-deal chest and buys it. SetupDataChest fills the koin, VIP and price labels and
 * stores the product id, price and koin value. It then enables or disables the buy button from the
 * chest status. When IAP is the only active payment route, the buy button queries products and
 * purchases after a delay. Otherwise it opens the card top-up panel with the chest's price and
 * koin.
 */
using UnityEngine;
using DG.Tweening;

public class ChestInfor : MonoBehaviour {

    int status=0;
    string productID;
    float money=0;
    float koinValue;
    public UISprite sprite;
    public BoxCollider boxCollider;
    public UILabel ChestName;
    public UILabel Koin;
    public UILabel VipCount;
    public UILabel Money;
    
    // Use this for initialization
    void Start () {
		
	}

    public void SetupDataChest(int status, string productID, string name,float koin,long Vip,float money)
    {
        this.status = status;
        this.productID = productID;
        koinValue = koin;
        Koin.text = RallatorUtil.FormatCurrency((long)koin);
        VipCount.text = RallatorUtil.FormatCurrencyAndRoundUp(Vip, 1000) + " VIP";
        this.money = money;
        Money.text = RallatorUtil.FormatCurrency((long)money) + "đ";
        ResetUIButton();
    }

    void ResetUIButton()
    {
        // Status 1 means the chest can be bought; any other value shows the disabled sprite and
        // turns off the collider.
        if(status==1)
        {
            boxCollider.enabled = true;
            sprite.spriteName = "Rectangle 11";
        }else
        {
            // If the inspector references are missing, they are taken from this same GameObject.
            // This happens only in the disabled branch.
            if(sprite == null)
            {
                sprite = GetComponent<UISprite>();
                boxCollider = GetComponent<BoxCollider>();
            }
            sprite.spriteName = "Rectangle 25-1";
            boxCollider.enabled = false;
        }
    }
    

    public void OnBtnBuy()
    {
        // The 2 second delay lets QueryProduct finish before PurchaseProduct is called with this
        // chest's product id.
        if (SingletionMonoBehaviour<PanelShopNew>.Instance.CheckOnlyBtnIAPActive())
        {
            SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();
            DOVirtual.DelayedCall(2f, delegate () {
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(productID);
            });
        }
        else
        {
            // The price is truncated to int. The 0 passed here is the value of
            // PanelConfirm.PackType.DailyDeals.
            SingletionMonoBehaviour<PanelShopNew>.Instance.PanelCardShopNew.SetUpUI((int)money, koinValue, 0, productID, 0);
        }


    }
}
