/*
 * Extends the single-code event group so each matching communication entry also names its
 * interface and address. The raw path keeps only entries whose value equals the event code. The
 * CSV path finds those texts again by their Description prefix. The interface code arrives as a
 * string and is looked up in a fixed table. The address arrives as bytes.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    public class StemCommunicationSingleEventGroup : SingleEventGroup
    {
        public StemCommunicationSingleEventGroup(GroupId id, byte eventCode) : base(id, eventCode) { }

        public override void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();
            foreach (var unit in profile.Units)
            {
                if (unit.Value == EventCode)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, CreateDescription(unit)));
            }
        }

        private string CreateDescription(RawEventProfileUnit unit)
        {
            string interfaceDescription = null;
            string adressDescription = null;

            // An empty string counts as interface 0. A value that is not a string becomes null and
            // leaves the interface unresolved.
            var inf = unit.AdditionalAtributes["0.0.96.12.4.255"] as string;
            if (inf == "")
                inf = "0";
            var adr = unit.AdditionalAtributes["0.0.96.12.6.255"] as byte[];
            if (adr != null)
            {
                // Bytes are written in decimal, separated by spaces; for example, {10, 0, 5}
                // becomes "10 0 5".
                adressDescription = String.Join(" ", adr.Select(s => s.ToString()).ToArray());
            }

            if (inf != null)
            {
                byte infByte = 0;
                if (byte.TryParse(inf, out infByte))
                {
                    if (InterfaceDescription.ContainsKey(infByte))
                        interfaceDescription = InterfaceDescription[infByte];
                }
            }

            // If either part is unresolved, the plain Description is returned. This happens with a
            // non-numeric interface, a code above 5, or no byte array.
            if (interfaceDescription == null || adressDescription == null)
                return Description;
            else
                return CreateDescription(interfaceDescription, adressDescription);
        }

        private string CreateDescription(string interfaceDescription, string adressDescription)
        {
            return Description + ", интерфейс: " + interfaceDescription + ", aдрес: " + adressDescription;
        }

        public override void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();

            for (var i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (var es in unit.EventsStrings)
                {
                    // Accepting either the exact Description or Description plus comma-space
                    // matches both the plain and the detailed texts built above.
                    if (es == Description || es.StartsWith(Description + ", "))
                        Units.Add(new GroupUnit(unit.Date, (uint)i, EventCode, es));
                }
            }
        }

        private static readonly Dictionary<byte, string> InterfaceDescription = new Dictionary<byte, string>()
        {
            { 0x0, "RS485-1"},
            { 0x1, "RS485-2"},
            { 0x2, "Оптопорт" },
            { 0x3, "TCP socket 1" },
            { 0x4, "TCP socket 2" },
            { 0x5, "GSM" },
        };
    }
}
