/*
 * One purchase pack button. SetUpDataPack writes the bonus percentage, Koin amounts and VND price
 * to labels and stores the price and Koin value. A click opens the reload panel prefab under "UI
 * Root" and hands it the stored values, a product id chosen by packType, and the card config of
 * the remote config's second pack.
 */
using UnityEngine;

public class PackIapDay : MonoBehaviour
{

    public UILabel Real;
    public UILabel Koin;
    public UILabel KoinOld;
    public UILabel PricePay;
    public PanelConfirm.PackType packType;
    /// <summary>
    /// Indexed by the int value of packType, so that value must stay within 0..2.
    /// </summary>
    private string[] lstProduct = {"devy.type8", "devy.type10", "devy.type11"};


    // Use this for initialization
    void Start()
    {
        panelDailyIAPDay = GetComponentInParent<PanelDailyIAPDay>();
    }

    int price;
    float koinValue;
    public void SetUpDataPack(int real, float koin, float koinold, int price)
    {
        Real.text = "+" + real + "%";
        Koin.text = BemUtil.FormatCurrency((long)koin) + " Koin";
        KoinOld.text = "Giá gốc : " + BemUtil.FormatCurrency((long)koinold) + " Koin";
        PricePay.text = BemUtil.FormatCurrency(price) + " VND";
        this.price = price;

        koinValue = koin;
    }

    private PanelDailyIAPDay panelDailyIAPDay;
    public void OnClickPack()
    {
        OnShowPanelReloadCardIAPDay("PanelReloadCardIAPDay");
    }
  
    public void OnShowPanelReloadCardIAPDay(string panel)
    {
        var root = GameObject.Find("UI Root");
        if (root == null)
        {
            return;
        }

        Object prefab = Resources.Load(panel, typeof(Object));
        GameObject goPanelMsgBox = NGUITools.AddChild(root, (GameObject)prefab);

        // SetUpDataPack must run before a click; otherwise price and koinValue are still zero.
        goPanelMsgBox.GetComponent<PanelNapCardDay>().SetUpUI(price, koinValue,lstProduct[(int)packType], SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListPackIAPScene()[1].card_config);
    }

    private void OnHide()
    {
        Destroy(gameObject);
    }
}
