/*
 * Builds plain-text reports about the current player and posts them either as JSON to chat
 * webhooks or, in PushVoc, as a multipart form to a separate endpoint. A caller creates a Slack
 * object, may add key/value pairs with addParam, and then calls one push method. Every push method
 * writes those pairs first. It then reads counters, identifiers and tokens from
 * DataManager.instance and other static sources at that moment. The report text, and the title
 * where there is one, go through Escape before being placed in hand-built JSON. Each method
 * returns the WWW it created, and the caller waits on it for the response.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Model
{
    public class Slack
    {
        #region ENUM
        /// <summary>
        /// Each member's ToString name is appended to the username and fallback labels, so renaming
        /// a member changes the label shown on posted messages. Push also switches on this value to
        /// pick its webhook.
        /// </summary>
        public enum Channel
        {
            VOC, Log, Abusing, Server,
        }
        #endregion

        /// <summary>
        /// Webhook targets. Push maps VOC, Log and Server to their own field by switch. PushAbusing
        /// and LogPush both post to ABUSINGUrl whatever argument they get.
        /// </summary>
        private readonly string VOCUrl = "https://hooks.slack.com/services/YOUR_VOC_WEBHOOK_PATH";
        private readonly string LOGUrl = "https://hooks.slack.com/services/YOUR_LOG_WEBHOOK_PATH";
        private readonly string ABUSINGUrl = "https://hooks.slack.com/services/YOUR_ABUSING_WEBHOOK_PATH";

        private readonly string serverURL = "https://hooks.slack.com/services/YOUR_SERVER_WEBHOOK_PATH";

        #region Variable
        /// <summary>
        /// Extra report lines supplied through addParam. They are written at the top of every
        /// report and are never cleared, so a Slack object reused for several pushes repeats them
        /// in each one.
        /// </summary>
        private Dictionary<string, string> m_param;
        #endregion

        public Slack()
        {
            m_param = new Dictionary<string, string>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key is already present and
        /// ArgumentNullException for a null key. Each key can therefore be added only once per
        /// Slack instance.
        /// </summary>
        public void addParam(string key, string value)
        {
            m_param.Add(key, value);
        }

        /// <summary>
        /// Text as the inside of a JSON string: quotes, backslashes and control characters escaped.
        /// </summary>
        private static string Escape(string text)
        {
            LitJson.JsonWriter writer = new LitJson.JsonWriter();
            writer.Validate = false;
            writer.Write(text);
            string quoted = writer.ToString();
            // The writer's output is the escaped text wrapped in double quotes, and dropping the
            // first and last character leaves only the content. For example, a"b becomes "a\"b"
            // and then a\"b. A line break becomes \n. The push methods then wrap the result in
            // their own quotes.
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Posts a report titled with Message to the webhook chosen by channel. The JSON holds a
        /// username and one attachment with fallback, text, title and mrkdwn_in. Because mrkdwn_in
        /// lists text, the backtick-wrapped labels in the report render as inline code.
        /// </summary>
        public WWW Push(Channel channel, string Message)
        {
            StringBuilder builder = new StringBuilder();
            // Caller-supplied pairs come first, each on its own line as a backticked [key] label,
            // a colon and the value.
            foreach (KeyValuePair<string, string> item in m_param)
            {
                builder.AppendFormat("`[{0}]` : {1}\n", item.Key, item.Value);
            }
            builder.AppendFormat("`[{0}]` : {1}\n", "Stage", 0);
            // The cast drops any fraction, and the value is then split by 60 with no zero padding.
            // For example, 125 gives 2 and 5, written as 2:5, and 3600 gives 60:0.
            int time = (int)DataManager.instance.sTotalPlayLongTime.Value;
            builder.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", time / 60, time % 60);
            builder.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            builder.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            builder.AppendFormat("`[Gem]` : `N` : {0}, `U` : {1}, `G` : {2}, `B` : {3} \n",
                DataManager.instance.sCash.Value,
                DataManager.instance.sUseTotalMagicStone.Value,
                DataManager.instance.sGetTotalMagicStone.Value,
                DataManager.instance.sBuyTotalMagicStone.Value);
            // Each slash pair joins the ICount and VCount of one kind, so four pairs share a
            // single line.
            builder.AppendFormat("`[AD]` : `MS` : {0}/{1}, `GB` : {2}/{3}, `GD` : {4}/{5}, `HM` : {6}/{7} \n",
                DataManager.instance.FreeMagicStoneICount,
                DataManager.instance.FreeMagicStoneVCount,
                DataManager.instance.FreeGambleICount,
                DataManager.instance.FreeGambleVCount,
                DataManager.instance.FreeGoldICount,
                DataManager.instance.FreeGoldVCount,
                DataManager.instance.FreeHammerICount,
                DataManager.instance.FreeHammerVCount);
            builder.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            builder.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            builder.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            // NickName is written only when it is neither null nor empty, so the number of lines
            // in a report can vary between players.
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                builder.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            builder.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            builder.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            builder.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            builder.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            builder.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            builder.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            builder.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n",
                DataManager.instance.ijCount.Value,
                DataManager.instance.spCount.Value,
                DataManager.instance.pcCount.Value);
            builder.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            // param is the whole multi-line report. It becomes the attachment text only after
            // Escape turns its newlines into \n sequences.
            string param = builder.ToString();

            var jsonData = new StringBuilder();

            jsonData.Append("[{");
            // channel.ToString() yields the member name, so VOC gives the fallback "stealer_vip
            // VOC". These labels are inserted without Escape, so they must contain no quotes or
            // backslashes for the body to stay valid JSON.
            jsonData.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealer_vip", channel.ToString());
            // The report text and the title are escaped, so their newlines and quotes stay inside
            // the JSON strings.
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "text", Escape(param));
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "title", Escape(Message));
            // mrkdwn_in is the last attachment key and so has no trailing comma. Adding a key
            // after it needs a comma before the new pair.
            jsonData.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            jsonData.Append("}]");

            var json = new StringBuilder();
            json.Append("{");
            // username repeats the fallback label. attachments takes the array built above as raw
            // JSON, giving a body shaped like {"username":..., "attachments":[{...}]}.
            json.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "stealer_vip", channel.ToString());
            json.AppendFormat("\"{0}\":{1}", "attachments", jsonData.ToString());
            json.Append("}");
            string jsonString = json.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            UTF8Encoding encoding = new UTF8Encoding();
            // UTF8Encoding.GetBytes writes no byte order mark, so the body starts directly with
            // the opening brace and matches the charset declared in the header.
            byte[] body = encoding.GetBytes(jsonString);
            headers.Add("Content-Type", "application/json; charset=utf-8");

            string URL = string.Empty;
            // VOC, Log and Server each select their own webhook field here.
            switch (channel)
            {
                case Channel.VOC:
                    URL = VOCUrl;
                    break;
                case Channel.Log:
                    URL = LOGUrl;
                    break;
                case Channel.Server:
                    URL = serverURL;
                    break;
            }
            // Passing a body and headers makes WWW send a POST with the JSON. The request starts
            // when the object is created, and the caller yields on or polls the returned instance
            // until it finishes.
            WWW www = new WWW(URL, body, headers);
            return www;
        }

        
        /// <summary>
        /// Sends a titled report together with a binary payload as a multipart form, not a raw JSON
        /// body. Unlike Push, it adds Version and HDTime lines and leaves out Stage and
        /// AbusingCount. It posts to one fixed endpoint, so channel affects only the username and
        /// fallback labels.
        /// </summary>
        public WWW PushVoc(Channel channel, string Message, byte[] data)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> item in m_param)
            {
                builder.AppendFormat("`[{0}]` : {1}\n", item.Key, item.Value);
            }
            int time = (int)DataManager.instance.sTotalPlayLongTime.Value;
            builder.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", time / 60, time % 60);
            builder.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            builder.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            builder.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            builder.AppendFormat("`[Gem]` : `N` : {0}, `U` : {1}, `G` : {2}, `B` : {3} \n",
                DataManager.instance.sCash.Value,
                DataManager.instance.sUseTotalMagicStone.Value,
                DataManager.instance.sGetTotalMagicStone.Value,
                DataManager.instance.sBuyTotalMagicStone.Value);
            builder.AppendFormat("`[AD]` : `MS` : {0}/{1}, `GB` : {2}/{3}, `GD` : {4}/{5}, `HM` : {6}/{7} \n",
                DataManager.instance.FreeMagicStoneICount,
                DataManager.instance.FreeMagicStoneVCount,
                DataManager.instance.FreeGambleICount,
                DataManager.instance.FreeGambleVCount,
                DataManager.instance.FreeGoldICount,
                DataManager.instance.FreeGoldVCount,
                DataManager.instance.FreeHammerICount,
                DataManager.instance.FreeHammerVCount);
            builder.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            builder.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            builder.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                builder.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }

            builder.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            builder.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            builder.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            builder.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            builder.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            builder.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n",
                DataManager.instance.ijCount.Value,
                DataManager.instance.spCount.Value,
                DataManager.instance.pcCount.Value);
            builder.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            // HDTime.Time is read while the report is being built, so the line records that
            // moment, not the moment the request completes.
            builder.AppendFormat("`[HDTime]` : {0}\n", HDTime.Time);
            string param = builder.ToString();

            var jsonData = new StringBuilder();

            // The attachment has the same layout as in Push, title included. PushVoc and Push
            // therefore differ only in their report lines and in how the data is sent.
            jsonData.Append("[{");
            jsonData.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealer_vip", channel.ToString());
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "text", Escape(param));
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "title", Escape(Message));
            jsonData.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            jsonData.Append("}]");

            var json = new StringBuilder();
            json.Append("{");
            json.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "stealer_vip", channel.ToString());
            json.AppendFormat("\"{0}\":{1}", "attachments", jsonData.ToString());
            json.Append("}");

            // WWWForm puts the JSON string in a text field named json and the bytes in a part
            // named data. Given a form, WWW sends a POST with the form's own content type, so no
            // header dictionary is built here.
            WWWForm form = new WWWForm();
            form.AddField("json", json.ToString());
            form.AddBinaryData("data", data);

            WWW www = new WWW("https://voc-api.example/dev/voc/", form);
            return www;
        }


        /// <summary>
        /// Posts the report without a title to ABUSINGUrl for any channel argument, which is used
        /// only in the username and fallback labels. The top-level text field holds
        /// DataManager.instance.UniqueID. The message body therefore shows the id, while the
        /// attachment carries the full report.
        /// </summary>
        public WWW PushAbusing(Channel channel)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> item in m_param)
            {
                builder.AppendFormat("`[{0}]` : {1}\n", item.Key, item.Value);
            }
            int time = (int)DataManager.instance.sTotalPlayLongTime.Value;
            builder.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", time / 60, time % 60);
            builder.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            builder.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            builder.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            builder.AppendFormat("`[Gem]` : `N` : {0}, `U` : {1}, `G` : {2}, `B` : {3} \n",
                DataManager.instance.sCash.Value,
                DataManager.instance.sUseTotalMagicStone.Value,
                DataManager.instance.sGetTotalMagicStone.Value,
                DataManager.instance.sBuyTotalMagicStone.Value);
            builder.AppendFormat("`[AD]` : `MS` : {0}/{1}, `GB` : {2}/{3}, `GD` : {4}/{5}, `HM` : {6}/{7} \n",
                DataManager.instance.FreeMagicStoneICount,
                DataManager.instance.FreeMagicStoneVCount,
                DataManager.instance.FreeGambleICount,
                DataManager.instance.FreeGambleVCount,
                DataManager.instance.FreeGoldICount,
                DataManager.instance.FreeGoldVCount,
                DataManager.instance.FreeHammerICount,
                DataManager.instance.FreeHammerVCount);
            builder.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            builder.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            builder.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                builder.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            builder.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            builder.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            builder.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            builder.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            builder.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            builder.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            builder.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n",
                DataManager.instance.ijCount.Value,
                DataManager.instance.spCount.Value,
                DataManager.instance.pcCount.Value);
            builder.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            string param = builder.ToString();

            var jsonData = new StringBuilder();

            // This attachment has no title key, so mrkdwn_in is its last pair and carries no
            // comma.
            jsonData.Append("[{");
            jsonData.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealer_vip", channel.ToString());
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "text", Escape(param));
            jsonData.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            jsonData.Append("}, {");
            jsonData.Append("}]");

            var json = new StringBuilder();
            json.Append("{");
            json.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "stealer_vip", channel.ToString());
            // The comma after the attachments array is needed because the top-level text pair
            // follows it.
            json.AppendFormat("\"{0}\":{1},", "attachments", jsonData.ToString());
            // UniqueID is inserted without Escape, so it must not contain quotes or backslashes
            // for the body to parse.
            json.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);
            json.Append("}");
            string jsonString = json.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] body = encoding.GetBytes(jsonString);
            headers.Add("Content-Type", "application/json; charset=utf-8");

            string URL = ABUSINGUrl;

            WWW www = new WWW(URL, body, headers);

            return www;
        }

        /// <summary>
        /// Reports an item event to its own webhook and labels it Gamble in username and fallback.
        /// Name, type, Itemindex and ItemName each get their own line in the report, after the
        /// country line and before Code.
        /// </summary>
        public WWW PushGetItem(Channel channel, string Name, string type , int Itemindex, string ItemName, int usingCost)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> item in m_param)
            {
                builder.AppendFormat("`[{0}]` : {1}\n", item.Key, item.Value);
            }
            int time = (int)DataManager.instance.sTotalPlayLongTime.Value;
            builder.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", time / 60, time % 60);
            builder.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            builder.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            builder.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            builder.AppendFormat("`[Gem]` : `N` : {0}, `U` : {1}, `G` : {2}, `B` : {3} \n",
                DataManager.instance.sCash.Value,
                DataManager.instance.sUseTotalMagicStone.Value,
                DataManager.instance.sGetTotalMagicStone.Value,
                DataManager.instance.sBuyTotalMagicStone.Value);
            builder.AppendFormat("`[AD]` : `MS` : {0}/{1}, `GB` : {2}/{3}, `GD` : {4}/{5}, `HM` : {6}/{7} \n",
                DataManager.instance.FreeMagicStoneICount,
                DataManager.instance.FreeMagicStoneVCount,
                DataManager.instance.FreeGambleICount,
                DataManager.instance.FreeGambleVCount,
                DataManager.instance.FreeGoldICount,
                DataManager.instance.FreeGoldVCount,
                DataManager.instance.FreeHammerICount,
                DataManager.instance.FreeHammerVCount);
            builder.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            builder.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);

            builder.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());

            builder.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            builder.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            builder.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            builder.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            // Name fills the NickName line every time. The other methods skip an empty DataManager
            // nickname, but here an empty Name still writes the label with nothing after it.
            builder.AppendFormat("`[NickName]` : {0}\n", Name);
            builder.AppendFormat("`[Type]` : {0}\n", type);
            builder.AppendFormat("`[ItemIndex]` : {0}\n", Itemindex);
            builder.AppendFormat("`[ItemName]` : {0}\n", ItemName);
            builder.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            builder.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            builder.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n",
                DataManager.instance.ijCount.Value,
                DataManager.instance.spCount.Value,
                DataManager.instance.pcCount.Value);
            builder.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            
            string param = builder.ToString();

            var jsonData = new StringBuilder();

            jsonData.Append("[{");
            // The label is the fixed word Gamble, not a channel name, so every item report shows
            // "stealer_vip Gamble" as both fallback and username.
            jsonData.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealer_vip", "Gamble");
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "text", Escape(param));
            jsonData.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            jsonData.Append("}, {");
            jsonData.Append("}]");
            var json = new StringBuilder();
            json.Append("{");
            json.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "stealer_vip", "Gamble");
            json.AppendFormat("\"{0}\":{1},", "attachments", jsonData.ToString());
            // As in PushAbusing, the top-level text is the raw UniqueID beside the attachments
            // array.
            json.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);
            json.Append("}");
            string jsonString = json.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] body = encoding.GetBytes(jsonString);
            headers.Add("Content-Type", "application/json; charset=utf-8");

            string URL = "https://hooks.slack.com/services/YOUR_GAMBLE_WEBHOOK_PATH";
            WWW www = new WWW(URL, body, headers);

            return www;
        }

        /// <summary>
        /// Builds the fullest report: a Type line from locale right after the caller's pairs, plus
        /// both Version and HDTime. locale also replaces the channel name in username and fallback,
        /// so a locale of X labels the message "stealer_vip X". The request goes to ABUSINGUrl.
        /// </summary>
        public WWW LogPush(string locale)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> item in m_param)
            {
                builder.AppendFormat("`[{0}]` : {1}\n", item.Key, item.Value);
            }
            // locale reaches the report text through Escape, but it goes raw into username and
            // fallback. It must therefore hold no quotes or backslashes for the JSON to stay
            // valid.
            builder.AppendFormat("`[{0}]` : {1}\n", "Type", locale);
            int time = (int)DataManager.instance.sTotalPlayLongTime.Value;
            builder.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", time / 60, time % 60);
            builder.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            builder.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            builder.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            builder.AppendFormat("`[Gem]` : `N` : {0}, `U` : {1}, `G` : {2}, `B` : {3} \n",
                DataManager.instance.sCash.Value,
                DataManager.instance.sUseTotalMagicStone.Value,
                DataManager.instance.sGetTotalMagicStone.Value,
                DataManager.instance.sBuyTotalMagicStone.Value);
            builder.AppendFormat("`[AD]` : `MS` : {0}/{1}, `GB` : {2}/{3}, `GD` : {4}/{5}, `HM` : {6}/{7} \n",
                DataManager.instance.FreeMagicStoneICount,
                DataManager.instance.FreeMagicStoneVCount,
                DataManager.instance.FreeGambleICount,
                DataManager.instance.FreeGambleVCount,
                DataManager.instance.FreeGoldICount,
                DataManager.instance.FreeGoldVCount,
                DataManager.instance.FreeHammerICount,
                DataManager.instance.FreeHammerVCount);
            builder.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            builder.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            builder.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                builder.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            builder.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            builder.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            builder.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            builder.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            builder.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            builder.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            builder.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n",
                DataManager.instance.ijCount.Value,
                DataManager.instance.spCount.Value,
                DataManager.instance.pcCount.Value);
            builder.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            // HDTime is the last line, so it follows Auth in the report, as it does in PushVoc.
            builder.AppendFormat("`[HDTime]` : {0}\n", HDTime.Time);
            string param = builder.ToString();

            var jsonData = new StringBuilder();

            jsonData.Append("[{");
            jsonData.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealer_vip", locale);
            jsonData.AppendFormat("\"{0}\":\"{1}\",", "text", Escape(param));
            jsonData.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            jsonData.Append("}, {");
            jsonData.Append("}]");

            var json = new StringBuilder();
            json.Append("{");
            // The username label built from locale must match the fallback label above, so a
            // change to one should be made to both.
            json.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "stealer_vip", locale);
            json.AppendFormat("\"{0}\":{1},", "attachments", jsonData.ToString());
            // The top-level text again carries the raw UniqueID, placed after the attachments
            // array and its separating comma.
            json.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);
            json.Append("}");
            string jsonString = json.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] body = encoding.GetBytes(jsonString);
            headers.Add("Content-Type", "application/json; charset=utf-8");

            string URL = ABUSINGUrl;

            // The body is UTF-8 JSON sent with an explicit content type header. The returned WWW
            // is already running, so the caller decides whether to wait on it or ignore the
            // result.
            WWW www = new WWW(URL, body, headers);

            return www;
        }
    }
    
}
