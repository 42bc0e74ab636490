/*
 * Builds the list of events for one communication event code, either from a profile read from the
 * device or from rows of a CSV file. For device entries whose code equals EventCode, the base
 * Description is extended with an interface name and an address taken from two additional
 * attributes, but only when both can be resolved. CSV rows are matched back by their text: either
 * the exact Description or the extended form, which starts with Description followed by ", ". Each
 * init call replaces Units with a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class GarlaniaCommunicationSingleEventGroup : SingleEventGroup
    {

        /// <summary>
        /// Interface numbers 0 to 4 have names here; any other number leaves the description
        /// unextended.
        /// </summary>
        private static readonly Dictionary<byte, string> InterfaceDescription = new Dictionary<byte, string>()
        {
            { 0, "Оптопорт" },
            { 1, "RS485" },
            { 2, "GSM" },
            { 3, "RF" },
            { 4, "Ethernet" },
        };

        public GarlaniaCommunicationSingleEventGroup(GroupId id, byte eventCode) : base(id, eventCode)
        {
        }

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

            string interfaseId = unit.AdditionalAtributes["0.0.96.12.4.255"] as string;
            // An empty interface attribute is read as interface 0.
            if (interfaseId != null && interfaseId.Equals(""))
                interfaseId = "0";
            var adress = unit.AdditionalAtributes["0.0.96.12.6.255"] as byte[];

            if (adress != null)
            {
                // Address bytes become decimal numbers separated by spaces, e.g. {10, 0, 5} gives
                // "10 0 5".
                adressDescription = string.Join(" ", adress.Select(s => s.ToString()).ToArray());

            }
            

            if (interfaseId != null)
            {
                byte temp = 0;
                if (byte.TryParse(interfaseId,out temp))
                {
                    if (InterfaceDescription.ContainsKey(temp))
                        interfaceDescription = InterfaceDescription[temp];
                }
                  
            }
            
            // Falls back to the plain Description when the interface or the address is missing,
            // not a string or byte array, not parseable, or unknown.
            if (interfaceDescription == null || adressDescription == null) return Description;
            return CreateDescription(interfaceDescription, adressDescription);
        }

        private string CreateDescription(string interfaceDescription, string adressDescription)
        {
            return Description + ", интерфейс: " + interfaceDescription + ", aдрес: " + adressDescription;
        }

        public override void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
            for (int i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (string description in unit.EventsStrings)
                {
                    // The ", " suffix check matches the text built by the two-string
                    // CreateDescription overload.
                    if (description == Description || description.StartsWith(Description + ", "))
                        Units.Add(new GroupUnit(unit.Date, (uint) i, EventCode, description));
                }
            }

        }


    }
}
