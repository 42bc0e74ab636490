using Meter_Config.Properties;
using Meter_Config.ViewModel;
using System.Configuration;
using System.Xml.Serialization;

namespace Meter_Config.Models
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class AddressModel : BaseSettingsModel, IServerModel
    {
        int logicalAddress = 1;
        public int LogicalAddress
        {
            get => logicalAddress;
            set
            {
                Set(() => LogicalAddress, ref logicalAddress, value);
                if (SaveKey != null) Save();
            }
        }
        int physicalAddress = 16;
        public int PhysicalAddress
        {
            get => physicalAddress;
            set
            {
                Set(() => PhysicalAddress, ref physicalAddress, value);
                if (SaveKey != null) Save();
            }
        }
        int addressSize = 4;
        public int AddressSize
        {
            get => addressSize;
            set
            {
                Set(() => AddressSize, ref addressSize, value);
                if (SaveKey != null) Save();
            }
        }

        [XmlIgnore]
        public string SaveKey { get; set; }

        public int GetServerModel()
        {
            return AddressSize < 4 ? (LogicalAddress << 7) | PhysicalAddress : (LogicalAddress << 14) | PhysicalAddress;
        }

        public void Save()
        {
            ConnectionSettings.Default["SavedAddress" + SaveKey] = this;
            ConnectionSettings.Default.Save();
        }

        static public AddressModel Load(string saveKey)
        {
            var savedModel = (AddressModel)ConnectionSettings.Default["SavedAddress" + saveKey] ?? new AddressModel();
            return new AddressModel { SaveKey = saveKey, LogicalAddress = savedModel.LogicalAddress, PhysicalAddress = savedModel.PhysicalAddress, AddressSize = savedModel.AddressSize };
        }
    }
}
