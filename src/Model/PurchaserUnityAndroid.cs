/*
 * Connects the game's purchases to the platform store through UnityEngine.Purchasing.
 * PurchaserProductDesc maps each product between its enum value and its store code, using pairSet.
 * PurchaserUnityAndroid registers every product as consumable and starts the store asynchronously.
 * The store's callbacks only queue results, and Update hands them to mPurchaseCallback, so results
 * reach the game only on frames when Update runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Model
{
    /// <summary>
    /// The store codes of the products, both ways.
    /// </summary>
    public class PurchaserProductDesc : Purchaser.IAPProductDesc
    {
        public override string GetCode(Purchaser.IAPProduct product)
        {
            return pairSet.GetSecond(product);
        }

        public override Purchaser.IAPProduct GetCode(string product)
        {
            return pairSet.GetFirst(product);
        }
    }

    /// <summary>
    /// Purchases through the platform store (UnityEngine.Purchasing). The store's answers are kept
    /// and reported from Update, on the game's frame.
    /// </summary>
    public class PurchaserUnityAndroid : PurchaserWorker, IStoreListener
    {
        private readonly PurchaserProductDesc mDesc = new PurchaserProductDesc();
        private readonly Queue<KeyValuePair<Purchaser.IAPProduct, bool>> mResults = new Queue<KeyValuePair<Purchaser.IAPProduct, bool>>();
        private IStoreController mController;

        public PurchaserUnityAndroid()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Registers every value from 0 up to, but not including, NUMBER_OF_PRODUCTS, so each
            // product needs a store code.
            for (int i = 0; i < (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS; i++)
            {
                builder.AddProduct(mDesc.GetCode((Purchaser.IAPProduct)i), ProductType.Consumable);
            }
            // Initialization finishes later. Until OnInitialized stores the controller, Price
            // shows "-" and BuyProduct fails.
            UnityPurchasing.Initialize(this, builder);
        }

        public override void Update()
        {
            // Results are delivered in the order they arrived. They are removed from the queue
            // even when no callback is set.
            while (mResults.Count > 0)
            {
                KeyValuePair<Purchaser.IAPProduct, bool> result = mResults.Dequeue();
                if (mPurchaseCallback != null)
                {
                    mPurchaseCallback(result.Key, result.Value);
                }
            }
        }

        /// <summary>
        /// The store's price text, or "-" until the store has answered.
        /// </summary>
        public override string Price(Purchaser.IAPProduct product)
        {
            Product item = mController == null ? null : mController.products.WithID(mDesc.GetCode(product));
            return item == null ? "-" : item.metadata.localizedPriceString;
        }

        public override void BuyProduct(Purchaser.IAPProduct product)
        {
            if (mController == null)
            {
                // A purchase before initialization is queued as a failure rather than reported
                // directly, so the callback still comes from Update.
                mResults.Enqueue(new KeyValuePair<Purchaser.IAPProduct, bool>(product, false));
                return;
            }
            mController.InitiatePurchase(mDesc.GetCode(product));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            mController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchaser initialize failed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            mResults.Enqueue(new KeyValuePair<Purchaser.IAPProduct, bool>(mDesc.GetCode(e.purchasedProduct.definition.id), true));
            // Complete tells the store the purchase is finished, so the consumable can be bought
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.Log("Purchaser purchase failed : " + p);
            // A failed purchase reaches the game the same way as a success, with false.
            mResults.Enqueue(new KeyValuePair<Purchaser.IAPProduct, bool>(mDesc.GetCode(i.definition.id), false));
        }
    }
}
