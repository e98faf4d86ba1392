/*
 * Connects Soomla store events to handlers that log each purchase stage to the console and append
 * it to a running log string. Start registers the initialization and error handlers, initializes
 * the store with the item array set in the inspector, then registers the purchase handlers. A
 * completed market purchase is matched by item id against the first two configured entries to
 * apply its effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Soomla.Store;


/// <summary>
/// Product entry editable in the inspector; of its fields, only purchaseId is compared against
/// purchase events here.
/// </summary>
[System.Serializable]
public class Items
{
    public string itemName;
    public string purchaseId;
    public string description;
    public double price;
}
public class SoomlaManager : MonoBehaviour
{
    public Items[] inAppItem;
    string storeLog = "<nothing>";

    // Use this for initialization
    void Start ()
    {
        Debug.Log("Initialize Soomla Foo Purchase Items No-" + inAppItem.Length);

        StoreEvents.OnSoomlaStoreInitialized += OnStoreControllerInitialized;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedErrorInStore;
        SoomlaStore.Initialize(new SoomlaCore(inAppItem));
        StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased += OnItemPurchased;
    }

    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("OnMarketPurchaseStarted: " + pvi.ItemId);
        storeLog += "OnMarketPurchaseStarted: " + pvi.ItemId;
    }

    public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("OnItemPurchaseStarted: " + pvi.ItemId);
        // Game time slows to one hundredth of normal speed as soon as an item purchase begins.
        Time.timeScale = 0.01f;
        storeLog += "OnItemPurchaseStarted: " + pvi.ItemId;
    }

    public void OnMarketPurchase(PurchasableVirtualItem pvi, string item, System.Collections.Generic.Dictionary<string, string> parameters)
    {
        Debug.Log("OnMarketPurchase: " + pvi.ItemId);

        // Entry 0 is handled as the ad-removal product: a saved flag records it and the banner is
        // hidden. The else branch reads entry 1, so the array must hold at least two items
        // whenever any other product is bought.
        if(pvi.ItemId == inAppItem[0].purchaseId)
        {
            Debug.Log("Test Purchased Successfully !");
            PlayerPrefsX.SetBool("cts_unlock_remove_ads", true);
            ConsoliAds.Instance.HideBanner();
            ConsoliAds.Instance.hideAds = true;
        }
        else if(pvi.ItemId == inAppItem[1].purchaseId)
        {
            Debug.Log("coins !");
        }
        
        storeLog += "OnMarketPurchase: " + pvi.ItemId;
    }

    public void OnItemPurchased(PurchasableVirtualItem pvi, string item)
    {
        Debug.Log("OnItemPurchased: " + pvi.ItemId);
        storeLog += "OnItemPurchased: " + pvi.ItemId;
    }



    public void OnStoreControllerInitialized()
    {
        Debug.Log("OnStoreControllerInitialized");
        storeLog += "OnStoreControllerInitialized";
    }

    public void OnUnexpectedErrorInStore(string err)
    {
        Debug.Log("OnUnexpectedErrorInStore" + err);
        storeLog += "OnUnexpectedErrorInStore" + err;
    }
}
