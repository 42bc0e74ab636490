using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Xml.Serialization;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class SerialModel : BaseSettingsModel, IServerModel, IDataErrorInfo
    {
        uint serial;
        public uint Serial
        {
            get => serial;
            set
            {
                Set(() => Serial, ref serial, value);
                if (SaveKey != null) Save();
            }
        }

        [XmlIgnore]
        public string SaveKey { get; set; }

        public override List<string> ValidatedProperties => new List<string>() { "Serial" };

        public string Error => string.Empty;

        public override string this[string columnName] =>
            columnName == "Serial" && Serial == 0 ? "Не указан серийный номер" : string.Empty;

        public int GetServerModel()
        {
            return (1 << 14) | (int)(Serial % 10000 + 16);
        }

        public void Save()
        {
            ConnectionSettings.Default["SavedSerial" + SaveKey] = this;
            ConnectionSettings.Default.Save();
        }

        static public SerialModel Load(string saveKey)
        {
            var savedModel = (SerialModel)ConnectionSettings.Default["SavedSerial" + saveKey];
            return new SerialModel { SaveKey = saveKey, Serial = savedModel?.Serial ?? 0 };
        }
    }
}
