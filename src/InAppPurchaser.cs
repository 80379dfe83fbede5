/*
 * Connects the game to Unity IAP, registers nineteen consumable products, starts purchases and
 * answers the store's callbacks. Start calls InitializePurchasing, which hands the product list to
 * UnityPurchasing.Initialize; the store later answers through OnInitialized or OnInitializeFailed,
 * and the purchase and price methods use live store data only after OnInitialized has stored the
 * controller and extension provider. BuyProductID sets the bProcessBuyItem flag and the product id
 * on MgrNetwork before starting a purchase, and ProcessPurchase reads that flag to decide whether
 * to send the receipt for Android verification. OnPurchaseFailed and the failure paths of
 * BuyProductID clear the flag again. The price getters fall back to a fixed USD price table while
 * the store is not ready, and the lobby's loading indicator is started and ended across these
 * methods whenever a LobbyController exists.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Implements IStoreListener so Unity IAP can deliver initialization and purchase results to this
/// component; the static Instance field gives other code one access point to it.
/// </summary>
public class InAppPurchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the connection is shared by every instance of the class. It stays null until
    /// OnInitialized runs, and IsInitialized tests it together with extensionProvider.
    /// </summary>
    private static IStoreController storeController;          // The Unity Purchasing system.
    private static IExtensionProvider extensionProvider;      // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    public const string productId1 = "first_purchase_pack_2_tier2";
    public const string productId2 = "starter_pack_tier10";
    public const string productId3 = "survivor_pack_tier25";
    public const string productId5 = "special_supply_pack_tier1";

    /// <summary>
    /// The bullet products come in a pack form and a single form, each with tiers 60, 50, 20, 10, 5
    /// and 2, which the fallback tables below price at 99.99, 49.99, 19.99, 9.99, 4.99 and 1.99.
    /// Every id declared here is registered in InitializePurchasing and is also a key in the three
    /// fallback price tables, so adding or renaming an id means changing all four places.
    /// </summary>
    public const string productId6 = "s_bullet_pack_tier60";
    public const string productId7 = "s_bullet_pack_tier50";
    public const string productId8 = "s_bullet_pack_tier20";
    public const string productId9 = "s_bullet_pack_tier10";
    public const string productId10 = "s_bullet_pack_tier5";
    public const string productId11 = "s_bullet_pack_tier2";
    public const string productId12 = "s_bullet_tier60";
    public const string productId13 = "s_bullet_tier50";
    public const string productId14 = "s_bullet_tier20";
    public const string productId15 = "s_bullet_tier10";
    public const string productId16 = "s_bullet_tier5";
    public const string productId17 = "s_bullet_tier2";
    public const string productId18 = "premium_spin_tier2";
    public const string productId19 = "exp_x5_tier1";
    public const string productId20 = "vaccine_10_tier1";

    /// <summary>
    /// Set by OnInitialized and OnInitializeFailed, but within this class it is only logged; every
    /// decision here goes through IsInitialized instead.
    /// </summary>
    public bool bInitialized;

    /// <summary>
    /// Assigned in Awake, so it is set before other components' Start methods run; if more than one
    /// InAppPurchaser wakes, the last one replaces the earlier reference.
    /// </summary>
    [NonSerialized]
    public static InAppPurchaser Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Initialization starts here, after Awake has published Instance, and finishes
        // asynchronously in one of the store callbacks.
        InitializePurchasing();
    }

    /// <summary>
    /// Tests the two static references rather than bInitialized, so it turns true only once
    /// OnInitialized has stored both.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && extensionProvider != null;
    }

    /// <summary>
    /// Calling this again after OnInitialized has run returns at once without registering the
    /// products a second time.
    /// </summary>
    public void InitializePurchasing()
    {
        Debug.Log("InitializePurchasing");

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are already initialized
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
        // Each AddProduct maps the general id to the same string for both the App Store and Google
        // Play, so the ids configured in both store consoles must match these constants exactly.
        // All products are Consumable, so each can be bought any number of times.
        var builder = ConfigurationBuilder.Instance(module);

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(productId1, ProductType.Consumable, new IDs() { { productId1, AppleAppStore.Name }, { productId1, GooglePlay.Name }, });
        builder.AddProduct(productId2, ProductType.Consumable, new IDs() { { productId2, AppleAppStore.Name }, { productId2, GooglePlay.Name }, });
        builder.AddProduct(productId3, ProductType.Consumable, new IDs() { { productId3, AppleAppStore.Name }, { productId3, GooglePlay.Name }, });
        builder.AddProduct(productId5, ProductType.Consumable, new IDs() { { productId5, AppleAppStore.Name }, { productId5, GooglePlay.Name }, });

        builder.AddProduct(productId6, ProductType.Consumable, new IDs() { { productId6, AppleAppStore.Name }, { productId6, GooglePlay.Name }, });
        builder.AddProduct(productId7, ProductType.Consumable, new IDs() { { productId7, AppleAppStore.Name }, { productId7, GooglePlay.Name }, });
        builder.AddProduct(productId8, ProductType.Consumable, new IDs() { { productId8, AppleAppStore.Name }, { productId8, GooglePlay.Name }, });
        builder.AddProduct(productId9, ProductType.Consumable, new IDs() { { productId9, AppleAppStore.Name }, { productId9, GooglePlay.Name }, });
        builder.AddProduct(productId10, ProductType.Consumable, new IDs() { { productId10, AppleAppStore.Name }, { productId10, GooglePlay.Name }, });
        builder.AddProduct(productId11, ProductType.Consumable, new IDs() { { productId11, AppleAppStore.Name }, { productId11, GooglePlay.Name }, });

        builder.AddProduct(productId12, ProductType.Consumable, new IDs() { { productId12, AppleAppStore.Name }, { productId12, GooglePlay.Name }, });
        builder.AddProduct(productId13, ProductType.Consumable, new IDs() { { productId13, AppleAppStore.Name }, { productId13, GooglePlay.Name }, });
        builder.AddProduct(productId14, ProductType.Consumable, new IDs() { { productId14, AppleAppStore.Name }, { productId14, GooglePlay.Name }, });
        builder.AddProduct(productId15, ProductType.Consumable, new IDs() { { productId15, AppleAppStore.Name }, { productId15, GooglePlay.Name }, });
        builder.AddProduct(productId16, ProductType.Consumable, new IDs() { { productId16, AppleAppStore.Name }, { productId16, GooglePlay.Name }, });
        builder.AddProduct(productId17, ProductType.Consumable, new IDs() { { productId17, AppleAppStore.Name }, { productId17, GooglePlay.Name }, });

        builder.AddProduct(productId18, ProductType.Consumable, new IDs() { { productId18, AppleAppStore.Name }, { productId18, GooglePlay.Name }, });
        builder.AddProduct(productId19, ProductType.Consumable, new IDs() { { productId19, AppleAppStore.Name }, { productId19, GooglePlay.Name }, });
        builder.AddProduct(productId20, ProductType.Consumable, new IDs() { { productId20, AppleAppStore.Name }, { productId20, GooglePlay.Name }, });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        // Runs before the store has answered; success is only known once OnInitialized fires.
        Debug.Log("InitializePurchasing Complete");
    }

    /// <summary>
    /// Starts a purchase for one of the registered ids. The lobby loading indicator is shown first;
    /// the not-initialized and exception paths end it again here, while after InitiatePurchase it
    /// is ended by OnPurchaseFailed.
    /// </summary>
    public void BuyProductID(string productId)
    {
        if (LobbyController.instance != null)
        {
            LobbyController.instance.loadingProcess.StartLoadingProgress(30f);
        }

        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = storeController.products.WithID(productId);

                // Logs the store metadata of the product about to be bought.
                Debug.Log("p.metadata localizedDescription " + product.metadata.localizedDescription);
                Debug.Log("p.metadata isoCurrencyCode " + product.metadata.isoCurrencyCode);
                Debug.Log("p.metadata localizedPrice " + product.metadata.localizedPrice);
                Debug.Log("p.metadata localizedPriceString " + product.metadata.localizedPriceString);
                Debug.Log("p.metadata localizedTitle " + product.metadata.localizedTitle);

                // Builds a SKU-style JSON string that is only logged in this method.
                // price_amount_micros multiplies the decimal price by one million, so 1.99 becomes
                // 1990000.00, because decimal multiplication keeps the two decimal places of the
                // price.
                var jsonString_SKU = "{";
                jsonString_SKU += "\"productId\":\"" + product.definition.id + "\",";
                jsonString_SKU += "\"type\":\"inapp\",";
                jsonString_SKU += "\"price\":\"" + product.metadata.localizedPriceString + "\",";
                jsonString_SKU += "\"price_amount_micros\":" + product.metadata.localizedPrice * 1000000 + ",";
                jsonString_SKU += "\"title\":\"" + product.metadata.localizedTitle + "\",";
                jsonString_SKU += "\"description\":\"" + product.metadata.localizedDescription + "\"}";

                Debug.Log("jsonString_SKU " + jsonString_SKU);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // The flag and the product id must be set before InitiatePurchase, because
                    // ProcessPurchase reads bProcessBuyItem to decide whether the receipt is sent
                    // for verification.
                    Singleton<MgrNetwork>.Instance.bProcessBuyItem = true;
                    Singleton<MgrNetwork>.Instance.productID_BuyItem = productId;
                    Debug.Log("BuyProductID bProcessBuyItem " + Singleton<MgrNetwork>.Instance.bProcessBuyItem);

                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                    // With the flag false, any ProcessPurchase that still arrives is completed
                    // without verification.
                    Singleton<MgrNetwork>.Instance.bProcessBuyItem = false;
                    Debug.Log("BuyProductID bProcessBuyItem " + Singleton<MgrNetwork>.Instance.bProcessBuyItem);
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");

                Singleton<MgrNetwork>.Instance.bProcessBuyItem = false;
                Debug.Log("BuyProductID bProcessBuyItem " + Singleton<MgrNetwork>.Instance.bProcessBuyItem);

                // This path never reached the store, so the indicator started at the top of the
                // method is ended here.
                if (LobbyController.instance != null)
                {
                    LobbyController.instance.loadingProcess.EndLoadingProgress();
                }
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);

            // Clears the flag as the other failure paths do, then ends the indicator.
            Singleton<MgrNetwork>.Instance.bProcessBuyItem = false;
            Debug.Log("BuyProductID bProcessBuyItem " + Singleton<MgrNetwork>.Instance.bProcessBuyItem);

            if (LobbyController.instance != null)
            {
                LobbyController.instance.loadingProcess.EndLoadingProgress();
            }
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchase()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // Ends the lobby loading indicator on this early return, as the normal path does
            // further down.
            if (LobbyController.instance != null)
            {
                LobbyController.instance.loadingProcess.EndLoadingProgress();
            }

            // ... report the situation and stop restoring. Consider either waiting for initialization or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
        }
        else
        {
            // Non-Apple platforms only log here; the comment above the method notes that Google
            // restores automatically.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }

        // Reached on every path past the initialization check, whether or not the platform is
        // Apple.
        if (LobbyController.instance != null)
        {
            LobbyController.instance.loadingProcess.EndLoadingProgress();
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        // Storing both references is what makes IsInitialized return true, so from here on
        // BuyProductID and the price getters read live store data instead of the fallback tables.
        Debug.Log("OnInitialized : PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = sc;

        // Store specific subsystem, for accessing device-specific store features.
        extensionProvider = ep;

        bInitialized = true;

        // The lobby's store controller is asked to reset its in-app data only when a lobby exists
        // at this moment; otherwise the call is skipped.
        if (LobbyController.instance != null)
        {
            LobbyController.instance.ctrStore.ResetInAppData();
        }
    }


    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        // Leaves storeController and extensionProvider untouched, so if they were never set
        // IsInitialized stays false and the price getters keep returning fallback values.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);

        bInitialized = false;
    }

    /// <summary>
    /// Every path returns Complete, so Unity IAP treats the transaction as finished, and a
    /// consumable as consumed, whether or not the receipt was sent for verification.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase: PASS. Product: " + string.Format("'{0}'", args.purchasedProduct.definition.id));

        Debug.Log("localizedPrice: " + string.Format("'{0}'", args.purchasedProduct.metadata.localizedPrice));
        Debug.Log("isoCurrencyCode: " + string.Format("'{0}'", args.purchasedProduct.metadata.isoCurrencyCode));
        Debug.Log("Receipt: " + string.Format("'{0}'", args.purchasedProduct.receipt));

        Debug.Log("ProcessPurchase bProcessBuyItem " + Singleton<MgrNetwork>.Instance.bProcessBuyItem);

        // A false flag means no purchase was started through BuyProductID, or one was cleared by
        // OnPurchaseFailed; such purchases are completed at once and nothing is sent to
        // verification.
        if (Singleton<MgrNetwork>.Instance.bProcessBuyItem == false)
        {
            return PurchaseProcessingResult.Complete;
        }

        // AOS Google
        GooglePurchaseData googlePurchaseData = new GooglePurchaseData(args.purchasedProduct.receipt);

        // Same SKU JSON as in BuyProductID, plus price_currency_code. It is passed together with
        // the product id, the raw receipt and the signature that GooglePurchaseData parses from
        // that receipt.
        var jsonString_SKU = "{";
        jsonString_SKU += "\"productId\":\"" + args.purchasedProduct.definition.id + "\",";
        jsonString_SKU += "\"type\":\"inapp\",";
        jsonString_SKU += "\"price\":\"" + args.purchasedProduct.metadata.localizedPriceString + "\",";
        jsonString_SKU += "\"price_amount_micros\":" + args.purchasedProduct.metadata.localizedPrice * 1000000 + ",";
        jsonString_SKU += "\"price_currency_code\":\"" + args.purchasedProduct.metadata.isoCurrencyCode + "\",";
        jsonString_SKU += "\"title\":\"" + args.purchasedProduct.metadata.localizedTitle + "\",";
        jsonString_SKU += "\"description\":\"" + args.purchasedProduct.metadata.localizedDescription + "\"}";

        Singleton<MgrNetwork>.Instance.playNanoo.ReceiptVerificationAOS(args.purchasedProduct.definition.id, args.purchasedProduct.receipt, googlePurchaseData.inAppDataSignature, jsonString_SKU);

        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Cleared first, so a later ProcessPurchase for this product is completed without
        // verification.
        Singleton<MgrNetwork>.Instance.bProcessBuyItem = false;

        // A product purchase attempt did not succeed. Check failureReason for more detail.
        // Consider sharing this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        // Ends the indicator that BuyProductID started before calling InitiatePurchase.
        if (LobbyController.instance != null)
        {
            LobbyController.instance.loadingProcess.EndLoadingProgress();
        }
    }


    /// <summary>
    /// Returns the store's ISO currency code for the product, or "USD" when the store is not ready
    /// or the id is not among the store's products.
    /// </summary>
    public string GetProduct_CurrencyCode(string _productId)
    {
        Debug.Log("GetProduct_CurrencyCode " + _productId);
        Debug.Log("bInitialized " + bInitialized);

        if (!(IsInitialized()))
        {
            return "USD";
        }

        Product product = storeController.products.WithID(_productId);

        if (product == null)
        {
            return "USD";
        }

        return product.metadata.isoCurrencyCode;
    }

    /// <summary>
    /// Returns a bare numeric price string with no currency. When the store is ready and reports a
    /// price above 0.01, that price is used: a KRW price such as 1200 keeps its default formatting
    /// and prints as 1200, while any other currency is forced to two decimals, so 1.5 prints as
    /// 1.50. Otherwise the fallback table is used.
    /// </summary>
    public string GetProduct_Price(string _productId)
    {
        Debug.Log("GetProduct_Price " + _productId);
        Debug.Log("bInitialized " + bInitialized);

        if (!(IsInitialized()))
        {
            string strPrice = string.Empty;
            // Fallback table used while the store is not ready; an id not listed here leaves
            // strPrice empty, so the method returns an empty string. The same table appears three
            // times in this class, and all copies must be kept in step.
            if (_productId == productId1) { strPrice += "1.99"; }
            else if (_productId == productId2) { strPrice += "9.99"; }
            else if (_productId == productId3) { strPrice += "24.99"; }
            else if (_productId == productId5) { strPrice += "0.99"; }
            else if (_productId == productId6) { strPrice += "99.99"; }
            else if (_productId == productId7) { strPrice += "49.99"; }
            else if (_productId == productId8) { strPrice += "19.99"; }
            else if (_productId == productId9) { strPrice += "9.99"; }
            else if (_productId == productId10) { strPrice += "4.99"; }
            else if (_productId == productId11) { strPrice += "1.99"; }
            else if (_productId == productId12) { strPrice += "99.99"; }
            else if (_productId == productId13) { strPrice += "49.99"; }
            else if (_productId == productId14) { strPrice += "19.99"; }
            else if (_productId == productId15) { strPrice += "9.99"; }
            else if (_productId == productId16) { strPrice += "4.99"; }
            else if (_productId == productId17) { strPrice += "1.99"; }
            else if (_productId == productId18) { strPrice += "1.99"; }
            else if (_productId == productId19) { strPrice += "0.99"; }
            else if (_productId == productId20) { strPrice += "0.99"; }

            return strPrice;
        }

        Product products = storeController.products.WithID(_productId);
        // A price of 0.01 or less counts as no usable price and falls through to the fallback
        // table below, just as a null product does.
        if (products != null && products.metadata.localizedPrice > 0.01m)
        {
            Debug.Log("products " + products.metadata.localizedPrice.ToString());
            if (products.metadata.isoCurrencyCode == "KRW")
            {
                return products.metadata.localizedPrice.ToString();
            }
            else
            {
                return products.metadata.localizedPrice.ToString("0.00");
            }
        }

        // Reached when the product is null or its store price is 0.01 or less.
        string strPrice2 = string.Empty;
        if (_productId == productId1) { strPrice2 += "1.99"; }
        else if (_productId == productId2) { strPrice2 += "9.99"; }
        else if (_productId == productId3) { strPrice2 += "24.99"; }
        else if (_productId == productId5) { strPrice2 += "0.99"; }
        else if (_productId == productId6) { strPrice2 += "99.99"; }
        else if (_productId == productId7) { strPrice2 += "49.99"; }
        else if (_productId == productId8) { strPrice2 += "19.99"; }
        else if (_productId == productId9) { strPrice2 += "9.99"; }
        else if (_productId == productId10) { strPrice2 += "4.99"; }
        else if (_productId == productId11) { strPrice2 += "1.99"; }
        else if (_productId == productId12) { strPrice2 += "99.99"; }
        else if (_productId == productId13) { strPrice2 += "49.99"; }
        else if (_productId == productId14) { strPrice2 += "19.99"; }
        else if (_productId == productId15) { strPrice2 += "9.99"; }
        else if (_productId == productId16) { strPrice2 += "4.99"; }
        else if (_productId == productId17) { strPrice2 += "1.99"; }
        else if (_productId == productId18) { strPrice2 += "1.99"; }
        else if (_productId == productId19) { strPrice2 += "0.99"; }
        else if (_productId == productId20) { strPrice2 += "0.99"; }

        return strPrice2;
    }

    /// <summary>
    /// Returns a display string. When the store is ready and the price is above 0.01, it returns
    /// the store's own localized price string; otherwise it returns "USD " plus the fallback price,
    /// for example "USD 9.99" for productId2, or just "USD " for an unknown id.
    /// </summary>
    public string GetProduct_PriceString(string _productId)
    {
        Debug.Log("GetProduct_PriceString " + _productId);
        Debug.Log("bInitialized " + bInitialized);

        if (!(IsInitialized()))
        {
            string strPrice2 = string.Empty;
            if (_productId == productId1) { strPrice2 += "1.99"; }
            else if (_productId == productId2) { strPrice2 += "9.99"; }
            else if (_productId == productId3) { strPrice2 += "24.99"; }
            else if (_productId == productId5) { strPrice2 += "0.99"; }
            else if (_productId == productId6) { strPrice2 += "99.99"; }
            else if (_productId == productId7) { strPrice2 += "49.99"; }
            else if (_productId == productId8) { strPrice2 += "19.99"; }
            else if (_productId == productId9) { strPrice2 += "9.99"; }
            else if (_productId == productId10) { strPrice2 += "4.99"; }
            else if (_productId == productId11) { strPrice2 += "1.99"; }
            else if (_productId == productId12) { strPrice2 += "99.99"; }
            else if (_productId == productId13) { strPrice2 += "49.99"; }
            else if (_productId == productId14) { strPrice2 += "19.99"; }
            else if (_productId == productId15) { strPrice2 += "9.99"; }
            else if (_productId == productId16) { strPrice2 += "4.99"; }
            else if (_productId == productId17) { strPrice2 += "1.99"; }
            else if (_productId == productId18) { strPrice2 += "1.99"; }
            else if (_productId == productId19) { strPrice2 += "0.99"; }
            else if (_productId == productId20) { strPrice2 += "0.99"; }

            // The currency prefix is added even when the table has no entry, giving "USD " for an
            // unknown id.
            return "USD " + strPrice2;
        }

        Product p = storeController.products.WithID(_productId);

        Debug.Log("Product " + p);
        // This null check only protects the logging; the check below repeats it before the
        // metadata is used.
        if (p != null)
        {
            Debug.Log("p.metadata.localizedPrice " + p.metadata.localizedPrice);
            Debug.Log("p.metadata.localizedPriceString " +p.metadata.localizedPriceString);
        }

        // The same 0.01 threshold as in GetProduct_Price decides between the store's string and
        // the fallback.
        if (p != null && p.metadata.localizedPrice > 0.01m)
        {
            return p.metadata.localizedPriceString;
        }

        string strPrice = string.Empty;
        if (_productId == productId1) { strPrice += "1.99"; }
        else if (_productId == productId2) {    strPrice += "9.99"; }
        else if (_productId == productId3) { strPrice += "24.99"; }
        else if (_productId == productId5) { strPrice += "0.99"; }
        else if (_productId == productId6) { strPrice += "99.99"; }
        else if (_productId == productId7) { strPrice += "49.99"; }
        else if (_productId == productId8) { strPrice += "19.99"; }
        else if (_productId == productId9) { strPrice += "9.99"; }
        else if (_productId == productId10) { strPrice += "4.99"; }
        else if (_productId == productId11) { strPrice += "1.99"; }
        else if (_productId == productId12) { strPrice += "99.99"; }
        else if (_productId == productId13) { strPrice += "49.99"; }
        else if (_productId == productId14) { strPrice += "19.99"; }
        else if (_productId == productId15) { strPrice += "9.99"; }
        else if (_productId == productId16) { strPrice += "4.99"; }
        else if (_productId == productId17) { strPrice += "1.99"; }
        else if (_productId == productId18) { strPrice += "1.99"; }
        else if (_productId == productId19) { strPrice += "0.99"; }
        else if (_productId == productId20) { strPrice += "0.99"; }

        // Same fallback as the not-initialized branch, with the fixed "USD " prefix.
        return "USD " + strPrice;
    }
}
