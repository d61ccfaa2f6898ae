/*
 * Confirmation panel for a card top-up. OnShow activates it, fills the labels and stores the
 * serial, code and type. ConfirmCard sends a first-week card request with the coin and day values
 * read from the scene's PanelDailyQuest. ConfirmCardDailyDay sends VerifyCardDay with the stored
 * fields. Both confirm paths first show a loading box. Back and BackIAPDay reopen the matching
 * earlier panel with its remembered type and hide this one.
 */
using UnityEngine;

public class PanelConfirmCarDailyWeek : MonoBehaviour
{
    public UILabel UITitle;
    public UILabel Serial;
    public UILabel IdCard;
    public UILabel TitleValue;
    string seri;
    string idcard;
    string cardType;
    string Cardvalue;
    string Koin;
    // Use this for initialization
    void Start()
    {

    }
    public void OnShow(string title, string seri,string id,string type, string typename , float cardValue = 0, string koinValue = "")
    {
        gameObject.SetActive(true);
        UITitle.text = title;
        Serial.text = "Seri : " + seri;
        IdCard.text = "Mã thẻ : " + id;
        // This default text stays unless a positive cardValue replaces it below.
        TitleValue.text =  typename + " 100.000 VND";
        this.seri = seri;
        this.idcard = id;
        this.cardType = type;
        // With cardValue 0, Cardvalue and Koin keep whatever an earlier OnShow stored.
        if (cardValue > 0)
        {
            this.Cardvalue = cardValue.ToString();
            TitleValue.text = typename + " " + RallatorUtil.FormatCurrency((long)cardValue) + " VND";
            this.Koin = koinValue;
        }
    }
    public void Back()
    {
        PanelDailyQuestIAP.Instance.OnShow(PanelDailyQuestIAP.Instance.typeChose);
        gameObject.SetActive(false);
    }
    public void ConfirmCard()
    {
        Debug.Log("Confirm card");
        ShowLoading();
        PanelDailyQuest panelDaily = FindObjectOfType<PanelDailyQuest>();
        // Without a PanelDailyQuest the loading box still appears, but no request is sent.
        if (panelDaily != null)

        {
            RallatorContext.GetInstance().session.RequestFirstWeekCardBIT(seri, idcard, panelDaily.KoinReceived.text,panelDaily.day.ToString(), cardType);
        }
    }
    public void ShowLoading()
    {
        Object obj = Resources.Load ("PanelLoadingBox", typeof(Object));
		GameObject go = GameObject.Find ("UI Root");
		// Without a UI Root no loading box appears, but callers still send their request.
		if(go == null)
			return;
		
		GameObject o = NGUITools.AddChild (go, (GameObject)obj);
		LoadingBoxScript script =  o.GetComponent<LoadingBoxScript>();
		
		script.SetMessage ( string.Empty );
		// Start is called directly so the box sets itself up at once.
		script.Start();
    }
    public void BackIAPDay()
    {
        PanelNapCardDay.Instance.OnShow(PanelNapCardDay.Instance.CardType);
        gameObject.SetActive(false);
    }
    public void ConfirmCardDailyDay()
    {
        ShowLoading();
        RallatorContext.GetInstance().session.VerifyCardDay(this.seri, this.idcard, Cardvalue, Koin, cardType);
    }

}
