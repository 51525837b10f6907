// Stand-in for the Unity IAP billing service: the store answers every purchase as unpaid
// (OnPurchaseFailed with PaymentDeclined) and restores nothing; prices come from a small table.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString;

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        public Product[] all;

        public ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            foreach (Product p in all)
            {
                if (p.definition.id == id)
                    return p;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module argument is ignored.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store's catalogue, keyed by the last dot-separated part of the product id.
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            { "allin", "$9.99" },
            { "removeads", "$1.99" },
            { "unlockworkshopslots", "$1.99" },
            { "unlockworkshopdecals", "$1.99" },
            { "accelo", "$1.99" },
            { "actros", "$4.99" },
            { "atego", "$2.99" },
            { "atron", "$2.99" },
            { "axor", "$4.99" },
            { "mb1518", "$2.99" },
        };

        internal static string PriceOf(string id)
        {
            string key = id.Substring(id.LastIndexOf('.') + 1);
            string price;
            return prices.TryGetValue(key, out price) ? price : "";
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = new Product[builder.definitions.Count];
            for (int i = 0; i < products.Length; i++)
            {
                ProductDefinition d = builder.definitions[i];
                products[i] = new Product
                {
                    definition = d,
                    metadata = new ProductMetadata(PriceOf(d.id)),
                    availableToPurchase = true
                };
            }
            // OnInitialized is called synchronously, before Initialize returns, with every product
            // marked available. Unity IAP initializes asynchronously and may call
            // OnInitializeFailed instead. Nothing in this stub ever calls OnInitializeFailed or
            // ProcessPurchase.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;

            public StoreController(IStoreListener listener, ProductCollection collection)
            {
                this.listener = listener;
                this.collection = collection;
            }

            public ProductCollection products { get { return collection; } }

            // Billing stand-ins always answer unpaid.
            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                // The callback gets false at once, before RestoreTransactions returns. Unity's
                // Apple extension reports the outcome of a restore later, once the store answers.
                if (callback != null)
                    callback(false);
            }
        }

        class ExtensionProvider : IExtensionProvider
        {
            readonly AppleExtensions apple = new AppleExtensions();

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (apple is T)
                    return (T)(object)apple;
                return default(T);
            }
        }
    }
}
