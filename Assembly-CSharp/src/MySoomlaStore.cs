/*
 * Ties the unlocking of all levels to the Soomla store. Start registers the store event handlers
 * and initializes the store if it is not yet initialized. A purchase started by BuyLevels returns
 * through onMarketPurchase to OpenPurchases, which sets "OpenLevels" to 1 in TheBoss's save
 * document, saves it and raises UpdateAllObjects; IsBought reads the same key back. The remaining
 * store handlers only append lines to the HUD's DebugTextUI.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MySoomlaStore : MonoBehaviour
{
    public delegate void MethodContainer();
    /// <summary>
    /// Raised by OpenPurchases after the save, so its subscribers read the updated state.
    /// </summary>
    public event MethodContainer UpdateAllObjects; 
    /// <summary>
    /// Only the OpenLevels kind is known: any nonzero "OpenLevels" value counts as bought, and
    /// every other kind gives false.
    /// </summary>
    public static bool IsBought(HideByMarket.Purchases type) 
    {
        switch (type)
        {
            case HideByMarket.Purchases.OpenLevels:
                return TheBoss.MyInstance.ProgressInfo.GetNumber("OpenLevels") == 0 ? false : true;
        }
        return false;
    }

    public static int StatusOpenLevels;
       private static Dictionary<string, int> kr;

    #region Singleton class: MySoomlaStore

    public static MySoomlaStore Instance;
    private void Awake()
    {
        // The last instance to wake becomes Instance.
        Instance = this;
    }
    void Start()
    {
        // The handlers are registered only while the store is not initialized, so an instance
        // started after that registers none.
        if (!SoomlaStore.Initialized)
        {
            // Creates an asset to manage the the market and IAP items
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnBillingSupported += onBillingSupported;
            StoreEvents.OnBillingNotSupported += onBillingNotSupported;
            StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
            StoreEvents.OnMarketPurchase += onMarketPurchase;
            StoreEvents.OnMarketRefund += onMarketRefund;
            StoreEvents.OnMarketItemsRefreshStarted += onMarketItemsRefreshStarted;
            StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
            StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;


            // The store is set up with the game's SoomlaModule assets, then the billing service is
            // started in the background.
            SoomlaStore.Initialize(new SoomlaModule());
            SoomlaStore.StartIabServiceInBg();
        }
    }

    #endregion

    public void BuyLevels() 
    {
        // A zero "alllevels" balance starts a purchase with payload "Levels". Any other balance
        // grants the levels at once through OpenPurchases.
        if (StoreInventory.GetItemBalance("alllevels") == 0)
            StoreInventory.BuyItem("alllevels", "Levels");
        else
            OpenPurchases("Levels");
    }
    public void BuyLevels2() 
    {
        StoreInventory.BuyItem(SoomlaModule.ALL_LEVELS, "Levels");
    }

    public void onSoomlaStoreInitialized()
    {

        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "Soomla Store Initialized\n";
    }
    public void onBillingSupported()
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "on Billing Supported\n";
    }
    public void onBillingNotSupported()
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "on Billing NotSupported\n";
    }
    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "on Item Purchase Started\n"+pvi.Description+"\n";
    }
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "on Market Purchase Cancelled\n" + pvi.Description + "\n";
    }

    public void OpenPurchases(string payload)
    {
        switch (payload)
        {
            case "Levels":
                // Removing before adding leaves one "OpenLevels" entry, holding 1.
                TheBoss.MyInstance.ProgressInfo.Remove("OpenLevels");
                TheBoss.MyInstance.ProgressInfo.Add("OpenLevels", 1);
                TheBoss.MyInstance.SaveProgress();
                // Unknown payloads fall through the switch and change nothing.
                UpdateAllObjects();
                break;
        }
    }

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // The payload given to BuyItem comes back here and selects what to unlock.
        OpenPurchases(payload);
    }



    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "onMarketRefund\n" + pvi.Description + "\n";
   }

    public void onMarketItemsRefreshStarted()
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "onMarketItemsRefreshStarted\n";
    }

    public void onMarketItemsRefreshFinished(List<MarketItem> items)
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "onMarketItemsRefreshFinished\n";
        foreach (var v in items)
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += v.MarketDescription+"\n";
        // Ends the report with the store's current "alllevels" balance.
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "Soomla purchased statuuss " + StoreInventory.GetItemBalance("alllevels") + "\n";
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "onUnexpectedStoreError\n"+errorCode+"\n";
    }
}
