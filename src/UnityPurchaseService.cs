/*
 * Connects purchases to Unity IAP on iOS and Android. Initialize detects Sony devices by model
 * name, registers the full game, a Sony full-game product and the drawn-below product, and starts
 * Unity IAP with this object as listener. OnInitialized then unlocks each product that already has
 * a receipt. Purchase maps the full game to the Sony product on Sony devices. Completed purchases
 * flow through ProcessPurchase into GiveProduct, which maps the Sony id back to the full game id
 * before unlocking. Stored callbacks are cleared by GiveProduct on success or by OnPurchaseFailed
 * on failure.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class UnityPurchaseService : PurchaseService, IStoreListener
{
    public const string sonyId              = "com.drawastickmanepic2.fullgamesony";
    /// <summary>
    /// Set by Initialize and shared by all instances; it selects the Sony product in Purchase and
    /// GetPrice.
    /// </summary>
    private static bool _isSony             = false;
    public static bool isSony    { get { return _isSony; } }

    private IStoreController _controller;
    private IExtensionProvider _extensions;
    private string[] _sonyKeywords          = new string[]{ "sony", "xperia", "bravia", "ericcson", "c5503", "c661", "st21i", "st23i", "st26i", "sgp312" };

    public override void Initialize()
    {
        string deviceModelLower = SystemInfo.deviceModel.ToLowerInvariant();
        // Stops at the first keyword found in the lower-cased model, and ends false if none match.
        // Example: a model "Sony D6603" becomes "sony d6603" and matches the first keyword.
        for (int i = 0; i < _sonyKeywords.Length; i++)
        {
            _isSony = deviceModelLower.Contains(_sonyKeywords[i]);
            if (_isSony)
                break;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The full game and Sony products carry Google Play ids only, while drawn-below also has
        // an App Store id.
        builder.AddProduct(fullGameId,  ProductType.NonConsumable, new IDs()        { {"com.drawastickmanepic2.fullgame",       GooglePlay.Name} });
        builder.AddProduct(sonyId,      ProductType.NonConsumable, new IDs()        { {sonyId,                                  GooglePlay.Name} });
        builder.AddProduct(drawnBelowId,ProductType.NonConsumable, new IDs()        { {"com.drawastickmanepic2.drawnbelow",     GooglePlay.Name },
                                                                                      {"com.drawastickmanepic2.drawnbelow",     AppleAppStore.Name} });

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller     = controller;
        _extensions     = extensions;

        // Receipts present at startup restore earlier non-consumable purchases. The Sony product
        // sets the same full-game flag, and an open purchase screen or title screen is refreshed.
        foreach (var product in _controller.products.all)
        {
            if (product != null && product.hasReceipt)
            {
                Debug.Log("OnInitialized, receipt found for: " + product.transactionID);

                if (product.definition.id == fullGameId || product.definition.id == sonyId)
                {
                    SaveGameManager.instance.purchaseData.fullGameUnlocked = true;
                    SaveGameManager.instance.SavePurchaseData();

                    if (UIPurchaseScreen.instance)
                        UIPurchaseScreen.instance.CorrectUI();
                }

                if (product.definition.id == drawnBelowId)
                {
                    SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = true;
                    SaveGameManager.instance.SavePurchaseData();

                    if (TitleScreenManager.instance)
                        TitleScreenManager.instance.RefreshUI();
                }
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public override IStoreController GetController()
    {
        return _controller;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("OnPurchaseFailed: " + p);
        if (_errorCallback != null)
        {
            _errorCallback(new Exception("OnPurchaseFailed: " + p));
            _errorCallback              = null;
            _successCallback            = null;
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("ProcessPurchase: " + e.purchasedProduct.definition.id);

        // Unlocks and saves before returning Complete, which tells Unity IAP the purchase is
        // finished.
        GiveProduct(e.purchasedProduct.definition.id);
        Analytics.Transaction(e.purchasedProduct.definition.id, e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.metadata.isoCurrencyCode);

        return PurchaseProcessingResult.Complete;
    }

    public override void Purchase(string itemID, Action successCallback, Action<Exception> errorCallback)
    {
        _successCallback            = successCallback;
        _errorCallback              = errorCallback;

        if (_controller != null)
        {
            Product             product;
            // On Sony devices a full-game request buys the Sony product; GiveProduct maps its id
            // back to the full game.
            if (itemID == fullGameId)
            {
                if (_isSony)
                    product         = _controller.products.WithID(sonyId);
                else
                    product         = _controller.products.WithID(fullGameId);
            }
            else
            {
                product             = _controller.products.WithID(itemID);
            }

            if (product != null && product.availableToPurchase)
            {
                // A product that is already owned is granted again directly instead of starting a
                // new store purchase.
                if (product.hasReceipt)
                {
                    Analytics.Transaction(product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
                    Debug.Log("Purchase: product already has receipt");
                    GiveProduct(product.definition.id);
                }
                else
                {
                    _controller.InitiatePurchase(product);
                }
            }
            else
            {
                errorCallback(new Exception("Product not found!"));
            }
        }
        else
        {
            // Without a controller, a user who is not signed in is sent to sign-in with Initialize
            // passed to SignIn. This call does not retry the purchase.
            if (!AchievementService.instance.isLoggedIn)
            {
                AchievementService.instance.SignIn(Initialize);
                NGUIWhy.instance.WaitForLogin();
            }
            else
            {
                errorCallback(new Exception("Purchase: Purchasing not initialized!"));
            }
        }
    }

    public override void RestorePurchases(Action successCallback, Action<Exception> errorCallback)
    {
        if (_controller == null || _extensions == null)
        {
            if (errorCallback != null)
            {
                errorCallback(new Exception("RestorePurchases FAIL. Not initialized."));
            }
            return;
        }

        // Restore runs only on iOS and macOS players, through the Apple extension; other platforms
        // get an error.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple       = _extensions.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
                    // On a successful restore, only the drawn-below receipt is checked and
                    // unlocked here; the full-game flag is not touched in this callback.
                    if (result)
                    {
                        Product product   = _controller.products.WithID(drawnBelowId);
                        if (product != null && product.hasReceipt)
                        {
                            SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = true;
                            SaveGameManager.instance.SavePurchaseData();
                        }

                        if (successCallback != null)
                        {
                            successCallback();
                        }
                    }
                    else if (errorCallback != null)
                    {
                        errorCallback(new Exception("RestorePurchases returned false"));
                    }
                    Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
        }
        else if (errorCallback != null)
        {
            errorCallback(new Exception("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform));

        }
    }

    public override void GiveProduct(string itemID)
    {
        // Example: a purchase of the Sony product id is granted as fullGameId, so saving and
        // onFullGamePurchased see a single full-game id.
        if (itemID == sonyId)
            itemID          = fullGameId;

        base.GiveProduct(itemID);
    }

    public override string GetPrice(string itemID)
    {
        // Returns the store's localized price string, or null until the store is initialized.
        if (_controller != null)
        {
            if (_isSony && itemID == fullGameId)
            {
                return _controller.products.WithID(sonyId).metadata.localizedPriceString;
            }
            return _controller.products.WithID(itemID).metadata.localizedPriceString;
        }
        return null;
    }
}
