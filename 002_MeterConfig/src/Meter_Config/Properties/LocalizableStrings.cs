using DLMSClient.Net.BaseTypes;

namespace Meter_Config.Properties
{
    internal static class LocalizableStrings
    {
        public static string Connect => (string)AppTranslator.AllTranslatedContent["Подключиться"][AppTranslator.LanguageKey];

        public static string Disconnect => (string)AppTranslator.AllTranslatedContent["Отключиться"][AppTranslator.LanguageKey];
    }
}
