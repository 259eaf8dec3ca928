// Stand-in for the platform store behind Unity IAP (the store app and its payment), plus the stand-in-only switches a test uses with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using PluginStandIns;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Stand-in only: test-side controls of the store. The store answers every purchase unpaid
    /// (PaymentDeclined); only a test's own call to PayNextPurchase makes one purchase pay.
    /// </summary>
    public static class StoreStandIn
    {
        private static int s_paymentsToMake;
        private static int s_transactions;

        /// <summary>
        /// Off, initialization fails (PurchasingUnavailable) and so does every purchase. Defaults
        /// to true.
        /// </summary>
        public static bool Available = true;

        /// <summary>
        /// The next purchase that reaches payment (a known product, no purchase pending) is paid:
        /// the listener gets ProcessPurchase with a new transaction id instead of
        /// OnPurchaseFailed(PaymentDeclined). Each call pays one purchase.
        /// </summary>
        public static void PayNextPurchase()
        {
            s_paymentsToMake++;
        }

        /// <summary>
        /// Available again, no payment waiting, transaction ids from 1, pending answers dropped.
        /// </summary>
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

        internal static string NewTransactionId()
        {
            s_transactions++;
            return "STANDIN." + s_transactions.ToString("D4", CultureInfo.InvariantCulture);
        }
    }

    internal static class StandInStore
    {
        private static readonly decimal[] Prices = { 0.99m, 2.99m, 4.99m, 9.99m, 19.99m, 29.99m, 49.99m, 99.99m };
        private static readonly JsonSerializerOptions PlainJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static void Say(string line)
        {
            Console.WriteLine("Store: " + line);
        }

        internal static StandInTimer After(Action action)
        {
            return StandInScheduler.After(0f, StandInOwner.Store, action);
        }

        internal static void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
        {
            After(delegate()
            {
                if (!StoreStandIn.Available)
                {
                    Say("unavailable");
                    listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                }
                if (definitions.Count == 0)
                {
                    Say("no products to sell");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Product[] products = new Product[definitions.Count];
                for (int i = 0; i < products.Length; i++)
                {
                    decimal price = Prices[i % Prices.Length];
                    string text = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                    products[i] = new Product(definitions[i], new ProductMetadata(text, price, "USD"), true);
                }
                Say("ready with " + products.Length + " products");
                listener.OnInitialized(new StandInStoreController(listener, new ProductCollection(products)), new StandInExtensions());
            });
        }

        /// <summary>
        /// The product handed to OnPurchaseFailed for an id the store does not sell.
        /// </summary>
        internal static Product Unknown(string id)
        {
            return new Product(new ProductDefinition(id, ProductType.Consumable), new ProductMetadata(string.Empty, 0m, "USD"), false);
        }

        internal static string Receipt(Product product)
        {
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload["productId"] = product.definition.id;
            Dictionary<string, string> receipt = new Dictionary<string, string>();
            receipt["Store"] = "StandInStore";
            receipt["TransactionID"] = product.transactionID;
            receipt["Payload"] = JsonSerializer.Serialize(payload, PlainJson);
            return JsonSerializer.Serialize(receipt, PlainJson);
        }
    }

    internal sealed class StandInExtensions : IExtensionProvider
    {
    }

    /// <summary>
    /// Answers each purchase on the next frame: PaymentDeclined unless StoreStandIn.PayNextPurchase
    /// paid it, ProductUnavailable for an id it does not sell, ExistingPurchasePending while
    /// another purchase is unanswered or that product's paid purchase awaits
    /// ConfirmPendingPurchase.
    /// </summary>
    internal sealed class StandInStoreController : IStoreController
    {
        private readonly IStoreListener m_listener;
        private readonly ProductCollection m_products;
        private readonly HashSet<Product> m_pending = new HashSet<Product>();
        private StandInTimer m_answering;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            m_listener = listener;
            m_products = products;
        }

        public ProductCollection products
        {
            get { return m_products; }
        }

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product == null || product.definition == null ? null : product.definition.id);
        }

        public void InitiatePurchase(string productId)
        {
            Product product = productId == null ? null : m_products.WithID(productId);
            if (product == null)
            {
                Product unknown = StandInStore.Unknown(productId);
                Fail(unknown, PurchaseFailureReason.ProductUnavailable, "failed: no such product");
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
            m_answering = StandInStore.After(delegate()
            {
                m_answering = null;
                if (!paid)
                {
                    StandInStore.Say("purchase of " + product.definition.id + " declined (stand-in store answers unpaid)");
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = StoreStandIn.NewTransactionId();
                product.receipt = StandInStore.Receipt(product);
                StandInStore.Say("purchase of " + product.definition.id + " paid by the test, transaction " + product.transactionID);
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
                StandInStore.Say("purchase of " + product.definition.id + " confirmed, transaction " + product.transactionID);
            }
        }

        private void Fail(Product product, PurchaseFailureReason reason, string what)
        {
            StandInStore.After(delegate()
            {
                StandInStore.Say("purchase of " + product.definition.id + " " + what);
                m_listener.OnPurchaseFailed(product, reason);
            });
        }
    }
}
