/*
 * Top-up panel with tabs for card, SMS, in-app purchase, exchange rate, help and top-up log. Start
 * reads the shared payment info and the disabled-feature list to decide which channels are on. It
 * then builds the SMS buttons and the tab strip and opens the first enabled tab. ButtonTabClick
 * highlights the chosen tab and shows its layout. The IAP and help tabs ask PaymentListener for
 * products until DisplayIapProduct has received a non-empty list. The help tab and the Viettel
 * button open an Android web view through a plugin object that is fetched once and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelTopUp : MonoBehaviour
{
	bool smsOn = false;
	bool thecaoOn = false;
	bool iapOn = false;
	bool viettelOn = true;
	int bitOn = -1;
	bool vinaOn = true;
	bool mobiOn = true;

	public const int TAB_SMS = 1;
	public const int TAB_CARD = 2;
	public const int TAB_IAP = 3;
	public const int TAB_EXCHANGE = 4;
	public const int TAB_LOG = 5;
	public const int TAB_HELP = 6;

	public GameObject mGoGroupTab;
	public GameObject layoutThecao;
	public GameObject layoutIAP;
	public GameObject layoutSms;
	public GameObject layoutText;
	public GameObject mGoTextArea;
	public List<GameObject> mLstGoIapItem = new List<GameObject>();
	public List<GameObject> mLstGoTab = new List<GameObject>(); 

	BaseScene mScene;
	PaymentListener mPaymentListener;
	bool mLoadIapDone = false;

    private AndroidJavaObject mMobileSdkAndroid;

    public void Start() {
		// Requests the top-up log as the panel opens, so it can be loaded by the time the log tab
		// is chosen.
		BemContext.GetInstance ().session.getLognap ();
		PaymentInfo paymentInfo = BemContext.GetInstance().mPaymentInfo;
        mPaymentListener = new PaymentListener();
		// Back reference that lets the listener reach this panel.
		mPaymentListener.mPanelShop = this;

		// An IAP status of -1 switches the IAP channel off. The same status also drives the
		// markers on the IAP buttons below.
		if (paymentInfo.mIapStatus == -1) {
			this.iapOn = false;
		} else {
			this.iapOn = true;
		}
			
		mScene = BemContext.GetInstance ().mCurrentScence;

        if (paymentInfo.mLstSmsInfo.Count > 0) {
			this.smsOn = true;
		} else {
			this.smsOn = false;
		}
			
        // The card channel is on unless "napCard" appears in the disabled list.
        if (BemContext.GetInstance().lstDisableGame.Contains("napCard")) {
			this.thecaoOn = false;
		} else {
			this.thecaoOn = true;
		}
		Debug.Log ("------ The cao on:" + thecaoOn);
		Debug.Log ("------- Sms on: " + paymentInfo.mLstSmsInfo.Count);

        this.bitOn = BemContext.GetInstance().bitOn;

		int status = paymentInfo.mIapStatus;
		Transform tran = layoutIAP.transform.Find ("Scroll View");
		foreach (Transform child in tran.transform) {
			PaymentStatusScript script1 = child.GetComponent<PaymentStatusScript> ();
			if (script1 != null) {
				script1.SetStatus (status);
			}
		}
			
		// layout button sms
		LayoutSms();

		// Layout tab
		LayoutTab();

		// Opening tab: card if enabled, otherwise IAP, otherwise exchange rate.
		if (thecaoOn) {
			ButtonTabClick (TAB_CARD);
		} else if (!thecaoOn && iapOn) {
			ButtonTabClick (TAB_IAP);
		} else {
			ButtonTabClick (TAB_EXCHANGE);
		}
	}

	void OnDisable() {
        // Removes the purchase listener whenever the panel is disabled or destroyed.
        mPaymentListener.RemoveIapEventListener ();
	}

	public void MakePayment(string productId) {
        mPaymentListener.PurchaseProduct (productId);
	}

	public void DisplayIapProduct(List<IapItem> lstIap) {
        Debug.Log("------ DisplayIapProduct - start");
		if (lstIap == null || lstIap.Count == 0) {
            Debug.Log ("------ DisplayIapProduct - lstIap null || = 0");
			return;
		}
		// Set only after a non-empty list arrives. Until then, each visit to the IAP tab queries
		// the products again.
		mLoadIapDone = true;
		List<IapLegend> lstLegend = BemContext.GetInstance().mLstIapLegend;

		foreach (IapItem item in lstIap) {
			string idProduct = item.mProductId;
            Debug.Log ("Product -> foreach : " + idProduct);

			// its title
			// enable
			int i = 0;
			foreach (GameObject go in mLstGoIapItem) {
				IapButton ib = go.GetComponent<IapButton> ();
                Debug.Log(idProduct + ":" + ib.mProductId.Replace("bmunt1", "bigcard"));
				if (idProduct == ib.mProductId) {
					go.SetActive (true);
					// Legends are matched by position in mLstGoIapItem, not by product id. A
					// button at index 2 takes lstLegend[2] as its title, but only if that index
					// exists.
					if (lstLegend.Count - 1 >= i) {
						IapLegend legend = lstLegend [i];
						item.mTitle = BemUtil.FormatCurrency (legend.mKoinKm);
					}
					ib.SetItem (item);
					ib.mPanelTopUp = this;
					break;
				}
				i++;
			}
		}
	}
    
	/// <summary>
	/// Lays the SMS buttons out in one row, 22 units apart. Three buttons give a width of
	/// 209*3+2*22 = 671, which fits in 800, so they are centred at x -231, 0 and 231. Four buttons
	/// give 902, which is too wide, so the row starts at the left edge instead: -400+104.5 =
	/// -295.5.
	/// </summary>
	void LayoutSms() {
		int layoutWidth = 800;
		int layoutHeight = 330;
		int buttonWidth = 209;
		int buttonHeight = 155;
		int space = 22;

		PaymentInfo payInfo = BemContext.GetInstance ().mPaymentInfo;
		List<PaymentInfo.SmsInfo> lstSmsInfo = payInfo.mLstSmsInfo;
		int count = lstSmsInfo.Count;

		if (count <= 0) {
			return;
		}

		int totalWidth = buttonWidth * count + (count - 1) * space;
		float x = -totalWidth / 2f + buttonWidth / 2f;
		if (totalWidth > layoutWidth) {
			x = -layoutWidth / 2 + buttonWidth / 2f;
		}

		GameObject goParent = transform.Find ("Content/LayoutSms/ScrollViewSms").gameObject;

		GameObject pref = (GameObject) Resources.Load ("ButtonSms", typeof(GameObject));
		for (int i = 0; i < count; i++) {
			GameObject go = NGUITools.AddChild (goParent, pref);

			PaymentInfo.SmsInfo smsInfo = lstSmsInfo [i];
			SmsButton script = go.GetComponent<SmsButton> ();
			script.SetData (smsInfo);
			script.SmsClickCallBack = ButtonSmsClick;

			PaymentStatusScript statusScript = go.GetComponent<PaymentStatusScript>();
			statusScript.SetStatus(smsInfo.status);

			go.transform.localPosition = new Vector2 (x, 0);
			x += buttonWidth + space;

			Debug.Log ("--------- Sms data:" + smsInfo.strPrice + " - " + smsInfo.strKoin);
		}
	}

	/// <summary>
	/// Builds the tab strip in a fixed order: card, SMS, IAP, exchange (only when card is on),
	/// help, log. The IAP tab title depends on whether cards are enabled.
	/// </summary>
	void LayoutTab() {
		List<TabInfo> lstTab = new List<TabInfo> ();
		if (thecaoOn) {
			lstTab.Add (new TabInfo ("Thẻ cào", TAB_CARD));
		}
		if (smsOn) {
			lstTab.Add (new TabInfo ("SMS", TAB_SMS));
		}
		if (iapOn) {
			string title = string.Empty;
			if (this.thecaoOn) {
				title = "Thẻ tín dụng";
			} else {
				title = "IAP";
			}
			lstTab.Add (new TabInfo (title, TAB_IAP));
		}
		if (thecaoOn) {
			lstTab.Add(new TabInfo("Tỷ giá", TAB_EXCHANGE));
		}
		lstTab.Add (new TabInfo ("Hướng dẫn", TAB_HELP));
		lstTab.Add (new TabInfo ("Lịch sử nạp", TAB_LOG));

		int count = lstTab.Count;
		// tab width
		float buttonWidth = 160;
		// The negative space makes neighbouring tabs overlap by 2 units. Four tabs give a width of
		// 634, so they are placed at x -237, -79, 79 and 237.
		int space = -2;

		float totalWidth = buttonWidth * count + (count - 1) * space;
		float x = -totalWidth / 2 + buttonWidth / 2;

		GameObject pref = (GameObject) Resources.Load ("TabTopup", typeof(GameObject));
		for (int i = 0; i < count; i++) {
			GameObject go = NGUITools.AddChild (mGoGroupTab, pref);

			go.transform.localPosition = new Vector2 (x, 0);
			x += buttonWidth + space;

			TabInfo ti = lstTab [i];
			TabTopupScript script = go.GetComponent<TabTopupScript> ();
			script.SetTitle (ti.mTitle);
			// Each tab's tag is its TAB_ id, and ButtonTabClick casts that tag back to int.
			script.SetSprite ("btn_mid2", "btn_mid1", ButtonTabClick, ti.mId);

			mLstGoTab.Add (go);
		}
	}

	public void ButtonTabClick(System.Object tag) {
		// The tag must be a boxed int, or the cast throws.
		int id = (int) tag;

		foreach (GameObject go in mLstGoTab) {
			TabTopupScript script = go.GetComponent<TabTopupScript>();
			if ((int) script.mTag == id) {
				script.SetOn();
			} else {
				script.SetOff();
			}
		}

		this.SetAllTabContentInActive ();
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        switch ((int)tag) {
		case TAB_IAP:
			if (mLoadIapDone == false) {
                mPaymentListener.QueryProduct();
			}
			layoutIAP.SetActive (true);
			break;
		case TAB_SMS:
			layoutSms.SetActive (true);
			break;
		case TAB_CARD:
			layoutThecao.SetActive (true);
			break;
		case TAB_EXCHANGE:
			this.ShowTyGia();
			break;
		case TAB_LOG:
			this.ShowLogNap();
			break;
        // Help shows the IAP layout and highlights the IAP tab, while the guide itself opens in
        // the web view.
        case TAB_HELP:                  // show help
			if (mLoadIapDone == false) {
                mPaymentListener.QueryProduct();
			}
			layoutIAP.SetActive (true);

			tag = TAB_IAP;		// iap tab
			foreach (GameObject go in mLstGoTab) {
				TabTopupScript script = go.GetComponent<TabTopupScript>();
				if ((int) script.mTag == (int) tag) {
					script.SetOn();
				} else {
					script.SetOff();
				}
			}
                getWebviewInstance().Call("showWebView", currentActivity, "Hướng dẫn nạp InApp", "https://topup-guide.example/huong-dan-iap/");
                break;
		}
	}

    private AndroidJavaObject getWebviewInstance()
    {
        // The plugin instance is created on first use and reused after that.
        if (mMobileSdkAndroid == null)
        {
            AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mMobileSdkAndroid = jcUnityPlayer.CallStatic<AndroidJavaObject>("instance");
        }
        return mMobileSdkAndroid;
    }

    void SetAllTabContentInActive() {
		layoutIAP.SetActive (false);
		layoutThecao.SetActive (false);
		layoutSms.SetActive (false);
		layoutText.SetActive (false);
	}
	
	public void ButtonCloseClick() { 
		Destroy(this.gameObject);
	}

	public void ShowTyGia() {
		layoutText.SetActive (true);
		if (mGoTextArea != null) {
			// The exchange-rate and log tabs share layoutText. Only the HTML placed in the text
			// area differs.
			mGoTextArea.GetComponent<TextAreaScript> ().SetContent (BemContext.GetInstance ().htmlTygia);
        }
	}
	public void ShowLogNap ()
	{
		layoutText.SetActive (true);
		if(mGoTextArea != null)
			mGoTextArea.GetComponent<TextAreaScript> ().SetContent (BemContext.GetInstance ().htmlLognap);
	}

    public void ButtonViettelClick() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        getWebviewInstance().Call("showWebView", currentActivity, "Nạp thẻ", BemContext.GetInstance().urlShop); 
    }

	public void ButtonSmsClick(PaymentInfo.SmsInfo smsInfo) {
		// While SMS is off, each button only shows the maintenance toast.
		if (!smsOn) {
			ShowToastMsg ("Hệ thống SMS đang bảo trì");
			return;
		}
		try {
			Debug.Log("------ run sms click");
			if (smsInfo != null) {
				int num = smsInfo.serviceNumber;
				string code = smsInfo.serviceCode;

				// Builds an sms: URI whose body is the service code, for example "sms:" + number +
				// "?body=" + code. The device's SMS app is opened with that URI.
				string openUrl = "sms:" + num + "?body=" + code;

				Application.OpenURL(openUrl);
			}
		} catch (Exception) {
			ShowToastMsg ("Thiết bị này không thể gửi tin nhắn");
		}
	}

    private void ShowToastMsg(string msg)
    {
        if (BemContext.GetInstance().mCurrentScence != null)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
        }
    }

	// ---------- class TabInfo ----------
	private class TabInfo {
		public string mTitle;
		public int mId;
		public TabInfo(string title, int id) {
			mTitle = title;
			mId = id;
		}
	}
}
