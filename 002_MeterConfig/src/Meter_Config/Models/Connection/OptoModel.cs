using DLMSClient.Net;
using Meter_Config.Properties;
using System.Configuration;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class OptoModel : PortModel
    {
        public override ILinkInterface GetLinkInterface()
        {
            return new ComInterface(SelectedPort, 9600, true);
        }

        protected override void Save()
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
