/*
 * Drives the Title scene through a local server process whose log records every request, covering
 * registration, sign-in, each sign-in result code, retries after lost connections, the abuse and
 * block flows and entering the game. Tests point the game at a server with the WWW_SERVER
 * environment variable, or force a sign result with SignResult. Since slices the server log from a
 * mark taken before an action, so each check sees only the requests that action caused. Printed
 * captures console output, where the game writes OpenURL. Environment variables are process-wide,
 * so tests that set them reset them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Title scene's sign-in, its error paths, the back key and entering the game.
    /// </summary>
    [Collection("Game")]
    public class TitleTests
    {
        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>
        /// mark is the log length taken before the action; e.g. a mark of 120 returns everything
        /// the server logged from character 120 on.
        /// </summary>
        private static string Since(ServerProcess server, int mark)
        {
            return server.Log.Substring(mark);
        }

        /// <summary>What the game printed to standard output (e.g. OpenURL) while the commands ran.</summary>
        private static string Printed(params string[] commands)
        {
            // Console.Out is process-wide, so the original writer is kept and restored in finally;
            // otherwise a failing command would leave later output captured here.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Harness.Run(commands);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static ServerProcess SignResult(int result)
        {
            // The server answers every sign-in with this result code, which drives the Title scene
            // down that result's popup path.
            return Harness.Server("--sign-result", result.ToString());
        }

        [Fact]
        public void NewPlayerRegistersAndSignsInThenSecondStartUsesSavedIds()
        {
            ServerProcess server = Harness.Server();
            int mark = server.Log.Length;
            // An empty auth token makes the game fetch one, so the NotEmpty check below shows the
            // auth request happened.
            HDModel.HDAuth.Token = string.Empty;
            string data = Harness.Start(server);
            string screen = Harness.Run("wait 3", "show");

            Assert.Contains("[TitleButton]", screen);
            Assert.Contains("LoadingLabel", screen);
            string uuid = DM.UniqueID;
            // Read before the second start, because the second sign-in must send these exact
            // values back.
            string token = DM.mServerConfirmToken;
            Assert.Matches("^[0-9a-f]{32}$", uuid);
            Assert.StartsWith("Knight", DM.mNickName);
            Assert.Equal(1, DM.sActionCount.Value);
            Assert.NotEmpty(HDModel.HDAuth.Token);
            Assert.InRange((HDTime.Time - DateTime.Now).TotalMinutes, -1, 1);
            string log = Since(server, mark);
            Assert.Contains("POST /v1/users/regist", log);
            // A fresh player signs in with action_count 0 and an empty token, and the server
            // replies with count 1 and a new token.
            Assert.Contains("GET /v1/sign/?uuid=" + uuid + "&action_count=0&token=&appversion=1.0.0&os=and", log);
            Assert.Contains("&ij=0&sp=0&purchase_count=0", log);
            // The server log shows what it answered; the game keeps this token as
            // mServerConfirmToken.
            Assert.Contains("action_count = 1\n    token = " + token, log);
            Assert.Contains("GET /v1/auth/token?uuid=" + uuid, log);
            string save = File.ReadAllText(Path.Combine(data, "SaveData.json"));
            Assert.Contains("\"mServerConfirmToken\":\"" + token + "\"", save);

            mark = server.Log.Length;
            // Starting again with the save just written means the ids come from the save, so no
            // registration is needed and the count moves from 1 to 2.
            Harness.Start(server, save);
            Harness.Run("wait 3");
            Assert.Contains("sign/?uuid=" + uuid + "&action_count=1&token=" + token + "&", Since(server, mark));
            Assert.Equal(uuid, DM.UniqueID);
            Assert.Equal(2, DM.sActionCount.Value);
        }

        [Fact]
        public void WithoutServerOneErrorPopupWaitsAndYesRetriesRegistration()
        {
            // No server at all, so registration fails and the error popup must appear without the
            // TitleButton.
            Harness.Start(null);
            string screen = Harness.Run("wait 3", "show");
            Assert.Contains("TitleLabel: Network Error", screen);
            Assert.DoesNotContain("[TitleButton]", screen);
            // Exactly one popup, so repeated failures while waiting do not stack popups.
            Assert.Single(Engine.Objects, go => go.name == "SelectPopup(Clone)");

            // The server comes up; yes retries from the registration.
            Environment.SetEnvironmentVariable("WWW_SERVER", Harness.Server().Url);
            screen = Harness.Run("tap YesButton", "wait 3", "show");
            Assert.DoesNotContain("Network Error", screen);
            Assert.Contains("[TitleButton]", screen);
            Assert.NotEmpty(DM.UniqueID);
        }

        [Fact]
        public void SignInWithoutConnectionWaitsOnPopupAndYesRetriesSignInOnly()
        {
            ServerProcess server = Harness.Server();
            Harness.Start(server);
            // Runs at most 600 frames until registration has set a UniqueID, so the connection
            // drops after registering but before sign-in.
            for (int i = 0; i < 600 && DM.UniqueID.Length == 0; i++)
            {
                Engine.Frame();
            }
            // Registered; the connection drops before sign-in goes out.
            Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + Harness.FreePort());
            Assert.Contains("TitleLabel: Network Error", Harness.Run("wait 1", "show"));

            Environment.SetEnvironmentVariable("WWW_SERVER", server.Url);
            int mark = server.Log.Length;
            Assert.Contains("[TitleButton]", Harness.Run("tap YesButton", "wait 2", "show"));
            string log = Since(server, mark);
            Assert.Contains("GET /v1/sign/", log);
            // Yes retries only the sign-in step; the registration already done is not sent again.
            Assert.DoesNotContain("users/regist", log);
        }

        [Theory]
        [InlineData(-4, "Your sign-in could not be verified", true)]
        [InlineData(-5, "under maintenance", false)]
        [InlineData(-6, "A new version", false)]
        [InlineData(-7, "A new version", true)]
        [InlineData(-1, "Could not connect", false)]
        public void SignResultShowsItsPopupAndEntryOrNot(int result, string comment, bool entry)
        {
            Harness.Start(SignResult(result));
            string screen = Harness.Run("wait 3", "show");
            Assert.Contains(comment, screen);
            // Entry means the TitleButton is shown; -4 and -7 let the player in, while -5, -6 and
            // -1 keep them on the popup.
            Assert.Equal(entry, screen.Contains("[TitleButton]"));
            // -7 lets the player in as result 0 does: the action count goes up.
            Assert.Equal(result == -7 ? 1 : 0, DM.sActionCount.Value);
        }

        [Theory]
        [InlineData(-6, "US", "OpenURL: market://details?id=com.example.stealerpremium")]
        [InlineData(-5, "KR", "OpenURL: http://community.example/swordknights/")]
        [InlineData(-5, "US", "")]
        public void UpdateAndMaintenanceYesOpenTheirPageAndClose(int result, string country, string opened)
        {
            // Maintenance uses the device country: KR opens the community page and US opens
            // nothing.
            Environment.SetEnvironmentVariable("DEVICE_COUNTRY", country);
            try
            {
                Harness.Start(SignResult(result));
                Harness.Run("wait 3");
                string printed = Printed("tap YesButton", "wait 0.5");
                // With an empty expected URL Contains always passes, so the next line checks that
                // OpenURL was not printed at all.
                Assert.Contains(opened, printed);
                Assert.Equal(opened.Length > 0, printed.Contains("OpenURL"));
                Assert.Null(Harness.Popup<SelectPopup>());
            }
            finally
            {
                // Cleared in finally so a failed assert does not leak the country into later
                // tests.
                Environment.SetEnvironmentVariable("DEVICE_COUNTRY", null);
            }
        }

        [Fact]
        public void BlockedPlayerSendsVocWithSaveData()
        {
            ServerProcess server = SignResult(-10);
            int mark = server.Log.Length;
            Harness.Start(server);
            Assert.Contains("Account Blocked", Harness.Run("wait 3", "show"));
            // -10 marks the player as abusing, and the popup leads to the message form instead of
            // the game.
            Assert.True(DM.IsAbusingUser);

            Harness.Run("tap YesButton", "wait 0.5", "type MessageInput my \"sword\" is gone");
            string screen = Harness.Run("tap SendButton", "show");
            Assert.Contains("ToastLabel: Your message has been sent.", screen);
            Assert.Null(Harness.Popup<VocPopup>());
            Assert.DoesNotContain("[TitleButton]", screen);
            string log = Since(server, mark);
            Assert.Contains("POST /dev/voc/", log);
            // The typed quotes arrive JSON-escaped inside the title field, and the same post
            // carries the save data with the player's UniqueID.
            Assert.Contains("\"title\":\"my \\\"sword\\\" is gone\"", log);
            Assert.Contains("\"UniqueID\":\"" + DM.UniqueID + "\"", log);
        }

        [Fact]
        public void AbusePopupPostsReportAndTakesServerActionCount()
        {
            ServerProcess server = SignResult(-2);
            string data = Harness.Start(server, "{\"sActionCount\":5}");
            Harness.Run("wait 3");
            // The save the game just wrote is edited to claim 9 actions before the next start.
            string save = File.ReadAllText(Path.Combine(data, "SaveData.json")).Replace("\"sActionCount\":5", "\"sActionCount\":9");

            // The server knows 5 now; a start claiming 9 is set back to 5.
            int mark = server.Log.Length;
            Harness.Start(server, save);
            string screen = Harness.Run("wait 3", "show");
            Assert.Contains("Unusual activity", screen);
            Assert.Contains("[TitleButton]", screen);
            Assert.Equal(5, DM.sActionCount.Value);
            // Both starts got -2, and after the second the abusing count reads 2 while the action
            // count is taken from the server.
            Assert.Equal(2, DM.sAbusingCount.Value);
            // The abuse report is posted to the server with the count in its text.
            Assert.Contains("POST /services/YOUR_ABUSING_WEBHOOK_PATH", Since(server, mark));
            Assert.Contains("`[AbusingCount]` : 2", Since(server, mark));
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void BackKeyClosesTopPopupOnlyOnceTutorialIsDone(bool tutorialDone, bool stillOpen)
        {
            // -4 leaves a TextPopup open over the title, and the save decides whether the tutorial
            // is done.
            Harness.Start(SignResult(-4), "{\"mTutorialCompleteFlag\":" + (tutorialDone ? "true" : "false") + "}");
            Harness.Run("wait 3");
            Assert.NotNull(Harness.Popup<TextPopup>());
            Harness.Run("back", "wait 0.5");
            Assert.Equal(stillOpen, Harness.Popup<TextPopup>() != null);
        }

        [Fact]
        public void TitleButtonEntersGameScene()
        {
            Harness.Start(Harness.Server());
            Harness.EnterGame();
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameManager>());
            // Entering the game replaces the Title scene, so its TitleScript is gone once
            // GameManager exists.
            Assert.Null(UnityEngine.Object.FindObjectOfType<TitleScript>());
        }
    }
}
