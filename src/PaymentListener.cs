/*
 * Connects the game's shop panels to the Android payment processor. It creates AndroidPayment,
 * points the processor's three callbacks at its own handlers, and shows or clears the current
 * scene's loading box around each request. Product lists go to the first panel reference that is
 * set, checked in the order mPanelShop, dailyQuest, mPanelNapCard, mShopNapCard. Completed
 * purchases are sent to the session for server verification, with the verification call chosen by
 * product id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentListener
{
    //panel name
    private const string NAME_PANEL_PURCHASE = "PanelPurchase";
    
    private IPayment mPaymentProcessor; //android
    public BaseScene mScene;
    public PanelTopUp mPanelShop;
    public PanelDailyQuestIAP mPanelFirstWeek;
    public PanelDailyQuest dailyQuest;
    public PanelNapCardDay mPanelNapCard;
    public PanelShopNew mShopNapCard;
    public PaymentListener()
    {
        mPaymentProcessor = new AndroidPayment();
        // The scene is captured once at construction, so loading and message boxes go to that
        // scene unless mScene is reassigned.
        mScene = RallatorContext.GetInstance().mCurrentScence;

        if (mPaymentProcessor != null)
        {
            mPaymentProcessor.purchaseSuccessCallback = new IPayment.DelegatePurchaseSuccess(PurchaseSuccess);
            mPaymentProcessor.showPaymentErrorCallback = new IPayment.DelegateShowErrorPayment(PaymentError);
            mPaymentProcessor.queryListProductCallback = new IPayment.DelegateQueryProductDone(ListProductQueryDone);
        }

    }

    //get all product
    public void QueryProduct()
    {
        Debug.LogError("------ Query iap products");
        if (mPaymentProcessor != null)
        {
            mScene.ShowLoadingBox("Tải IAP");
            mPaymentProcessor.QueryListProduct();
        }
        else
        {
            Debug.Log("------ No payment processor");
        }
    }

    //make a payment for product id
    public void PurchaseProduct(string productId)
    {
        if (mPaymentProcessor != null)
        {
            Debug.Log("PaymentListener -> PurchaseProduct=" + productId);
            mScene.ShowLoadingBox();
            mPaymentProcessor.MakePayment(productId);
        }
        else
        {
            Debug.Log("------ No payment processor");
        }
    }

    //needed callback
    public void ListProductQueryDone(List<IapItem> lstIap)
    {
        mScene.ClearAllLoadingBox();
        Debug.Log("----------- Receive list iap product:" + lstIap.Count);

        if (mPanelShop != null)
        {
            Debug.Log("------ mPanelShop NOT NULL -> CALL BACK ");
            mPanelShop.DisplayIapProduct(lstIap);
        }
        else if (dailyQuest != null)
        {
            // With the daily quest panel set, the list itself is not used; ixnevio.type7 is bought
            // straight away.
            PurchaseProduct("ixnevio.type7");
        }

        else if (mPanelNapCard != null)
        {

        }
        else if (mShopNapCard != null)
        {
            Debug.LogError("Show Ra ");
           // Only selection 40 reopens the koin shop; other selections ignore the list.
           if(mShopNapCard.IDSelecting == 40)
            {
                mShopNapCard.ShopKoin.OnShow();
            }
        }
        else
        {
            Debug.Log("------ mPanelShop NULL -> FAILED");
        }
    }

    /// <summary>
    /// Sends a daily verification like the daily branch of PurchaseSuccess, without checking the
    /// product id first.
    /// </summary>
    public void PurchaseDaySuccess(string productId, string token)
    {
        mScene.ClearAllLoadingBox();
        Debug.Log("------- Payment ok: " + productId);

        RallatorContext.GetInstance().session.VerifyIapDay(productId, token,
            RemoteConfigDataFake.Instance.KoinDay.ToString());
    }

    public void PaymentError(string errorMsg)
    {
        mScene.ClearAllLoadingBox();
        float t;
        t = Time.time;
        Debug.Log("------- Payment fail : " + errorMsg + "   - time: " + t);
        // The help form appears on the first payment error only, tracked by a flag on the shared
        // context rather than on this listener.
        if (!RallatorContext.GetInstance().hasShowFormHelpIAP)
        {
            mScene.ShowMessageHelpIAP();
            RallatorContext.GetInstance().hasShowFormHelpIAP = true;
            
        }

    }

    //callback when purchase success -> now start to verify it 
    public void PurchaseSuccess(string productId, string token)
    {
        mScene.ClearAllLoadingBox();
        Debug.Log("------- Payment ok: " + token);

        // ixnevio.type7 is verified as a weekly purchase, ids accepted by
        // RemoteConfigDataFake.CheckProductID as daily ones with the configured KoinDay amount,
        // and everything else through VerifyIapAndroid with the token alone.
        if (productId == "ixnevio.type7")
        {
            RallatorContext.GetInstance().session.VerifyIapWeek(token);
        }
        else if (RemoteConfigDataFake.Instance.CheckProductID(productId))
        {
            RallatorContext.GetInstance().session.VerifyIapDay(productId, token, 
                RemoteConfigDataFake.Instance.KoinDay.ToString());
        }
        else
        {
            RallatorContext.GetInstance().session.VerifyIapAndroid(token);
        }
    }

    private void ShowPanelMessage(string message)
    {
        if (mScene != null)
        {
            mScene.ShowMessageBox(message);
        }
    }

    public void RemoveIapEventListener()
    {
        Debug.Log("------ Remove iap event listener");

        if (mPaymentProcessor != null)
        {
            mPaymentProcessor.RemovePaymentEventListener();
        }
    }
}
