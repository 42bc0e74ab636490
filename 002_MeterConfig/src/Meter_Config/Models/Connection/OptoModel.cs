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
    public class OptoModel : BaseSettingsModel, IConnectionModel, IDataErrorInfo
    {
        public OptoModel()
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

        public override List<string> ValidatedProperties => new List<string>() { "SelectedPort" };

        public ILinkInterface GetLinkInterface()
        {
            return new ComInterface(selectedPort, 9600, true);
        }

        public string Error => string.Empty;

        public override string this[string columnName] =>
            columnName == "SelectedPort" && string.IsNullOrEmpty(SelectedPort) ? "Не выбран порт" : string.Empty;

        public void UpdatePortsList()
        {
            new Task(() => { Ports = ComInterface.GetPorts(); }).Start();
        }
        void Save()
        {
            ConnectionSettings.Default["SavedOpto"] = this;
            ConnectionSettings.Default.Save();
        }
        static public OptoModel Load()
        {
            var savedModel = (OptoModel)ConnectionSettings.Default["SavedOpto"];
            if (savedModel == null) return new OptoModel();
            return new OptoModel { SelectedPort = savedModel.SelectedPort };
        }
    }
}
