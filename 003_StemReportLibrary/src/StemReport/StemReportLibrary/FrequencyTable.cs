/*
 * Builds a frequency-deviation summary for one reporting interval from quality and power event
 * logs. The constructor runs Create, which turns each matching event inside the inclusive
 * start–end range into a DateModel with a signed deviation (±0.2, ±0.4, or 0 for returns and
 * power-off). It then sorts these by time and magnitude. From that list it derives a text table, a
 * chart series with one point per timestamp bounded by the interval ends, and the overall maximum
 * and minimum deviation. The nested comparers supply the magnitude-based ordering.
 */
namespace StemReportLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    internal class FrequencyTable
    {
        #region Fields

        /// <summary>
        /// Codes matched against RecordValue of quality records. Create maps each one to a fixed
        /// signed deviation, and maps both return codes to 0.
        /// </summary>
        private const byte FrequencyReductionOfMoreThanZeroPointFourCode = 16;

        private const byte FrequencyReductionOfMoreThanZeroPointTwoCode = 32;

        private const byte FrequencyIncreaseOfMoreThanZeroPointTwoCode = 64;

        private const byte FrequencyIncreaseOfMoreThanZeroPointFourCode = 128;

        private const byte ReturnAfterFrequencyDeviationZeroPointTwoCode = 129;

        private const byte ReturnAfterFrequencyDeviationZeroPointFourCode = 130;

        #endregion

        #region Constructors

        public FrequencyTable(QualityProfile quality, PowerProfile power, DateTime startTime, DateTime endTime)
        {
            Create(quality, power, startTime, endTime);
        }
        #endregion

        #region Properties

        /// <summary>
        /// One point per distinct time, keeping the entry of largest magnitude, plus added points
        /// at the interval start and end.
        /// </summary>
        public List<DateModel> ChartModels { get; set; }

        /// <summary>
        /// MaxFValue is never below 0 and MinFValue never above 0, because Create adds zero-valued
        /// start and end points before taking them.
        /// </summary>
        public double MaxFValue { get; set; }

        public double MinFValue { get; set; }

        /// <summary>
        /// One row per matched event in sorted order; unlike ChartModels, the same time can appear
        /// more than once.
        /// </summary>
        public List<FrequencyUnit> Table { get; set; }

        #endregion

        #region Methods

        private void Create(QualityProfile quality, PowerProfile powerProfile, DateTime startTime, DateTime endTime)
        {
            var models = new List<DateModel>();

            // Returns to nominal after either deviation level become 0, so the chart drops back to
            // the baseline.
            foreach (var unit in quality.Records.Where(group => group.RecordValue == ReturnAfterFrequencyDeviationZeroPointFourCode || group.RecordValue == ReturnAfterFrequencyDeviationZeroPointTwoCode).Where(unit => unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                        {
                            DateTime = unit.Time,
                            Value = 0
                        });
            }

            foreach (var unit in quality.Records.Where(group => group.RecordValue == FrequencyIncreaseOfMoreThanZeroPointFourCode).Where(unit => unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                        {
                            DateTime = unit.Time,
                            Value = 0.4
                        });
            }

            foreach (var unit in quality.Records.Where(group => group.RecordValue == FrequencyIncreaseOfMoreThanZeroPointTwoCode).Where(unit => unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                    {
                        DateTime = unit.Time,
                        Value = 0.2
                    });
            }

            foreach (var unit in quality.Records.Where(group => group.RecordValue == FrequencyReductionOfMoreThanZeroPointFourCode).Where(unit => unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                    {
                        DateTime = unit.Time,
                        Value = -0.4
                    });
            }

            foreach (var unit in quality.Records.Where(group => group.RecordValue == FrequencyReductionOfMoreThanZeroPointTwoCode).Where(unit => unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                    {
                        DateTime = unit.Time,
                        Value = -0.2
                    });
            }

            // Power-off events also become 0, ending any deviation level shown before them.
            foreach (var unit in powerProfile.Records.Where(unit => unit.RecordValue == PowerProfile.MeterPowerOffCode && unit.Time >= startTime && unit.Time <= endTime))
            {
                models.Add(
                    new DateModel
                    {
                        DateTime = unit.Time,
                        Value = 0
                    });
            }

            // Sorted before the table is built so rows run by time and, within one time, from
            // smallest to largest magnitude.
            models = models.OrderBy(v => v, new FrequencyComparer()).ToList();

            Table = this.GetTable(models);

            // Значение на стартовый временной отрезок
            models.Add(new DateModel { DateTime = startTime, Value = 0 });

            // At each timestamp the largest magnitude wins, so -0.4 beats 0.2 and either beats the
            // zero start point. OrderByDescending is stable, so among equal magnitudes the entry
            // earlier in the list is kept.
            ChartModels = models.GroupBy(x => x.DateTime).Select(x => x.OrderByDescending(v => v.Value, new AbsComparer()).First()).OrderBy(d => d.DateTime).ToList();

            // Repeats the last level at endTime so the series reaches the interval end. For
            // example, a lone 0.2 event gives a final point (endTime, 0.2).
            ChartModels.Add(new DateModel { DateTime = endTime, Value = ChartModels.Any() ? ChartModels.Last().Value : 0 });

            // Это значение на конца временного отрезка
            models.Add(new DateModel { DateTime = endTime, Value = 0 });

            models = models.OrderBy(v => v, new FrequencyComparer()).ToList();

            // The bounds include the added zeros, so with only +0.4 events the range is 0 to 0.4.
            this.MaxFValue = models.Max(val => val.Value);
            this.MinFValue = models.Min(val => val.Value);
        }

        /// <summary>
        /// Formats each deviation as a one-decimal bound string in the current culture, and prints
        /// values within 0.1 of zero as "0". For example, -0.2 becomes "&lt;=-0.2" and 0.4 becomes
        /// "&gt;=0.4".
        /// </summary>
        private List<FrequencyUnit> GetTable(List<DateModel> models)
        {
            return models.Select(
                dataUnit =>
                {
                    if (dataUnit.Value < (-0.1))
                    {
                        return new FrequencyUnit { Time = dataUnit.DateTime, Value = string.Format("<={0:0.0}", dataUnit.Value) };
                    }

                    if (dataUnit.Value > 0.1)
                    {
                        return new FrequencyUnit { Time = dataUnit.DateTime, Value = string.Format(">={0:0.0}", dataUnit.Value) };
                    }

                    return new FrequencyUnit { Time = dataUnit.DateTime, Value = "0" };
                }).ToList();
        }
        #endregion

        public class FrequencyUnit
        {
            public DateTime Time { get; set; }

            public string Value { get; set; }
        }

        /// <summary>
        /// Orders doubles by absolute value, so -0.4 and 0.4 compare equal.
        /// </summary>
        private class AbsComparer : IComparer<double>
        {
            public int Compare(double x, double y)
            {
                x = Math.Abs(x);
                y = Math.Abs(y);

                return x.CompareTo(y);
            }
        }

        /// <summary>
        /// Orders by time, then by absolute value ascending, so at one time a 0 comes before ±0.2
        /// and ±0.2 before ±0.4.
        /// </summary>
        private class FrequencyComparer : IComparer<DateModel>
        {
            public int Compare(DateModel a, DateModel b)
            {
                if (!a.DateTime.Equals(b.DateTime))
                {
                    return a.DateTime.CompareTo(b.DateTime);
                }

                var fc1 = Math.Abs(a.Value);
                var fc2 = Math.Abs(b.Value);

                return fc1.CompareTo(fc2);
            }
        }
    }
}
