using UnityEngine;

/// <summary>
/// Confirms a scratch-card top-up before it is sent. OnShow shows the serial, card code and card
/// value, and stores them with the card type, koin and day values. ConfirmCard reads the pack type
/// held by PanelNapCardShopNew and picks one of four session requests by that type. A loading box
/// then opens while the request is handled. Back reopens the card entry panel with its current card
/// type and hides this one.
/// </summary>
public class PanelConfirm : MonoBehaviour {

    public UILabel UITitle;
    public UILabel Serial;
    public UILabel IdCard;
    public UILabel TitleValue;

    string seri;
    string idcard;
    string cardType;
    string Cardvalue;
    string Koin;

    string day;

    long card;

    public enum PackType
    {
        DailyDeals,
        DailyBonusBuy,
        TheFirstTime,
        PackSpecials
    }

    // Use this for initialization
    void Start () {
		
	}

    public void OnShow(string title,string seri, string id ,string type,string typename, float cardValue =0,string koinValue="",string day ="")
    {
        gameObject.SetActive(true);
        this.Serial.text = "Seri : "+seri;
        IdCard.text = "Mã thẻ : " + id;

        this.seri = seri;
        this.idcard = id;
        // The card value is kept twice: truncated to long, and as the float's string form. The
        // requests send the string.
        this.card = (long)cardValue;
        this.cardType = type;
        this.Cardvalue = cardValue.ToString();
        TitleValue.text = typename +" "+ RallatorUtil.FormatCurrency(((long)cardValue)) + " VND";
        this.Koin = koinValue;
        this.day = day;
    }

    public void Back()
    {
        SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.OnShow(SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.CardType);
        gameObject.SetActive(false);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }

    public void ConfirmCard()
    {
        // The integer pack type is cast straight to the enum; its values run DailyDeals = 0 to
        // PackSpecials = 3.
        ConfirmCardByID((PackType)SingletionMonoBehaviour<PanelNapCardShopNew>.Instance.Packtype);
    }

    public void ConfirmCardByID(PackType packType, int id = 0)
    {
        // The id argument is overwritten for the first two types (3385 and 3388) and not sent for
        // the other two.
        switch (packType)
        {
            case PackType.DailyDeals:  
                id = 3385;  
                RallatorContext.GetInstance().session.RequestDialyDealsShopNew(cardType, seri, idcard, Cardvalue, id);
                break;
            case PackType.DailyBonusBuy: 
                id = 3388; 
                RallatorContext.GetInstance().session.RequestDialyBonusShopNew(cardType, seri, idcard, Cardvalue,id); 
                break;
            case PackType.TheFirstTime:
                RallatorContext.GetInstance().session.RequestFirstWeekCardBIT(seri, idcard, Koin,day, cardType);
                break;
            case PackType.PackSpecials:
                RallatorContext.GetInstance().session.VerifyCardDay(seri, idcard, Cardvalue, Koin, cardType);
                break;
        }

        // The loading box opens after the switch for every pack type, including values that match
        // no case and send no request.
        SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.mScene.ShowLoadingBox("");
    }

}
