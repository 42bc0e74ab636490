/*
 * Turns an archive record into a chart point with its time, an index and a value. One constructor
 * rescales the value to a band offset by additionalValue; the other keeps it as is.
 */
using System;
using DLMSClient.Net.MeterVariants;

namespace Meter_Config.Models.AchieveModels
{
    public class ArchiveChartUnit
    {
        private static readonly int _minLineValue = 90;
        private static readonly int _maxLine = 40;
        public DateTime Time { get; }
        public double Value { get; }
        public int Index { get; }

        public ArchiveChartUnit(ArchiveRecord record, int index, int additionalValue)
        {
            Index = index;
            Time = record.Time;
            // A record value of 50 with additionalValue 5 gives 90 + 50 / 100 * 40 + 5 = 115.
            Value = _minLineValue + (record.Value.DoubleValue / 100d * _maxLine) + additionalValue;
        }
        public ArchiveChartUnit(ArchiveRecord record, int index)
        {
            Index = index;
            Time = record.Time;
            Value = record.Value.DoubleValue;
        }
    }
}
