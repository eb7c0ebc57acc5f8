// Stand-in for the SmartLocalization plugin: key-to-text tables read from Resources/Localization/<code>.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        public static LanguageManager Instance = new LanguageManager();

        private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        public string LoadedLanguage { get; private set; }

        private LanguageManager()
        {
            ChangeLanguage("en");
        }

        // Keys missing from the loaded table keep their English text, else the key itself.
        public string GetTextValue(string key)
        {
            string text;
            return key != null && m_Texts.TryGetValue(key, out text) ? text : key ?? string.Empty;
        }

        public bool IsLanguageSupported(string code)
        {
            return Load(code) != null;
        }

        // The code of the system language when a table exists for it, else an empty string.
        public string GetSupportedSystemLanguageCode()
        {
            string name = Application.systemLanguage.ToString();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                if (culture.EnglishName == name && IsLanguageSupported(culture.TwoLetterISOLanguageName))
                {
                    return culture.TwoLetterISOLanguageName;
                }
            }
            return string.Empty;
        }

        public void ChangeLanguage(string code)
        {
            string table = Load(code);
            if (table == null)
            {
                return;
            }
            m_Texts.Clear();
            if (code != "en")
            {
                Read(Load("en"));
            }
            Read(table);
            LoadedLanguage = code;
        }

        private static string Load(string code)
        {
            TextAsset asset = string.IsNullOrEmpty(code) ? null : Resources.Load<TextAsset>("Localization/" + code);
            return asset == null ? null : asset.text;
        }

        // One "key=value" a line; lines starting with # are comments; \n in a value is a line break.
        private void Read(string table)
        {
            foreach (string raw in table.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int split = line.IndexOf('=');
                if (split > 0 && !line.StartsWith("#"))
                {
                    m_Texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
                }
            }
        }
    }
}
