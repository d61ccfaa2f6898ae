/*
 * Shows one special pack and buys it. SetUpDataPack fills the bonus percent, koin, VIP and price
 * labels and keeps the price, koin value and product id. On click, the pack is bought through IAP
 * after a product query when IAP is the only active route. Otherwise the card top-up panel opens
 * with the pack's price and koin.
 */
using UnityEngine;
using DG.Tweening;

public class InforPackSpecials : MonoBehaviour {

    public UILabel Real;
    public UILabel Koin;
    public UILabel  VipPoint;
    
    public UILabel PricePay;

    public PanelConfirm.PackType packType;

    int price = 0;
    float koinValue = 0;
    PanelDailyIAPDay panelDailyIAPDay;
    long money = 0;
    string productId;
	// Use this for initialization
	void Start () {
        // Looks for the parent daily IAP panel once, at Start.
        panelDailyIAPDay = GetComponentInParent<PanelDailyIAPDay>();
	}

    public void SetUpDataPack(InfoPackSpeacial infoPack)
    {
        Real.text = "+" + infoPack.real +"%";
        Koin.text = RallatorUtil.FormatCurrency((long)infoPack.koin);
        VipPoint.text = RallatorUtil.FormatCurrencyAndRoundUp(infoPack.vipPoint, 1000) +" VIP";
        
        PricePay.text = RallatorUtil.FormatCurrency(infoPack.card) + " VND";

        // The card value is kept twice, as price (int) and as money (long); the purchase path
        // reads money.
        price = infoPack.card;
        koinValue = infoPack.koin;

        money = infoPack.card;
        productId = infoPack.productId;
        Debug.LogError("productId___"+ infoPack.productId);
    }

    public void OnClickBuy()
    {
        if(SingletionMonoBehaviour<PanelShopNew>.Instance.CheckOnlyBtnIAPActive())
        {
            SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();

            DOVirtual.DelayedCall(2f, delegate () {
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(productId);
            });
            // The return keeps the IAP path from also opening the card panel.
            return;
        }

        // The 3 is the value of PanelConfirm.PackType.PackSpecials.
        SingletionMonoBehaviour<PanelShopNew>.Instance.PanelCardShopNew.SetUpUI((int)money, koinValue, 3,productId);
    }



}
