using DLMSClient.Net;
using Meter_Config.Properties;
using System.Collections.Generic;
using System.Configuration;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class GsmConnectionModel : PortModel
    {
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

        public override ILinkInterface GetLinkInterface()
        {
            return new GsmModemInterface(SelectedPort, 9600, phoneNumber);
        }

        public override string this[string columnName] =>
            columnName == "PhoneNumber" ? (string.IsNullOrEmpty(PhoneNumber) ? "Не указан номер" : string.Empty) : base[columnName];

        protected override void Save()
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
