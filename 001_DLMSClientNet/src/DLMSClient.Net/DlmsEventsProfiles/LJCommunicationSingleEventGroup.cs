/*
 * Collects one communication event code from a journal and describes each occurrence. From raw
 * meter data it keeps units whose value equals the event code. It builds their text from two extra
 * attributes: an interface byte, split into channel number and interface type, and an address byte
 * array. From CSV rows it keeps lines that begin with the group's description, recording the row
 * index as the work-time value.
 */
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJCommunicationSingleEventGroup : SingleEventGroup
    {
        /// <summary>
        /// Keys 0–7 cover every value of the 3-bit channel field, so a channel name is always
        /// found.
        /// </summary>
        private static readonly Dictionary<int, string> ChannelNumDescription = new Dictionary<int, string>
        {
            {0, "резерв"},
            {1, "Opto P1"},
            {2, "P2"},
            {3, "P3"},
            {4, "P4"},
            {5, "Другой порт связи"},
            {6, "Внутренняя причина"},
            {7, "Кнопки ПУ"},
        };

        /// <summary>
        /// Interface type is a 5-bit field (0–31); values 12–31 have no entry and add no interface
        /// text.
        /// </summary>
        private static readonly Dictionary<int, string> InterfaceTypeDescription = new Dictionary<int, string>
        {
            {0, "не определено"},
            {1, "Opto"},
            {2, "RS485"},
            {3, "PLC"},
            {4, "GSM"},
            {5, "NBIO"},
            {6, "Ethernet"},
            {7, "RF"},
            {8, "LoRa"},
            {9, "Wi-Fi"},
            {10, "Bluetooth"},
            {11, "ZigBee"}
        };

        public LJCommunicationSingleEventGroup(GroupId id, byte eventCode) : base(id, eventCode)
        {
        }

        public override void InitWithRawEventProfile(RawEventProfile profile)
        {
            // Units is replaced, not appended to, so a second call discards earlier results.
            Units = new List<GroupUnit>();
            foreach (var unit in profile.Units)
            {
                if (unit.Value == EventCode)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, CreateDescription(unit)));
            }
        }

        private string CreateInterfaceDescription(byte interfaceByte)
        {
            var result = "";

            // The low three bits give the channel and the upper five the interface type. Example:
            // 0x12 gives channel 2 and type (0x10 >> 3) = 2, producing "P2 RS485".
            var channelNum = interfaceByte & 0x07;
            var inferfaceType = (interfaceByte & 0xF8) >> 3;

            if (ChannelNumDescription.ContainsKey(channelNum))
                result += ChannelNumDescription[channelNum];

            if (InterfaceTypeDescription.ContainsKey(inferfaceType))
                result += " " + InterfaceTypeDescription[inferfaceType];

            return result;
        }

        private string CreateDescription(RawEventProfileUnit unit)
        {
            string interfaceDescription = null;
            string adressDescription = null;

            var interfaceByte = (byte)unit.AdditionalAtributes["0.0.96.12.4.255"];
            interfaceDescription = CreateInterfaceDescription(interfaceByte);

            // The address is used only when this attribute holds a byte array; each byte is
            // written in decimal and space-separated, so {10, 0, 5} becomes "10 0 5".
            var adressArray = unit.AdditionalAtributes["0.0.96.12.6.255"] as byte[];
            if (adressArray != null)
            {
                adressDescription = string.Join(" ", adressArray.Select(s => s.ToString()).ToArray());
            }

            // CreateInterfaceDescription never returns null, so the choice rests on the address
            // alone: without it, the plain group description is used.
            return interfaceDescription != null && adressDescription != null
                ? CreateDescription(interfaceDescription, adressDescription)
                : Description;
        }

        private string CreateDescription(string interfaceDescription, string adressDescription)
        {
            return Description + ", интерфейс: " + interfaceDescription + ", aдрес: " + adressDescription;
        }

        /// <summary>
        /// Rebuilds Units from scratch. For each matching line, the row index is stored as work
        /// time and EventCode as the value, and the whole CSV line is kept as the description.
        /// </summary>
        public override void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
            for (int i = 0; i < profile.Count; i++)
            {
                var prof = profile[i];
                foreach (var eventsString in prof.EventsStrings)
                {
                    if (eventsString.StartsWith(Description))
                        Units.Add(new GroupUnit(prof.Date, (uint)i, EventCode, eventsString));
                }
            }
        }
    }
}
