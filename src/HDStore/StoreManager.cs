/*
 * Grants what a finished store purchase holds, from a single component that lasts across scenes.
 * PurchaseDelegator takes the product and whether it succeeded. On success it adds that product's
 * gems, counts them as bought, marks the player as a purchaser, saves at once, changes the bottom
 * banner's state through HDAds and shows a toast. On both outcomes it clears the purchase-running
 * flags.
 */
using UnityEngine;
using HDPopup;
using HDTextLanguage;

namespace HDStore
{
    /// <summary>
    /// Grants what a finished purchase holds and keeps the purchase-running flag.
    /// </summary>
    public class StoreManager : MonoBehaviour
    {
        /// <summary>
        /// The gems each product holds, indexed by Purchaser.IAPProduct.
        /// </summary>
        public static readonly int[] ProductGems = { 100, 550, 1200, 2500, 300, 600, 500, 1000, 2000, 4000, 800 };

        private static StoreManager _instance;
        public static StoreManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(StoreManager)) as StoreManager;
                    if (_instance == null)
                    {
                        var obj = new GameObject("StoreManager");
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent(typeof(StoreManager)) as StoreManager;
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// True from BuyProduct until the store's answer arrives.
        /// </summary>
        public bool m_bNowBuyFlag;

        public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
        {
            if (succeed)
            {
                // addCash also raises the lifetime gained total, so bought gems count in both the
                // gained and the bought totals.
                int gems = ProductGems[(int)product];
                DataManager.instance.addCash(gems);
                DataManager.instance.sBuyTotalMagicStone.Value += gems;
                DataManager.instance.mPurchaseFlag = true;
                // Saves right after granting, so the gems are already in the file when the toast
                // appears.
                DataManager.instance.SaveDataFile();
                HDAds.instance.ChangeBottomBannerState(false);
                PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_BuyComplete"), false);
            }
            else
            {
                PopupManager.instance.CreateToast(TextManager.instance.GetText("Store_BuyFailText"), false);
            }
            // Both flags are cleared on either outcome, so a new purchase can start.
            m_bNowBuyFlag = false;
            DataManager.instance.misPurchasing = false;
        }
    }
}
