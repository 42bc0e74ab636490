/*
 * Classifies voltage dips (record value 30) inside an inclusive time window into a grid of
 * residual voltage bands by duration bands. It counts only the cells that occur, and ToTable
 * expands the grid to every cell, filling zeros. The constructor builds the grid at once from the
 * journal and keeps the journal and window, so CreateDipEvents can later list the same records one
 * by one. Record Length is read as milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StemReportLibrary
{
    class DipTable
    {
        public class DipUnit
        {
            public double Length { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public double DepthInPercent { get; set; }
            public double Voltage { get; set; }
        }
        private const byte DipCode = 30;
        internal DipUnit[] CreateDipEvents()
        {
            // The start time comes from subtracting Length milliseconds from the record's end
            // Time. Length is reported in seconds, and AnyPhaseVoltage is divided by 1000.
            return this._profile.Records.Where(unit => unit.RecordValue == DipCode && unit.Time >= StartTime && unit.Time <= EndTime).Select(
                stemUnit => new DipUnit()
                {
                    DepthInPercent = stemUnit.DepthInPercent,
                    Length = stemUnit.Length / 1000.0,
                    Voltage = stemUnit.AnyPhaseVoltage/1000.0,
                    EndTime=stemUnit.Time,
                    StartTime = stemUnit.Time.AddMilliseconds(-stemUnit.Length)
                }).ToArray();
        }
        /// <summary>
        /// Residual voltage bands, as a percent of 100 minus the depth. The numbers form the first
        /// digit of the column names.
        /// </summary>
        public enum DipValue
        {
            U90_85 = 1,
            U85_70 = 2,
            U70_40 = 3,
            U40_10 = 4,
            U10_0 = 5,
        }
        /// <summary>
        /// Duration bands in seconds. The numbers form the second digit of the column names.
        /// </summary>
        public enum DipPeriodValue
        {
            L0_2 = 1,
            L0_5 = 2,
            L1_0 = 3,
            L5_0 = 4,
            L20_0 = 5,
            L60_0 = 6,
        }
        /// <summary>
        /// Outer and inner keys exist only for combinations that actually occurred.
        /// </summary>
        public Dictionary<DipValue, Dictionary<DipPeriodValue, int>> Table { get; set; }
        private VoltageProfile _profile { get; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DipTable(VoltageProfile journal, double baseVoltage, DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
            _profile = journal;
            Table = this.CreateTable(journal,baseVoltage, startTime, endTime);
        }
        public Dictionary<string, double> ToTable()
        {
            var resultTable = new Dictionary<string, double>();
            var dipPeriodValues = Enum.GetValues(typeof(DipPeriodValue)).Cast<DipPeriodValue>();
            foreach (var i in Enum.GetValues(typeof(DipValue)).Cast<DipValue>())
            {
                foreach (var j in dipPeriodValues)
                {
                    // For example, U70_40 with L1_0 gives "[Dip33]". This makes 30 columns in all,
                    // 5 bands times 6.
                    var columnName = $"[Dip{i:D}{j:D}]";
                    if (Table.ContainsKey(i) && Table[i].ContainsKey(j))
                    {
                        resultTable.Add(columnName, Table[i][j]);
                    }
                    else
                    {
                        resultTable.Add(columnName, 0);
                    }
                }
            }
            return resultTable;
        }
        /// <summary>
        /// These parameters hide the properties of the same name, but the constructor passes the
        /// same values.
        /// </summary>
        private Dictionary<DipValue, Dictionary<DipPeriodValue, int>> CreateTable(VoltageProfile journal,double baseVoltage, DateTime StartTime, DateTime EndTime)
        {
            var s = new Dictionary<DipValue, Dictionary<DipPeriodValue, int>>();
            foreach (var stemUnit in journal.Records.Where(unit => unit.RecordValue == DipCode && unit.Time >= StartTime && unit.Time <= EndTime).ToList())
            {
                var valueIdx = this.GetDipValue(stemUnit.DepthInPercent);
                var periodIdx = this.GetPeriodValue(stemUnit.Length / 1000.0);
                // A dip that falls outside either band set is dropped silently and is not counted
                // anywhere.
                if (valueIdx.HasValue && periodIdx.HasValue)
                {
                    if (!s.ContainsKey(valueIdx.Value))
                    {
                        s[valueIdx.Value] = new Dictionary<DipPeriodValue, int>();
                    }
                    if (!s[valueIdx.Value].ContainsKey(periodIdx.Value))
                    {
                        s[valueIdx.Value][periodIdx.Value] = 0;
                    }
                    s[valueIdx.Value][periodIdx.Value] += 1;
                }
            }
            return s;
        }

        /// <summary>
        /// Depth is turned into residual voltage. For example, a depth of 25% leaves 75, which is
        /// U85_70. A residual of 90 or more, or below 0, returns null. Lower bounds are inclusive
        /// here.
        /// </summary>
        private DipValue? GetDipValue(double depthInPercent)
        {
            var value = 100.0 - depthInPercent;
            if (value >= 85 && value < 90)
            {
                return DipValue.U90_85;
            }
            else if (value >= 70 && value < 85)
            {
                return DipValue.U85_70;
            }
            else if (value >= 40 && value < 70)
            {
                return DipValue.U70_40;
            }
            else if (value >= 10 && value < 40)
            {
                return DipValue.U40_10;
            }
            else if (value >= 0 && value < 10)
            {
                return DipValue.U10_0;
            }
            return null;
        }

        /// <summary>
        /// Bands run from just above 0.01 s up to 60 s, with inclusive upper bounds. For example,
        /// 300 ms becomes 0.3 s, which is L0_5. Anything of 0.01 s or less, or above 60 s, returns
        /// null and is not counted. Together with the depth example, a 25% dip lasting 300 ms lands
        /// in "[Dip22]".
        /// </summary>
        private DipPeriodValue? GetPeriodValue(double period)
        {
            if (period > 0.01 && period <= 0.2)
            {
                return DipPeriodValue.L0_2;
            }
            else if (period > 0.2 && period <= 0.5)
            {
                return DipPeriodValue.L0_5;
            }
            else if (period > 0.5 && period <= 1)
            {
                return DipPeriodValue.L1_0;
            }
            else if (period > 1 && period <= 5)
            {
                return DipPeriodValue.L5_0;
            }
            else if (period > 5 && period <= 20)
            {
                return DipPeriodValue.L20_0;
            }
            else if (period > 20 && period <= 60)
            {
                return DipPeriodValue.L60_0;
            }
            return null;
        }
    }
}
