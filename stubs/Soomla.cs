// Stand-in for the Soomla store and the market behind it, which are not here. The market answers unpaid;
// only a test's own call may set marketPays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        PurchasableVirtualItem[] GetGoods();
    }

    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<string> OnUnexpectedStoreError = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
    }

    public static class SoomlaStore
    {
        public static bool marketPays;
        static IStoreAssets assets;

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        public static void BuyMarketItem(string productId)
        {
            var item = Array.Find(assets.GetGoods(), good => good.ItemId == productId);
            if (item == null)
            {
                StoreEvents.OnUnexpectedStoreError("no item " + productId);
                return;
            }
            StoreEvents.OnItemPurchaseStarted(item);
            StoreEvents.OnMarketPurchaseStarted(item);
            // No platform billing runs here, unlike the real store: the outcome is decided at once
            // by marketPays, and an unpaid purchase ends after the two started events with only a
            // log line and no cancel event.
            if (!marketPays)
            {
                Debug.Log("Store: " + productId + " is not paid");
                return;
            }
            StoreEvents.OnMarketPurchase(item, productId, new Dictionary<string, string>());
            StoreEvents.OnItemPurchased(item, productId);
        }
    }
}
