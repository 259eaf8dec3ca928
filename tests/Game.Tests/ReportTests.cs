/*
 * Checks each Model.Slack push method against the server process from Harness. The constructor
 * starts the game and fills DataManager, HDAuth and HDAppCheck with fixed values. Posted marks the
 * server log, runs one push and returns only what was printed after the mark. AssertCommonLines
 * checks the block of fields every push carries. xUnit builds a new instance for each fact, so the
 * field and the constructor run again for every test.
 */
using System;
using Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each Model.Slack push reaches the servers' stand-in.
    /// </summary>
    [Collection("Game")]
    public class ReportTests
    {
        private readonly ServerProcess server = Harness.Server();

        /// <summary>Starts the game and gives DataManager known values.</summary>
        public ReportTests()
        {
            Harness.Start(server);
            DataManager dm = DataManager.instance;
            // 3725 seconds is checked as PlayTime 62:5, that is 62 minutes and 5 seconds.
            dm.sTotalPlayLongTime.Value = 3725;
            dm.sCash.Value = 11;
            dm.sUseTotalMagicStone.Value = 22;
            dm.sGetTotalMagicStone.Value = 33;
            dm.sBuyTotalMagicStone.Value = 44;
            dm.FreeMagicStoneICount = 1;
            dm.FreeMagicStoneVCount = 2;
            dm.FreeHammerVCount = 8;
            dm.GetADCash = 70;
            // UniqueID fills both the UUID and the CloudId lines.
            dm.UniqueID = "uuid-1";
            dm.mNickName = "Nick";
            dm.sAbusingCount.Value = 3;
            dm.mServerConfirmToken = "tok-1";
            dm.sActionCount.Value = 9;
            dm.mCountryCode = "KR";
            dm.ijCount.Value = 4;
            HDModel.HDAuth.Token = "auth-1";
            HDAppCheck.Init();
        }

        /// <summary>What the stand-in printed for the push.</summary>
        private string Posted(Func<WWW> push)
        {
            // The log length before the push marks the start of this push's output.
            int mark = server.Log.Length;
            WWW www = push();
            // Any request error fails the test here, before the log is read.
            Assert.Null(www.error);
            return server.Log.Substring(mark);
        }

        private static void AssertCommonLines(string log)
        {
            Assert.Contains("`[PlayTime]` : 62:5", log);
            Assert.Contains("`[AppVersion]` : 1.0.0", log);
            // 11, 22, 33 and 44 are the four magic stone values set in that order in the
            // constructor.
            Assert.Contains("`[Gem]` : `N` : 11, `U` : 22, `G` : 33, `B` : 44", log);
            // MS 1/2 pairs FreeMagicStoneICount with FreeMagicStoneVCount, and HM 0/8 has
            // FreeHammerVCount 8; counters left unset print 0.
            Assert.Contains("`[AD]` : `MS` : 1/2, `GB` : 0/0, `GD` : 0/0, `HM` : 0/8", log);
            Assert.Contains("`[Get AD Gem]` : 70", log);
            Assert.Contains("`[UUID]` : uuid-1", log);
            Assert.Contains("`[CloudId]` : uuid-1", log);
            Assert.Contains("`[Token]` : tok-1", log);
            Assert.Contains("`[ActionCount]` : 9", log);
            Assert.Contains("`[Country]` : KR", log);
            Assert.Contains("`[Code]` : " + HDAppCheck.GetCode(), log);
            // The code must also be 16 lowercase hex characters.
            Assert.Matches("[0-9a-f]{16}", HDAppCheck.GetCode());
            Assert.Contains("`[Log]` : " + NativeManager.Logger, log);
            // IJ is ijCount 4, and SP and PC are never set, so they print 0.
            Assert.Contains("`[Hack]` : `IJ` : 4, `SP` : 0, `PC` : 0", log);
            Assert.Contains("`[Auth]` : auth-1", log);
        }

        [Fact]
        public void PushPostsParamsAndReportToChannelHook()
        {
            Slack slack = new Slack();
            slack.addParam("Where", "shop");
            // The title contains quotes, which must arrive escaped in the JSON.
            string log = Posted(() => slack.Push(Slack.Channel.Log, "Report \"title\""));
            Assert.Contains("POST /services/YOUR_LOG_WEBHOOK_PATH", log);
            Assert.Contains("\"username\":\"stealer_vip Log\"", log);
            Assert.Contains("`[Where]` : shop", log);
            Assert.Contains("`[Stage]` : 0", log);
            Assert.Contains("`[NickName]` : Nick", log);
            Assert.Contains("`[AbusingCount]` : 3", log);
            Assert.Contains("\"title\":\"Report \\\"title\\\"\"", log);
            AssertCommonLines(log);
        }

        [Fact]
        public void PushVocPostsMultipartJsonAndData()
        {
            // The newline in the title must arrive escaped as \n, and the data part is the ten
            // UTF-8 bytes of "save-bytes".
            string log = Posted(() => new Slack().PushVoc(Slack.Channel.VOC, "Help\nme", System.Text.Encoding.UTF8.GetBytes("save-bytes")));
            Assert.Contains("POST /dev/voc/", log);
            Assert.Contains("body (multipart", log);
            Assert.Contains("json = {\"username\":\"stealer_vip VOC\"", log);
            Assert.Contains("\"title\":\"Help\\nme\"", log);
            Assert.Contains("`[Version]` : " + Common.Version, log);
            Assert.Contains("`[HDTime]` : ", log);
            // Unlike Push, the VOC report leaves out AbusingCount.
            Assert.DoesNotContain("AbusingCount", log);
            Assert.Contains("voc: json field present, data field 10 bytes", log);
            Assert.Contains("save-bytes", log);
            AssertCommonLines(log);
        }

        [Fact]
        public void PushAbusingPostsToAbuseHookWithUuidText()
        {
            string log = Posted(() => new Slack().PushAbusing(Slack.Channel.Abusing));
            Assert.Contains("POST /services/YOUR_ABUSING_WEBHOOK_PATH", log);
            Assert.Contains("\"username\":\"stealer_vip Abusing\"", log);
            Assert.Contains("`[AbusingCount]` : 3", log);
            // The body ends with an empty attachment followed by a text field set to the UniqueID.
            Assert.Contains("{}],\"text\":\"uuid-1\"}", log);
            AssertCommonLines(log);
        }

        [Fact]
        public void PushGetItemPostsTheDrawToGambleHook()
        {
            // The post is expected at the gamble hook even though Slack.Channel.Log is passed.
            string log = Posted(() => new Slack().PushGetItem(Slack.Channel.Log, "Drawer", "Legend", 12, "Ember Sword", 500));
            Assert.Contains("POST /services/YOUR_GAMBLE_WEBHOOK_PATH", log);
            Assert.Contains("\"username\":\"stealer_vip Gamble\"", log);
            Assert.Contains("`[NickName]` : Drawer", log);
            Assert.Contains("`[Type]` : Legend", log);
            Assert.Contains("`[ItemIndex]` : 12", log);
            Assert.Contains("`[ItemName]` : Ember Sword", log);
            AssertCommonLines(log);
        }

        [Fact]
        public void LogPushPostsLocaleAsTypeToAbuseHook()
        {
            // The locale string becomes both the username suffix and the Type field.
            string log = Posted(() => new Slack().LogPush("ko_KR"));
            Assert.Contains("POST /services/YOUR_ABUSING_WEBHOOK_PATH", log);
            Assert.Contains("\"username\":\"stealer_vip ko_KR\"", log);
            Assert.Contains("`[Type]` : ko_KR", log);
            Assert.Contains("`[HDTime]` : ", log);
            AssertCommonLines(log);
        }
    }
}
