/*
 * Extends a group unit with an event's length, voltage and depth, and can rescale the voltage
 * values by a transformation ratio.
 */
using System;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class VoltageGroupUnit : GroupUnit
    {
        public VoltageGroupUnit(DateTime time, uint worktime, ushort value, string description, double length = 0, double voltage = 0, double depth = 0) : 
            base(time, worktime, value, description)
        {
            Length = length;
            Voltage = voltage;
            Depth = depth;
        }

        public double Length { get; set; }
        public double Voltage { get; set; }
        public double Depth { get; set; }

        /// <summary>
        /// Returns a new unit and leaves this one unchanged. Voltage and Depth are multiplied while
        /// Length is kept, so Voltage 57.7 with ratio 100 becomes 5770.
        /// </summary>
        public GroupUnit CloneWithVoltageTransformation(uint dataVoltageTransform)
        {
            return new VoltageGroupUnit(Time, Worktime, Value, Description, Length,
                dataVoltageTransform * Voltage, dataVoltageTransform * Depth);
        }
    }
}
