/*
 * Shop button that shows an IapItem's price and title. A click asks mPanelTopUp to pay for that
 * item's product id, and IAPWEEK asks questIAP to pay for ixnevio.type7; each does nothing when
 * its panel is unset.
 */
using UnityEngine;

public class IapButton : MonoBehaviour
{
    //ui 
    public UILabel mLblPrice;
    public UILabel mLblKoin;
    //Iap tag
    public IapItem mTag;
    [HideInInspector]
    public PanelTopUp mPanelTopUp;
    public string mProductId = string.Empty;
    public PanelDailyQuestIAP questIAP;

    void Start()
    {
    }

    public void SetItem(IapItem item)
    {
        mTag = item;
        mLblPrice.text = item.mPrice;
        mLblKoin.text = item.mTitle;
    }

    public void ButtonClick()
    {
        if (mPanelTopUp != null)
        {
            mPanelTopUp.MakePayment(mTag.mProductId);
        }
    }

    public void IAPWEEK()
    {
        if (questIAP != null)
        {
            questIAP.MakePayment("ixnevio.type7");
        }
    }



    void Update()
    {
    }
}
