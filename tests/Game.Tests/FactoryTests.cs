/*
 * Drives the free-factory board, the hammer factory and the offerwall through Harness. Each test
 * signs in with a JSON save built by Save and InSeconds, enters the game and opens a popup by
 * tapping. It then checks labels, DataManager counters and the console text that Printed captures.
 * The Collection attribute puts these classes in one xUnit collection, so they never run in
 * parallel against the shared DataManager.instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The free-factory board, its claims, the hammer factory, the offerwall and the ads.
    /// </summary>
    [Collection("Game")]
    public class FactoryTests
    {
        /// <summary>
        /// A property rather than a stored field, so each use reads DataManager.instance as it is
        /// at that moment, even after a test signs in again.
        /// </summary>
        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>A save file of a player past the tutorial, with these extra "key":value pairs.</summary>
        internal static string Save(string extra = null)
        {
            // Builds the JSON by hand: Save("\"sCash\":5") gives
            // {"mTutorialCompleteFlag":true,"sCash":5}, and a null extra adds no comma.
            return "{\"mTutorialCompleteFlag\":true" + (extra == null ? "" : "," + extra) + "}";
        }

        internal static string InSeconds(double seconds)
        {
            // Quoted, so it drops straight into the save as a JSON string. The "s" pattern has no
            // fraction or zone, so the value is local time cut to the second, and a negative
            // argument gives a time already past.
            return "\"" + DateTime.Now.AddSeconds(seconds).ToString("s", CultureInfo.InvariantCulture) + "\"";
        }

        /// <summary>Runs the commands with the console captured; returns what they and the stand-ins printed.</summary>
        internal static string Printed(params string[] commands)
        {
            // The real writer is kept so the finally block can put it back even when a command
            // throws; otherwise later tests would keep writing into this StringWriter.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // The StringWriter is read only after Harness.Run has returned, so its text holds
                // everything printed during the commands and follows Run's own result.
                return Harness.Run(commands) + printed;
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Signs in with <paramref name="save"/> and opens the board; <paramref name="ads"/> may switch the ad networks first.</summary>
        private static OfferwallPopup2 OpenBoard(string save, Action ads = null)
        {
            // The ads callback runs after Start and before EnterGame, so the AdsStandIn.Available
            // flags it sets are in place before the game is entered.
            Harness.Start(Harness.Server(), save);
            ads?.Invoke();
            Harness.EnterGame();
            // The half-second wait lets the popup open before Harness.Popup looks it up.
            Harness.Run("tap GameManager ClickOfferwall", "wait 0.5");
            return Harness.Popup<OfferwallPopup2>();
        }

        /// <summary>
        /// True when Player.Host.Find returns anything for the name; the tests use it to tell
        /// whether a slot shows its wait button or its possible button.
        /// </summary>
        private static bool Active(string name)
        {
            return Player.Host.Find(name) != null;
        }

        [Fact]
        public void BoardShowsEightSlotsCountdownsAndSpentDays()
        {
            // Sector 1 slot 0 has one of its five uses spent and a 30-second wait. The gold-ad
            // count of 0 makes sector 3's second slot read 0/5.
            OfferwallPopup2 board = OpenBoard(Save("\"sFreeMagicStoneFactoryTodayCount\":4,\"FreeMagicStoneFactoryWaitDate\":" + InSeconds(30)
                + ",\"sFreeGold2ADTodayCount\":0"));
            // The four sectors' label arrays are joined in order, two per sector, so index 5 is
            // sector 3's second slot.
            string[] counts = board.Sector1PossibleCountLabels.Concat(board.Sector2PossibleCountLabels).Concat(board.Sector3PossibleCountLabels)
                .Concat(board.Sector4PossibleCountLabels).Select(l => l.text).ToArray();
            Assert.Equal(new[] { "4/5", "5/5", "5/5", "5/5", "5/5", "0/5", "3/3", "3/3" }, counts);
            // The wait is 30 seconds minus the time since the save was built, so the pattern
            // accepts any 00:00 to 00:39.
            Assert.Matches("^00:[0-3][0-9]$", board.Sector1TimeLabels[0].text);
            Assert.True(Active("Sector1WaitButton0"));
            Assert.False(Active("Sector1PossibleButton0"));
            // A slot at 0 of 5 shows this text in place of a countdown.
            Assert.Equal("Come back tomorrow", board.Sector3TimeLabels[1].text);
            Assert.True(Active("Sector1PossibleButton1"));

            // The countdown must move within five seconds. After 35 seconds in all the 30-second
            // wait is over, and the possible button replaces the wait button.
            string before = board.Sector1TimeLabels[0].text;
            Harness.Run("wait 5");
            Assert.NotEqual(before, board.Sector1TimeLabels[0].text);
            Harness.Run("wait 30");
            Assert.True(Active("Sector1PossibleButton0"));
            Assert.False(Active("Sector1WaitButton0"));
        }

        [Fact]
        public void LeftClaimsGrantSaveRefreshTheBoardAndShowAnInterstitial()
        {
            // Three hammer charges are already done, so the one sector 4 claim later fills the
            // gauge.
            OfferwallPopup2 board = OpenBoard(Save("\"sFreeHammerADFinishCount\":3"));
            // The three-second wait covers the interstitial and lets the result popup appear.
            string printed = Printed("tap OfferwallPopup2 ClickSector1Left", "wait 3");
            Assert.Contains("interstitial shown", printed);
            Assert.Equal(Common.FreeMagicRewardValue[0], DM.sCash.Value);
            // The reward must already be in the save file on disk when the claim finishes.
            Assert.Contains("\"sCash\":" + Common.FreeMagicRewardValue[0], File.ReadAllText(DataManager.SaveFilePath));
            Assert.Equal("5", Harness.Popup<FreeFactoryResultPopup>().CountLabel.text);
            Harness.Run("tap FreeFactoryResultPopup ClickGetItem", "wait 0.5");
            Assert.Equal("4/5", board.Sector1PossibleCountLabels[0].text);
            // After the claim the slot restarts a wait that reads just under ten minutes, 09:50 to
            // 09:59.
            Assert.Matches("^09:5[0-9]$", board.Sector1TimeLabels[0].text);

            Harness.Run("tap OfferwallPopup2 ClickSector2Left", "wait 3", "tap FreeFactoryResultPopup ClickGetItem");
            // The gamble tickets are an array, so any positive total counts as granted.
            Assert.True(DM.sGambleTicket.Sum() > 0);
            Harness.Run("tap OfferwallPopup2 ClickSector3Left", "wait 3", "tap FreeFactoryResultPopup ClickGetItem");
            Assert.Equal(Common.FreeGoldADRewardValue, DM.sGold.Value);
            // A claim before the slot's wait ends grants nothing.
            Harness.Run("tap OfferwallPopup2 ClickSector3Left", "wait 3", "tap FreeFactoryResultPopup ClickGetItem");
            Assert.Equal(Common.FreeGoldADRewardValue, DM.sGold.Value);

            // The fourth charge of the hammer gauge grants a tier 3-5 hammer.
            Harness.Run("tap OfferwallPopup2 ClickSector4Left", "wait 3");
            // Completing the gauge sets the charge count from 3 back to 0 and takes the day's
            // hammer uses from three to two.
            Assert.Equal(0, DM.sFreeHammerADFinishCount.Value);
            Assert.Equal(2, DM.sFreeHammerADTodayCount.Value);
            Assert.Equal(1, DM.sReinforceHammer3.Value + DM.sReinforceHammer4.Value + DM.sReinforceHammer5.Value);
            Assert.Equal(4, DM.FreeMagicStoneICount + DM.FreeGambleICount + DM.FreeGoldICount + DM.FreeHammerICount);
        }

        [Fact]
        public void RightClaimPaysAfterTheVideoAndRefusesAResultWithinFiveSeconds()
        {
            OfferwallPopup2 board = OpenBoard(Save());
            Harness.Run("tap OfferwallPopup2 ClickSector1Right");
            // The right claim asks first, and only YesButton starts the video.
            Assert.Equal("Watch a Video", Harness.Popup<SelectPopup>().TitleLabel.text);
            // Waiting 6.5 seconds lets the result arrive later than the five-second minimum named
            // in the test.
            Harness.Run("tap YesButton", "wait 6.5");
            Assert.Equal(10, DM.sCash.Value);
            // GetADCash records the magic stones earned from videos apart from sCash.
            Assert.Equal(10, DM.GetADCash);
            // Index 1 is sector 1's right slot, now at four of five.
            Assert.Equal("4/5", board.Sector1PossibleCountLabels[1].text);
            Assert.Contains("You received 10 Magic Stones.", Player.Host.Show());

            // A result that comes less than five seconds after the start pays nothing.
            Harness.Run("tap OfferwallPopup2 ClickSector3Right", "tap YesButton", "wait 3");
            // mAdPlayTime is moved to now, three seconds into the video, so the result lands less
            // than five seconds after the recorded start and is refused.
            DM.mAdPlayTime = UnityEngine.Time.realtimeSinceStartup;
            Harness.Run("wait 4");
            Assert.Equal(0, DM.sGold.Value);
            // The count stays at 5, so a refused result does not use up a try.
            Assert.Equal(5, DM.sFreeGold2ADTodayCount.Value);
            Assert.Equal(TextOf("GetFailedMagicPowderText"), Harness.Popup<TextPopup>().CommentLabel.text);
        }

        private static string TextOf(string key)
        {
            // The text is read from TextManager, so the assertion holds whatever language is
            // loaded.
            return HDTextLanguage.TextManager.instance.GetText(key);
        }

        [Fact]
        public void AdRotationTriesTheNextNetworkAndFailsWhenNoneHasAnAd()
        {
            // With the Facebook flag off, the printed output must show the Admob video instead,
            // and the claim still pays 10.
            OpenBoard(Save(), () => AdsStandIn.Available.Facebook = false);
            string printed = Printed("tap OfferwallPopup2 ClickSector1Right", "tap YesButton", "wait 8");
            Assert.Contains("Admob rewarded video shown", printed);
            Assert.Equal(10, DM.sCash.Value);

            // The second OpenBoard signs in again with a fresh save. With all three flags off no
            // video plays, the try stays unspent and the failure text appears.
            OpenBoard(Save(), () => AdsStandIn.Available.Facebook = AdsStandIn.Available.Admob = AdsStandIn.Available.Unity = false);
            Harness.Run("tap OfferwallPopup2 ClickSector2Right", "tap YesButton", "wait 8");
            Assert.Equal(5, DM.sFreeGamble2FactoryTodayCount.Value);
            Assert.Equal(TextOf("GetFailedMagicPowderText"), Harness.Popup<TextPopup>().CommentLabel.text);
        }

        [Fact]
        public void HammerFactoryChargesToFiveThenGetGrantsAHammerAndRestartsTheWait()
        {
            // Four of five charges are done, so the gauge starts at 80%, that is 4 x 20%.
            Harness.Start(Harness.Server(), Save("\"sFreeHammerADFinishCount\":4"));
            Harness.EnterGame();
            Harness.Run("tap GameManager ClickFreeHammerFactory", "wait 0.5");
            FreeHammerFactoryPopup popup = Harness.Popup<FreeHammerFactoryPopup>();
            Assert.Equal("Ready to charge", popup.RemainTimeLabel.text);
            Assert.Equal("80%", popup.ChargePercentLabel.text);

            // While the gauge is below full, ClickGetItem charges it; at 100% the same tap grants
            // the hammer.
            Harness.Run("tap FreeHammerFactoryPopup ClickGetItem");
            Assert.Equal("100%", popup.ChargePercentLabel.text);
            Assert.True(popup.GetButtonObject.activeSelf);
            Assert.False(popup.ChargButtonObject.activeSelf);
            Assert.Matches("^09:5[0-9]$", popup.RemainTimeLabel.text);

            Harness.Run("tap FreeHammerFactoryPopup ClickGetItem");
            Assert.Equal(1, DM.sReinforceHammer3.Value + DM.sReinforceHammer4.Value + DM.sReinforceHammer5.Value);
            Assert.Equal(0, DM.sFreeHammerADFinishCount.Value);
            Assert.Equal(2, DM.sFreeHammerADTodayCount.Value);
            Assert.Equal("0%", popup.ChargePercentLabel.text);

            // A charge before the wait ends does nothing; a spent day counts down to midnight.
            Harness.Run("tap FreeHammerFactoryPopup ClickGetItem");
            Assert.Equal(0, DM.sFreeHammerADFinishCount.Value);
            // With the popup open, the countdown ends on the ready label.
            Harness.Run("wait " + Common.FreeHammerADRemainTime, "wait 0.5");
            Assert.Equal("Ready to charge", popup.RemainTimeLabel.text);
            // Setting the day's count to zero and calling Setting directly redraws the popup as a
            // spent day, whose label counts down to the next midnight by HDTime.
            DM.sFreeHammerADTodayCount.Value = 0;
            popup.Setting();
            TimeSpan left = DateTime.Today.AddDays(1) - HDTime.Time;
            // Only the hours field is compared, since the minutes and seconds keep moving between
            // Setting and this line.
            Assert.StartsWith(left.Hours.ToString("00") + ":", popup.RemainTimeLabel.text);
        }

        [Fact]
        public void OfferwallIsShownAndItsClaimPaysTheCreditedCash()
        {
            // The server is taken before OpenBoard so its Url, Log and WaitFor can be used below.
            ServerProcess server = Harness.Server();
            OpenBoard(Save());
            using (HttpClient http = new HttpClient())
            {
                // Credits 50 to this player's UniqueID on the server before the offerwall opens,
                // so dismissing it pays that amount.
                http.GetStringAsync(server.Url + "/prod/offerwall/credit?uuid=" + DM.UniqueID + "&amount=50").Wait();
            }
            string printed = Printed("tap OfferwallPopup2 ClickOfferwall", "wait 4");
            Assert.Contains("Offerwall shown", printed);
            Assert.Contains("Offerwall dismissed", printed);
            Assert.Equal(50, DM.sCash.Value);
            Assert.Equal("You received 50 Magic Stones from the offerwall.", Harness.Popup<TextPopup>().CommentLabel.text);
            // WaitFor must see this exact JSON with app, os, AppVersion and uuid; on failure
            // server.Log is the message.
            Assert.True(server.WaitFor("{\"app\":\"stealer_vip\",\"os\":\"and\",\"AppVersion\":\"" + UnityEngine.Application.version + "\",\"uuid\":\"" + DM.UniqueID + "\"}"), server.Log);
        }
    }
}
