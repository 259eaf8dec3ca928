/*
 * Looks up the game's texts by key. The table is read once, on the first use of instance, into a
 * dictionary that stays for the rest of the run.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace HDTextLanguage
{
    /// <summary>
    /// The game's texts by key, from the table Resources/Text/TextTable ({"key":"text",...}). A key
    /// the table lacks gives the key itself.
    /// </summary>
    public class TextManager
    {
        private static TextManager _instance;
        public static TextManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TextManager();
                }
                return _instance;
            }
        }

        private readonly Dictionary<string, string> mTexts = new Dictionary<string, string>();

        private TextManager()
        {
            // Without the table, the dictionary stays empty and every key returns itself.
            TextAsset table = Resources.Load("Text/TextTable", typeof(TextAsset)) as TextAsset;
            if (table == null)
            {
                Debug.LogError("TextManager: Text/TextTable is missing");
                return;
            }
            JsonData root = JsonMapper.ToObject(table.text);
            foreach (string key in root.Keys)
            {
                // Each value is stored as its text form.
                mTexts[key] = root[key].ToString();
            }
        }

        public string GetText(string key)
        {
            string text;
            // A null key returns null, because the key itself is returned.
            if (key != null && mTexts.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
