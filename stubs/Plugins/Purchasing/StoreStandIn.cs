// Stand-in for the platform store behind Unity IAP (the store app and its payment), plus the stand-in-only switches a test uses with it.
using System;
using System.Collections.Generic;
using PluginStandIns;

namespace UnityEngine.Purchasing;

/// <summary>Stand-in only: the store answers every purchase unpaid (PaymentDeclined) unless a test paid it.</summary>
public static class StoreStandIn
{
    private static int s_paymentsToMake;
    private static readonly string[] Prices = { "$0.99", "$2.99", "$4.99", "$9.99", "$19.99", "$29.99", "$49.99", "$99.99" };

    /// <summary>The next purchase that reaches payment is paid: ProcessPurchase with a new transaction id.</summary>
    public static void PayNextPurchase()
    {
        s_paymentsToMake++;
    }

    /// <summary>No payment waiting, pending answers dropped.</summary>
    public static void Reset()
    {
        s_paymentsToMake = 0;
        StandInScheduler.Clear(StandInOwner.Store);
    }

    internal static bool TakePayment()
    {
        if (s_paymentsToMake <= 0)
        {
            return false;
        }
        s_paymentsToMake--;
        return true;
    }

    internal static void Say(string line)
    {
        Console.WriteLine("Store: " + line);
    }

    /// <summary>Answers come on the next frame.</summary>
    internal static StandInTimer After(Action action)
    {
        return StandInScheduler.After(0f, StandInOwner.Store, action);
    }

    internal static void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
    {
        After(delegate()
        {
            if (definitions.Count == 0)
            {
                Say("no products to sell");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] products = new Product[definitions.Count];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(definitions[i], new ProductMetadata(Prices[i % Prices.Length]));
            }
            Say("ready with " + products.Length + " products");
            listener.OnInitialized(new StandInStoreController(listener, new ProductCollection(products)), new StandInExtensions());
        });
    }
}

internal sealed class StandInExtensions : IExtensionProvider
{
}

/// <summary>Answers on the next frame: PaymentDeclined unless paid, ProductUnavailable for an unknown id,
/// ExistingPurchasePending while another is unanswered.</summary>
internal sealed class StandInStoreController : IStoreController
{
    private readonly IStoreListener m_listener;
    private StandInTimer m_answering;

    internal StandInStoreController(IStoreListener listener, ProductCollection products)
    {
        m_listener = listener;
        this.products = products;
    }

    public ProductCollection products { get; }

    public void InitiatePurchase(string productId)
    {
        Product product = productId == null ? null : products.WithID(productId);
        if (product == null)
        {
            Fail(new Product(new ProductDefinition(productId), new ProductMetadata(string.Empty)),
                PurchaseFailureReason.ProductUnavailable, "failed: no such product");
            return;
        }
        if (m_answering != null && m_answering.Pending)
        {
            Fail(product, PurchaseFailureReason.ExistingPurchasePending, "failed: a purchase is still pending");
            return;
        }
        bool paid = StoreStandIn.TakePayment();
        m_answering = StoreStandIn.After(delegate()
        {
            m_answering = null;
            if (!paid)
            {
                StoreStandIn.Say("purchase of " + product.definition.id + " declined (stand-in store answers unpaid)");
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            StoreStandIn.Say("purchase of " + product.definition.id + " paid by the test");
            m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        });
    }

    private void Fail(Product product, PurchaseFailureReason reason, string what)
    {
        StoreStandIn.After(delegate()
        {
            StoreStandIn.Say("purchase of " + product.definition.id + " " + what);
            m_listener.OnPurchaseFailed(product, reason);
        });
    }
}
