/*
 * Shows the first-time top-up offer and buys it. The offer's promo and normal koin amounts come
 * from remote config. The bonus percent is derived from them, and the product id is kept. The buy
 * button uses IAP after a product query when that is the only active route, or the card panel with
 * a fixed price.
 */
using UnityEngine;
using DG.Tweening;

public class PackFirtsGifts : MonoBehaviour {

    public UILabel KoinReceived;
    public UILabel PriceNormal;
    public UILabel Ratio;

    long money, koin;
    string productId;
    // Use this for initialization
    void Start () {
        OnShowPanel();   
    }

    public void OnShowPanel(string jsValue = "")
    {
        PackTheFirstTime InforKoin = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetPackTheFirstTimeDay(jsValue);
        
        KoinReceived.text = RallatorUtil.FormatCurrency(InforKoin.koin_km)+" KOIN";

        PriceNormal.text = "Gốc: "+ RallatorUtil.FormatCurrency(InforKoin.koin_old) +" Koin";

        // The bonus is the promo amount over the normal amount, minus 100%. For 150000 against
        // 100000, (150000 / 100000) * 100 - 100 = 50, shown as "50%".
        Ratio.text = ((float)InforKoin.koin_km / InforKoin.koin_old * 100f - 100f) +"%";

        // The card price for this offer is fixed here, not taken from config.
        money = 100000;

        koin = InforKoin.koin_km;
        productId = InforKoin.productId;
    }

    public void OnBtnNap()
    {
        if(SingletionMonoBehaviour<PanelShopNew>.Instance.CheckOnlyBtnIAPActive())
        {
            SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();

            DOVirtual.DelayedCall(2f, delegate () {
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(productId);
            });
            return;
        }

        // The 2 is the value of PanelConfirm.PackType.TheFirstTime.
        SingletionMonoBehaviour<PanelShopNew>.Instance.PanelCardShopNew.SetUpUI((int)money, koin, 2, productId);
    }

}
