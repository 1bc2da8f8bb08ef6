/*
 * Connects the game's product catalog to Unity IAP and validates Google Play receipts through the
 * server client. Initialize registers every ShopManager item as a store product, so
 * ShopManager.LoadItems must have filled its dictionary before Initialize is called. Unity IAP
 * then answers through OnInitialized or OnInitializeFailed. PurchaseProduct starts one purchase at
 * a time, and ProcessPurchase or OnPurchaseFailed ends it by clearing the in-progress flag.
 * Rewards are not granted here: a validated receipt makes ShopManager re-read the inventory, and
 * that step applies them.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;
using System.Collections;
using static VelbetixServer;
using static VelbetixServer.Economy.Purchase;

/// <summary>
/// Singleton asset that Unity IAP reports to as its IStoreListener.
/// </summary>
[CreateAssetMenu(fileName = "IAPManger", menuName = "ScriptableObjects/Managers/IAPManager")]
public class IAPManager : SingletonScriptableObject<IAPManager>, IStoreListener
{
    /// <summary>
    /// Set only by OnInitialized. IsInitialized treats a non-null controller as ready, and price
    /// lookups and purchases go through it.
    /// </summary>
    private IStoreController _controller;
    private IAppleExtensions _appleExtensions;
    private ISamsungAppsExtensions _samsungExtensions;
    private IUnityChannelExtensions _unityChannelExtensions;
    /// <summary>
    /// True from InitiatePurchase until the matching ProcessPurchase or OnPurchaseFailed. While it
    /// is set, PurchaseProduct refuses to start a new purchase.
    /// </summary>
    private bool purchaseInProgress;

    public delegate void OnIAPManagerEvent();
    /// <summary>
    /// UI hooks. Initiate fires just before the store dialog opens, failed fires on a store
    /// failure, and made fires after a receipt has been sent for validation.
    /// </summary>
    public OnIAPManagerEvent onPurchaseInitiate;
    public OnIAPManagerEvent onPurchaseFailed;
    public OnIAPManagerEvent onPurchaseMade;
    public OnIAPManagerEvent onPurchasesRestoreInitiate;
    public OnIAPManagerEvent onPurchasesRestoreEnd;

    public enum StoreSelected
    {
        None,
        GoogleStore,
        iOSStore
    }


    /// <summary>
    /// Stays None on Android builds whose store is not Google Play, and on every platform
    /// CheckStoreSelected does not list.
    /// </summary>
    public StoreSelected storeSelected { get; private set; }
    
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        // Every failure gets the general log line above. Only these three reasons add a specific
        // message.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this._controller = controller;
        this._appleExtensions = extensions.GetExtension<IAppleExtensions>();
        this._samsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
        this._unityChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        if (onPurchaseFailed != null) { onPurchaseFailed(); }
        purchaseInProgress = false;
    }

    /// <summary>
    /// Fields of the Google purchase data JSON. JsonUtility fills them by exact field name, so a
    /// renamed field is silently left at its default.
    /// </summary>
    public class JsonData
    {
        // Json content of the BillingResponseCode.OK
        public string orderId;
        public string packageName;
        public string productId;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
    }

    /// <summary>
    /// Middle layer of the receipt. json and signature arrive as plain strings, and json is itself
    /// a JSON document, which is why FromJson parses it a second time.
    /// </summary>
    public class PayloadData
    {
        // Json content in Google Play Purchase.OriginalJson field 
        public JsonData JsonData;
        // Signature of the Purchase.OriginalJson field
        public string signature;
        public string json;

        public static PayloadData FromJson(string json)
        {
            var payload = JsonUtility.FromJson<PayloadData>(json);
            payload.JsonData = JsonUtility.FromJson<JsonData>(payload.json);
            return payload;
        }
    }

    /// <summary>
    /// Outer receipt shape: Store, TransactionID and Payload, where Payload is a string that holds
    /// PayloadData's JSON.
    /// </summary>
    public class GooglePurchase
    {
        // Content in JSON format
        public PayloadData PayloadData;
        public string Store;
        // TransactionID
        public string TransactionID;
        public string Payload;

        /// <summary>
        /// Unwraps both nested string levels, so PayloadData.json and PayloadData.signature are
        /// ready to send for validation.
        /// </summary>
        public static GooglePurchase FromJson(string json)
        {
            var purchase = JsonUtility.FromJson<GooglePurchase>(json);
            purchase.PayloadData = PayloadData.FromJson(purchase.Payload);
            return purchase;
        }
    }

    /// <summary>
    /// Unity IAP calls this for each purchase it needs confirmed. It returns Complete on every
    /// path, so the store treats the transaction as finished at once. The server's answer arrives
    /// later and only decides whether rewards are granted.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        var id = e.purchasedProduct.transactionID;
        // Cleared before the checks so the early returns below also release the purchase lock.
        purchaseInProgress = false;

        if (e.purchasedProduct == null)
        {
            Debug.LogWarning("Attempted to process purchasewith unknown product. Ignoring");
            return PurchaseProcessingResult.Complete;
        }
        if (string.IsNullOrEmpty(e.purchasedProduct.receipt))
        {
            Debug.LogWarning("Attempted to process purchase with no receipt: ignoring");
            return PurchaseProcessingResult.Complete;
        }

        // The receipt is parsed in the Google Play format whatever storeSelected holds.
        GooglePurchase purchase = GooglePurchase.FromJson(e.purchasedProduct.receipt);

        // Price is sent in hundredths of the local currency; for example, a localizedPrice of 4.99
        // becomes 499.
        Client.ValidateGooglePlayReceipt(
            currencyCode: e.purchasedProduct.metadata.isoCurrencyCode,
            price: (uint)(e.purchasedProduct.metadata.localizedPrice * 100),
            receiptJson: purchase.PayloadData.json,
            signature: purchase.PayloadData.signature,
            succesResult: () =>
            {
                // This product doesn't consume on receipt,
                // so fulfill the purchase by paying out based on catalog item definition.
                if (e.purchasedProduct.definition.payouts != null)
                {
                    // Reached only when the server accepts the receipt.
                    Debug.Log("Purchase complete, paying out based on defined payouts");
                    foreach (PayoutDefinition payout in e.purchasedProduct.definition.payouts)
                    {
                        GetProductContent(payout);
                    }
                }
            }
        );
        // Fires as soon as the validation request has been issued, before its result is known.
        if (onPurchaseMade != null) { onPurchaseMade(); }
        return PurchaseProcessingResult.Complete;
    }

    private void CheckStoreSelected(StandardPurchasingModule module)
    {
        // GoogleStore is chosen only on Android with the Google Play module. Apple platforms map
        // to iOSStore.
        if (Application.platform == RuntimePlatform.Android && module.appStore == UnityEngine.Purchasing.AppStore.GooglePlay)
        {
            storeSelected = StoreSelected.GoogleStore;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
        {
            storeSelected = StoreSelected.iOSStore;
        }
    }

    /// <summary>
    /// The payout argument is not read. Each call makes ShopManager fetch the whole inventory and
    /// apply what it finds, so a product with several payouts triggers several fetches.
    /// </summary>
    private void GetProductContent(PayoutDefinition payout)
    {
        SingletonScriptableObject<ShopManager>.Instance.DetectInventoryItems();
    }

    public bool IsInitialized()
    {
        return _controller != null;
    }

    public void Initialize()
    {
        StandardPurchasingModule module = StandardPurchasingModule.Instance();

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        // Runs before the initialized check, so storeSelected is refreshed even on repeated calls.
        CheckStoreSelected(module);

        if (IsInitialized())
        {
            return;
        }

        // If no item dictionary is loaded, the builder is initialized with no products added.
        if (SingletonScriptableObject<ShopManager>.Instance != null && SingletonScriptableObject<ShopManager>.Instance.itemsDicctionary != null)
        {
            foreach (string itemClass in SingletonScriptableObject<ShopManager>.Instance.itemsDicctionary.Keys)
            {
                foreach (ShopManager.Item item in SingletonScriptableObject<ShopManager>.Instance.itemsDicctionary[itemClass])
                {
                    // Each entry maps the item's id in one store to that store's name. playfab_id
                    // is the general id that WithID later looks up.
                    IDs ids = new IDs();
                    foreach (string store in item.store_id.ids.Keys)
                    {
                        ids.Add(item.store_id.ids[store], new string[] { store });
                    }
                    builder.AddProduct(
                        item.playfab_id,
                        item.type,
                        ids,
                        new PayoutDefinition(item.payout.type, item.payout.subtype, item.payout.quantity));
                }
            }
        }

        // Asynchronous: the outcome arrives through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("IAP Initializing");
    }

    /// <summary>
    /// Returns the literal text "NULL" when the store is not ready or the id is unknown. Otherwise
    /// it returns the store's localized price string.
    /// </summary>
    public string GetProductPrice(string productId)
    {
        if (!IsInitialized())
        {
            return "NULL";
        }
        Product product = _controller.products.WithID(productId);
        if (product == null)
        {
            return "NULL";
        }
        else
        {
            return _controller.products.WithID(productId).metadata.localizedPriceString;
        }
    }

    public void PurchaseProduct(string productId)
    {
        // If Purchasing has not yet been set up ...

        if (!IsInitialized())
        {
            // ... report the situation and stop purchasing.
            Debug.LogError("Purchasing is not initialized");
            return;
        }

        if (purchaseInProgress)
        {
            Debug.Log("Please wait, purchase in progress");
            return;
        }

        // A logged-in session is required because ProcessPurchase validates the receipt through
        // the server client.
        if (!Login.isLogged)
        {
            Debug.Log("No connection with the server");
            return;
        }

        // Look up the Product reference with the general product identifier and the Purchasing system's products collection.
        Product product = _controller.products.WithID(productId);

        // If the look up found a product for this device's store and that product is ready to be sold ...
        if (product != null && product.availableToPurchase)
        {
            if(onPurchaseInitiate != null) { onPurchaseInitiate(); }
            // The lock is set before InitiatePurchase, so it already holds when the store calls
            // back.
            purchaseInProgress = true;
            _controller.InitiatePurchase(product);
        }
        // Otherwise ...
        else
        {
            // ... report the product look-up failure situation  
            Debug.LogError($"No product has id {productId}");
        }
    }

    public void RestorePurchases()
    {
    }

    private IEnumerator ValidateProducts()
    {
        yield return null;
    }
}
