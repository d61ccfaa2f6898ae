/*
 * Runs the shop window. It shows the koin balance, switches between pack panels by name, and
 * routes server JSON to the matching pack component. It also owns the PaymentListener that the
 * other shop panels reach through the singleton. Start creates the listener, and OnDisable
 * detaches its IAP events. ResetUI can also rebuild the tab buttons from the remote config and
 * notify every tab button of the selected id. CallBack maps ModelShop ids to panels, except
 * KoinVIP, which opens a native Android web view.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelShopNew : SingletionMonoBehaviour<PanelShopNew>
{
    public PackFirtsGifts FirtsGifts;
    public PackDailyDeals DailyDeals;
    public PackDailyGifts DailyGifts;
    public PackSpecial SpecialValue;
    public ShopKoin ShopKoin;
    public UILabel BlannceKoin;
    public PaymentListener mPaymentListener;
    public List<GameObject> lstPanelShop;
    public PanelNapCardShopNew PanelCardShopNew;
    public Transform ScrollView;
    public int IDSelecting;
    float spaceBtn = 98;
    AndroidJavaObject mMobileSdkAndroid;
    // Start is called before the first frame update

    void Start()
    {
        UpDateKoinUSer(BemContext.GetInstance().balance);
        // The listener gets a back-reference so it can reach this shop. OnDisable depends on the
        // listener created here.
        mPaymentListener = new PaymentListener();
        mPaymentListener.mShopNapCard = this;
        SetUpDatatUISelectShop();
    }

    public void OnShowPackFirtsGifts()
    {
        // The numeric ids 10, 20, 50, 30 and 40 are passed on as IDSelecting and to every
        // ButtonShopNew. ShopKoin.PackID is also 40.
        ResetUI("Thưởng thức lần đầu", 10);
    }

    public void OnShowPackDailyDeals()
    {
        ResetUI("Ưu đãi hàng ngày", 20);
        DailyDeals.StartCoroutine(DailyDeals.Time());
    }

    public void OnShowDailyGifts()
    {
        ResetUI("Quà tặng mỗi ngày", 50);
    }

    public void OnShowSpecialValue()
    {
        ResetUI("Ưu đãi đặc biệt",30);
    }

    public void OnShowShopKoin()
    {
        ResetUI("KOIN__",40);
        mPaymentListener.QueryProduct();
    }

    public void OnShowLitsCard()
    {
        Application.OpenURL(RemoteConfigDataFake.Instance.GetURLNapKoin());
    }

    /// <summary>
    /// tabInfo only acts as a switch here; its contents are never read. When it is non-null, the
    /// method adds one button for each config tab with status 1. The buttons are stacked at x 25.3
    /// with y = 175 - i * 98, so the third tab sits at -21.
    /// </summary>
    public void ResetUI(string namePanel, int id = 0, PackTabInfo tabInfo = null)
    {
        IDSelecting = id;
        if (tabInfo != null)
        {
            PackTabInfo[] listTab = RemoteConfigDataFake.Instance.GetListConfigTab(RemoteConfigDataFake.Instance.DataConfigShop.lstStringValue[0]);
            List<PackTabInfo> tabs = new List<PackTabInfo>();
            for (int i = 0; i < listTab.Length; i++)
            {
                if(listTab[i].status == 1){
                    tabs.Add(listTab[i]);
                }
            }
            for (int i = 0; i < tabs.Count; i++)
            {
                Object prefab = Resources.Load("BtnSelectShopNew", typeof(Object));
                GameObject newObject = NGUITools.AddChild(ScrollView.gameObject, (GameObject)prefab);
                newObject.transform.localPosition = new Vector3(25.3f, 175 - i * spaceBtn, 0f);
                newObject.GetComponent<ButtonShopNew>().SetUI(tabs[i]);
            }
        }

        // Activates only the panel whose GameObject name equals namePanel. If no name matches,
        // every panel is hidden.
        for (int i = 0; i < lstPanelShop.Count; i++)
        {
            lstPanelShop[i].SetActive(lstPanelShop[i].name == namePanel ? true : false);
        }
        // An id of 0 skips notifying the tab buttons.
        if (id != 0)
        {
            ButtonShopNew[] a = GameObject.FindObjectsOfType<ButtonShopNew>();
            for (int i = 0; i < a.Length; i++)
            {
                a[i].CallBack(id);
            }
        }
    }

    /// <summary>
    /// KoinVIP and ids outside the switch leave every panel unchanged.
    /// </summary>
    public void ResetUIPackInShop(int id, string JsonValue)
    {
        Debug.LogError("json server request ____: " + JsonValue);

        switch ((ModelShop)id)
        {
            case ModelShop.FirstsGifts:
                FirtsGifts.OnShowPanel(JsonValue);
                break;
            case ModelShop.DailyDeals:
                DailyDeals.SetData(JsonValue);
                break;
            case ModelShop.SpecialValue:
                SpecialValue.SetUpDataPacksInfo(JsonValue);
                break;
            case ModelShop.DailyGifts:
                DailyGifts.SetUpDataPacks(JsonValue);
                break;
            case ModelShop.KoinVIP:
                break;
            case ModelShop.KoinDetail:
                ShopKoin.SetUpUIShopKoin(JsonValue);
                break;
        }
    }

    public void CallBack(int id)
    {
        switch ((ModelShop)id)
        {
            case ModelShop.FirstsGifts:
                ResetUI("Thưởng thức lần đầu",id);
                break;
            case ModelShop.DailyDeals:
                ResetUI("Ưu đãi hàng ngày", id);
                DailyDeals.StartCoroutine(DailyDeals.Time());
                break;
            case ModelShop.SpecialValue:
                ResetUI("Ưu đãi đặc biệt", id);
                SpecialValue.StartCoroutine(SpecialValue.TimeDown());
                break;
            case ModelShop.DailyGifts:
                ResetUI("Quà tặng mỗi ngày", id);
                DailyGifts.SetUpDataPacks(string.Empty);
                break;
            // Does not call ResetUI, so the visible panel stays as it was. IDSelecting is still
            // set to this id below.
            case ModelShop.KoinVIP:

                Debug.LogError(RemoteConfigDataFake.Instance.GetURLNapKoin());

                AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                getWebviewInstance().Call("showWebView", currentActivity, "Nạp thẻ", RemoteConfigDataFake.Instance.GetURLNapKoin());
                break;
            case ModelShop.KoinDetail:
                ResetUI("KOIN__",id);
                mPaymentListener.QueryProduct();
                break;
        }

        IDSelecting = id;
    }

    /// <summary>
    /// Creates the Java plugin instance once and reuses the cached object on later calls.
    /// </summary>
    AndroidJavaObject getWebviewInstance()
    {
        if (mMobileSdkAndroid == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mMobileSdkAndroid = jc.CallStatic<AndroidJavaObject>("instance");
        }
        return mMobileSdkAndroid;
    }

    public void SetUpDatatUISelectShop()
    {
        
    }

    public void Back()
    {
        // Destroying the object also triggers OnDisable, which removes the IAP event listener.
        Destroy(gameObject);
    }

    public void UpDateKoinUSer(long value)
    {
        BlannceKoin.text = BemUtil.FormatCurrency(value);
        Debug.LogError("width : " + BlannceKoin.width);
    }

    void OnDisable()
    {
        mPaymentListener.RemoveIapEventListener();
    }

    /// <summary>
    /// Returns true when no card-shop entry has status 1. In that case the hard-coded purchase
    /// entry added in PanelMoreIAPShowNew.Start is the only button with that place in the list.
    /// </summary>
    public bool CheckOnlyBtnIAPActive()
    {
        List<CARDTYPESHOP> lstBtn = new List<CARDTYPESHOP>();
        CARDTYPESHOP[] b = RemoteConfigDataFake.Instance.GetListCardShop();
        for (int i = 0; i < b.Length; i++)
        {
            if (b[i].status == 1)
            {
                lstBtn.Add(b[i]);
            }

        }
        return lstBtn.Count == 0 ? true : false;
    }
}
