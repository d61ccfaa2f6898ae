/*
 * Card top-up panel where the player picks a card type, enters a serial and card number, and hands
 * them to a confirmation panel, or switches to an in-app purchase list. Start creates its own
 * PaymentListener and opens the in-app list first, so PanelMain appears only after OnShow sets a
 * card type.
 */
using UnityEngine;

public class PanelDailyQuestIAP : SingletionMonoBehaviour<PanelDailyQuestIAP>
{
	public UILabel Text;
	public UILabel labelWarning;
	public UIInput Serial;
	public UIInput IdCard;
	public GameObject BIT;
	public GameObject GGPlay;
	public UISprite BITNext;
	public UISprite GGPlayNext;
	public PaymentListener mPaymentListener;
	public PanelConfirmCarDailyWeek ConfirmCardDailyWeek;
	public CardType typeChose;
	public int PanelNext = 0;
	/// <summary>
	/// CardTypeName and CardName are read with the same (int)CardType index, so both arrays must
	/// keep the same order and cover every type used.
	/// </summary>
	public string[] CardTypeName = new string[] {"VTT", "VINA", "MOBI", "BIT"};
	public PanelMoreIPA panelMoreIPA;
	public string[] CardName = new string[] {"Viettel", "Vinafone", "Mobifone", "BIT"};
	public GameObject PanelMain;

	void Start()
	{
		mPaymentListener = new PaymentListener();
		mPaymentListener.mPanelFirstWeek = this;
		PanelNext = 1;
		typeChose = CardType.BIT;
		panelMoreIPA.OnShow(true);
		PanelMain.SetActive(false);
		SetTextWarning(CardName[(int) typeChose]);
	}

	public void SetTextWarning(string value)
	{
		labelWarning.text = "Bạn phải sử dụng đúng thẻ " + value +
		                    " 100.000 VND để nhận được khuyến mãi";
	}

	public void OnClickNapThe()
	{
		Debug.Log("Nap the ___" + CardName[(int) typeChose]);
		PanelMain.SetActive(false);
		// Serial and card number go through as typed, together with both names for the chosen
		// type.
		ConfirmCardDailyWeek.OnShow("NẠP " + CardName[(int) typeChose], Serial.value, IdCard.value,
			CardTypeName[(int) typeChose], CardName[(int) typeChose], 0, string.Empty);
	}

	public void OnHide()
	{
		Destroy(this.gameObject);
	}

	public void TapNextBit()
	{
		BITNext.spriteName = "fw_tabbit";
		GGPlayNext.spriteName = "fw_tab_iap";
		BIT.SetActive(true);
		GGPlay.SetActive(false);
	}

	public void TapNextIAP()
	{
		PanelMain.SetActive(false);
		panelMoreIPA.OnShow(true);
	}


	void OnDisable()
	{
		// Detaches the listener created in Start.
		mPaymentListener.RemoveIapEventListener();
	}

	public void MakePayment(string productId)
	{
		Debug.Log("payment ___" + productId);
		mPaymentListener.PurchaseProduct(productId);
	}

	public void OnShow(CardType type)
	{
		PanelMain.SetActive(true);
		Text.text = "Nạp " + CardName[(int) type];
		typeChose = type;
		SetTextWarning(CardName[(int) typeChose]);
	}
}
