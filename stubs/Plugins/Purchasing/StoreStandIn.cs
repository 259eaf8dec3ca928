// Stand-in for the platform store behind Unity IAP (the store app and its payment), plus the stand-in-only switches a test uses with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using PluginStandIns;

namespace UnityEngine.Purchasing;

/// <summary>Stand-in only: the store answers every purchase unpaid (PaymentDeclined) unless a test paid it.</summary>
public static class StoreStandIn
{
    private static int s_paymentsToMake;
    private static int s_transactions;
    private static readonly string[] Prices = { "$0.99", "$2.99", "$4.99", "$9.99", "$19.99", "$29.99", "$49.99", "$99.99" };

    /// <summary>Off, initialization fails (PurchasingUnavailable) and so does every purchase.</summary>
    public static bool Available = true;

    /// <summary>The next purchase that reaches payment is paid: ProcessPurchase with a new transaction id.</summary>
    public static void PayNextPurchase()
    {
        s_paymentsToMake++;
    }

    /// <summary>Available again, no payment waiting, transaction ids from 1, pending answers dropped.</summary>
    public static void Reset()
    {
        Available = true;
        s_paymentsToMake = 0;
        s_transactions = 0;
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

    /// <summary>A paid purchase: a new transaction id and a small JSON receipt.</summary>
    internal static void Pay(Product product)
    {
        product.transactionID = "STANDIN." + (++s_transactions).ToString("D4", CultureInfo.InvariantCulture);
        JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        string payload = JsonSerializer.Serialize(new { productId = product.definition.id }, plain);
        product.receipt = JsonSerializer.Serialize(new { Store = "StandInStore", TransactionID = product.transactionID, Payload = payload }, plain);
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
            if (!Available || definitions.Count == 0)
            {
                Say(Available ? "no products to sell" : "unavailable");
                listener.OnInitializeFailed(Available
                    ? InitializationFailureReason.NoProductsAvailable : InitializationFailureReason.PurchasingUnavailable);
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
/// ExistingPurchasePending while another is unanswered or the product awaits ConfirmPendingPurchase.</summary>
internal sealed class StandInStoreController : IStoreController
{
    private readonly IStoreListener m_listener;
    private readonly HashSet<Product> m_pending = new HashSet<Product>();
    private StandInTimer m_answering;

    internal StandInStoreController(IStoreListener listener, ProductCollection products)
    {
        m_listener = listener;
        this.products = products;
    }

    public ProductCollection products { get; }

    public void InitiatePurchase(Product product)
    {
        InitiatePurchase(product == null || product.definition == null ? null : product.definition.id);
    }

    public void InitiatePurchase(string productId)
    {
        Product product = productId == null ? null : products.WithID(productId);
        if (product == null)
        {
            Fail(new Product(new ProductDefinition(productId), new ProductMetadata(string.Empty)),
                PurchaseFailureReason.ProductUnavailable, "failed: no such product");
            return;
        }
        if (!StoreStandIn.Available)
        {
            Fail(product, PurchaseFailureReason.PurchasingUnavailable, "failed: store unavailable");
            return;
        }
        if ((m_answering != null && m_answering.Pending) || m_pending.Contains(product))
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
            StoreStandIn.Pay(product);
            StoreStandIn.Say("purchase of " + product.definition.id + " paid by the test, transaction " + product.transactionID);
            if (m_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
            {
                m_pending.Add(product);
            }
        });
    }

    public void ConfirmPendingPurchase(Product product)
    {
        if (product != null && m_pending.Remove(product))
        {
            StoreStandIn.Say("purchase of " + product.definition.id + " confirmed, transaction " + product.transactionID);
        }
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
