/*
 * Turns a harmonic profile response into a table of per-harmonic rows and a chart. Init fills
 * Cells with one HarmonicUnitCell per harmonic. It then replaces Series with one column series per
 * phase, plus a step line built from the static table in HarmonicUnitCell. The rows and the step
 * line both read that table, keyed by harmonic number. Init can run again on a new response: it
 * reuses the Cells collection but assigns a new Series object.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;

namespace Meter_Config.ViewModel
{
    public class HarmonicProfileViewModel : ObservableObject
    {
        private LiveCharts.SeriesCollection _series;

        public LiveCharts.SeriesCollection Series
        {
            get { return _series; }
            set { Set(nameof(Series), ref _series, value); }
        }

        /// <summary>
        /// Created once and afterwards only cleared and refilled by Init, so bindings to this
        /// instance keep getting collection change notifications.
        /// </summary>
        private ObservableCollection<HarmonicUnitCell> _cells = new ObservableCollection<HarmonicUnitCell>();

        public ObservableCollection<HarmonicUnitCell> Cells
        {
            get { return _cells; }
            set { Set(nameof(Cells), ref _cells, value); }
        }

        /// <summary>
        /// Axis label formatter; "N2" gives two decimals, so 5 shows as "5.00".
        /// </summary>
        public Func<int, string> FormatterX { get; } = value => value.ToString("N2");

        /// <summary>
        /// Five fixed decimals, e.g. 0.1234567 becomes "0.12346".
        /// </summary>
        public Func<double, string> FormatterY { get; } = value => value.ToString("0.00000");

        public HarmonicProfileViewModel()
        {
            // Starts from a response with an empty harmonic list; whether Series gets built here
            // depends on that response's IsOk.
            Init(new DLMSClient.Net.MeterVariants.Response<System.Collections.Generic.List<DLMSClient.Net.MeterVariants.Harmonic>>() {Value = new System.Collections.Generic.List<Harmonic>() });
        }

        public void Init(DLMSClient.Net.MeterVariants.Response<System.Collections.Generic.List<DLMSClient.Net.MeterVariants.Harmonic>> profile)
        {
            // A response that is not OK leaves the previous Cells and Series as they were.
            if (!profile.IsOk) return;
            Cells.Clear();
            foreach (var unit in profile.Value.Select(harmonic => new HarmonicUnitCell(harmonic))) { Cells.Add(unit); }
            // The mapper plots each HarmonicChartUnit with Number on X and Value on Y; it is given
            // to the SeriesCollection, so all four series use it.
            var mapper = Mappers.Xy<HarmonicChartUnit>()
                .X(harmonicUnit => harmonicUnit.Number)
                .Y(harmonicUnit => harmonicUnit.Value);

            Series = new LiveCharts.SeriesCollection(mapper)
            {
                new ColumnSeries
                {
                    // Each phase series enumerates profile.Value again and pairs the harmonic
                    // number with that phase's value.
                    Values = new ChartValues<HarmonicChartUnit>(profile.Value.Select(harmonic => new HarmonicChartUnit(harmonic.Number, harmonic.PhaseA))),
                    StrokeThickness = 0,
                    Title = "KU (A), %",
                    Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCC33"))
                },
                new ColumnSeries
                {
                    Values = new ChartValues<HarmonicChartUnit>(profile.Value.Select(harmonic => new HarmonicChartUnit(harmonic.Number, harmonic.PhaseB))),
                    StrokeThickness = 0,
                    Title = "KU (B), %",
                    Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#39AC3D"))
                },
                new ColumnSeries
                {
                    Values = new ChartValues<HarmonicChartUnit>(profile.Value.Select(harmonic => new HarmonicChartUnit(harmonic.Number, harmonic.PhaseC))),
                    StrokeThickness = 0,
                    Title = "KU (C), %",
                    Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E63A20"))
                },
                new StepLineSeries()
                {
                    Values = new ChartValues<HarmonicChartUnit>(HarmonicUnitCell.GetDefaultChart()),
                    Title = "Нормативное значение KU, %",
                    PointGeometrySize = 0
                }
            };
        }
    }

    /// <summary>
    /// Read-only row for the harmonic table; every value is converted to a string once, at
    /// construction.
    /// </summary>
    public class HarmonicUnitCell
    {
        public string Number { get; }
        public string PhaseA { get; }
        public string PhaseB { get; }
        public string PhaseC { get; }
        public string Gost { get; }
        /// <summary>
        /// Static table keyed by harmonic numbers 2 through 40, shared by the row values and the
        /// step-line chart.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, double> _gost = new System.Collections.Generic.Dictionary<int, double>()
        {
            {2,3 },
            {3,7.5 },
            {4,1.5 },
            {5,9 },
            {6,0.75 },
            {7,7.5 },
            {8,0.75 },
            {9,2.25 },
            {10,0.75 },
            {11,5.25 },
            {12,0.3 },
            {13,4.5 },
            {14,0.3 },
            {15,0.45 },
            {16,0.3 },
            {17,3 },
            {18,0.3 },
            {19,2.25 },
            {20,0.3 },
            {21,0.3 },
            {22,0.3 },
            {23,2.25 },
            {24,0.3 },
            {25,2.25 },
            {26,0.3 },
            {27,0.3 },
            {28,0.3 },
            {29,2.25 },
            {30,0.3 },
            {31,2.25 },
            {32,0.3 },
            {33,0.3 },
            {34,0.3 },
            {35,2.25 },
            {36,0.3 },
            {37,2.25 },
            {38,0.3 },
            {39,0.3 },
            {40,0.3 }
        };

        public HarmonicUnitCell(Harmonic harmonic)
        {
            Number = harmonic.Number.ToString();
            PhaseA = harmonic.PhaseA.ToString();
            PhaseB = harmonic.PhaseB.ToString();
            PhaseC = harmonic.PhaseC.ToString();
            // The indexer throws KeyNotFoundException for a number outside the keys, e.g. harmonic
            // 1 or 41, and Init then stops with Cells only partly refilled.
            Gost = _gost[harmonic.Number].ToString();
        }

        public static HarmonicChartUnit[] GetDefaultChart()
        {
            // One chart point per table entry, with the key as X and the table value as Y,
            // whatever the response holds.
            return _gost.Select(gost => new HarmonicChartUnit(gost.Key, gost.Value)).ToArray();
        }
    }
}
