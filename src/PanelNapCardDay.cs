/*
 * Singleton card top-up form for the daily offer. SetUpUI fills the price and bonus labels and
 * stores the card value and store product id; it also publishes the bonus to RemoteConfigDataFake,
 * where NAP reads it back. NAP checks that serial and code are filled in, then hides the form and
 * hands the details to the confirm panel. Start creates the PaymentListener that MakePayment uses,
 * and OnDisable unregisters its IAP events.
 */
using System;
using UnityEngine;

public class PanelNapCardDay : SingletionMonoBehaviour<PanelNapCardDay>
{

    public UIInput Serial;
    public UIInput CardID;
    public UILabel Card;
    public UILabel Koin;
    public UIPopupList popupList;
    public PaymentListener mPaymentListener;
    public PanelConfirmCarDailyWeek ConfirmCardDailyWeek;
    public PanelMoreIAPDay panelMoreIPA;
	public GameObject PanelMain;
    public CardType CardType;
    /// <summary>
    /// Both name arrays are indexed by (int)CardType, so their order has to follow the enum's
    /// order.
    /// </summary>
    public string[] CardTypeName = new string[]
    {
        "VTT","VINA","MOBI","BIT"
    };
    public string[] CardName = new string[]
    {
        "Viettel","Vinafone","Mobifone","BIT"
    };
    public UILabel Text;
    private float CardValue;
    private string product;
    public PanelNapCardDay()
    {

    }
    void Start()
    {
        // The listener holds a reference back to this panel; it exists only after Start has run,
        // so payment calls depend on that.
        mPaymentListener = new PaymentListener();
        mPaymentListener.mPanelNapCard = this;
    }
    public void SetUpUI(int card, float koin, string product, string card_config = "")
    {
        // Resets to BIT until OnShow picks a carrier.
        CardType = CardType.BIT;
        Card.text = "Nạp thẻ đúng mệnh giá : " + RallatorUtil.FormatCurrency(card) + " VND";
        Koin.text = "Nhận ngay khuyến mãi : " + RallatorUtil.FormatCurrency((long)koin) + " VND";
        
        CardValue = card;
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.KoinDay = koin;
        this.product = product;
        if (card_config != String.Empty || card_config != null)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
			panelMoreIPA.OnClickGGPlayDay();
        }
    }
    /// <summary>
    /// Checks serial first, then card code, and shows a toast for the first empty one; only when
    /// both are filled is the confirm panel opened.
    /// </summary>
    public void NAP()
    {
        if (string.IsNullOrEmpty(Serial.value))
        {
            FindObjectOfType<GamesScene>().ShowToastMessage("Vui lòng nhập Serial!");
        }
        else if (string.IsNullOrEmpty(CardID.value))
        {
            FindObjectOfType<GamesScene>().ShowToastMessage("Vui lòng nhập Mã thẻ!");
        }
        else
        {
			PanelMain.SetActive (false);
			ConfirmCardDailyWeek.OnShow("NẠP " + CardName[(int)CardType], Serial.value, CardID.value, CardTypeName[(int)CardType], CardName[(int)CardType], CardValue, SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.KoinDay.ToString());

            
        }
    }
	public void TapNextIAP()
	{
		PanelMain.SetActive (false);
		panelMoreIPA.OnShow(true);
	}
    public void MakePayment()
    {
        Debug.LogError("makePayment");
        // Buys the product id stored by SetUpUI.
        mPaymentListener.PurchaseProduct(product);
    }
    public void OnShow(CardType type)
    {
		PanelMain.SetActive (true);
        Text.text = "Nạp " + CardName[(int)type];
        this.CardType = type;
    }
    /// <summary>
    /// Destroys the whole object rather than hiding it, so the singleton instance goes away too.
    /// </summary>
    public void OnHide()
    {
        Destroy(gameObject);
    }
    private void OnDisable()
    {
        mPaymentListener.RemoveIapEventListener();
    }
}
