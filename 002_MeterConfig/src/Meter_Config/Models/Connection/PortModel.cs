using DLMSClient.Net;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Meter_Config.Models
{
    public abstract class PortModel : BaseSettingsModel, IConnectionModel, IDataErrorInfo
    {
        protected PortModel()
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

        public abstract ILinkInterface GetLinkInterface();

        public string Error => string.Empty;

        public override string this[string columnName] =>
            columnName == "SelectedPort" && string.IsNullOrEmpty(SelectedPort) ? "Не выбран порт" : string.Empty;

        public void UpdatePortsList()
        {
            new Task(() => { Ports = ComInterface.GetPorts(); }).Start();
        }

        protected abstract void Save();
    }
}
