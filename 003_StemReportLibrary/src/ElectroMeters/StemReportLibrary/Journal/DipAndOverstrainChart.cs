/*
 * Builds a time series of voltage dips (record value 30) and overvoltages (record value 31) from a
 * journal within an inclusive window, then wraps it in a step-line chart. Each event gives two
 * points: its depth or peak value at the start, and a return to base voltage at its end. Two
 * baseline points at the window edges fix the time span. Sorting by time makes the step line drop
 * or rise at each event and come back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StemReportLibrary
{
    class DateModel
    {
        public DateTime DateTime { get; set; }
        public double Value { get; set; }
        public static LiveCharts.Configurations.CartesianMapper<DateModel> GetMapper()
        {
            return LiveCharts.Configurations.Mappers.Xy<DateModel>()
            .X(dayModel => (double)(dayModel.DateTime.Ticks) / TimeSpan.FromHours(1).Ticks)
            .Y(dayModel => dayModel.Value);
        }
    }
    class DipAndOverstrainChart
    {
        private const byte OverstrainCode = 31;
        private const byte DipCode = 30;
        public List<DateModel> Models { get; }
        public DipAndOverstrainChart(VoltageProfile journal, double baseVoltage, DateTime startTime, DateTime endTime)
        {
            var res = new List<DateModel>()
            {
                new DateModel()
                {
                    DateTime = startTime,
                    Value = baseVoltage,
                },
                new DateModel()
                {
                    DateTime = endTime,
                    Value = baseVoltage,
                },
            };

            res.AddRange(journal.Records.Where(unit => unit.Time >= startTime && unit.Time <= endTime && unit.RecordValue == DipCode)
                .SelectMany(stemUnit => new List<DateModel>()
            {
                new DateModel()
                {
                    // The event start is Time minus Length milliseconds. For example, with base
                    // 220, a dip ending at 12:00:01 with Length 500 plots its depth at 12:00:00.5
                    // and 220 at 12:00:01.
                    DateTime = stemUnit.Time.AddMilliseconds(-stemUnit.Length),
                    Value = stemUnit.AbsoluteDepth(baseVoltage)
                },
                new DateModel()
                {
                    DateTime = stemUnit.Time,
                    Value = baseVoltage
                },
            }));

            res.AddRange(journal.Records.Where(unit => unit.Time >= startTime && unit.Time <= endTime && unit.RecordValue == OverstrainCode)
                .SelectMany(stemUnit => new List<DateModel>()
            {
                new DateModel()
                {
                    DateTime = stemUnit.Time.AddMilliseconds(-stemUnit.Length),
                    Value = stemUnit.AbsoluteValueOverstrain(baseVoltage)
                },
                new DateModel()
                {
                    DateTime = stemUnit.Time,
                    Value = baseVoltage
                },
            }));
            // OrderBy is stable, so points with equal times keep the order in which they were
            // added.
            this.Models = res.OrderBy(unit => unit.DateTime).ToList();
        }
        public QualityChartModel CreateChart()
        {
            var seriesCollection = new LiveCharts.SeriesCollection(DateModel.GetMapper())
            {
                        new LiveCharts.Wpf.StepLineSeries()
                        {
                            Values = new LiveCharts.ChartValues<DateModel>(Models),
                            PointGeometrySize = 3,
                            StrokeThickness = 5
                        }
            };
            double maxValue = 350;
            // The constructor always adds the two window points, so Models is never empty here and
            // maxValue becomes the highest plotted value plus 10.
            if (Models.Any())
            {
                maxValue = Models.Max(val => val.Value) + 10;
            }

            // After sorting, the first and last models are the earliest and latest plotted times.
            return new QualityChartModel(seriesCollection, 0, maxValue, "Время", "Напряжение, В", Models.First().DateTime, Models.Last().DateTime);
        }
    }
}
