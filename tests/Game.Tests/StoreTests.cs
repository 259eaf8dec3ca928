/*
 * Exercises the in-game shop reached from the legend forge's lack-of-magic-stones popup, with one
 * test for a declined purchase and one for a paid one. Both share OpenShop, which signs in, enters
 * the town and walks the popup chain until the shop is on top. Each test then taps product 1 and
 * checks the balance, the lifetime purchase total, the purchase flags and the toast. Only the paid
 * test arms StoreStandIn before tapping; without that call the store declines.
 */
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop opened from a lack-of-cash popup and its purchases.
    /// </summary>
    [Collection("Game")]
    public class StoreTests
    {
        /// <summary>
        /// Read on each access instead of cached, so asserts always see whichever DataManager
        /// instance is current after Harness.Start.
        /// </summary>
        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>Signs in with no cash and opens the shop through the legend forge's lack popup.</summary>
        private static void OpenShop()
        {
            // FactoryTests.Save() starts the player with no cash, which is what sends the forge's
            // reinforce purchase to the lack popup instead of buying.
            Harness.Start(Harness.Server(), FactoryTests.Save());
            Harness.EnterGame();
            Harness.Run("tap GameManager ClickLegendForge", "wait 0.5", "tap LegendForgePopup ClickBuyReinforceItem1", "tap YesButton");
            Assert.Equal("Not Enough Magic Stones", Harness.Popup<SelectPopup>().TitleLabel.text);
            // Yes on the lack popup opens the shop; the Null check confirms no SelectPopup is left
            // on top of it, so later taps reach the ShopPopup.
            Harness.Run("tap YesButton", "wait 0.5");
            Assert.Null(Harness.Popup<SelectPopup>());
        }

        [Fact]
        public void UnpaidPurchaseShowsTheFailureAndGrantsNothing()
        {
            OpenShop();
            // No payment was armed, so the store declines product 1, whose store id is
            // ps.premium.gem.02, and prints that.
            string printed = FactoryTests.Printed("tap ShopPopup BuyProduct 1", "wait 0.5");
            Assert.Contains("ps.premium.gem.02 declined", printed);
            Assert.Contains("ToastLabel: The purchase did not go through.", Player.Host.Show());
            Assert.Equal(0, DM.sCash.Value);
            Assert.Equal(0, DM.sBuyTotalMagicStone.Value);
            // A decline must leave every purchase flag false, the same end state the paid path
            // reaches after granting.
            Assert.False(DM.mPurchaseFlag);
            Assert.False(DM.misPurchasing);
            Assert.False(HDStore.StoreManager.instance.m_bNowBuyFlag);

            // A typed tap reaches only what a wired button can: no manager method grants gems around the store.
            Assert.StartsWith("tap: addCash is no public method", Harness.Run("tap DataManager addCash 100"));
            Assert.Equal(0, DM.sCash.Value);
        }

        [Fact]
        public void PaidPurchaseGrantsTheGemsAndHidesTheBanner()
        {
            OpenShop();
            // Arms only the next purchase, so it has to come before the tap that buys.
            StoreStandIn.PayNextPurchase();
            string printed = FactoryTests.Printed("tap ShopPopup BuyProduct 1", "wait 0.5");
            // The expected grant is read from the store's own table, and both the balance and the
            // lifetime total start at 0, so each should equal it exactly.
            int gems = HDStore.StoreManager.ProductGems[1];
            Assert.Equal(gems, DM.sCash.Value);
            Assert.Equal(gems, DM.sBuyTotalMagicStone.Value);
            Assert.True(DM.mPurchaseFlag);
            Assert.Contains("Admob banner hidden", printed);
            Assert.Contains("ToastLabel: Purchase complete.", Player.Host.Show());
            Assert.False(DM.misPurchasing);
            Assert.False(HDStore.StoreManager.instance.m_bNowBuyFlag);
            // The flag must reach the save file on disk, not just the in-memory DataManager.
            Assert.Contains("\"mPurchaseFlag\":true", System.IO.File.ReadAllText(DataManager.SaveFilePath));
        }
    }
}
