// Stand-in for the Prime31 in-app purchase plugin: there is no store, so every answer is unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
    public string productId;
    public string title;
    public string description;
    public string price;
}

public class GooglePurchase
{
    public string productId;
}

public static class IAP
{
    private const string k_NoStore = "The store is not available.";

    public static IEnumerable<GooglePurchase> androidPurchasedItems
    {
        get { return new List<GooglePurchase>(); }
    }

    public static void init(string androidPublicKey)
    {
    }

    public static void requestProductData(string[] iosProductIds, string[] androidSkus, Action<List<IAPProduct>> completion)
    {
        completion(new List<IAPProduct>());
    }

    public static void purchaseConsumableProduct(string productId, Action<bool, string> completion)
    {
        Debug.Log("Purchase of " + productId + " failed: " + k_NoStore);
        completion(false, k_NoStore);
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion)
    {
        purchaseConsumableProduct(productId, completion);
    }

    // Nothing was bought, so nothing is restored.
    public static void restoreCompletedTransactions(Action<string> completion)
    {
    }
}

public static class GoogleIAB
{
    public static void consumeProduct(string sku)
    {
    }
}

// Nothing is ever bought, so neither event is raised.
public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent { add { } remove { } }
    public static event Action<string> purchaseFailedEvent { add { } remove { } }
}
