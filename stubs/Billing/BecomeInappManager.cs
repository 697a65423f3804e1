// Stand-in for the billing plugin (BecomeInappManager): every purchase answers unpaid, unless a
// test's own call to PayForTest sets it to pay; then PurchaseSucceedEvent reports the product.
using System;
using UnityEngine;

public class BecomeInappManager : MonoBehaviour
{
    public class Product
    {
        public string productId;
    }

    public static event Action<Product> PurchaseSucceedEvent;
    static bool _pays;

    /// <summary>For tests only: purchases succeed while set.</summary>
    public static void PayForTest(bool pays)
    {
        _pays = pays;
    }

    public void Init()
    {
        Debug.Log("Billing init");
    }

    public void InappPurchase(string productId)
    {
        if (!_pays)
        {
            Debug.Log("Purchase " + productId + ": unpaid");
            return;
        }
        Debug.Log("Purchase " + productId + ": paid");
        PurchaseSucceedEvent?.Invoke(new Product { productId = productId });
    }
}
