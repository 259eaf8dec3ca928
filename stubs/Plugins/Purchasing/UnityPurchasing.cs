// Stand-in for Unity IAP, namespace UnityEngine.Purchasing: the small part of its API that the game's store code is written on.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// The stand-in store (see StoreStandIn) stands for every platform store.
    /// </summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (s_instance == null)
            {
                s_instance = new StandardPurchasingModule();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// The products the game asks the store for, in the order added.
    /// </summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// An id added again keeps its first entry.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            foreach (ProductDefinition product in m_products)
            {
                if (product.id == id)
                {
                    return this;
                }
            }
            m_products.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IReadOnlyList<ProductDefinition> Products
        {
            get { return m_products; }
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public string localizedPriceString { get; }

        public decimal localizedPrice { get; }

        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase { get; }

        /// <summary>Set by a paid purchase; null before.</summary>
        public string transactionID { get; internal set; }

        /// <summary>Set by a paid purchase (a small JSON text); null before.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] m_all;

        internal ProductCollection(Product[] all)
        {
            m_all = all;
        }

        /// <summary>
        /// Null when the store has no product with that id.
        /// </summary>
        public Product WithID(string id)
        {
            foreach (Product product in m_all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }

        public Product[] all
        {
            get { return (Product[])m_all.Clone(); }
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// On the next frame the listener gets OnInitialized with a controller holding every
        /// product added, each with a made-up price; or OnInitializeFailed when no product was
        /// added (NoProductsAvailable) or StoreStandIn.Available is off (PurchasingUnavailable).
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            StandInStore.Initialize(listener, new List<ProductDefinition>(builder.Products));
        }
    }
}
