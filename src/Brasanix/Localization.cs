using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Class for handling multi-lingual supports inside the game.
    /// All the string and their translations are stored in a csv file.
    /// </summary>
    public class Localization : Singleton<Localization>
    {
        private bool Initialized;
        private Dictionary<string, string[]> dict;
        private int startData;

        private const string LANGUAGE_KEY = "LANGUAGE_KEY";
        private const string LOCALIZATION_FILE = "Localization";
        private Language language;

        /// <summary>
        /// Initializes the internal strings map and the language.
        /// Called during game initialization.
        /// </summary>
        /// <param name="systemLanguage">System language.</param>
        public void Init(SystemLanguage systemLanguage)
        {
            if (Initialized)
                return;
            Initialized = true;

            dict = new Dictionary<string, string[]>();
            var csv = new CSVReader(LOCALIZATION_FILE);
            for (int row = 0; row < csv.RowCount; row++)
            {
                int col = 0;
                string tag = csv.Get(row, col);
                if (tag.StartsWith("***"))
                {
                    startData = row;
                    break;
                }
                var content = new string[csv.ColumnCount];
                dict.Add(tag, content);
                for (col = 1; col < csv.ColumnCount; col++)
                {
                    content[col - 1] = csv.Get(row, col);
                }
            }

            ChangeLanguage(systemLanguage);
        }

        /// <summary>
        /// Returns the relevant string based on the supplied key.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="key">Key.</param>
        public string Get(string key)
        {
            if (dict.TryGetValue(key, out string[] content))
            {
                var v = content[(int)language];
                if (v == "N/A" && language != Language.English)
                    v = content[(int)Language.English];
                return v;
            }
            return "\"" + key + "\"";
        }

        /// <summary>
        /// Changes the language.
        /// </summary>
        /// <param name="systemLanguage">System language.</param>
        public void ChangeLanguage(SystemLanguage systemLanguage)
        {
            Language language;
            switch (systemLanguage)
            {
                case SystemLanguage.Korean: language = Language.Korean; break;
                default: language = Language.English; break;
            }
            SetLanguage(language);
        }

        private static List<string> suggestList;
        private static bool initSuggest;
        private static void InitSuggest()
        {
            if (suggestList == null || !initSuggest)
            {
                initSuggest = true;
                suggestList = new List<string>();
                var csv = new CSVReader(LOCALIZATION_FILE);
                for (int row = 0; row < csv.RowCount; row++)
                {
                    var tag = csv.Get(row, 0);
                    if (tag[0] == '*')
                        break;
                    suggestList.Add(tag.ToLower());
                }
            }
        }
        /// <summary>
        /// Returns a list of suggested keywords based on input string.
        /// Used for autocompletion string searching.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static List<string> GetSuggest(string key)
        {
            InitSuggest();

            key = key.ToLower();
            var list = new List<string>();
            foreach (var item in suggestList)
            {
                if (item.Contains(key))
                    list.Add(item);
            }
            return list;
        }

        private void SetLanguage(Language _language)
        {
            language = _language;
            PlayerPrefs.SetString(LANGUAGE_KEY, language.ToString());
        }
    }
}
