// Stands in for Unity IAP (UnityEngine.Purchasing, old IStoreListener API): a store that lists the builder's products without prices and takes no payment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored and the same stub store always results, whereas Unity
        /// IAP uses the module to pick the store for the running platform.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only a GooglePlay entry replaces the plain id, on every platform; Unity IAP takes
            // the id for whichever store it runs against, so AppleAppStore ids have no effect
            // here.
            string storeId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
            {
                if (pair.Key == GooglePlay.Name)
                {
                    storeId = pair.Value;
                }
            }
            definitions.Add(new ProductDefinition(id, storeId));
            return this;
        }
    }

    /// <summary>
    /// Only Consumable exists here; Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    // Store name -> that store's product id.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class UnityPurchasing
    {
        const string PackageName = "com.example.game";
        static bool _payNext;
        // Transaction id -> the receipt of each purchase completed as paid and not yet verified.
        static readonly Dictionary<string, string> _paidReceipts = new Dictionary<string, string>();

        // Answers on a later frame: OnInitialized with the builder's products, or OnInitializeFailed when it has none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Controller controller = new Controller(listener, builder.definitions);
            Engine.Invoke(() =>
            {
                if (builder.definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(controller, controller);
                }
            });
        }

        // FOR TESTS ONLY: the next InitiatePurchase completes as paid (ProcessPurchase with a Google Play receipt).
        public static void PayNextPurchaseForTest()
        {
            _payNext = true;
        }

        // FOR TESTS ONLY: the store lists that product at that price (it lists none otherwise).
        public static void SetPriceForTest(Product product, decimal price, string currencyCode, string priceString)
        {
            product.metadata.localizedPrice = price;
            product.metadata.isoCurrencyCode = currencyCode;
            product.metadata.localizedPriceString = priceString;
        }

        // The receipt verification service's check: true once for a receipt of a purchase this store completed as paid.
        internal static bool RedeemPaidReceipt(string receipt)
        {
            Dictionary<string, object> parsed = Json.Deserialize(receipt) as Dictionary<string, object>;
            object transactionId;
            string paid;
            if (parsed == null || !parsed.TryGetValue("TransactionID", out transactionId) || !(transactionId is string)
                || !_paidReceipts.TryGetValue((string)transactionId, out paid) || paid != receipt)
            {
                return false;
            }
            _paidReceipts.Remove((string)transactionId);
            return true;
        }

        internal static void Purchase(IStoreListener listener, Product product)
        {
            // Unless a test has set the flag, every purchase fails as declined, where Unity IAP
            // would pass it to the store's own payment flow.
            if (!_payNext)
            {
                Engine.Invoke(() => { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); });
                return;
            }
            _payNext = false;
            string transactionId = "GPA." + Guid.NewGuid().ToString("N");
            Dictionary<string, object> purchase = new Dictionary<string, object>();
            purchase["orderId"] = transactionId;
            purchase["packageName"] = PackageName;
            purchase["productId"] = product.definition.storeSpecificId;
            purchase["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            purchase["purchaseState"] = 0;
            purchase["purchaseToken"] = transactionId;
            string json = Json.Serialize(purchase);
            Dictionary<string, object> payload = new Dictionary<string, object>();
            payload["json"] = json;
            // The signature is a SHA-256 hash of the purchase JSON, unlike Google Play, which
            // signs that JSON with the app's RSA key.
            payload["signature"] = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            Dictionary<string, object> receipt = new Dictionary<string, object>();
            receipt["Store"] = GooglePlay.Name;
            receipt["TransactionID"] = transactionId;
            receipt["Payload"] = Json.Serialize(payload);
            product.receipt = Json.Serialize(receipt);
            _paidReceipts[transactionId] = product.receipt;
            Engine.Invoke(() => { listener.ProcessPurchase(new PurchaseEventArgs(product)); });
        }

        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener _listener;
            readonly ProductCollection _products;

            public Controller(IStoreListener listener, List<ProductDefinition> definitions)
            {
                _listener = listener;
                _products = new ProductCollection(definitions);
            }

            public ProductCollection products
            {
                get { return _products; }
            }

            public void InitiatePurchase(Product product)
            {
                Purchase(_listener, product);
            }

            // No store-specific subsystem exists here.
            public T GetExtension<T>() where T : IStoreExtension
            {
                return default(T);
            }
        }
    }

    public class ProductCollection
    {
        readonly List<Product> _products = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                _products.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return _products.Find((Product p) => { return p.definition.id == id; });
        }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            // Always true here; Unity IAP sets it from what the store reports for the product.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    // The store reports no prices or texts here: every value is empty (price 0) unless a test lists a price.
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string localizedTitle { get { return string.Empty; } }
        public string localizedDescription { get { return string.Empty; } }
        public string isoCurrencyCode { get; internal set; } = string.Empty;
        public decimal localizedPrice { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>
    /// This enum and the two below hold one value each; Unity IAP defines more, such as Pending,
    /// PurchasingUnavailable and UserCancelled.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
