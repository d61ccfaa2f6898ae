/*
 * Plain holder for one store product as shown in the shop: its id, title, description and price
 * text, all kept as strings.
 */
using UnityEngine;

public class IapItem
{
    public string mProductId = string.Empty;
    public string mTitle = string.Empty;
    public string mDescription = string.Empty;
    public string mPrice = string.Empty;

    public IapItem(string productId, string title, string desc, string strPrice)
    {
        mProductId = productId;
        mTitle = title;
        mDescription = desc;
        mPrice = strPrice;
    }
}
