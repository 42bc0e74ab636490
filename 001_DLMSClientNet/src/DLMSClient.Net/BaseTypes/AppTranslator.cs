/*
 * Loads a JSON translation table from TranslateApp.txt in the application's base directory once,
 * during static initialization, and maps original strings to Russian or English text.
 * GetTranslatedString looks up the entry for the key chosen by IsRussian and falls back to the
 * original text.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace DLMSClient.Net.BaseTypes
{
    public static class AppTranslator
    {
        public static bool IsRussian { get; set; } = true;
        public static string FilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Meter_Config\\SelectedPreviouslyLanguage.txt";
        public static string LanguageKey => IsRussian ? "ru" : "en";
        public static JObject AllTranslatedContent = GetTranslatedContent();

        private static JObject GetTranslatedContent()
        {
            var appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TranslateApp.txt");
            if (File.Exists(appPath))
            {
                var textContent = File.ReadAllText(appPath);
                var translate = JObject.Parse(textContent);
                return translate;
            }
            return null;
        }

        public static string GetTranslatedString(string originalText)
        {
            // If IsRussian is true, "Save" reads table["Save"]["ru"]. A missing file (null table),
            // a missing entry or a missing language all give null, so "Save" is returned
            // unchanged.
            return (string)AllTranslatedContent?[originalText]?[LanguageKey] ?? originalText;
        }
    }
}
