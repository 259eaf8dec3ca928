/*
 * Holds small helpers for the game's web API and its JSON answers. HDAuth asks the server for an
 * access token for the player's uuid and stores it in the static Token when the answer reports
 * success. HDJson wraps one parsed answer and returns 0 or an empty string for a missing key, so
 * callers can read fields without null checks. HDUtil turns hex color text into a Color.
 */
using System;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace HDModel
{
    /// <summary>
    /// The access token of the game's API, asked for after each sign-in.
    /// </summary>
    public class HDAuth
    {
        private static HDAuth _instance;
        public static HDAuth Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HDAuth();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Static, so it is shared by all code no matter which instance set it. It stays empty
        /// until a token answer succeeds, and a failed request leaves the previous value.
        /// </summary>
        public static string Token = string.Empty;

        public void StartRequest()
        {
            // The uuid is escaped for the query, so any special characters in it cannot break the
            // URL.
            string url = string.Format("{0}?uuid={1}", Common.commonURL + "auth/token", Uri.EscapeDataString(DataManager.instance.UniqueID));
            HDNetwork.NetworkManager.instance.DirectWeb_Request(url, TokenCallback);
        }

        private void TokenCallback(HDNetwork.HDNetworkCode netCode, string strResult)
        {
            if (netCode != HDNetwork.HDNetworkCode.NetworkSuccess)
            {
                Debug.Log("HDAuth: token request failed: " + netCode);
                return;
            }
            HDJson json = HDJson.ParseJson(strResult);
            // The HasKey check comes first because GetInt32 returns 0 for a missing "result", and
            // 0 also means success.
            if (json.HasKey("result") && json.GetInt32("result") == 0 && json.HasKey("access_token"))
            {
                Token = json.GetString("access_token");
            }
        }
    }

    /// <summary>
    /// The cloud save's account: the player's uuid names it.
    /// </summary>
    public static class CloudSaveManager
    {
        public static string GetAccessId()
        {
            return DataManager.instance.UniqueID;
        }
    }

    /// <summary>
    /// Read access to a JSON object answer. Text that is not a JSON object gives an empty one.
    /// </summary>
    public class HDJson
    {
        private readonly JsonData mData;

        private HDJson(JsonData data)
        {
            mData = data;
        }

        public static HDJson ParseJson(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new HDJson(null);
            }
            try
            {
                JsonData data = JsonMapper.ToObject(text);
                // Valid JSON that is not an object, such as an array, is treated like bad text: an
                // empty reader.
                return new HDJson(data != null && data.IsObject ? data : null);
            }
            catch (JsonException)
            {
                return new HDJson(null);
            }
        }

        public bool HasKey(string key)
        {
            // A key whose value is JSON null counts as missing.
            return mData != null && mData.Keys.Contains(key) && mData[key] != null;
        }

        public int GetInt32(string key)
        {
            // Parses the value's text, so both 5 and "5" give 5. A value that is not an integer
            // throws FormatException.
            return HasKey(key) ? int.Parse(mData[key].ToString(), CultureInfo.InvariantCulture) : 0;
        }

        public string GetString(string key)
        {
            return HasKey(key) ? mData[key].ToString() : string.Empty;
        }
    }
}

namespace HDModel.Util
{
    public static class HDUtil
    {
        /// <summary>
        /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
        /// </summary>
        public static Color hexToColor(string hex)
        {
            hex = hex.TrimStart('#');
            // For "#FF8000", the '#' is trimmed and the pairs give r 255, g 128, b 0. Alpha
            // defaults to 255 without a fourth pair. Text shorter than six digits makes Substring
            // throw.
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
            // Color32 converts to Color by dividing each byte by 255, so the example gives (1,
            // 0.502, 0, 1).
            return new Color32(r, g, b, a);
        }
    }
}
