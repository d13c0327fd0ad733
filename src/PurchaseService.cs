/*
 * Chooses one purchase backend per process from the running platform and supplies the default
 * behavior, where a purchase unlocks the item in saved data without contacting any store. Purchase
 * stores the callbacks and calls GiveProduct. GiveProduct records the unlock, saves, and raises
 * onFullGamePurchased for the full game. It then runs and clears the stored success callback.
 * Subclasses override the store-facing steps and reuse GiveProduct.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class PurchaseService
{
    public delegate void OnPurchaseSuccess();

    public static readonly PurchaseService instance;

    public const string fullGameId     = "fullgame";
    public const string drawnBelowId   = "drawnbelow";
    public OnPurchaseSuccess onFullGamePurchased;

    protected Action _successCallback  = null;
    protected Action<System.Exception> _errorCallback       = null;
    public bool canRestorePurchases = false;

    /// <summary>
    /// Runs before the first use of instance. UWP players get the Windows subclass and iOS and
    /// Android get the Unity IAP subclass. Every other platform, including the Windows editor and
    /// desktop player, gets this base class.
    /// </summary>
    static PurchaseService()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WSAPlayerX86:
            case RuntimePlatform.WSAPlayerX64:
            case RuntimePlatform.WSAPlayerARM:
                instance    = new WindowsPurchaseService();
                break;

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                instance    = new UnityPurchaseService();
                break;

            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
            default:
                instance    = new PurchaseService();
                break;
        }
    }

    public virtual void Initialize()
    {
    }

    public virtual IStoreController GetController()
    {
        return null;
    }

    public virtual void Purchase(string itemID, Action successCallback, Action<System.Exception> errorCallback)
    {
        _successCallback = successCallback;
        _errorCallback = errorCallback;

        GiveProduct(itemID);
    }

    public virtual void GiveProduct(string itemID)
    {
        Debug.Log("GiveProduct: " + itemID);

        switch(itemID)
        {
            case fullGameId:
                SaveGameManager.instance.purchaseData.fullGameUnlocked = true;
                SaveGameManager.instance.SaveGameData();
                if (onFullGamePurchased != null)
                    onFullGamePurchased();
                break;

            case drawnBelowId:
                SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = true;
                SaveGameManager.instance.SaveGameData();
                break;
        }

        // An unmatched itemID still reaches the success callback, because the switch simply skips
        // ids it does not know; both callbacks are cleared only on this path.
        if (_successCallback != null)
        {
            _successCallback.Invoke();
            _successCallback = null;
            _errorCallback = null;
        }
    }

    public virtual void RestorePurchases(Action successCallback, Action<System.Exception> errorCallback)
    {
        if (successCallback != null)
            successCallback.Invoke();
    }

    /// <summary>
    /// Fixed display prices for builds without a store; an unknown id returns the text "error".
    /// </summary>
    public virtual string GetPrice(string itemID)
    {
        switch(itemID)
        {
            case fullGameId:    return "$2.99";
            case drawnBelowId:  return "$0.99";
        }
        return "error";
    }
}
