using System.Configuration;
using DLMSClient.Net;
using Meter_Config.Models;
using Meter_Config.ViewModel;

namespace Meter_Config.Properties
{
    internal sealed class ConnectionSettings : ApplicationSettingsBase
    {
        public static ConnectionSettings Default { get; } = (ConnectionSettings)Synchronized(new ConnectionSettings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsDebug
        {
            get => (bool)this["IsDebug"];
            set => this["IsDebug"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public string ResponceTimeout
        {
            get => (string)this["ResponceTimeout"];
            set => this["ResponceTimeout"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public string InterCommandTimeout
        {
            get => (string)this["InterCommandTimeout"];
            set => this["InterCommandTimeout"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SelectedGateway
        {
            get => (string)this["SelectedGateway"];
            set => this["SelectedGateway"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public int GatewayTimeout
        {
            get => (int)this["GatewayTimeout"];
            set => this["GatewayTimeout"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("ConnectionOpto")]
        public ConnectionTypes SavedConnection
        {
            get => (ConnectionTypes)this["SavedConnection"];
            set => this["SavedConnection"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("PublicAccess")]
        public AccessType SavedAuth
        {
            get => (AccessType)this["SavedAuth"];
            set => this["SavedAuth"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("ServerAddressFromAddress")]
        public ServerAddress SavedServerAddress
        {
            get => (ServerAddress)this["SavedServerAddress"];
            set => this["SavedServerAddress"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("ServerAddressFromAddress")]
        public ServerAddress SavedServerAddressGateway
        {
            get => (ServerAddress)this["SavedServerAddressGateway"];
            set => this["SavedServerAddressGateway"] = value;
        }

        [UserScopedSetting]
        public RSModel SavedRS
        {
            get => (RSModel)this["SavedRS"];
            set => this["SavedRS"] = value;
        }

        [UserScopedSetting]
        public TCPModel SavedTCP
        {
            get => (TCPModel)this["SavedTCP"];
            set => this["SavedTCP"] = value;
        }

        [UserScopedSetting]
        public OptoModel SavedOpto
        {
            get => (OptoModel)this["SavedOpto"];
            set => this["SavedOpto"] = value;
        }

        [UserScopedSetting]
        public GsmConnectionModel SavedGSM
        {
            get => (GsmConnectionModel)this["SavedGSM"];
            set => this["SavedGSM"] = value;
        }

        [UserScopedSetting]
        public DongleModel SavedRF433
        {
            get => (DongleModel)this["SavedRF433"];
            set => this["SavedRF433"] = value;
        }

        [UserScopedSetting]
        public AddressModel SavedAddress
        {
            get => (AddressModel)this["SavedAddress"];
            set => this["SavedAddress"] = value;
        }

        [UserScopedSetting]
        public AddressModel SavedAddressGateway
        {
            get => (AddressModel)this["SavedAddressGateway"];
            set => this["SavedAddressGateway"] = value;
        }

        [UserScopedSetting]
        public SerialModel SavedSerial
        {
            get => (SerialModel)this["SavedSerial"];
            set => this["SavedSerial"] = value;
        }

        [UserScopedSetting]
        public SerialModel SavedSerialGateway
        {
            get => (SerialModel)this["SavedSerialGateway"];
            set => this["SavedSerialGateway"] = value;
        }
    }

    internal sealed class JournalsSettings : ApplicationSettingsBase
    {
        public static JournalsSettings Default { get; } = (JournalsSettings)Synchronized(new JournalsSettings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FilePath
        {
            get => (string)this["FilePath"];
            set => this["FilePath"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string GridWidth
        {
            get => (string)this["GridWidth"];
            set => this["GridWidth"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string JournalVisibility
        {
            get => (string)this["JournalVisibility"];
            set => this["JournalVisibility"] = value;
        }
    }

    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentReadingsSavePath
        {
            get => (string)this["CurrentReadingsSavePath"];
            set => this["CurrentReadingsSavePath"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8081/1/")]
        public string TrelloBaseUrl
        {
            get => (string)this["TrelloBaseUrl"];
            set => this["TrelloBaseUrl"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("meter-config")]
        public string TrelloApiKey
        {
            get => (string)this["TrelloApiKey"];
            set => this["TrelloApiKey"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("meter-config-token")]
        public string TrelloToken
        {
            get => (string)this["TrelloToken"];
            set => this["TrelloToken"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("meter-config-reports")]
        public string TrelloListId
        {
            get => (string)this["TrelloListId"];
            set => this["TrelloListId"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8080/UpdateInfo.xml")]
        public string UpdateServer
        {
            get => (string)this["UpdateServer"];
            set => this["UpdateServer"] = value;
        }
    }
}
