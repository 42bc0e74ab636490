/*
 * Builds a group of voltage events for a single event code, either from a raw meter event profile
 * or from CSV rows. The raw path keeps the units whose value equals the code and reads duration,
 * depth and voltage from each unit's extra attributes into a formatted description. The CSV path
 * can only match that description text, so its numeric fields stay zero. Cloning rebuilds the
 * group with every unit rescaled by a voltage transformation factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;
    public class StemVoltageEventGroup : SingleEventGroup
    {
        private static readonly Dictionary<byte, string> InterfaceDescription = new Dictionary<byte, string>
        {
            { 0, "RS485-1" },
            { 1, "RS485-2" },
            { 2, "Оптопорт" },
            { 3, "TCP socket 1" },
            { 4, "TCP socket 2" },
            { 5, "GSM" }
        };

        public StemVoltageEventGroup(GroupId id, byte eventCode):base(id, eventCode)
        {
            
        }

        public override void InitWithRawEventProfile(RawEventProfile profile)
        {
            // Replacing the list rather than appending keeps repeated initialisation from
            // accumulating duplicate units.
            Units = new List<GroupUnit>();

            foreach (var eventUnit in profile.Units)
            {
                if (eventUnit.Value == this.EventCode)
                    Units.Add(CreateGroup(eventUnit));
            }
        }

        private VoltageGroupUnit CreateGroup(RawEventProfileUnit unit)
        {
            // Unboxing with (uint) needs the stored attribute to be exactly a uint, otherwise an
            // InvalidCastException is thrown.
            var length = (uint)(unit.AdditionalAtributes)["0.0.96.8.10.255"];
            // Raw values are in thousandths, so 230500 becomes 230.5.
            var depth = (uint)(unit.AdditionalAtributes)["1.0.12.7.4.255"] /1000d;
            var voltage = (uint)(unit.AdditionalAtributes)["1.0.12.7.0.255"] /1000d;

            var description = CreateDescription(length, depth, voltage);

            return new VoltageGroupUnit(unit.DateTime, unit.WorkTime, unit.Value, description, length, voltage, depth);
        }

        private string CreateDescription(UInt32 length, double depth, double voltage)
        {
            return Description + " (Длительность: " + length.ToString() + " мс. , Напряжение: " + voltage.ToString("0.000") + " В. , Глубина: " + depth.ToString("0.000") + " %)";
        }

        public override void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
        
            for (int i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (var eventString in unit.EventsStrings)
                {
                    // The " (" suffix matches only descriptions built by CreateDescription and not
                    // a bare Description.
                    if (eventString.StartsWith(Description + " ("))
                        Units.Add(new VoltageGroupUnit(unit.Date, (uint)i, EventCode, eventString,0, 0, 0));
                }
            }
        }

        public IGroup CloneWithVoltageTransformation(uint dataVoltageTransform)
        {
            return new StemVoltageEventGroup(Id, EventCode)
            {
                Units = Units.Select(unit =>
                {
                    // Both init paths add only VoltageGroupUnit, so this cast holds for units
                    // built here.
                    var groupUnit = (VoltageGroupUnit)unit;
                    return groupUnit.CloneWithVoltageTransformation(dataVoltageTransform);
                }).ToList()
            };
        }
    }
}
