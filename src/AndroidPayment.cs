/*
 * Wraps the Prime31 Google Play billing plugin behind IPayment, turning its static
 * GoogleIABManager events into the purchaseSuccessCallback, showPaymentErrorCallback and
 * queryListProductCallback that the caller sets. Listing products and buying both go through
 * GoogleIAB.queryInventory, and the shared queryInventorySucceededEvent handler tells the two
 * apart only by purchasingProductId: empty means a product list was asked for, otherwise a
 * purchase is underway. For a purchase, a product that is already owned is consumed first and then
 * bought again from consumePurchaseSucceededEvent. Product listing waits for
 * billingSupportedEvent, and pendingQueryProduct replays a request made too early.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class AndroidPayment : IPayment
{
    //product package -> koin
    public string PRODUCT_PACKAGE_1 = "ixnevio.type1";
    public string PRODUCT_PACKAGE_2 = "ixnevio.type2";
    public string PRODUCT_PACKAGE_3 = "ixnevio.type3";
    public string PRODUCT_PACKAGE_4 = "ixnevio.type4";
    public string PRODUCT_PACKAGE_5 = "ixnevio.type5";
    public string PRODUCT_PACKAGE_6 = "ixnevio.type6";

    private bool mSupportIap = false;

    private const string BASE64_ANDROID_PAYMENT = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Set to a product id by MakePayment and cleared only by purchaseSucceededEvent or
    /// purchaseFailedEvent; the inventory and consume handlers branch on whether it is empty.
    /// </summary>
    private string purchasingProductId = string.Empty;
    /// <summary>
    /// Records a QueryListProduct call made before billing support was confirmed, so
    /// billingSupportedEvent can run it once; several early calls collapse into one query.
    /// </summary>
    private bool pendingQueryProduct = false;

    public AndroidPayment()
    {
        // The events are static members of GoogleIABManager, so these handlers keep this instance
        // subscribed until RemovePaymentEventListener detaches them; they are attached before init
        // so that results raised during initialization have a listener.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        string base64UserKey = BASE64_ANDROID_PAYMENT;


        GoogleIAB.init(base64UserKey);
        GoogleIAB.enableLogging(true);
    }


    public override void RemovePaymentEventListener()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    public override void MakePayment(string productId)
    {
        Debug.Log("--------------- Make payment: " + productId);

        // Stored before the query so queryInventorySucceededEvent treats the reply as a purchase
        // rather than a product listing; the single-SKU query also shows whether the product is
        // already owned.
        purchasingProductId = productId;
        string[] skus = new string[] { productId };
        GoogleIAB.queryInventory(skus);
    }

    public override void QueryListProduct()
    {
        if (!mSupportIap)
        {
            pendingQueryProduct = true; ;
            return;
        }

        string[] skus = new string[] { PRODUCT_PACKAGE_1, PRODUCT_PACKAGE_2, PRODUCT_PACKAGE_3, PRODUCT_PACKAGE_4, PRODUCT_PACKAGE_5, PRODUCT_PACKAGE_6 };

        GoogleIAB.queryInventory(skus);
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        mSupportIap = true;

        if (pendingQueryProduct)
        {
            pendingQueryProduct = false;
            QueryListProduct();
        }
    }

    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("------ queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        // An empty id means this reply answers QueryListProduct; each returned SKU becomes an
        // IapItem, kept in the plugin's list order.
        if (purchasingProductId.Equals(string.Empty))
        {
            //query list product
            List<IapItem> lstItem = new List<IapItem>();
            foreach (GoogleSkuInfo info in skus)
            {
                lstItem.Add(new IapItem(info.productId, info.title, info.description, info.price));
            }

            if (queryListProductCallback != null)
            {
                queryListProductCallback(lstItem);
            }
        }
        else
        {
            //check the product has purchased already ??
            bool exits = false;
            // If a purchase of the same product id is still owned, it is consumed first, and
            // consumePurchaseSucceededEvent then starts the real purchase because
            // purchasingProductId is still set.
            foreach (GooglePurchase info in purchases)
            {
                if (info.productId.Equals(purchasingProductId))
                {
                    exits = true;
                    break;
                }
            }

            if (exits)
            {
                Debug.Log("------ consume product:" + purchasingProductId);
                GoogleIAB.consumeProduct(purchasingProductId);
            }
            else //purchase normal ;)
            {
                Debug.Log("------ purchase product:" + purchasingProductId);
                GoogleIAB.purchaseProduct(purchasingProductId);
            }
        }
    }

    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);

        if (showPaymentErrorCallback != null)
        {
            showPaymentErrorCallback(error);
        }
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // Clearing purchasingProductId here makes later inventory replies count as product
        // listings again.
        purchasingProductId = string.Empty;

        // The caller receives an empty product id and, as the token, a JSON string built from the
        // purchase's package name, product id and purchase token.
        string data = "{\"clientId\":\"1\",\"clientSecret\":\"1\",\"packageName\":\"" + purchase.packageName
            + "\",\"productId\":\"" + purchase.productId
            + "\",\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";

        Debug.Log("------- Purchase done: " + data);
        if (purchaseSuccessCallback != null)
        {
            purchaseSuccessCallback(string.Empty, data);
        }
    }

    void purchaseFailedEvent(string error, int code)
    {
        Debug.Log("purchaseFailedEvent: " + error);
        purchasingProductId = string.Empty;

        if (showPaymentErrorCallback != null)
        {
            showPaymentErrorCallback(error);
        }
    }


    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        // purchasingProductId is empty here only when no purchase is in progress, so the consume
        // is reported as a completed purchase; otherwise it was the pre-purchase consume, and the
        // buy is started.
        if (purchasingProductId.Equals(string.Empty))
        {
            //normal purchase api
            if (purchaseSuccessCallback != null)
            {
                purchaseSuccessCallback(purchase.productId, purchase.purchaseToken);
            }
        }
        else
        {
            //process it again to buy it
            GoogleIAB.purchaseProduct(purchase.productId);
        }


    }

    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);

        if (showPaymentErrorCallback != null)
        {
            // The error text gets a prefix before it reaches showPaymentErrorCallback; unlike in
            // purchaseFailedEvent, purchasingProductId is left unchanged.
            showPaymentErrorCallback("Error in processing payment:" + error);
        }
    }
}
