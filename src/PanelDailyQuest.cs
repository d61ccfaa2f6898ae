using UnityEngine;
public class PanelDailyQuest : MonoBehaviour
{
	//So tien
	public UILabel KoinReceived;
	//Gia khuyen mai
	public UILabel PricePromotion;
	//Gia goc
	public UILabel PriceNormal;
	//Ty le khuyen mai
	public UILabel Ratio;
	//check tắt
	public GameObject IconCheckTurnOffDaily;
	public PaymentListener mPaymentListener;
	public int day = 0;
	//Xác nhận dailyweek
	private string card_config = string.Empty;
	private string[] cardTypeName = new string[] { "BIT", "VTT", "MOBI", "VINA" };

	// Use this for initialization
	void Start ()
	{
		
	}

	public void OnShowPanel(long koinReceived, long normal, int day)
	{
		KoinReceived.text = RallatorUtil.FormatCurrency(koinReceived) + " KOIN";
		PriceNormal.text = "Gốc: " + RallatorUtil.FormatCurrency(normal) + " Koin";
		// Example: koinReceived 150000 and normal 100000 show "50%". With normal at zero the float
		// division gives Infinity or NaN instead of throwing.
		Ratio.text = ((float)koinReceived / normal * 100f - 100f).ToString() + "%";
		this.day = day;
	}

	//Set up data dailyweek
	public void SetupData(InforPackSceneGame value)
	{
		gameObject.SetActive(true);
		// A fresh listener is made on each setup and points back at this panel. OnDisable
		// unsubscribes through it.
		mPaymentListener = new PaymentListener();
		mPaymentListener.dailyQuest = this;
		card_config = value.card_config;
		InforPackSceneGame infor = value;
		PackTheFirstTime pack = JsonUtility.FromJson<PackTheFirstTime>(infor.event_data);

		//Nếu pack dailiweek thay đổi
		if (pack.status == 1)
		{
			// Zero means the player has not ticked the turn-off box. When it is set, status 1
			// skips this page and removes the panel.
			if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetCheckTurnOffDaily() == 0)
			{
				OnShowPanel(pack.koin_km, pack.koin_old, pack.day);
				//Chỉ mở panelDailyQuest nếu mở và thoải mãn nó thì mới mở panelDailyIapDay ra
				SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.isOpenPanelDailiQuest = true;
			}
			else
			{
				SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetPageNext(-1);
				// PanelDailyIAPDay reads this flag when deciding whether to shift itself to x 878.
				SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.isOpenPanelDailiQuest = false;
				Destroy(gameObject);
			}
		}
		else
		{
			// Any status other than 1 skips this page and removes the panel.
			SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetPageNext(-1);
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.isOpenPanelDailiQuest = false;
			Destroy(gameObject);
		}

	}

	void OnDisable()
	{
		mPaymentListener.RemoveIapEventListener();
	}

	public void OnHide()
	{
		// The scroll view slides 805 left or right, depending on whether the fan page is active.
		if (!SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.FanPageActive)
		{
			SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetLocalPostion(-805f);
		}
		else
		{
			SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetLocalPostion(805f);
		}
		SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetPageNext(-1);
		Destroy(gameObject);
	}

	public void OnClickCheckTurnOff()
	{
		IconCheckTurnOffDaily.SetActive(true);
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.isOpenPanelDailiQuest = false;
		// Storing 1 makes later SetupData calls skip and remove the panel.
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.SetCheckTurnOffDaily(1);
	}

	//OnClick nạp ngay
	public void ShowIAP()
	{
		// With no card config the purchase goes straight to the store. Otherwise the card form
		// prefab opens under "UI Root".
		if (card_config == null || card_config == string.Empty)
		{
			IAPGGPlay();
		}
		else
		{
			GameObject uiRoot = GameObject.Find("UI Root");
			// If there is no "UI Root" object, the button does nothing.
			if (uiRoot == null)
			{
				return;
			}
			Object original = Resources.Load("PanelDailyQuestIAP", typeof(Object));
			NGUITools.AddChild(uiRoot, (GameObject) original);
		}

	}

	public void IAPGGPlay()
	{
		mPaymentListener.QueryProduct();
		mPaymentListener.PurchaseProduct("ixnevio.type7");
	}
}
