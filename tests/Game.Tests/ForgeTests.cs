/*
 * Covers the legend forge. It tests the scrolling list of entries, buying hammer items with cash,
 * one weapon's detail popup and its lock lines, and buying a weapon against the server process.
 * The const Save has enough rebirth points, stones and cash to buy, while NothingOwned has none of
 * them. OpenForge and OpenEntry chain a fresh sign-in with the taps that open each popup.
 * Assertions read popup labels, the text returned by Harness.Run("show"), and DataManager for
 * currencies, inventory and LegendLab experience.
 */
using System;
using System.Globalization;
using System.Linq;
using HDModel.Util;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The legend forge list, its hammer items, a weapon's detail and buying it.
    /// </summary>
    [Collection("Game")]
    public class ForgeTests
    {
        // 100,000 rebirth points, 100 stones of each attribute, 500 cash, one Ember Sword (weapon 1) at +5.
        private const string Save = "{\"mTutorialCompleteFlag\":true,\"sCash\":500,\"sRebirthPoint64\":100000,"
            + "\"sAttributeStone\":[100,100,100,100],\"mInventoryList\":[{\"mWeaponIndex\":1,\"mGrade\":3,\"mReinforceLevel\":5}]}";

        /// <summary>
        /// Has no currencies and no weapons, so buys fall short and lock lines show their 0 counts.
        /// </summary>
        private const string NothingOwned = "{\"mTutorialCompleteFlag\":true}";

        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>
        /// save defaults to the const Save, and the wait lets the list open before Harness.Popup
        /// reads it.
        /// </summary>
        private static LegendForgePopup OpenForge(ServerProcess server, string save = Save)
        {
            Harness.Start(server, save);
            Harness.EnterGame();
            Harness.Run("tap GameManager ClickLegendForge", "wait 0.5");
            return Harness.Popup<LegendForgePopup>();
        }

        private static LegendForgeItemPopup OpenEntry(int entry, string save = Save)
        {
            OpenForge(Harness.Server(), save);
            // Objects are named from 1 and entries from 0, so entry 2 taps LegendForgeObject3.
            Harness.Run("tap LegendForgePopup SelectItem LegendForgeObject" + (entry + 1), "wait 0.5");
            return Harness.Popup<LegendForgeItemPopup>();
        }

        /// <summary>The entry number the first of each row's four shows.</summary>
        private static string Rows(LegendForgePopup popup)
        {
            // Takes each row's first cell and the first word of its label, then drops three
            // characters: "No.29 ..." gives "29".
            return string.Join(",", popup.vLegendItemCell.Select(c => c.vLegendForgeObject[0].GetComponent<HDLabel>().text.Split(' ')[0].Substring(3)));
        }

        private static void DragTo(LegendForgePopup popup, float y)
        {
            // The drag is relative: dy is the distance from the grid's current y to the target, so
            // DragTo(popup, 0f) scrolls back to the start.
            float dy = y - popup.LegendForgeTrans.localPosition.y;
            Harness.Run("drag LegendForgeTrans " + dy.ToString(CultureInfo.InvariantCulture), "wait 0.1");
        }

        [Fact]
        public void ListShowsSevenRowsOfFourRecyclesOnDragAndFollowsCurrencies()
        {
            LegendForgePopup popup = OpenForge(Harness.Server());
            float h = popup.LegendForgeGrid.cellHeight;
            // Seven rows of four show entries 1 to 28 at first.
            Assert.Equal("1,5,9,13,17,21,25", Rows(popup));
            Assert.Contains("LegendForgeObject28: No.28 ", Harness.Run("show"));
            Assert.Equal("100,000", popup.GoldLabel.text);

            // Past row 2 by half a row: the top row moves seven rows down with entries 29 to 32.
            float top = popup.vLegendItemCell[0].CellTrans.localPosition.y;
            // At 2.5 rows down, the row holding entries 1 to 4 has scrolled off and is reused for
            // entries 29 to 32.
            DragTo(popup, 2.5f * h);
            Assert.Equal("29,5,9,13,17,21,25", Rows(popup));
            Assert.Equal(top - 7f * h, popup.vLegendItemCell[0].CellTrans.localPosition.y, 2);

            // 41 entries give (41 - 1) / 4 - 4 = 6 as the last row counter: the last row holds
            // entry 41 and three empty slots, and entry 41 opens.
            DragTo(popup, 100f * h);
            Assert.Equal("29,33,37,41,17,21,25", Rows(popup));
            string screen = Harness.Run("show");
            Assert.Contains("LegendForgeObject41: No.41 ", screen);
            // An empty cell prints with object number 0 and no text, so counting that exact line
            // counts empty slots.
            Assert.Equal(3, screen.Split("LegendForgeObject0: \n").Length - 1);
            Harness.Run("tap LegendForgePopup SelectItem LegendForgeObject41", "wait 0.5");
            // LegendForgeObject41 maps to mObjectIndex 40, the same off-by-one as in OpenEntry.
            Assert.Equal(40, Harness.Popup<LegendForgeItemPopup>().mLegendForgeObject.mObjectIndex);
            Harness.Run("tap LegendForgeItemPopup ClosePopup");
            DragTo(popup, 0f);
            Assert.Equal("1,5,9,13,17,21,25", Rows(popup));
            Assert.Equal(top, popup.vLegendItemCell[0].CellTrans.localPosition.y, 2);

            // The labels must follow new values within 0.1 seconds without reopening. GoldLabel
            // shows sRebirthPoint64, and both labels use thousands separators.
            DM.sCash.Value = 1234;
            DM.sRebirthPoint64.Value = 5;
            Harness.Run("wait 0.1");
            Assert.Equal("1,234", popup.CashLabel.text);
            Assert.Equal("5", popup.GoldLabel.text);
        }

        [Fact]
        public void HammerItemBuysWithCashElseOffersTheShop()
        {
            OpenForge(Harness.Server());
            // LegendLab experience is read before the buy, since a hammer purchase adds 100 to it.
            long lab = DM.vBuildingExpList[(int)HDDefine.BuildingType.LegendLab];
            string screen = Harness.Run("tap LegendForgePopup ClickBuyReinforceItem6", "wait 0.5", "show");
            Assert.Contains("CommentLabel: Buy Hammer 6 for 300 Magic Stones?", screen);
            screen = Harness.Run("tap YesButton", "wait 0.5", "show");
            Assert.Contains("ToastLabel: Purchase complete.", screen);
            // 500 cash less 300 leaves 200, which cannot pay for a second hammer.
            Assert.Equal(200, DM.sCash.Value);
            Assert.Equal(1, DM.sReinforceHammer6.Value);
            Assert.Equal(lab + 100, DM.vBuildingExpList[(int)HDDefine.BuildingType.LegendLab]);

            screen = Harness.Run("tap LegendForgePopup ClickBuyReinforceItem6", "wait 0.5", "tap YesButton", "wait 0.5", "show");
            Assert.Contains("TitleLabel: Not Enough Magic Stones", screen);
            Assert.Equal(200, DM.sCash.Value);
            // On the shortage popup, YesButton leads to the shop.
            Harness.Run("tap YesButton", "wait 0.5");
            Assert.NotNull(Harness.Popup<ShopPopup>());
        }

        [Fact]
        public void WeaponDetailShowsStatsAndCosts()
        {
            // Entry 3: Gale Sword, Emperor, Wind, attack 2100~3150, speed 0.8~1.2.
            LegendForgeItemPopup popup = OpenEntry(2);
            Assert.Equal("Gale Sword", popup.mNameLabel.text);
            Assert.Equal(HDUtil.hexToColor("d41011"), popup.mNameLabel.color);
            Assert.Equal("Lv.1/50", popup.mLevelLabel.text);
            // 2,625 is the midpoint of 2100~3150, and the speed midpoint here is 1.0.
            Assert.Equal("2,625", popup.mDPSValueLabel.text);
            Assert.Equal("2100~3150", popup.mAttackValueLabel.text);
            Assert.Equal("0.8~1.2", popup.mAttackSpeedValueLabel.text);
            Assert.Equal("9%", popup.mCriticalPercentValueLabel.text);
            Assert.Equal("+170%", popup.mCriticalValueLabel.text);
            // These are the buy costs, 2,000 rebirth points and 20 stones of index 2; the buy test
            // sees that index drop from 100 to 80.
            Assert.Equal("2,000", popup.mSPointLabel.text);
            Assert.Equal("20", popup.mAttributeStoneLabel.text);
            Assert.Equal("ui_attributestone3", popup.mAttributeStoneSprite.spriteName);
        }

        [Theory]
        // Entry 1 has no conditions and is never locked, even with nothing owned.
        [InlineData(0, NothingOwned, "")]
        // Entry 2: own one Ember Sword (held) -> unlocked.
        [InlineData(1, Save, "")]
        // Entry 2 with nothing owned: one line, centred in label 2.
        [InlineData(1, NothingOwned, "||R:Own No.1 Ember Sword: 0/1||")]
        // Entry 3: two lines in labels 1 and 3; the reinforce condition (+5 held) is met.
        [InlineData(2, Save, "|R:Own No.2 Tide Sword: 0/1||W:Reinforce No.1 Ember Sword to +5 (now +5)|")]
        // Entry 4: three lines in labels 0, 2 and 4.
        [InlineData(3, Save, "R:Own No.3 Gale Sword: 0/1||R:Reinforce No.2 Tide Sword to +5 (now +0)||R:Own No.1 Ember Sword: 1/2")]
        public void LockLinesFollowConditionCheckAndCount(int entry, string save, string lines)
        {
            LegendForgeItemPopup popup = OpenEntry(entry, save);
            // The lock object is shown exactly when a line is expected.
            Assert.Equal(lines != string.Empty, popup.mBuyLockObject.activeSelf);
            if (lines != string.Empty)
            {
                // Colour tags become short markers, R: for red and W: for white, and closing tags
                // are dropped. Each case then reads as one string across the five labels.
                string shown = string.Join("|", popup.mBuyLockLabel.Select(l => l.text.Replace("[ff4532]", "R:").Replace("[FFFFFF]", "W:").Replace("[-]", "")));
                Assert.Equal(lines, shown);
            }
        }

        [Fact]
        public void BuyingTakesCostsAddsTheWeaponAndReportsAboveLegendary()
        {
            ServerProcess server = Harness.Server();
            // Entry 1 has no conditions; buying it next to the Ember Sword from the save makes two
            // weapons.
            OpenEntry(0);
            // The log length before the buys marks where this test's server output begins.
            int before = server.Log.Length;
            Harness.Run("tap LegendForgeItemPopup ClickBuyButton", "wait 0.5");
            Assert.Equal(2, DM.mInventoryList.Count);

            // LegendForgeObject3 is entry 3, the Gale Sword.
            Harness.Run("tap LegendForgeItemPopup ClosePopup", "tap CombinationResultPopup ClosePopup", "tap LegendForgePopup SelectItem LegendForgeObject3", "wait 0.5");
            long lab = DM.vBuildingExpList[(int)HDDefine.BuildingType.LegendLab];
            string screen = Harness.Run("tap LegendForgeItemPopup ClickBuyButton", "wait 0.5", "show");
            Assert.Contains("NameLabel: Gale Sword", screen);
            Assert.Contains("GradeLabel: Emperor *****", screen);
            Assert.Equal(3, Harness.Popup<CombinationResultPopup>().mLegendIndex);
            // Both buys are paid: 1,000 for entry 1 and 2,000 for entry 3. Stones drop by 10 at
            // index 0 and by 20 at index 2.
            Assert.Equal(100000 - 1000 - 2000, DM.sRebirthPoint64.Value);
            Assert.Equal(new[] { 90, 100, 80, 100 }, DM.sAttributeStone);
            UniversalObject got = DM.mInventoryList.Last();
            Assert.Equal(3, got.mWeaponIndex);
            Assert.Equal(HDDefine.Grade.Star5, got.mGrade);
            // The two buys add 50 and 200 to LegendLab experience.
            Assert.Equal(lab + 50 + 200, DM.vBuildingExpList[(int)HDDefine.BuildingType.LegendLab]);

            // Only the Emperor weapon is reported to the item hook; both are announced in chat.
            string log = LogSince(server, before, "`[ItemIndex]` : 3");
            // Split gives n + 1 pieces for n occurrences, so each count subtracts one.
            Assert.Equal(1, log.Split("YOUR_GAMBLE_WEBHOOK_PATH").Length - 1);
            Assert.Equal(2, log.Split("behavior=LegendBuy").Length - 1);
            Assert.Contains("\\\"index\\\":1", log);
            Assert.Contains("\\\"index\\\":3", log);
        }

        /// <summary>What the stand-in printed since <paramref name="before"/>, once it holds
        /// <paramref name="text"/> (its output reaches the test a little later).</summary>
        private static string LogSince(ServerProcess server, int before, string text)
        {
            // Re-reads the log from the mark up to 50 more times until the text appears. The final
            // Assert.Contains then fails with the log shown if it never does.
            string log = server.Log.Substring(before);
            for (int i = 0; i < 50 && !log.Contains(text); i++)
            {
                log = server.Log.Substring(before);
            }
            Assert.Contains(text, log);
            return log;
        }

        [Theory]
        [InlineData("{\"mTutorialCompleteFlag\":true,\"sRebirthPoint64\":1999,\"sAttributeStone\":[100,100,100,100]}", "Not enough rebirth points.")]
        [InlineData("{\"mTutorialCompleteFlag\":true,\"sRebirthPoint64\":100000,\"sAttributeStone\":[100,100,19,100]}", "Not enough attribute stones.")]
        public void BuyingWithTooLittleShowsTheLackToast(string save, string toast)
        {
            // Entry 3 costs 2,000 points and 20 stones of index 2, and each save falls one short
            // of one of them, 1,999 or 19.
            OpenEntry(2, save);
            string screen = Harness.Run("tap LegendForgeItemPopup ClickBuyButton", "wait 0.5", "show");
            Assert.Contains("ToastLabel: " + toast, screen);
            // These saves start with an empty inventory, and nothing is added.
            Assert.Empty(DM.mInventoryList);
        }

        [Theory]
        [InlineData("-10", "TitleLabel: Account Blocked")]
        [InlineData("-1", "TitleLabel: Network Error")]
        [InlineData("-2", "TitleLabel: Unusual Activity")]
        [InlineData("-4", "Your sign-in could not be verified.")]
        [InlineData(null, "The network connection failed.")]
        public void BuyingAnswerOtherThanSuccessShowsItsPopup(string result, string shown)
        {
            // --action-result makes the server answer the buy with that code. A null result uses a
            // normal server and later points the game at an unused port.
            OpenForge(result != null ? Harness.Server("--action-result", result) : Harness.Server());
            Harness.Run("tap LegendForgePopup SelectItem LegendForgeObject1", "wait 0.5");
            if (result == null)
            {
                // The address changes only after the entry is open, so only the buy request meets
                // the failed connection.
                Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + Harness.FreePort());
            }
            string screen = Harness.Run("tap LegendForgeItemPopup ClickBuyButton", "wait 0.5", "show");
            Assert.Contains(shown, screen);
            // Whatever the failure, no weapon is added and no rebirth points are taken.
            Assert.Single(DM.mInventoryList);
            Assert.Equal(100000, DM.sRebirthPoint64.Value);
        }
    }
}
