using DLMSClient.Net;
using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class TCPModel : BaseSettingsModel, IConnectionModel, IDataErrorInfo
    {
        string host;
        public string Host
        {
            get => host;
            set
            {
                Set(() => Host, ref host, value);
                Save();
            }
        }
        string port;
        public string Port
        {
            get => port;
            set
            {
                Set(() => Port, ref port, value);
                Save();
            }
        }
        bool isServer;
        public bool IsServer
        {
            get => isServer;
            set
            {
                Set(() => IsServer, ref isServer, value);
                Save();
            }
        }

        public override List<string> ValidatedProperties => new List<string>() { "Host", "Port" };

        public ILinkInterface GetLinkInterface()
        {
            int portNumber = int.Parse(port);
            return isServer ? new TCPInterface(portNumber) : new TCPInterface(host, portNumber);
        }

        public string Error => string.Empty;

        public override string this[string columnName]
        {
            get
            {
                string validationResult = string.Empty;
                switch (columnName)
                {
                    case "Host":
                        if (!IsServer && string.IsNullOrEmpty(Host))
                            validationResult = "Не указан хост";
                        break;
                    case "Port":
                        if (!int.TryParse(Port, out int value) || value <= 0 || value > 65535)
                            validationResult = "Неверный порт";
                        break;
                }
                return validationResult;
            }
        }
        void Save()
        {
            ConnectionSettings.Default["SavedTCP"] = this;
            ConnectionSettings.Default.Save();
        }
        static public TCPModel Load()
        {
            var savedModel = (TCPModel)ConnectionSettings.Default["SavedTCP"];
            if (savedModel == null) return new TCPModel();
            return new TCPModel { Host = savedModel.Host, Port = savedModel.Port, IsServer = savedModel.IsServer };
        }
    }
}
