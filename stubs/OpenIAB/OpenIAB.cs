// Stand-in for the OpenIAB Unity plugin: OpenIAB (store calls, answered at once; unpaid unless a test asks otherwise) and OpenIABEventManager.
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public static class OpenIABEventManager
{
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void PurchaseSucceeded(Purchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void PurchaseFailed(int error_code, string error)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error_code, error);
    }

    internal static void ConsumeSucceeded(Purchase purchase)
    {
        if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
    }

    internal static void ConsumeFailed(string error)
    {
        if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
    }
}

public static class OpenIAB
{
    // Google Play's "user canceled" response code.
    public const int UNPAID_ERROR_CODE = 1;

    private static bool sNextPurchasePaid = false;
    private static List<Purchase> sPaidPurchases = new List<Purchase>();

    // For tests only: the next purchaseProduct call (that one only) answers as paid.
    public static void AnswerNextPurchasePaid()
    {
        sNextPurchasePaid = true;
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("[OpenIAB] purchaseProduct " + sku);
        if (sNextPurchasePaid)
        {
            sNextPurchasePaid = false;
            Purchase purchase = Purchase.CreateFromSku(sku);
            sPaidPurchases.Add(purchase);
            OpenIABEventManager.PurchaseSucceeded(purchase);
        }
        else
        {
            OpenIABEventManager.PurchaseFailed(UNPAID_ERROR_CODE, "purchase of " + sku + " not paid (store stand-in)");
        }
    }

    // Succeeds only for a purchase this store answered as paid and that is not consumed yet.
    public static void consumeProduct(Purchase purchase)
    {
        string sku = purchase == null ? "null" : purchase.Sku;
        Debug.Log("[OpenIAB] consumeProduct " + sku);
        if (purchase != null && sPaidPurchases.Remove(purchase))
        {
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
        else
        {
            OpenIABEventManager.ConsumeFailed("no paid purchase of " + sku + " to consume");
        }
    }
}
