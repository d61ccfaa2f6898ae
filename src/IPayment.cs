using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Payment base. Implementations report results only through these three callbacks, which may be
/// null and are checked before each call.
/// </summary>
public abstract class IPayment
{
    public DelegatePurchaseSuccess purchaseSuccessCallback;
    public DelegateShowErrorPayment showPaymentErrorCallback;
    public DelegateQueryProductDone queryListProductCallback;

    //use to purchase product
    public abstract void MakePayment(string productId);

    // will query List have inventory in the app account.
    public abstract void QueryListProduct();

    //remove payment event listener
    public abstract void RemovePaymentEventListener();

    //--- delegate define ---
    public delegate void DelegateShowErrorPayment(string errorMsg);
    /// <summary>
    /// token is either a raw purchase token or a JSON payload, depending on which event reported
    /// success.
    /// </summary>
    public delegate void DelegatePurchaseSuccess(string productId, string token);
    public delegate void DelegateQueryProductDone(List<IapItem> lstItem);
}
