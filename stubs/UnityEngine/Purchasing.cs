// Stand-in for Unity IAP with a Google Play store stand-in that answers unpaid unless StoreStandIn.Paid (tests only).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        public static bool Paid;
    }

    public enum AppStore { GooglePlay }
    public enum ProductType { Consumable, NonConsumable }
    public enum PayoutType { Other, Currency, Item, Resource }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IAppleExtensions { }
    public interface ISamsungAppsExtensions { }
    public interface IUnityChannelExtensions { }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
        /// <summary>
        /// Always Google Play in this stub, whatever the platform, so AddProduct only ever picks
        /// IDs listed under the name GooglePlay; Unity reports the store the build runs on.
        /// </summary>
        public AppStore appStore => AppStore.GooglePlay;
    }

    public class IDs
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }
    }

    public class PayoutDefinition
    {
        public PayoutDefinition(PayoutType type, string subtype, double quantity)
        {
            this.type = type;
            this.subtype = subtype;
            this.quantity = quantity;
        }

        public PayoutType type { get; }
        public string subtype { get; }
        public double quantity { get; }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public IEnumerable<PayoutDefinition> payouts { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.Find(p => p.definition.id == id) ?? all.Find(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) => purchasedProduct = product;
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        private readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder(StandardPurchasingModule module) => this.module = module;

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder(module);

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs, PayoutDefinition payout)
        {
            if (products.Exists(p => p.id == id))
            {
                return this;
            }
            storeIDs.byStore.TryGetValue(module.appStore.ToString(), out string storeId);
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeId ?? id, payouts = new[] { payout } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                StandInCall.Run(() => listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable));
                return;
            }
            var store = new StoreController(listener, builder.products);
            StandInCall.Run(() => listener.OnInitialized(store, store));
        }
    }

    // The Google Play store stand-in: every product costs Price in Currency.
    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IUnityChannelExtensions
    {
        /// <summary>
        /// Every product gets this one price and currency, and the price string is a dollar sign
        /// plus two decimals, "$0.99"; Unity fills these from the store's answer.
        /// </summary>
        private const decimal Price = 0.99m;
        private const string Currency = "USD";
        private readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (ProductDefinition definition in definitions)
            {
                products.all.Add(new Product
                {
                    definition = definition,
                    availableToPurchase = true,
                    metadata = new ProductMetadata
                    {
                        localizedPrice = Price,
                        isoCurrencyCode = Currency,
                        localizedPriceString = "$" + Price.ToString("0.00", CultureInfo.InvariantCulture)
                    }
                });
            }
        }

        public T GetExtension<T>() => this is T extension ? extension : default;

        public void InitiatePurchase(Product product)
        {
            // Without StoreStandIn.Paid the purchase is declined at once, where Unity would open
            // the store's payment flow.
            if (!StoreStandIn.Paid)
            {
                StandInCall.Run(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            product.transactionID = "GPA." + Guid.NewGuid().ToString("N");
            product.receipt = Security.GooglePlayReceipt.For(product);
            StandInCall.Run(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Google Play style receipt: {Store, TransactionID, Payload}, Payload = {json: Google purchase JSON, signature}.
    internal static class GooglePlayReceipt
    {
        internal static string For(Product product)
        {
            string json = JsonConvert.SerializeObject(new
            {
                orderId = product.transactionID,
                productId = product.definition.storeSpecificId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0,
                purchaseToken = Guid.NewGuid().ToString("N")
            });
            // The signature here is a Base64 SHA-256 hash of the purchase JSON, while Google Play
            // signs that JSON with RSA, so a check against the app's Play public key would not
            // accept this value.
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            string payload = JsonConvert.SerializeObject(new { json, signature });
            return JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
        }
    }
}
