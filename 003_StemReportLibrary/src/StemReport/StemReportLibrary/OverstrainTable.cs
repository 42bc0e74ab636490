/*
 * Counts overstrain events from a voltage profile journal, grouping them by depth band and
 * duration band within an inclusive time window. Only records carrying the overstrain code are
 * considered. The count table is built once, in the constructor. ToTable flattens those counts
 * into fixed string keys, filling zeros for any combination not seen. CreateOverstrainEvents
 * re-reads the profile on each call using the current StartTime and EndTime, so it can disagree
 * with the table if those properties are changed after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StemReportLibrary
{
    class OverstrainTable
    {
        /// <summary>
        /// Both the table builder and the event list keep only records whose RecordValue equals
        /// this code.
        /// </summary>
        private const byte OverstrainCode = 31;

        public OverstrainTable(VoltageProfile journal, double baseVoltage, DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
            _profile = journal;
            // Table is computed only here, so later assignments to StartTime or EndTime leave it
            // unchanged.
            Table = CreateTable(journal, baseVoltage, startTime, endTime);
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        private VoltageProfile _profile { get; }

        /// <summary>
        /// The outer key is the depth band, the inner key is the duration band, and the value is
        /// the event count; a band pair appears only after at least one event falls into it.
        /// </summary>
        Dictionary<OverstarinValue, Dictionary<OverstrainPeriodValue, int>> Table { get; set; }

        public Dictionary<string, double> ToTable()
        {
            var result = new Dictionary<string, double>();

            // Iterating every enum value makes the output always hold 4 × 6 = 24 keys, whatever
            // Table contains.
            var allPeriods = Enum.GetValues(typeof(OverstrainPeriodValue)).Cast<OverstrainPeriodValue>().ToArray();

            foreach (var os in Enum.GetValues(typeof(OverstarinValue)).Cast<OverstarinValue>())
            {
                foreach (var l in allPeriods)
                {
                    // The "D" format writes each enum's numeric value, so U120_140 (2) with L0_5
                    // (2) gives the key "[OS22]".
                    var key = string.Format("[OS{0:D}{1:D}]", os, l);

                    if (Table.ContainsKey(os) && Table[os].ContainsKey(l))
                    {
                        result.Add(key, Table[os][l]);
                    }
                    else
                    {
                        result.Add(key, 0);
                    }
                }
            }

            return result;
        }

        internal OverstrainUnit[] CreateOverstrainEvents()
        {
            // Record Time is taken as the event end, and start is end minus Length milliseconds.
            // For example, Time 12:00:01.500 with Length 1500 gives a StartTime of 12:00:00 and a
            // Length of 1.5.
            return _profile.Records.Where(unit => unit.RecordValue == OverstrainCode && unit.Time >= StartTime && unit.Time <= EndTime).Select(stemUnit => new OverstrainUnit
                {
                    DepthInPercent = stemUnit.DepthInPercent,
                    Length = stemUnit.Length / 1000.0,
                    Voltage = stemUnit.AnyPhaseVoltage / 1000.0,
                    EndTime = stemUnit.Time,
                    StartTime = stemUnit.Time.AddMilliseconds(-stemUnit.Length)
                }).ToArray();
        }

        Dictionary<OverstarinValue, Dictionary<OverstrainPeriodValue, int>> CreateTable(VoltageProfile journal, double baseVoltage, DateTime StartTime, DateTime EndTime)
        {
            var rawResult = new Dictionary<OverstarinValue, Dictionary<OverstrainPeriodValue, int>>();

            // The window is inclusive at both ends; the StartTime and EndTime parameters shadow
            // the properties of the same names.
            foreach (var unit in journal.Records.Where(unit => unit.RecordValue == OverstrainCode && unit.Time >= StartTime && unit.Time <= EndTime))
            {
                var os = GetOverstrainValue(unit.DepthInPercent);
                var l = GetPeriodValue(unit.Length / 1000.0);

                // Events whose depth or duration falls outside every band are dropped without
                // being counted.
                if (os.HasValue && l.HasValue)
                {
                    // The inner dictionary and the zero entry are created first because += through
                    // the indexer on a missing key would throw KeyNotFoundException.
                    if (!rawResult.ContainsKey(os.Value))
                    {
                        rawResult[os.Value] = new Dictionary<OverstrainPeriodValue, int>();
                    }

                    if (!rawResult[os.Value].ContainsKey(l.Value))
                    {
                        rawResult[os.Value][l.Value] = 0;
                    }

                    rawResult[os.Value][l.Value] += 1;
                }
            }

            return rawResult;
        }

        private OverstarinValue? GetOverstrainValue(double depth)
        {
            // Depth is shifted by 100 before banding, so a depth of 15 gives 115 and maps to
            // U110_120. Each band excludes its lower edge and includes its upper edge, so a depth
            // of 10 or less, or above 80, returns null.
            var nU = depth + 100.0;

            if (nU > 110.0 && nU <= 120.0)
            {
                return OverstarinValue.U110_120;
            }

            if (nU > 120.0 && nU <= 140.0)
            {
                return OverstarinValue.U120_140;
            }

            if (nU > 140.0 && nU <= 160.0)
            {
                return OverstarinValue.U140_160;
            }

            if (nU > 160.0 && nU <= 180.0)
            {
                return OverstarinValue.U160_180;
            }

            return null;
        }

        /// <summary>
        /// These numeric values form the digits of ToTable's keys, so renumbering them changes the
        /// output keys.
        /// </summary>
        private enum OverstarinValue
        {
            U110_120 = 1,

            U120_140 = 2,

            U140_160 = 3,

            U160_180 = 4
        }

        private OverstrainPeriodValue? GetPeriodValue(double period)
        {
            // The input is Length in seconds. Upper edges are inclusive, so 0.2 maps to L0_2 and
            // 0.21 maps to L0_5. Values of 0.01 or less, or above 60, return null.
            if (period > 0.01 && period <= 0.2)
            {
                return OverstrainPeriodValue.L0_2;
            }

            if (period > 0.2 && period <= 0.5)
            {
                return OverstrainPeriodValue.L0_5;
            }

            if (period > 0.5 && period <= 1.0)
            {
                return OverstrainPeriodValue.L1_0;
            }

            if (period > 1.0 && period <= 5.0)
            {
                return OverstrainPeriodValue.L5_0;
            }

            if (period > 5.0 && period <= 20.0)
            {
                return OverstrainPeriodValue.L20_0;
            }

            if (period > 20.0 && period <= 60.0)
            {
                return OverstrainPeriodValue.L60_0;
            }

            return null;
        }

        private enum OverstrainPeriodValue
        {
            L0_2 = 1,

            L0_5 = 2,

            L1_0 = 3,

            L5_0 = 4,

            L20_0 = 5,

            L60_0 = 6
        }

        /// <summary>
        /// One event with its duration in seconds, its computed start and end, its depth and its
        /// voltage.
        /// </summary>
        public class OverstrainUnit
        {
            public double Length { get; set; }

            public DateTime StartTime { get; set; }

            public DateTime EndTime { get; set; }

            public double DepthInPercent { get; set; }

            public double Voltage { get; set; }
        }
    }
}
