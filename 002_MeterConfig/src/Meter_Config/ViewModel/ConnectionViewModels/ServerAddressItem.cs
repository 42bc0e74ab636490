using DLMSClient.Net.BaseTypes;
using Meter_Config.Properties;

namespace Meter_Config.ViewModel
{
    public class ServerAddressItem
    {
        private readonly string _saveKey;

        public ServerAddressItem(ServerAddress type, string saveKey)
        {
            Type = type;
            _saveKey = saveKey;
        }

        public ServerAddress Type { get; }

        public string Title => AppTranslator.GetTranslatedString(Type == ServerAddress.ServerAddressFromSerial ? "По серийному номеру" : "По адресу");

        public static ServerAddressItem Load(string saveKey)
        {
            return new ServerAddressItem((ServerAddress)ConnectionSettings.Default["SavedServerAddress" + saveKey], saveKey);
        }

        public void Save()
        {
            ConnectionSettings.Default["SavedServerAddress" + _saveKey] = Type;
            ConnectionSettings.Default.Save();
        }

        public override bool Equals(object obj) => obj is ServerAddressItem item && item.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}
