/*
 * Holds the phone-card top-up form for one pack. SetUpUI records the pack's card value, koin
 * reward, product id and day count, then shows the card-type list (PanelMore) instead of the form.
 * OnShow switches to the form for a chosen type. NAP validates the serial and card code before
 * handing everything to the confirm panel.
 */
using UnityEngine;

public class PanelNapCardShopNew : SingletionMonoBehaviour<PanelNapCardShopNew>
{
    public UIInput Serial;

    public UIInput CardID;

    public UILabel Card;

    public UILabel Koin;

    public PanelMoreIAPShowNew PanelMore;

    public PanelConfirm panelConfirm;

    public GameObject PanelMain;

    public CardType CardType;

    /// <summary>
    /// CardType_ and NameCard are indexed by the numeric value of CardType, so their order must
    /// match the enum. A value of 5 or more would be out of range.
    /// </summary>
    public string[] CardType_ = new string[] { "VTT", "VINA", "MOBI", "BIT", "ACE"};

    public UILabel Text;

    private float CardValue;

    public string[] CardTypeName = new string[] { "Viettel", "Vinafone", "Mobifone", "BIT", "ACE" };

    public string[] NameCard = new string[] { "Viettel", "Vinafone", "Mobifone", "BIT", "ACE" };

    public int Packtype;

    private int day;

    public string producID;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetUpUI(int card, float koin ,int packType, string productId, int day = 0)
    {
        // Resets the type to BIT on every new pack; OnShow later replaces it with the type the
        // user picks.
        CardType = CardType.BIT;
        Card.text = "Nạp thẻ đúng mệnh giá : " + BemUtil.FormatCurrency(card) + " VND";
        // The cast to long drops any fraction of koin before formatting, so 1500.7 is shown as
        // 1500.
        Koin.text = "Nhận ngay khuyến mãi : " + BemUtil.FormatCurrency((long)koin) + " KOIN";
        CardValue = card;

        this.day = day;
        producID = productId;
        // Stores the reward on the shared config singleton, and NAP later reads it back from there
        // for the confirm panel.
        RemoteConfigDataFake.Instance.KoinDay = koin;
        Packtype = packType;
        RestALLUI();
    }
    /// <summary>
    /// Clears both inputs and leaves only the type list visible. The form and the confirm panel are
    /// hidden and the panel itself is activated.
    /// </summary>
    public void RestALLUI()
    {
        Serial.value = string.Empty;
        CardID.value = string.Empty;
        PanelMain.SetActive(false);
        PanelMore.OnShow(true);
        panelConfirm.OnHide();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Checks the serial before the card code, so only one toast appears per attempt.
    /// </summary>
    public void NAP()
    {
        if (string.IsNullOrEmpty(Serial.value))
        {
            GameObject.FindObjectOfType<GamesScene>().ShowToastMessage("Vui lòng nhập Serial!");
        }
        else if (string.IsNullOrEmpty(CardID.value))
        {
            GameObject.FindObjectOfType<GamesScene>().ShowToastMessage("Vui lòng nhập Mã thẻ!");
        }
        else
        {
            PanelMain.SetActive(false);

            panelConfirm
            .OnShow("NẠP " + NameCard[(int)CardType],
                Serial.value,
                CardID.value,
                CardType_[(int)CardType],
                NameCard[(int)CardType],
                CardValue,
                RemoteConfigDataFake.Instance.KoinDay.ToString(),
                day.ToString());
        }
    }

    public void TapNextIAP()
    {
        PanelMain.SetActive(false);
        PanelMore.OnShow(true);
    }

    public void OnShow(CardType type)
    {
        PanelMain.SetActive(true);
        Text.text = "Nạp " + NameCard[(int)type];
        CardType = type;
        PanelMore.OnShow(false);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }
}
