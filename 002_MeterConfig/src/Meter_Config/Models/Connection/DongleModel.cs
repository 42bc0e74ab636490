using DLMSClient.Net;
using Meter_Config.Properties;
using System.Configuration;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class DongleModel : PortModel
    {
        public override ILinkInterface GetLinkInterface()
        {
            return new DongleInterface(SelectedPort);
        }

        protected override void Save()
        {
            ConnectionSettings.Default["SavedRF433"] = this;
            ConnectionSettings.Default.Save();
        }
        static public DongleModel Load()
        {
            var savedModel = (DongleModel)ConnectionSettings.Default["SavedRF433"];
            if (savedModel == null) return new DongleModel();
            return new DongleModel { SelectedPort = savedModel.SelectedPort };
        }
    }
}
