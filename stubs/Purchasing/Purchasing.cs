// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing plug-in. No payment is ever
// made: Initialize hands the listener the builder's products at once, and InitiatePurchase
// answers unpaid. Only a test's own call completes a purchase (ProcessPurchase with a
// PurchaseEventArgs it makes).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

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
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>
    /// A product's id in each store: new IDs { { id, storeName }, ... }.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            ids[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public bool availableToPurchase
        {
            // Always true in this stub. In Unity IAP this value comes from the store's product
            // data and can be false.
            get { return true; }
        }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        /// <summary>
        /// The product with that id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            // The module argument is ignored here.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the id is kept. The product type and the store ids are ignored, so WithID
            // matches only this id.
            products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is called back at once, before Initialize returns, and
            // OnInitializeFailed is never called. Unity IAP initializes asynchronously and can
            // report a failure.
            listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            internal StoreController(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(new List<Product>(products));
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Console.Out.WriteLine("(billing stand-in) " + product.definition.id + ": not paid");
                // Every purchase fails here with PaymentDeclined, synchronously. In Unity IAP this
                // opens the store's purchase flow instead.
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
