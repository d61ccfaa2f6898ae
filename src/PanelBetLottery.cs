/*
 * Switches the bet panel between the single-number group and the multi-number group by tab, after
 * passing the stakes and rates to both groups.
 */
using UnityEngine;

public class PanelBetLottery : MonoBehaviour
{
    public const int TAB_LO = 1;
    public const int TAB_DE = 2;
    public const int TAB_LO_XIEN = 3;
    public const int TAB_BA_CANG = 4;

    public TabManager mTabManager;

    public GameObject mGroupLoXien;
    public GameObject mGroupLoDeBacang;

    // Use this for initialization
    void Start()
    {
        if (mTabManager != null)
        {
        }
    }

    /// <summary>
    /// The TAB_LO, TAB_DE and TAB_BA_CANG tabs show the single-number group and pass it a type
    /// through SetType; TAB_LO_XIEN only swaps groups, so the other group keeps its tab and stake.
    /// Unknown ids change nothing.
    /// </summary>
    public void TabTypeOfLotteryClick(int tabId)
    {
        Debug.Log("-------- Tab lottery:" + tabId);
        if (tabId == TAB_LO)
        {
            mGroupLoXien.SetActive(false);
            mGroupLoDeBacang.SetActive(true);
            mGroupLoDeBacang.GetComponent<LotteryLoDeBacang>().SetType(LotteryLoDeBacang.TYPE_LO);
        }
        else if (tabId == TAB_DE)
        {
            mGroupLoXien.SetActive(false);
            mGroupLoDeBacang.SetActive(true);
            mGroupLoDeBacang.GetComponent<LotteryLoDeBacang>().SetType(LotteryLoDeBacang.TYPE_DE);
        }
        else if (tabId == TAB_BA_CANG)
        {
            mGroupLoXien.SetActive(false);
            mGroupLoDeBacang.SetActive(true);
            mGroupLoDeBacang.GetComponent<LotteryLoDeBacang>().SetType(LotteryLoDeBacang.TYPE_BACANG);
           
        }
        else if (tabId == TAB_LO_XIEN)
        {
            mGroupLoXien.SetActive(true);
            mGroupLoDeBacang.SetActive(false);
        }
    }

    public void SetStartKoinAndWinRate(long koinStartLo, long koinStartDe, 
                                       float rateLo, float rateLoXien2, float rateLoXien3, float rateLoXien4, 
                                       float rateDe, float rate3Cang)
    {
        // The multi-number group takes koinStartDe as its starting stake.
        mGroupLoXien.GetComponent<LotteryLoXien>().SetStartKoinAndWinRate(koinStartDe, rateLoXien2, rateLoXien3, rateLoXien4);
        mGroupLoDeBacang.GetComponent<LotteryLoDeBacang>().SetStartKoinAndWinRate(koinStartLo, koinStartDe, rateLo, rateDe, rate3Cang);

        // Both groups are set up before the callback is wired and TAB_LO is selected, so a
        // callback fired by that selection sees the new values.
        mTabManager.tabClickCallback = TabTypeOfLotteryClick;
        mTabManager.SetActiveTab(TAB_LO);
    }

    public void ButtonCloseClick()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
