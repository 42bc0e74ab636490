/*
 * Counts interruption records (record value 27) from a voltage journal that fall inside an
 * inclusive time window, grouped into seven duration bands, and tracks the longest one. The
 * constructor stores the journal and window and builds the counts at once. ToTable then turns them
 * into named columns, and CreateAbortEvents re-reads the same journal and window to list each
 * event. Record Length is read as milliseconds and reported in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace StemReportLibrary
{
    public class AbortTable
    {
        private const byte AbortCode = 27;
        /// <summary>
        /// Duration bands in seconds. The numeric values become the digits in the "[ABn]" column
        /// names.
        /// </summary>
        private enum AbortPeriodValue
        {
            L0_5 = 1,
            L1_0 = 2,
            L5_0 = 3,
            L20_0 = 4,
            L60_0 = 5,
            L180_0 = 6,
            LMore180 = 7,
        }

        /// <summary>
        /// Every band key is seeded to zero by CreateTable, so each band is present even when no
        /// event fell in it.
        /// </summary>
        private Dictionary<AbortPeriodValue, int> Table { get; set; }
        /// <summary>
        /// Longest counted interruption in seconds. It is 0 when the window holds no interruptions.
        /// </summary>
        public double MaxDuration { get; set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
        public AbortTable(VoltageProfile journal, DateTime startTime, DateTime endTime)
        {
            _profile = journal;
            EndTime = endTime;
            StartTime = startTime;
            this.CreateTable(journal, startTime, endTime);
        }
        private VoltageProfile _profile { get; }
        /// <summary>
        /// Emits one column per band, from "[AB1]" to "[AB7]", because format D writes the enum's
        /// number. For example, L20_0 becomes "[AB4]". The "[ABMaxDuration]" column is added last.
        /// </summary>
        public Dictionary<string, double> ToTable()
        {
            var resultTable = new Dictionary<string, double>();
            foreach (var idx in Enum.GetValues(typeof(AbortPeriodValue)).Cast<AbortPeriodValue>())
            {
                var columnName = string.Format("[AB{0:D}]", idx);
                if (this.Table.ContainsKey(idx))
                {
                    resultTable.Add(columnName, this.Table[idx]);
                }
                else
                {
                    resultTable.Add(columnName, 0);
                }
            }
            resultTable.Add("[ABMaxDuration]", MaxDuration);
            return resultTable;
        }
        private void CreateTable(VoltageProfile journal, DateTime startTime, DateTime endTime)
        {
            var s = new Dictionary<AbortPeriodValue, int>();
            Enum.GetValues(typeof(AbortPeriodValue)).Cast<AbortPeriodValue>().ToList().ForEach(val =>
            {
                s.Add(val, 0);
            });
            var maxdur = 0.0;
            // Both window ends are inclusive. A record stamped exactly at endTime is counted.
            var abortEvents = journal.Records.Where(unit => unit.RecordValue == AbortCode && unit.Time >= startTime && unit.Time <= endTime).ToList();
            if (abortEvents.Count > 0)
            {
                foreach (var stemUnit in abortEvents)
                {
                    // Converts milliseconds to seconds. For example, 750 ms becomes 0.75 s, which
                    // falls in L1_0.
                    double length = stemUnit.Length / 1000.0;
                    var idx = this.GetPeriodValue(length);
                    // A null band happens only for NaN, so such a record changes neither the
                    // counts nor the maximum.
                    if (idx.HasValue)
                    {

                        if (!s.ContainsKey(idx.Value))
                        {
                            s[idx.Value] = 0;
                        }

                        s[idx.Value] += 1;
                        if (length > maxdur)
                        {
                            maxdur = length;
                        }
                    }
                }
            }
            MaxDuration = maxdur;
            this.Table = s;
        }

        public class AbortUnit
        {
            public double Length { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
        }

        internal AbortUnit[] CreateAbortEvents()
        {
            // A record's Time is when the event ended, so its start is found by subtracting Length
            // milliseconds.
            return this._profile.Records.Where(unit => unit.RecordValue == AbortCode && unit.Time >= StartTime && unit.Time <= EndTime).Select(stemUnit => new AbortUnit()
            {
                Length = stemUnit.Length / 1000.0,
                EndTime = stemUnit.Time,
                StartTime = stemUnit.Time.AddMilliseconds(-stemUnit.Length)
            }
            ).ToArray();
        }

        /// <summary>
        /// Lower bounds are exclusive and upper bounds inclusive. Any value up to 0.5, including
        /// zero or a negative value, lands in L0_5. A value of exactly 1.0 is L1_0, while 1.001 is
        /// L5_0.
        /// </summary>
        private AbortPeriodValue? GetPeriodValue(double period)
        {
            if (period <= 0.5)
            {
                return AbortPeriodValue.L0_5;
            }
            else if (period > 0.5 && period <= 1)
            {
                return AbortPeriodValue.L1_0;
            }
            else if (period > 1 && period <= 5)
            {
                return AbortPeriodValue.L5_0;
            }
            else if (period > 5 && period <= 20)
            {
                return AbortPeriodValue.L20_0;
            }
            else if (period > 20 && period <= 60)
            {
                return AbortPeriodValue.L60_0;
            }
            else if (period > 60 && period <= 180)
            {
                return AbortPeriodValue.L180_0;
            }
            else if (period > 180)
            {
                return AbortPeriodValue.LMore180;
            }
            return null;
        }


    }
}
