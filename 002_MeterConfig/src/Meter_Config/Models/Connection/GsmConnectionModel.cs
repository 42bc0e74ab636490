using DLMSClient.Net;
using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Threading.Tasks;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class GsmConnectionModel : BaseSettingsModel, IConnectionModel, IDataErrorInfo
    {
        public GsmConnectionModel()
        {
            UpdatePortsList();
        }
        string[] ports;
        public string[] Ports
        {
            get => ports;
            set => Set(() => Ports, ref ports, value);
        }
        string selectedPort;
        public string SelectedPort
        {
            get => selectedPort;
            set
            {
                Set(() => SelectedPort, ref selectedPort, value);
                Save();
            }
        }
        string phoneNumber;
        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                Set(() => PhoneNumber, ref phoneNumber, value);
                Save();
            }
        }

        public override List<string> ValidatedProperties => new List<string>() { "SelectedPort", "PhoneNumber" };

        public ILinkInterface GetLinkInterface()
        {
            return new GsmModemInterface(selectedPort, 9600, phoneNumber);
        }

        public string Error => string.Empty;

        public override string this[string columnName]
        {
            get
            {
                string validationResult = string.Empty;
                switch (columnName)
                {
                    case "SelectedPort":
                        if (string.IsNullOrEmpty(SelectedPort))
                            validationResult = "Не выбран порт";
                        break;
                    case "PhoneNumber":
                        if (string.IsNullOrEmpty(PhoneNumber))
                            validationResult = "Не указан номер";
                        break;
                }
                return validationResult;
            }
        }

        public void UpdatePortsList()
        {
            new Task(() => { Ports = ComInterface.GetPorts(); }).Start();
        }
        void Save()
        {
            ConnectionSettings.Default["SavedGSM"] = this;
            ConnectionSettings.Default.Save();
        }
        static public GsmConnectionModel Load()
        {
            var savedModel = (GsmConnectionModel)ConnectionSettings.Default["SavedGSM"];
            if (savedModel == null) return new GsmConnectionModel();
            return new GsmConnectionModel { SelectedPort = savedModel.SelectedPort, PhoneNumber = savedModel.PhoneNumber };
        }
    }
}
