/*
 * Adds up how long main power was on within a time window, using the main power on and off records
 * held in Records. The on and off records inside the window are taken in their stored order, and
 * each on/off pair adds its span to the total. The last record at or before the window start sets
 * the state at the start of the window. Validate rejects a profile whose Records is null, which
 * the calculation dereferences without a check.
 */
using System;
using System.Linq;

namespace StemReportLibrary
{
    public class PowerProfile
    {
        public ProfileRecord[] Records { get; set; }

        internal const byte MainPowerOnCode = 128;
        internal const byte MainPowerOffCode = 129;
        internal const byte MeterPowerOnCode = 2;
        internal const byte MeterPowerOffCode = 1;
        internal TimeSpan CalculateTotalPowerOnTime(DateTime startTime, DateTime endTime)
        {
            var result = new TimeSpan();
            var records = Records.Where(gr => gr.RecordValue == MainPowerOnCode || gr.RecordValue == MainPowerOffCode).ToArray();
            // With no record at or before startTime, power counts as on from the window start.
            var prev_mode = new ProfileRecord { RecordValue = MainPowerOnCode, Time = startTime };
            var first = records.OrderBy(unit => unit.Time).LastOrDefault(unit => unit.Time <= startTime);
            if (first != null)
                prev_mode = first;
            // startTime is reused as the time of the last on record. Example: window 00:00–10:00
            // with off at 02:00 and on at 05:00 gives 2h + 5h = 7h.
            foreach (var rec in records.Where(unit => (unit.Time >= startTime && unit.Time <= endTime)))
            {
                if (rec.RecordValue == MainPowerOnCode)
                {
                    startTime = rec.Time;
                    prev_mode = rec;
                }
                if (rec.RecordValue == MainPowerOffCode)
                {
                    if (prev_mode.RecordValue == MainPowerOnCode)
                        result += rec.Time - startTime;
                    prev_mode = rec;
                }
            }
            if (prev_mode.RecordValue == MainPowerOnCode)
            {
                // Power still on at the end runs to endTime. Max clips an on record that lies
                // before the window to the window start.
                result += endTime - new[] { prev_mode.Time, startTime }.Max();
            }
            return result;
        }
        /// <summary>
        /// Throws IncorrectPowerProfileException when Records is null.
        /// </summary>
        internal void Validate()
        {
            if (Records == null)
                throw new IncorrectPowerProfileException();
        }

    }
}
