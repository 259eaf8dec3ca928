// Stand-in for Unity IAP, namespace UnityEngine.Purchasing: the small part of its API that the game's store code is written on.
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType
{
    Consumable,
}

public enum PurchaseProcessingResult
{
    Complete,
}

public enum PurchaseFailureReason
{
    ExistingPurchasePending,
    ProductUnavailable,
    PaymentDeclined,
}

public enum InitializationFailureReason
{
    NoProductsAvailable,
}

public interface IPurchasingModule
{
}

/// <summary>The stand-in store (see StoreStandIn) stands for every platform store.</summary>
public class StandardPurchasingModule : IPurchasingModule
{
    private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

    public static StandardPurchasingModule Instance()
    {
        return s_instance;
    }
}

/// <summary>The products the game asks the store for, in the order added; an id added again keeps its first entry.</summary>
public class ConfigurationBuilder
{
    internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

    public static ConfigurationBuilder Instance(IPurchasingModule module)
    {
        return new ConfigurationBuilder();
    }

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        if (!products.Exists(product => product.id == id))
        {
            products.Add(new ProductDefinition(id));
        }
        return this;
    }
}

public class ProductDefinition
{
    internal ProductDefinition(string id)
    {
        this.id = id;
    }

    public string id { get; }
}

public class ProductMetadata
{
    internal ProductMetadata(string localizedPriceString)
    {
        this.localizedPriceString = localizedPriceString;
    }

    public string localizedPriceString { get; }
}

public class Product
{
    internal Product(ProductDefinition definition, ProductMetadata metadata)
    {
        this.definition = definition;
        this.metadata = metadata;
    }

    public ProductDefinition definition { get; }

    public ProductMetadata metadata { get; }
}

public class ProductCollection
{
    private readonly Product[] m_all;

    internal ProductCollection(Product[] all)
    {
        m_all = all;
    }

    /// <summary>Null when the store has no product with that id.</summary>
    public Product WithID(string id)
    {
        return System.Array.Find(m_all, product => product.definition.id == id);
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
}

public interface IExtensionProvider
{
}

public static class UnityPurchasing
{
    /// <summary>Next frame: OnInitialized with the products at made-up prices, or OnInitializeFailed.</summary>
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        StoreStandIn.Initialize(listener, new List<ProductDefinition>(builder.products));
    }
}
