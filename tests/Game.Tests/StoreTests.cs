using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 8: the shop opened from a lack-of-cash popup, its prices and purchases.
    /// </summary>
    [Collection("Game")]
    public class StoreTests
    {
        private const int Products = (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS;

        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>Signs in with no cash and opens the shop through the legend forge's lack popup.</summary>
        private static ShopPopup OpenShop()
        {
            Harness.Start(Harness.Server(), FactoryTests.Save());
            Harness.EnterGame();
            Harness.Run("tap GameManager ClickLegendForge", "wait 0.5", "tap LegendForgePopup ClickBuyReinforceItem1", "tap YesButton");
            Assert.Equal("Not Enough Magic Stones", Harness.Popup<SelectPopup>().TitleLabel.text);
            Harness.Run("tap YesButton", "wait 0.5");
            Assert.Null(Harness.Popup<SelectPopup>());
            return Harness.Popup<ShopPopup>();
        }

        [Fact]
        public void ShopShowsEveryProductWithItsPrice()
        {
            ShopPopup shop = OpenShop();
            Assert.Equal(Products, shop.ProductLabels.Length);
            for (int i = 0; i < Products; i++)
            {
                string price = Purchaser.Instance.Price((Purchaser.IAPProduct)i);
                Assert.StartsWith("$", price);
                Assert.EndsWith(" " + price, shop.ProductLabels[i].text);
            }
            Assert.Equal("Magic Stone x100  $0.99", shop.ProductLabels[0].text);
        }

        [Fact]
        public void UnpaidPurchaseShowsTheFailureAndGrantsNothing()
        {
            OpenShop();
            string printed = FactoryTests.Printed("tap ShopPopup BuyProduct 1", "wait 0.5");
            Assert.Contains("ps.premium.gem.02 declined", printed);
            Assert.Contains("ToastLabel: The purchase did not go through.", Player.Host.Show());
            Assert.Equal(0, DM.sCash.Value);
            Assert.Equal(0, DM.sBuyTotalMagicStone.Value);
            Assert.False(DM.mPurchaseFlag);
            Assert.False(DM.misPurchasing);
            Assert.False(HDStore.StoreManager.instance.m_bNowBuyFlag);
        }

        [Fact]
        public void PaidPurchaseGrantsTheGemsAndHidesTheBanner()
        {
            OpenShop();
            StoreStandIn.PayNextPurchase();
            string printed = FactoryTests.Printed("tap ShopPopup BuyProduct 1", "wait 0.5");
            int gems = HDStore.StoreManager.ProductGems[1];
            Assert.Equal(gems, DM.sCash.Value);
            Assert.Equal(gems, DM.sBuyTotalMagicStone.Value);
            Assert.True(DM.mPurchaseFlag);
            Assert.Contains("Admob banner hidden", printed);
            Assert.Contains("ToastLabel: Purchase complete.", Player.Host.Show());
            Assert.False(DM.misPurchasing);
            Assert.False(HDStore.StoreManager.instance.m_bNowBuyFlag);
            Assert.Contains("\"mPurchaseFlag\":true", System.IO.File.ReadAllText(DataManager.SaveFilePath));
        }

        [Fact]
        public void ProductCodeMapWorksBothWays()
        {
            Model.PurchaserProductDesc desc = new Model.PurchaserProductDesc();
            string[] codes = Enumerable.Range(0, Products).Select(i => desc.GetCode((Purchaser.IAPProduct)i)).ToArray();
            Assert.Equal("ps.premium.gem.01", codes[0]);
            Assert.Equal("ps.premium.auto.item", codes[Products - 1]);
            Assert.Equal(Products, codes.Distinct().Count());
            Assert.All(Enumerable.Range(0, Products), i => Assert.Equal((Purchaser.IAPProduct)i, desc.GetCode(codes[i])));
        }
    }
}
