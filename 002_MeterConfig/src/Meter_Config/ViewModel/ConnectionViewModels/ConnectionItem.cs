using DLMSClient.Net.BaseTypes;
using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Collections.Generic;

namespace MeterManagerDataBase
{
    public class ConnectionItem
    {
        private static readonly Dictionary<ConnectionTypes, string> Titles = new Dictionary<ConnectionTypes, string>
        {
            { ConnectionTypes.ConnectionOpto, "Оптопорт" },
            { ConnectionTypes.ConnectionRS, "RS-485" },
            { ConnectionTypes.ConnectionGSM, "GSM/CSD" },
            { ConnectionTypes.ConnectionTCP, "TCP/IP" },
            { ConnectionTypes.ConnectionRF433, "RF-433" }
        };

        public ConnectionItem(ConnectionTypes type)
        {
            Type = type;
        }

        public ConnectionTypes Type { get; }

        public string Title => AppTranslator.GetTranslatedString(Titles[Type]);

        public static List<ConnectionItem> GetTypesOfConnection()
        {
            var items = new List<ConnectionItem>();
            foreach (var type in Titles.Keys)
                items.Add(new ConnectionItem(type));
            return items;
        }

        public static ConnectionItem Load()
        {
            return new ConnectionItem((ConnectionTypes)ConnectionSettings.Default["SavedConnection"]);
        }

        public void Save()
        {
            ConnectionSettings.Default["SavedConnection"] = Type;
            ConnectionSettings.Default.Save();
        }

        public override bool Equals(object obj) => obj is ConnectionItem item && item.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}
