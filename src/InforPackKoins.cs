/*
 * Shows one koin pack's price and koin amount, and buys its stored product id directly through the
 * shop's payment listener.
 */
using UnityEngine;

public class InforPackKoins : MonoBehaviour {
    public UILabel Card;
    public UILabel Koin;

    string productId;

    long card;
    long koin;
    long koinOld;

    // Use this for initialization
    void Start () {
		
	}

    public void SetupData(InforCard card)
    {
        Card.text = RallatorUtil.FormatCurrency( card.vietnamdong)+"đ";
        Koin.text = RallatorUtil.FormatCurrency(card.koinReal) ;
        this.productId = card.productId;
    }




    public void MakePayment()
    {
        // Unlike the other shop buttons, this one calls PurchaseProduct without a QueryProduct
        // call or a delay first.
        SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(productId);
    }

}
