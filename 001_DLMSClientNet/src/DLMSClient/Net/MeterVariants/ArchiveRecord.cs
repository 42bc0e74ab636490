/*
 * Immutable pair of a timestamp and a FractionalNumber reading.
 */
using System;

namespace DLMSClient.Net.MeterVariants
{
    public class ArchiveRecord
    {
        public DateTime Time { get; }
        public FractionalNumber Value { get; }

        public ArchiveRecord(DateTime time, FractionalNumber value)
        {
            Time = time;
            Value = value;
        }

        /// <summary>
        /// Builds a new record at the same Time; its value is Value divided by maxValue, then
        /// multiplied by FractionalNumber(100, 4).
        /// </summary>
        public ArchiveRecord Clone(FractionalNumber maxValue, double additionalValue)
        {
            return new ArchiveRecord(Time, Value / maxValue * new FractionalNumber(100, 4));
        }
    }
}
