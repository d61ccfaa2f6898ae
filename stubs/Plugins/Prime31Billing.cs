// Billing stand-in for Prime31's Google Play billing plug-in (namespace Prime31: GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo), with only what the game calls. It answers unpaid: init reports billing
// supported, an inventory query succeeds with no purchases and no product details, a purchase fails through
// purchaseFailedEvent and a consume fails (nothing is owned). Only a test may report a purchase as made,
// through GoogleIABManager.RaisePurchaseSucceededForTest.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GooglePurchase
    {
        public string packageName;
        public string productId;
        public string purchaseToken;
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string title;
        public string description;
        public string price;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        // For tests only: reports a purchase as made, as the store would after a payment.
        public static void RaisePurchaseSucceededForTest(GooglePurchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void BillingSupported()
        {
            billingSupportedEvent?.Invoke();
        }

        internal static void QueryInventorySucceeded()
        {
            queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
        }

        internal static void PurchaseFailed(string error, int response)
        {
            purchaseFailedEvent?.Invoke(error, response);
        }

        internal static void ConsumePurchaseFailed(string error)
        {
            consumePurchaseFailedEvent?.Invoke(error);
        }
    }

    public static class GoogleIAB
    {
        private static bool sLogging;

        public static void init(string publicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void enableLogging(bool shouldEnable)
        {
            sLogging = shouldEnable;
        }

        public static void queryInventory(string[] skus)
        {
            Log("queryInventory: " + string.Join(",", skus) + ": no purchases");
            GoogleIABManager.QueryInventorySucceeded();
        }

        public static void purchaseProduct(string sku)
        {
            Log("purchaseProduct: " + sku + ": not paid");
            GoogleIABManager.PurchaseFailed("Purchase not made: no payment service", 6);
        }

        public static void consumeProduct(string sku)
        {
            Log("consumeProduct: " + sku + ": not owned");
            GoogleIABManager.ConsumePurchaseFailed("Item not owned");
        }

        private static void Log(string message)
        {
            if (sLogging)
            {
                UnityEngine.Debug.Log("Billing stand-in: " + message);
            }
        }
    }
}
