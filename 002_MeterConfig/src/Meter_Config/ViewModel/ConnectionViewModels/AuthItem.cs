using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using Meter_Config.Properties;
using System.Collections.Generic;

namespace Meter_Config.ViewModel
{
    public class AuthItem
    {
        private static readonly Dictionary<AccessType, string> Titles = new Dictionary<AccessType, string>
        {
            { AccessType.PublicAccess, "Публичный клиент" },
            { AccessType.ReaderAccess, "Считыватель" },
            { AccessType.ConfiguratorAccess, "Конфигуратор" }
        };

        public AuthItem(AccessType type)
        {
            Type = type;
        }

        public AccessType Type { get; }

        public string Title => AppTranslator.GetTranslatedString(Titles[Type]);

        public static AuthItem Load()
        {
            return new AuthItem((AccessType)ConnectionSettings.Default["SavedAuth"]);
        }

        public void Save()
        {
            ConnectionSettings.Default["SavedAuth"] = Type;
            ConnectionSettings.Default.Save();
        }

        public override bool Equals(object obj) => obj is AuthItem item && item.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}
