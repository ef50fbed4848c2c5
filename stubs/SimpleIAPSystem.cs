// Stand-in for Simple IAP System (SIS; billing, not rebuilt): virtual currency kept in PlayerPrefs, a product
// catalog that the start fills, and billing that answers unpaid: PurchaseProduct always fails with a message.
// Only a test's own call (IAPManager.MarkPurchasedByTest) marks a product purchased.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
    public class IAPObject
    {
        public string id;
        public string description;
        public Sprite icon;
        public string realPrice;
    }

    public class DBManager
    {
        internal static readonly HashSet<string> purchased = new HashSet<string>();
        public static int GetFunds(string currency) => PlayerPrefs.GetInt("Funds." + currency, 0);
        public static void SetFunds(string currency, int value) => PlayerPrefs.SetInt("Funds." + currency, value);
        public static bool isPurchased(string productId) => purchased.Contains(productId);
    }

    public class IAPManager
    {
        static readonly Dictionary<string, IAPObject> catalog = new Dictionary<string, IAPObject>();
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        public static IAPObject GetIAPObject(string id) => catalog.TryGetValue(id, out var o) ? o : null;

        /// <summary>Billing is unavailable here: the purchase fails through purchaseFailedEvent.</summary>
        public static void PurchaseProduct(string productId) =>
            purchaseFailedEvent?.Invoke("Billing is not available: " + productId + " was not purchased.");

        /// <summary>Host side: the start's product catalog.</summary>
        public static void AddProduct(IAPObject product) => catalog[product.id] = product;

        /// <summary>Test only: marks the product purchased and raises purchaseSucceededEvent.</summary>
        public static void MarkPurchasedByTest(string productId)
        {
            DBManager.purchased.Add(productId);
            purchaseSucceededEvent?.Invoke(productId);
        }

        internal static void Reset()
        {
            catalog.Clear();
            DBManager.purchased.Clear();
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
        }
    }
}
